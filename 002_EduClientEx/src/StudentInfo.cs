/*
 * Plain data holder for one row of the student list: the name, role and id, plus the images and
 * visibilities a row template can bind to. studentListCtrl.UpdateItemState sets the image and
 * visibility values from an answer-state code. studentListCtrl's handlers read Id and Role. The
 * class raises no change events of its own, so a binding reads whatever value a property holds
 * when it reads the item.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace EduClientEx
{
    /// <summary>
    /// 学员信息
    /// </summary>
    public class StudentInfo
    {
        /// <summary>
        /// 学生姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 角色（0产品经理1老师2助教3学生）
        /// </summary>
        public int Role { get; set; }

        /// <summary>
        /// 学生头像图片
        /// </summary>
        private ImageSource imgSource;
        public ImageSource ImgSource
        {
            get { return imgSource; }
            set { imgSource = value; }
        }

        /// <summary>
        /// 状态图片
        /// </summary>
        private ImageSource stateImgSource;
        public ImageSource StateImgSource
        {
            get { return stateImgSource; }
            set { stateImgSource = value; }
        }

        /// <summary>
        /// 状态图片显示状态
        /// </summary>
        private System.Windows.Visibility stateVisibility;
        public System.Windows.Visibility StateVisibility
        {
            get { return stateVisibility; }
            set { stateVisibility = value; }
        }

        /// <summary>
        /// 按钮图片显示状态
        /// </summary>
        private System.Windows.Visibility btnImgVisibility;
        public System.Windows.Visibility BtnImgVisibility
        {
            get { return btnImgVisibility; }
            set { btnImgVisibility = value; }
        }

        /// <summary>
        /// 按钮图片
        /// </summary>
        private ImageSource btnImgSource;
        public ImageSource BtnImgSource
        {
            get { return btnImgSource; }
            set { btnImgSource = value; }
        }

        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 是否显示提示
        /// </summary>
        private bool showTip = false;
        /// <summary>
        /// Starts false; UpdateItemState clears it when answering starts, and clears it on hand-up
        /// only for the default client type.
        /// </summary>
        public bool IsShowTip
        {
            get { return showTip; }
            set { showTip = value; }
        }

        /// <summary>
        /// 目标按钮
        /// </summary>
        private Button btn;
        public Button Btn
        {
            get { return btn; }
            set { btn = value; }
        }
    }
}
