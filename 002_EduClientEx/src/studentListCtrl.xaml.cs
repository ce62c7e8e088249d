/*
 * WPF control that lists students in a ListBox bound to an ObservableCollection of StudentInfo. It
 * turns pointer movement and button presses into events for its host. Hovering a row runs
 * ListChangeFun, which uses curUserId (the last hovered row) and answerId (the student being
 * answered) to build a map of user id to answer state and raises EvtOnlistChange. Leaving the list
 * raises the map that restores those rows. Pressing a row's picture button raises EvtDbClick for
 * an id absent from linkDictionary and EvtUnLink for one present. UpdateItemState applies a single
 * state code to one item and keeps the hand-up queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using static EduClientEx.libInterfaceClass;
using System.Collections.ObjectModel;

namespace EduClientEx
{
    /// <summary>
    /// studentListCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class studentListCtrl : UserControl
    {
        /// <summary>
        /// Each handler receives a StudentInfo.Id.
        /// </summary>
        public delegate void DelegateDbClick(string userId);
        public delegate void DelegateUnLink(string userId);
        public delegate void DelegateOnListChange(Dictionary<string, enumAnswerState> answerStates);

        /// <summary>
        /// Only the presence of a key is checked here. A present id makes the row's button raise
        /// EvtUnLink instead of EvtDbClick.
        /// </summary>
        public Dictionary<string, bool> linkDictionary = new Dictionary<string, bool>();
        private bool isEnterPicBnt = false;
        private bool isLeave = false;
        private int count = 0;
        
        /// <summary>
        /// 举手人ID队列
        /// </summary>
        public List<string> HandUpIds = new List<string>();

        /// <summary>
        /// The row last entered by a non-student user. It is null until then, and the picture
        /// button handlers act on it.
        /// </summary>
        private StudentInfo CurInfo;

        /// <summary>
        /// Button presses raise EvtDbClick only while this is the enum's default value or
        /// enuStateOperated.
        /// </summary>
        public enuStuDoubleState ClickState = enuStuDoubleState.enuStateOperated;

        /// <summary>
        /// Hover maps and unlink requests are produced only while this is enuUpdateStart or
        /// enuUpdateFinish.
        /// </summary>
        public enumUpdateStuListState UpdateState = enumUpdateStuListState.enuUpdateFinish;

        /// <summary>
        /// 解答学生ID
        /// </summary>
        private string answerId = "";
        /// <summary>
        /// An empty string means no student is being answered; ListChangeFun and listBox_MouseLeave
        /// compare against "".
        /// </summary>
        public string AnswerId
        {
            set { answerId = value; }
            get { return answerId; }
        }

        /// <summary>
        /// Id of the last hovered row whose Role is not 2. It starts as "" and is not reset when
        /// the pointer leaves the list.
        /// </summary>
        private string curUserId = "";

        public DelegateDbClick EvtDbClick { get; set; }
        public DelegateUnLink EvtUnLink { get; set; }
        public DelegateOnListChange EvtOnlistChange { get; set; }

        /// <summary>
        /// 学员信息列表
        /// </summary>
        private ObservableCollection<StudentInfo> listStuInfo = new ObservableCollection<StudentInfo>();
        public ObservableCollection<StudentInfo> ListStuInfo
        {
            // The setter copies the items into the existing collection instead of replacing it, so
            // the ItemsSource bound in the constructor keeps tracking it. The copy runs on the
            // ListBox's dispatcher thread. Passing this same collection back empties it, because
            // Clear runs before the loop.
            set
            {
                listBox.Dispatcher.Invoke(new Action(() =>
                {
                    listStuInfo.Clear();
                    foreach (StudentInfo info in value)
                    {
                        listStuInfo.Add(info);
                    }
                }));
            }

            get
            {
                return listStuInfo;
            }
        }

        public studentListCtrl()
        {
            this.InitializeComponent();

            // WPF refuses to set ItemsSource while Items holds entries, so Items is cleared first.
            listBox.Items.Clear();
            listBox.ItemsSource = listStuInfo;
        }

        /// <summary>
        /// 取消接通
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (UserInfo.userType == enuClientType.Student)
            {
                return;
            }

            {
                // Walks a fixed chain of parents up to the ConsultRoom. The control must sit in
                // exactly this nesting of Grids, or one of the casts yields null and the chain
                // throws.
                studentListCtrl list = ((sender as ListBox).Parent as Grid).Parent as studentListCtrl;
                if (((((list.Parent as Grid).Parent as Grid).Parent as Grid).Parent as ConsultRoom).ClassState.GetClassState() != enuClassState.InClass)
                {
                    CommMessageBox.Show("非上课状态不能解答学生", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
            }
        }


        /// <summary>
        /// 改变学员状态
        /// </summary>
        public static void UpdateItemState(StudentInfo item, int state, studentListCtrl listCtrl)
        {
            // State codes: 1 lined, 2 hand up, 4 answering, 5 answered, 6 to be unlinked, 0 and 3
            // cleared. States 1, 0 and 3 remove the id from HandUpIds, and state 2 adds it only if
            // absent. So each id appears at most once, in the order hands went up. State 7 reads
            // that list to decide whether to show the hand image. Other values clear both images
            // but leave HandUpIds unchanged.
            switch (state)
            {
                case (int)enumAnswerState.enuAnswerStart:
                    if (listCtrl.HandUpIds.Contains(item.Id))
                    {
                        listCtrl.HandUpIds.Remove(item.Id);
                    }
                    // Image paths are built from the application's base directory, so the imgs
                    // folder must sit beside the executable.
                    item.StateImgSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/lined.png", UriKind.RelativeOrAbsolute));
                    item.IsShowTip = false;
                    break;
                case (int)enumAnswerState.enuAnswerApply:
                    item.StateImgSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/handUp.png", UriKind.RelativeOrAbsolute));
                    if (!listCtrl.HandUpIds.Contains(item.Id))
                    {
                        listCtrl.HandUpIds.Add(item.Id);
                    }

                    // Compares with the enum's zero value; only that client type has the tip
                    // cleared when a hand goes up.
                    if (UserInfo.userType == default(enuClientType))
                    {
                        item.IsShowTip = false;
                    }

                    break;

                case (int)enumAnswerState.enuAnswerSwitch:
                    // Restores a row the pointer has left: the button image comes back, and the
                    // state image shows the hand again only while the id is still queued. Hidden
                    // keeps the row's layout space.
                    item.BtnImgVisibility = System.Windows.Visibility.Visible;

                    if (listCtrl.HandUpIds.Contains(item.Id))
                    {
                        item.StateVisibility = System.Windows.Visibility.Visible;

                        item.StateImgSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/handUp.png", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        item.StateVisibility = System.Windows.Visibility.Hidden;
                    }
                    break;

                case (int)enumAnswerState.enuAnswerShowLine:
                    //正在解答学生
                    item.BtnImgSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/btnLine.png", UriKind.RelativeOrAbsolute));
                    item.BtnImgVisibility = System.Windows.Visibility.Visible;
                    item.StateVisibility = System.Windows.Visibility.Hidden;
                    break;

                case (int)enumAnswerState.enuAnswerShowUnLine:
                    //被解答过的学员
                    item.BtnImgSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/btnDisLine.png", UriKind.RelativeOrAbsolute));
                    item.BtnImgVisibility = System.Windows.Visibility.Visible;
                    item.StateVisibility = System.Windows.Visibility.Hidden;
                    break;

                case (int)enumAnswerState.enuAnswerShowState:
                    //需要取消解答的学员
                    item.BtnImgVisibility = System.Windows.Visibility.Hidden;
                    item.StateVisibility = System.Windows.Visibility.Visible;
                    item.StateImgSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/lined.png", UriKind.RelativeOrAbsolute));
                    break;

                // Both codes take the same path. Visibilities are left as they were, and only the
                // image sources are dropped.
                case (int)enumAnswerState.enuAnswerStop:
                case (int)enumAnswerState.enuAnswerUnApply:
                    if (listCtrl.HandUpIds.Contains(item.Id))
                    {
                        listCtrl.HandUpIds.Remove(item.Id);
                    }
                    item.StateImgSource = null;
                    item.BtnImgSource = null;
                    break;

                default:
                    item.StateImgSource = null;
                    item.BtnImgSource = null;
                    break;
            }
        }


        /// <summary>
        /// 左右移动模式
        /// </summary>
        /// <param name="info"></param>
        private void ListChangeFun(StudentInfo info)
        {
            // The map sent to the host holds one entry per row whose look must change. Role 2 rows
            // get an only-see entry and do not become curUserId. Any other hovered row becomes
            // curUserId. Worked example with answerId "A", curUserId "B", hovering "C": the result
            // is {A: ShowState, B: Switch, C: ShowLine}, and curUserId becomes "C". Hovering "A"
            // next gives {A: ShowUnLine, C: Switch}, and curUserId becomes "A". Hovering "D" then
            // gives {A: ShowState, D: ShowLine}.
            if (EvtOnlistChange != null)
            {
                Dictionary<string, enumAnswerState> answerStates = new Dictionary<string, enumAnswerState>();

                if (info.Role == 2)
                {
                    answerStates.Add(info.Id, enumAnswerState.enuAnswerOnlySee);

                    // When curUserId and answerId are both empty, the else branch adds an entry
                    // under the empty key.
                    if (curUserId != "" &&
                        curUserId != answerId)
                    {
                        answerStates.Add(curUserId, enumAnswerState.enuAnswerSwitch);
                    }
                    else
                    {
                        answerStates.Add(answerId, enumAnswerState.enuAnswerShowState);
                    }
                }
                else
                {
                    // Entered only when both a previous hover and an answered student exist.
                    // Otherwise the hovered row is lined, and the previous row, if it differs, is
                    // switched back.
                    if (curUserId != "" &&
                         answerId != "")
                    {
                        if (curUserId != answerId)
                        {
                            // The hovered row is a third row, so the answered row returns to its
                            // state image and the previous row is switched back.
                            if (curUserId != info.Id &&
                                info.Id != answerId)
                            {
                                answerStates.Add(answerId, enumAnswerState.enuAnswerShowState);

                                answerStates.Add(curUserId, enumAnswerState.enuAnswerSwitch);

                                answerStates.Add(info.Id, enumAnswerState.enuAnswerShowLine);
                            }
                            else if (info.Id == answerId)
                            {
                                answerStates.Add(answerId, enumAnswerState.enuAnswerShowUnLine);
                                answerStates.Add(curUserId, enumAnswerState.enuAnswerSwitch);
                            }
                            else if (info.Id == curUserId)
                            {
                                answerStates.Add(info.Id, enumAnswerState.enuAnswerShowLine);
                            }
                        }
                        else
                        {
                            // The pointer moved off the answered row. Hovering it again shows the
                            // unline button, and any other row restores it.
                            if (info.Id == AnswerId)
                            {
                                answerStates.Add(info.Id, enumAnswerState.enuAnswerShowUnLine);
                            }
                            else if (info.Id != answerId)
                            {
                                answerStates.Add(answerId, enumAnswerState.enuAnswerShowState);
                                answerStates.Add(info.Id, enumAnswerState.enuAnswerShowLine);
                            }
                        }
                    }
                    else
                    {
                        answerStates.Add(info.Id, enumAnswerState.enuAnswerShowLine);

                        if (curUserId != "" && curUserId != info.Id)
                        {
                            answerStates.Add(curUserId, enumAnswerState.enuAnswerSwitch);
                        }
                    }

                    // Updated only after the map is built, so the comparisons above see the
                    // previous hover.
                    curUserId = info.Id;
                }

                EvtOnlistChange.Invoke(answerStates);
            }
        }

        private void PictureButtonCtrlEx_Click(object sender, RoutedEventArgs e)
        {
            PictureButtonCtrlEx button = sender as PictureButtonCtrlEx;
            // The button's DataContext is the row's StudentInfo supplied by the item template.
            StudentInfo info = (StudentInfo)button.DataContext;
            if (!linkDictionary.ContainsKey(info.Id))
            {
                // A new answer is requested only while ConsultRoom.MoveState and ClickState are
                // idle (their default values) or marked operated.
                if ((ConsultRoom.MoveState == default(enuMoveCenterState) || ConsultRoom.MoveState == enuMoveCenterState.enuMoveStateOperated) &&
                    (ClickState == default(enuStuDoubleState) || ClickState == enuStuDoubleState.enuStateOperated))
                {
                    if (EvtDbClick != null)
                    {
                        EvtDbClick(info.Id);
                    }
                }
            }
            else
            {
                //取消解答
                if (EvtUnLink != null)
                {
                    EvtUnLink(info.Id);
                }
            }
            // The button is hidden in every case, including when no event was raised.
            button.Visibility = Visibility.Hidden;

        }

        private void listBox_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the rows changed by hovering. Example: curUserId "C" and answerId "A" give
            // {C: Switch, A: ShowState}. When both are empty, an empty map is still raised.
            if (EvtOnlistChange != null)
            {
                Dictionary<string, enumAnswerState> answerStates = new Dictionary<string, enumAnswerState>();

                if (curUserId != "" && curUserId != answerId)
                {
                    answerStates.Add(curUserId, enumAnswerState.enuAnswerSwitch);
                }

                if (answerId != "")
                {
                    answerStates.Add(answerId, enumAnswerState.enuAnswerShowState);
                }

                EvtOnlistChange.Invoke(answerStates);
            }
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (UserInfo.userType == enuClientType.Student)
            {
                return;
            }

            Grid row = sender as Grid;
            StudentInfo info = (StudentInfo)row.DataContext;
            
            // Recorded even when UpdateState blocks the hover map, so a following button press
            // acts on this row.
            CurInfo = info;

            if (UpdateState == enumUpdateStuListState.enuUpdateStart
                || UpdateState == enumUpdateStuListState.enuUpdateFinish)
            {
                ListChangeFun(info);
            }
        }

        private void PictureButtonCtrlEx_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (UserInfo.userType == enuClientType.Student)
            {
                return;
            }

            // Same decision as PictureButtonCtrlEx_Click, but it uses CurInfo, the last entered
            // row, instead of the button's DataContext. Here the unlink request is also gated on
            // UpdateState.
            PictureButtonCtrlEx button = sender as PictureButtonCtrlEx;
            isEnterPicBnt = true;
            if (!linkDictionary.ContainsKey(CurInfo.Id))
            {
                if ((ConsultRoom.MoveState == default(enuMoveCenterState) || ConsultRoom.MoveState == enuMoveCenterState.enuMoveStateOperated)
                    && (ClickState == default(enuStuDoubleState) || ClickState == enuStuDoubleState.enuStateOperated))
                {
                    if (EvtDbClick != null)
                    {
                        EvtDbClick(CurInfo.Id);
                    }
                }
            }
            else
            {
                //取消解答
                if (EvtUnLink != null)
                {
                    if (UpdateState == enumUpdateStuListState.enuUpdateStart
                        || UpdateState == enumUpdateStuListState.enuUpdateFinish)
                    {
                        EvtUnLink(CurInfo.Id);
                    }
                }
            }
            button.Visibility = Visibility.Hidden;
        }

        private void PictureButtonCtrlEx_MouseEnter(object sender, MouseEventArgs e)
        {
            // An arrow cursor marks the button as not actionable for role 2 rows and for student
            // clients. Otherwise the cursor is left as it was.
            if ((CurInfo != null && CurInfo.Role == 2) ||
                UserInfo.userType == enuClientType.Student)
            {
                (sender as PictureButtonCtrlEx).Cursor = Cursors.Arrow;
            }
        }
    }
}
