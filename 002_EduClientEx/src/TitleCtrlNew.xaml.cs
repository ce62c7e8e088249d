/*
 * A user control whose Text property reads and writes its title TextBlock directly, keeping no
 * copy of its own.
 */
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// 直播画面的标题栏
    /// </summary>
    public partial class TitleCtrlNew : UserControl
    {
        public TitleCtrlNew()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return textBlockTitle.Text; }
            set { textBlockTitle.Text = value; }
        }
    }
}
