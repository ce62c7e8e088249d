/*
 * Runs one classroom view: seven playback controls whose window handles go to the media library, a
 * center grid that holds whichever of the main video, the document board or the inserted-media
 * player is active, and handlers for local panel actions and remote notifications. Right-side
 * controls show the local user and left-side ones the other party; the main video is the first of
 * the four board and wide controls with IsMainPlay set. ClientType picks the panel used as
 * classState. OpenMediaChannel builds the timer that class-begin handlers start, and CloseMedia
 * tears the session down. All timing follows ServerTime, not the local clock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Threading;

using wfPlayWndCtrl;

using static EduClientEx.libInterfaceClass;
using Newtonsoft.Json;

namespace EduClientEx
{
    /// <summary>
    /// ConsultRoom.xaml 的交互逻辑
    /// </summary>
    public partial class ConsultRoom : UserControl
    {
        #region 成员变量

        /// <summary>
        /// CloseMedia does nothing while this is false and clears it as its last step, so a session
        /// is torn down at most once per time the flag is raised through IsShowDlg.
        /// </summary>
        private bool bShowDlg;                                       //  当前窗口是否显示

        public bool IsShowDlg
        {
            get { return bShowDlg; }
            set { bShowDlg = value; }
        }

        /// <summary>
        /// Both end-of-class handlers invoke EvtClassIsOver directly with no null check, so a
        /// handler must be assigned before any class can end.
        /// </summary>
        public delegate void DelegateClassIsOver();
        public DelegateClassIsOver EvtClassIsOver                    //  课程结束事件
        { get; set; }

        #region 文档控制状态
        /// <summary>
        /// Maps a user id to a local head-image path; GetHeadImageSource reads it under
        /// dicHeadFiles.lockDic, so any writer should take the same lock.
        /// </summary>
        public CDictionaryHeadFiles dicHeadFiles = new CDictionaryHeadFiles();
        #endregion

        #region 用户控制状态
        /// <summary>
        /// Toggled by stuMute_Click; its value decides whether the next click sends VoiceOFF or
        /// VoiceON and which icon is shown.
        /// </summary>
        public bool StuMutePressed;                                  //  当前学生是否麦禁言
        /// <summary>
        /// Toggled by teaMute_Click, which passes the new state to MuteToTeacher.
        /// </summary>
        private bool TeaMutePressed;                                     // 学生禁言老师

        /// <summary>
        /// Static, so the value is shared by every ConsultRoom instance; OnMoveToCent sets it to
        /// operating after its checks pass and to operated after the notify calls.
        /// </summary>
        public static enuMoveCenterState MoveState = enuMoveCenterState.enuMoveStateIdel; // 是否可以移动到中席

        /// <summary>
        /// Written by the Time setter and OnTimeEvt. Every begin, end, pause and countdown value is
        /// derived from it; until one of them runs it holds default(DateTime), and anything
        /// computed earlier starts from that value.
        /// </summary>
        private DateTime ServerTime;                                // 服务器时间

        #endregion

        #region 课程信息
        /// <summary>
        /// Scheduled end; NotifyDelayCourseTime and OnDelayCourseTime push it later, and
        /// SetPauseTime(true) copies it as the pause end.
        /// </summary>
        private DateTime endTime;                                   // 正常授课的结束时间
        private DateTime beginTime;                                 // 正常授课的开始时间

        /// <summary>
        /// Actual start and end of this run of the class. The extension prompt in
        /// OnTimerUpdateClassTime compares endRealTime with ServerTime, and both fields are passed
        /// to classState.SetTime.
        /// </summary>
        DateTime beginRealTime;
        DateTime endRealTime;
        /// <summary>
        /// Set together by SetPauseTime under lockTime and passed to the panel on every timer tick.
        /// </summary>
        private DateTime pauseBeginTime;                            // 暂停开始时间
        private DateTime pauseEndTime;                              // 暂停时间

        /// <summary>
        /// Remaining class length in the integer units of PubMethod.ConvertDateTimeInt: the
        /// scheduled span plus DelayLength, less any time already elapsed.
        /// </summary>
        private int classTimeLength;

        /// <summary>
        /// Created by OpenMediaChannel with a 200 ms interval. The class-begin handlers call
        /// timer.Start() with no null check, so OpenMediaChannel must run before a class can start.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Points at studentPanel or teacherPanel, chosen by the ClientType setter; only
        /// OnTimerUpdateClassTime checks it for null, so ClientType must be set before any other
        /// member that calls it.
        /// </summary>
        private IClassState classState;
        public IClassState ClassState
        {
            get { return classState; }
            set { classState = value; }
        }
        
        /// <summary>
        /// At most one full-screen window is tracked; OnFullScreen and both end-of-class handlers
        /// close it and set the field back to null.
        /// </summary>
        private PlayVideoFullScreen fullScreenWnd;                  // 全屏播放

        /// <summary>
        /// A copy of the selected student's list entry, filled by the CurStudentId setter through
        /// FindUser.
        /// </summary>
        private stUserInfo curUserInfo;
        private CourseInfo conRoomInfo;
        public CourseInfo ConRoomInfo
        {
            get { return conRoomInfo; }
            // The setter adjusts layout and timing in one step. It reads ServerTime, so the Time
            // setter should run first; otherwise beginRealTime and the remaining length are based
            // on default(DateTime).
            set
            {
                conRoomInfo = value;
                // ViewNum 2 hides both wide-feed grids and 3 shows them; any other value leaves
                // their visibility as it was.
                if (conRoomInfo.ViewNum == 2)
                {
                    gridLeftWide.Visibility = Visibility.Collapsed;
                    gridRightWide.Visibility = Visibility.Collapsed;
                }
                else if (conRoomInfo.ViewNum == 3)
                {
                    gridLeftWide.Visibility = Visibility.Visible;
                    gridRightWide.Visibility = Visibility.Visible;
                }

                beginTime = value.BeginTime;
                endTime = value.EndTime;
                // Full length is scheduled end minus scheduled begin plus the delay allowance; for
                // example begin 0, end 3600 and DelayLength 600 give 4200.
                classTimeLength = PubMethod.ConvertDateTimeInt(value.EndTime) - PubMethod.ConvertDateTimeInt(value.BeginTime) + value.DelayLength;
                // A RealStartTime of 0 means the class has not really started, so the run begins
                // at ServerTime and ends one full length later.
                if (value.RealStartTime == 0)
                {
                    beginRealTime = ServerTime;
                    endRealTime = PubMethod.ConvertToDateTime(PubMethod.ConvertDateTimeInt(beginRealTime) + classTimeLength);
                }
                else
                {
                    beginRealTime = PubMethod.ConvertToDateTime((int)value.RealStartTime);
                    // The time already elapsed since the real start is taken off the length: with
                    // 4200 in total and a real start 1000 before ServerTime, 3200 remain.
                    classTimeLength -= PubMethod.ConvertDateTimeInt( ServerTime) - (int)value.RealStartTime;
                    // The end is now plus what is left, as in SetBeginRealTime: 2400 seconds from
                    // now, which is the original full-length end.
                    endRealTime = PubMethod.ConvertToDateTime(PubMethod.ConvertDateTimeInt(ServerTime) + classTimeLength);
                }
            }
        }
        #endregion

        /// <summary>
        /// Lets a student accept only one delay notice per session; OpenMediaChannel clears it.
        /// </summary>
        private bool bCourseTimeDelayed;
        /// <summary>
        /// Raised before the teacher's extension prompt is shown so the prompt appears once per
        /// session; OpenMediaChannel clears it.
        /// </summary>
        private bool bExtendClassShowed;
        /// <summary>
        /// Write-only entry point for the server clock; it has the same effect as OnTimeEvt.
        /// </summary>
        public DateTime Time
        {
            set { ServerTime = value; }
        }
        #endregion

        #region   获取播放控件句柄

        // 教室左边头像的播放句柄
        public IntPtr GetLeftHeadHWnd()
        {
            // Each getter returns the native window of one playback control; OpenMediaChannel
            // passes all seven to OpenMedia in a fixed order, so each handle must come from the
            // control the library expects in that position.
            return leftHeadPlayCtrl.GetPlayWndHandle();
        }
        // 教室左边白板的播放句柄
        public IntPtr GetLeftBoardHWnd()
        {
            return leftBoardPlayCtrl.GetPlayWndHandle();
        }
        // 教室左边广角的播放句柄
        public IntPtr GetLeftWideHWnd()
        {
            return leftWidePlayCtrl.GetPlayWndHandle();
        }

        // 教室右边头像的播放句柄
        public IntPtr GetRightHeadHWnd()
        {
            return rightHeadPlayCtrl.GetPlayWndHandle();
        }
        // 教室右边白板的播放句柄
        public IntPtr GetRightBoardHWnd()
        {
            return rightBoardPlayCtrl.GetPlayWndHandle();
        }
        // 教室右边广角的播放句柄
        public IntPtr GetRightWideHWnd()
        {
            return rightWidePlayCtrl.GetPlayWndHandle();
        }

        public IntPtr GetInsertMediaHWnd()
        {
            return InsertMediaPlayCtrl.GetPlayWndHandle();
        }
        #endregion

        #region    教室成员有关属性
        /// <summary>
        /// NotifyBeginClass does nothing until OnConnectStreamSuccess raises this; CloseMedia
        /// clears it.
        /// </summary>
        bool bLoginStreamer;                            // 是否登陆了流媒体服务器

        /// <summary>
        /// Holds value-type entries, so changing a student means replacing the item at its index;
        /// the entries are reordered by OrderStudentList.
        /// </summary>
        private List<libInterfaceClass.stUserInfo> listStudentInfo = new List<libInterfaceClass.stUserInfo>();
        public List<libInterfaceClass.stUserInfo> ListStudentInfo
        {
            get
            {
                return listStudentInfo;
            }
            // Any assignment, even of the same list instance, rebuilds the list control on its
            // dispatcher; UpdateStudentAnswerState and OnListStudentCtrlChange reassign the field
            // for exactly that refresh.
            set
            {
                listStudentInfo = value;
                listStudentCtrl.Dispatcher.Invoke(new Action(() =>
                {
                    UpdateStudentList();
                    // With no students left, the left label falls back to the generic other-party
                    // text.
                    if (listStudentInfo.Count <= 0)
                    {
                        OtherName = "对方视频";
                    }
                }));
            }
        }

        /// <summary>
        /// Write-only; it goes through the label's Dispatcher.Invoke, so callers on any thread can
        /// set it.
        /// </summary>
        public string OtherName
        {
            set
            {
                labelNameLeft.Dispatcher.Invoke(new Action(() =>
                {
                    labelNameLeft.Content = value;
                }));
            }
        }

        /// <summary>
        /// Public field: writing it directly, as CloseMedia does, skips the lookup in the setter
        /// and leaves curUserInfo as it was.
        /// </summary>
        public string curStudentId = "";
        public string CurStudentId
        {
            get { return curStudentId; }
            // An empty id clears curUserInfo. A non-empty id is looked up in ListStudentInfo; if
            // no entry matches, the id reverts to empty.
            set
            {
                curStudentId = value;
                if (value == "")
                {
                    curUserInfo = new stUserInfo();
                    return;
                }
                if (!FindUser(value, ref curUserInfo))
                {
                    curStudentId = "";
                }
            }
        }

        /// <summary>
        /// Id of the remote user whose stream is the main video. It is set by
        /// OnConnectStreamSuccess and by TsMainPlay for users other than the local one,
        /// NotifyBeginClass defaults it to the local user when empty, and UpdateOtherName uses it
        /// on the student side.
        /// </summary>
        private string mainPlayId = "";
        public string MainPlayId
        {
            get
            { return mainPlayId; }
            set
            {
                mainPlayId = value;
            }
        }

        enuClientType clientType;
        public enuClientType ClientType
        {
            get
            {
                return clientType;
            }
            // Picks the panel that classState delegates to and shows only that panel. The student
            // branch also sets the left label; the visibility change runs through
            // Dispatcher.Invoke.
            set
            {
                clientType = value;
                if (value == enuClientType.Student)
                {
                    OtherName = "老师";
                    classState = studentPanel;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        studentPanel.Visibility = Visibility.Visible;
                        teacherPanel.Visibility = Visibility.Hidden;
                    }));
                }
                else
                {
                    classState = teacherPanel;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        studentPanel.Visibility = Visibility.Hidden;
                        teacherPanel.Visibility = Visibility.Visible;
                    }));
                }
            }
        }
        #endregion

        /// <summary>
        /// Serializes the teacher's begin-class click with OnConnectStreamSuccess. NotifyBeginClass
        /// needs both the stream login and the begin, and each path calls it, so whichever of the
        /// two finishes last sends BeginClass, and only once.
        /// </summary>
        object lockNotifyBeginClass = new object();

        #region    构造函数
        /// <summary>
        /// Reads the static UserInfo.userType instead of ClientType because that property has not
        /// been set when the constructor runs. It binds each playback control to its home grid and
        /// full-screen handler, assigns panel types by role, and for a teacher also hooks
        /// move-to-center, video open/close and student-list events.
        /// </summary>
        public ConsultRoom()
        {
            InitializeComponent();

            #region  左边播放控件

            // 头像窗口
            this.leftHeadPlayCtrl.OriginalGrid = this.gridLeftHead;
            // OriginalGrid is the grid that ReturnToOrginalPos and the full-screen LastGrid
            // bookkeeping in MovePlayCtrlToCent send a control back to.
            this.leftHeadPlayCtrl.EvtFullScreen = new PlayVideoCtrl.DelegateFullScreen(OnFullScreen);

            // 白板窗口  
            this.leftBoardPlayCtrl.OriginalGrid = this.gridLeftBoard;
            this.leftBoardPlayCtrl.EvtFullScreen = new PlayVideoCtrl.DelegateFullScreen(OnFullScreen);

            // 广角窗口
            this.leftWidePlayCtrl.OriginalGrid = this.gridLeftWide;
            this.leftWidePlayCtrl.EvtFullScreen = new PlayVideoCtrl.DelegateFullScreen(OnFullScreen);
            #endregion

            #region 右边播放控件

            // 头像窗口
            this.rightHeadPlayCtrl.OriginalGrid = this.gridRightHead;
            this.rightHeadPlayCtrl.EvtFullScreen = new PlayVideoCtrl.DelegateFullScreen(OnFullScreen);

            // 白板窗口  
            this.rightBoardPlayCtrl.OriginalGrid = this.gridRightBoard;
            this.rightBoardPlayCtrl.EvtFullScreen = new PlayVideoCtrl.DelegateFullScreen(OnFullScreen);

            // 广角窗口
            this.rightWidePlayCtrl.OriginalGrid = this.gridRightWide;
            this.rightWidePlayCtrl.EvtFullScreen = new PlayVideoCtrl.DelegateFullScreen(OnFullScreen);
            #endregion

            #region 插播播放控件
            // 插播窗口
            this.InsertMediaPlayCtrl.OriginalGrid = this.gridCenter;
            this.InsertMediaPlayCtrl.EvtFullScreen = new PlayVideoCtrl.DelegateFullScreen(OnFullScreen);
            #endregion

            #region 关联左右播放窗口
            // The two head controls are never wired to OnMoveToCent and MovePlayCtrlToCent never
            // scans them, so their panel type stays fixed.
            this.leftHeadPlayCtrl.OrginalPannel = enumCtrlPannelType.CenterPannel;
            this.rightHeadPlayCtrl.OrginalPannel = enumCtrlPannelType.RCenterPannel;

            // A teacher's board and wide feeds get board-type panels. A student's feeds all reuse
            // the head panel.
            if (UserInfo.userType == enuClientType.Teacher)
            {
                this.leftBoardPlayCtrl.OrginalPannel = enumCtrlPannelType.LeftPannel;
                this.leftWidePlayCtrl.OrginalPannel = enumCtrlPannelType.LeftPannel;

                this.rightBoardPlayCtrl.OrginalPannel = enumCtrlPannelType.RightPannel;
                this.rightWidePlayCtrl.OrginalPannel = enumCtrlPannelType.RightPannel;

            }
            else
            {
                this.leftBoardPlayCtrl.OrginalPannel = enumCtrlPannelType.CenterPannel;
                this.leftWidePlayCtrl.OrginalPannel = enumCtrlPannelType.CenterPannel;

                this.rightBoardPlayCtrl.OrginalPannel = enumCtrlPannelType.RCenterPannel;
                this.rightWidePlayCtrl.OrginalPannel = enumCtrlPannelType.RCenterPannel;
            }

            InsertMediaPlayCtrl.OrginalPannel = enumCtrlPannelType.CenterPannel;

            // Called after all the OrginalPannel assignments above; MovePlayCtrlToCent makes the
            // same call on a control that leaves the center.
            this.leftHeadPlayCtrl.ResetPannel();
            this.leftBoardPlayCtrl.ResetPannel();
            this.leftWidePlayCtrl.ResetPannel();

            this.rightHeadPlayCtrl.ResetPannel();
            this.rightBoardPlayCtrl.ResetPannel();
            this.rightWidePlayCtrl.ResetPannel();

            this.InsertMediaPlayCtrl.ResetPannel();

            // Only a teacher can move a feed to the center or open and close remote feeds; for a
            // student these delegates stay unassigned.
            if (UserInfo.userType == enuClientType.Teacher)
            {
                // 绑定左右视频播放控件的移动中席事件处理器
                leftBoardPlayCtrl.EvtMoveToCent = new PlayVideoCtrl.DelegateMoveToCent(OnMoveToCent);
                leftWidePlayCtrl.EvtMoveToCent = new PlayVideoCtrl.DelegateMoveToCent(OnMoveToCent);

                rightBoardPlayCtrl.EvtMoveToCent = new PlayVideoCtrl.DelegateMoveToCent(OnMoveToCent);
                rightWidePlayCtrl.EvtMoveToCent = new PlayVideoCtrl.DelegateMoveToCent(OnMoveToCent);

                leftHeadPlayCtrl.EvtOCVideo = new PlayVideoCtrl.DelegateOCVideo(OnOCVideo);
                leftBoardPlayCtrl.EvtOCVideo = new PlayVideoCtrl.DelegateOCVideo(OnOCVideo);
                leftWidePlayCtrl.EvtOCVideo = new PlayVideoCtrl.DelegateOCVideo(OnOCVideo);

                rightHeadPlayCtrl.EvtOCVideo = new PlayVideoCtrl.DelegateOCVideo(OnOCVideo);
                rightBoardPlayCtrl.EvtOCVideo = new PlayVideoCtrl.DelegateOCVideo(OnOCVideo);
                rightWidePlayCtrl.EvtOCVideo = new PlayVideoCtrl.DelegateOCVideo(OnOCVideo);
            }
            #endregion

            #region 关联教师上下课面板
            // Both panels are wired whatever the role; ClientType decides which one is visible and
            // acts as classState.
            teacherPanel.EventClassOpt = new DelegateClassOpt(OnEventClassOptHandler);
            teacherPanel.EventDocPlayOpt = new DelegateDocPlayOpt(OnEventPannelDocPlayOpt);
            teacherPanel.EventMediaPlayOpt = new DelegateMediaPlayOpt(OnEventPannelMediaPlayOpt);
            #endregion

            #region 关联学生上下课面板
            studentPanel.EventClassOpt = new DelegateClassOpt(OnEventClassOptStudentHandler);
            studentPanel.EventHandOpt = new DelegateHandOpt(OnEventHandOpt);
            #endregion

            #region 关联学生列表
            // Double-click, unlink and state-change events from the list matter only to a teacher,
            // who picks the answering student.
            if (UserInfo.userType == enuClientType.Teacher)
            {
                listStudentCtrl.EvtDbClick = new studentListCtrl.DelegateDbClick(OnListStudentCtrlDbClick);
                listStudentCtrl.EvtUnLink = new studentListCtrl.DelegateUnLink(OnListStudentCtrlUnLink);
                listStudentCtrl.EvtOnlistChange = new studentListCtrl.DelegateOnListChange(OnListStudentCtrlChange);
            }
            #endregion

            #region 关联文档事件
            // Page turns made on the local board are forwarded to the library for the other side.
            playDocGraphBoard.EventDocPageTurn = new PlayDocGraphBoard.DelegateDocPageTurn(OnEventBoardDocPageTurn);
            #endregion
        }

        /// <summary>
        /// Linear search with the first match winning; on a miss userInfo is left untouched and
        /// false is returned.
        /// </summary>
        public bool FindUser(string strId, ref stUserInfo userInfo)
        {
            foreach (var e in ListStudentInfo)
            {
                if (strId == e.userId)
                {
                    userInfo = e;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Students get neither mute button; both stay visible for a teacher.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(UserInfo.userType==enuClientType.Student)
            {
                stuMute.Visibility = System.Windows.Visibility.Hidden;
                teaMute.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Stops and drops the timer only; the media session stays open until CloseMedia runs.
        /// </summary>
        public void Close()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }
        #endregion

        #region 播放有关

        //全屏事件处理
        private void OnFullScreen(PlayVideoCtrl ctrl, ref bool bFull)
        {
            // Entering full screen builds a new window owned by the enclosing ConsultFrame and
            // runs the move as a FullWndToPlay command through Loading.Start; leaving closes the
            // tracked window, and the null check makes a second leave harmless.
            if (bFull)
            {
                fullScreenWnd = new PlayVideoFullScreen();
                fullScreenWnd.Owner = PubMethod.GetParentObject<ConsultFrame>(this, "");
                Loading loading = new Loading();

                FullWndToPlay cmd = new FullWndToPlay(fullScreenWnd, ctrl);

                List<ICmd> cmdLst = new List<ICmd>();
                cmdLst.Add(cmd);

                loading.Start(cmdLst, false);
            }
            else
            {
                if (fullScreenWnd != null)
                {
                    fullScreenWnd.Close();
                    fullScreenWnd = null;
                }
            }
        }

        //主播移动到中席事件处理
        private void OnMoveToCent(PlayVideoCtrl ctrl)
        {
            // Three guards run in order, and the first one hit shows its message and returns: a
            // document in the center, a class not in progress, or an MP4 insert in the center each
            // block switching the main video.
            if (classState.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
            {
                CommMessageBox.Show("正在播放课件，不能切换主播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            if (classState.GetClassState() != enuClassState.InClass)
            {
                CommMessageBox.Show("非上课状态不能切换主播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            if (teacherPanel.CurInsertMediaType == enumInsertMediaType.MP4)
            {
                CommMessageBox.Show("正在视频插播，不能切换主播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            // The state is marked as operating once the checks pass (a refused switch leaves it
            // as it was), and a completed switch sets it to operated.
            MoveState = enuMoveCenterState.enuMoveStateOperating;

            MovePlayCtrlToCent(ctrl);
            
            // Left controls belong to the student and right ones to the local teacher; the board
            // control is announced as channel 0 and the wide one as 3. A one-to-one course uses
            // the first entry of conRoomInfo.ListStudentInfo, which UpdateOnlineAndOffline keeps,
            // and other courses use CurStudentId.
            if (ctrl == leftBoardPlayCtrl)
            {
                if (conRoomInfo.courseType == enuCourseType.courseOne2One)
                {
                    // With an empty one-to-one list the local move still happens, but no
                    // NotifyMainVideo is sent.
                    if (conRoomInfo.ListStudentInfo.Count > 0)
                    {
                        libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, conRoomInfo.ListStudentInfo[0].userId, 0);
                    }
                }
                else
                {
                    libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, CurStudentId, 0);
                }
            }
            else if (ctrl == leftWidePlayCtrl)
            {
                if (conRoomInfo.courseType == enuCourseType.courseOne2One)
                {
                    if (conRoomInfo.ListStudentInfo.Count > 0)
                    {
                        libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, conRoomInfo.ListStudentInfo[0].userId, 3);
                    }
                }
                else
                {
                    libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, CurStudentId, 3);
                }
            }
            else if (ctrl == rightBoardPlayCtrl)
            {
                libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, UserInfo.userId, 0);
            }
            else if (ctrl == rightWidePlayCtrl)
            {
                libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, UserInfo.userId, 3);
            }
            MoveState = enuMoveCenterState.enuMoveStateOperated;
        }

        /// <summary>
        /// Has two modes. While a document owns the center only the IsMainPlay flags change, so
        /// MoveMainPlayCtrlToCenter can bring the chosen control in when the document stops;
        /// otherwise the swap is done on the UI thread.
        /// </summary>
        private void MovePlayCtrlToCent(PlayVideoCtrl ctrl)
        {
            if(classState.GetCurPlayContent()== enumClassPlayingContent.PlayingDocument)
            {
                ctrl.IsMainPlay = true;
                if (leftBoardPlayCtrl == ctrl)
                {
                    leftWidePlayCtrl.IsMainPlay = false;
                    rightBoardPlayCtrl.IsMainPlay = false;
                    rightWidePlayCtrl.IsMainPlay = false;
                }
                else if (leftWidePlayCtrl == ctrl)
                {
                    leftBoardPlayCtrl.IsMainPlay = false;
                    rightBoardPlayCtrl.IsMainPlay = false;
                    rightWidePlayCtrl.IsMainPlay = false;
                }
                else if (rightBoardPlayCtrl == ctrl)
                {
                    leftBoardPlayCtrl.IsMainPlay = false;
                    leftWidePlayCtrl.IsMainPlay = false;
                    rightWidePlayCtrl.IsMainPlay = false;
                }
                else if (rightWidePlayCtrl == ctrl)
                {
                    leftBoardPlayCtrl.IsMainPlay = false;
                    leftWidePlayCtrl.IsMainPlay = false;
                    rightBoardPlayCtrl.IsMainPlay = false;
                }
                // Returns before any grid is touched, because the document board must stay in the
                // center.
                return;
            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                PlayVideoCtrl precCtrl = null;
                // Only the first flagged control in this order counts as the current main one; the
                // head controls are never checked.
                if (leftBoardPlayCtrl.IsMainPlay)
                {
                    precCtrl = leftBoardPlayCtrl;
                }
                else if (leftWidePlayCtrl.IsMainPlay)
                {
                    precCtrl = leftWidePlayCtrl;
                }
                else if (rightBoardPlayCtrl.IsMainPlay)
                {
                    precCtrl = rightBoardPlayCtrl;
                }
                else if (rightWidePlayCtrl.IsMainPlay)
                {
                    precCtrl = rightWidePlayCtrl;
                }

                // Choosing the control that is already main changes nothing.
                if (precCtrl == ctrl) // 主播和ctrl相等，则直接返回 
                {
                    return;
                }

                if (precCtrl != null) // 原来有主播，则移回原来位置
                {
                    precCtrl.IsMainPlay = false;
                    precCtrl.ResetPannel();
                    // A control shown full screen is not in any grid, so only its LastGrid is
                    // updated and the full-screen window is left in place.
                    if (precCtrl.IsFullScreen)
                    {
                        precCtrl.LastGrid = precCtrl.OriginalGrid;
                    }
                    else
                    {
                        precCtrl.ReturnToOrginalPos();
                    }
                }

                ctrl.IsMainPlay = true;
                ctrl.UpdatePannel(enumCtrlPannelType.CenterPannel);

                // 移动到中到
                if (ctrl.IsFullScreen)
                {
                    ctrl.LastGrid = gridCenter;
                }
                else
                {
                    // A WPF element can have only one logical parent, so the control is removed
                    // from its current grid before being added to gridCenter; otherwise Add would
                    // throw InvalidOperationException.
                    ctrl.CurGrid.Children.Clear();
                    ctrl.LastGrid = ctrl.CurGrid;
                    ctrl.CurGrid = gridCenter;
                    gridCenter.Children.Add(ctrl);
                }
            }));
        }

        /// <summary>
        /// Sends the main control back to its home grid but keeps its IsMainPlay flag, so
        /// MoveMainPlayCtrlToCenter can bring the same control back after a document or MP4 insert
        /// leaves the center. It changes UI elements without Dispatcher.Invoke, so it must run on
        /// the UI thread.
        /// </summary>
        private void MoveMainPlayCtrlToOriginal()
        {
            PlayVideoCtrl precCtrl = null;
            if (leftBoardPlayCtrl.IsMainPlay)
            {
                precCtrl = leftBoardPlayCtrl;
            }
            else if (leftWidePlayCtrl.IsMainPlay)
            {
                precCtrl = leftWidePlayCtrl;
            }
            else if (rightBoardPlayCtrl.IsMainPlay)
            {
                precCtrl = rightBoardPlayCtrl;
            }
            else if (rightWidePlayCtrl.IsMainPlay)
            {
                precCtrl = rightWidePlayCtrl;
            }

            if (precCtrl != null) // 原来有主播，则移回原来位置
            {
                precCtrl.ResetPannel();
                // 移动到中到
                if (precCtrl.IsFullScreen)
                {
                    precCtrl.LastGrid = precCtrl.OriginalGrid;
                }
                else
                {
                    precCtrl.ReturnToOrginalPos();
                }
            }
        }

        /// <summary>
        /// Brings the control still flagged as main back into gridCenter. If none is flagged, the
        /// center stays empty. Like its counterpart, it must run on the UI thread.
        /// </summary>
        private void MoveMainPlayCtrlToCenter()
        {
            PlayVideoCtrl precCtrl = null;
            if (leftBoardPlayCtrl.IsMainPlay)
            {
                precCtrl = leftBoardPlayCtrl;
            }
            else if (leftWidePlayCtrl.IsMainPlay)
            {
                precCtrl = leftWidePlayCtrl;
            }
            else if (rightBoardPlayCtrl.IsMainPlay)
            {
                precCtrl = rightBoardPlayCtrl;
            }
            else if (rightWidePlayCtrl.IsMainPlay)
            {
                precCtrl = rightWidePlayCtrl;
            }

            if (precCtrl != null) // 原来有主播，则移到中席
            {
                precCtrl.UpdatePannel(enumCtrlPannelType.CenterPannel);
                // 移动到中席
                if (precCtrl.IsFullScreen)
                {
                    precCtrl.LastGrid = gridCenter;
                }
                else
                {
                    precCtrl.CurGrid.Children.Clear();
                    precCtrl.LastGrid = precCtrl.CurGrid;
                    precCtrl.CurGrid = gridCenter;
                    gridCenter.Children.Add(precCtrl);
                }
            }
        }

        /// <summary>
        /// Each slot maps to a remote channel id, one of the enumMemberPannelType values.
        /// </summary>
        private void OnOCVideo(PlayVideoCtrl ctrl, bool bOpen)
        {
            // Ignored on a student client; for a teacher each control is matched to its channel,
            // the change is logged, and VideoON or VideoOFF is sent.
            if (UserInfo.userType != enuClientType.Teacher)
            {
                return;
            }

            if (ctrl == leftHeadPlayCtrl)
            {
                libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, bOpen ? "打开学生头像视频" : "关闭学生头像视频");
                libInterfaceClass.OCVideo((int)enumMemberPannelType.PannelStudentHead, bOpen ? (int)enumSwitchType.VideoON : (int)enumSwitchType.VideoOFF);
            }
            else if (ctrl == leftBoardPlayCtrl)
            {
                libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, bOpen ? "打开学生白板视频" : "关闭学生白板视频");
                libInterfaceClass.OCVideo((int)enumMemberPannelType.PannelStudentBorad, bOpen ? (int)enumSwitchType.VideoON : (int)enumSwitchType.VideoOFF);
            }
            else if (ctrl == leftWidePlayCtrl)
            {
                libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, bOpen ? "打开学生广角视频" : "关闭学生广角视频");
                libInterfaceClass.OCVideo((int)enumMemberPannelType.PannelStudentWide, bOpen ? (int)enumSwitchType.VideoON : (int)enumSwitchType.VideoOFF);
            }
            else if (ctrl == rightHeadPlayCtrl)
            {
                libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, bOpen ? "打开老师头像视频" : "关闭老师头像视频");
                libInterfaceClass.OCVideo((int)enumMemberPannelType.PannelTeacherHead, bOpen ? (int)enumSwitchType.VideoON : (int)enumSwitchType.VideoOFF);
            }
            else if (ctrl == rightBoardPlayCtrl)
            {
                libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, bOpen ? "打开老师白板视频" : "关闭老师白板视频");
                libInterfaceClass.OCVideo((int)enumMemberPannelType.PannelTeacherBorad, bOpen ? (int)enumSwitchType.VideoON : (int)enumSwitchType.VideoOFF);
            }
            else if (ctrl == rightWidePlayCtrl)
            {
                libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, bOpen ? "打开老师广角视频" : "关闭老师广角视频");
                libInterfaceClass.OCVideo((int)enumMemberPannelType.PannelTeacherWide, bOpen ? (int)enumSwitchType.VideoON : (int)enumSwitchType.VideoOFF);
            }
        }
        #endregion

        #region 教师操作课程事件处理
        /// <summary>
        /// Dispatches the teacher panel's course actions: begin, end, continue, rest and screen
        /// snapshot.
        /// </summary>
        public void OnEventClassOptHandler(enumCourseOperation opt)
        {
            if (enumCourseOperation.enuCourseBegin == opt)
            {
                // The begin time, timer start and begin notice happen under the same lock as
                // OnConnectStreamSuccess, so the two paths cannot both pass the
                // bNotifiedBeginClass check.
                lock (lockNotifyBeginClass)
                {
                    SetBeginRealTime();
                    timer.Start();
                    NotifyBeginClass(0);
                }
                // After starting, the teacher's own board becomes the main video; this runs
                // outside the lock.
                MovePlayCtrlToCent(rightBoardPlayCtrl);
                OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.AttendClass, conRoomInfo.CourseId, UserInfo.userId);
            }
            else if (enumCourseOperation.enuCourseEnd == opt)
            {
                // Any student still answering is stopped before the class is ended.
                if (CurStudentId != "")
                {
                    libInterfaceClass.AnswerStop(CurStudentId);
                }
                leftBoardPlayCtrl.Visibility = Visibility.Hidden;
                leftBoardPlayCtrl.Visibility = Visibility.Visible;
                leftHeadPlayCtrl.Visibility = Visibility.Hidden;
                leftHeadPlayCtrl.Visibility = Visibility.Visible;

                // 结束视频上课
                libInterfaceClass.EndClass(conRoomInfo.CourseId);

                // The leave dialog is modal, so the full-screen close, the log entries and
                // EvtClassIsOver run only after it returns.
                LeaveWnd leaveWnd = new LeaveWnd("课程已结束, 即将离开教室", 5);
                leaveWnd.ShowDialog();
                if (fullScreenWnd != null)
                {
                    fullScreenWnd.Close();
                    fullScreenWnd = null;
                }

                // 填充操作日志
                OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.ClassOver, conRoomInfo.CourseId, UserInfo.userId);
                OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.LeaveClassRoom, conRoomInfo.CourseId, UserInfo.userId);

                EvtClassIsOver();
            }
            else if (enumCourseOperation.enuCourseContinue == opt)
            {
                // Continue and rest both go through PauseClass, with 0 to resume and 1 to rest.
                libInterfaceClass.PauseClass(ConRoomInfo.CourseId, 0);
                OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.ContinueClass, conRoomInfo.CourseId, UserInfo.userId);
            }
            else if (enumCourseOperation.enuCourseRest == opt)
            {
                // While a document is playing, the pause runs until the scheduled end; otherwise
                // it lasts five minutes from ServerTime.
                if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    SetPauseTime(true);
                }
                else
                {
                    SetPauseTime(false);
                }
                libInterfaceClass.PauseClass(ConRoomInfo.CourseId, 1);
                OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.Rest, conRoomInfo.CourseId, UserInfo.userId);
            }
            else if(enumCourseOperation.enuCourseSnapImage==opt)
            {
                // The capture region starts at the center grid's top-left corner on screen and
                // runs to the two splitters: with the center at (300,100), splitter 1 at x 1500
                // and splitter 2 at y 800, the region is 1200 by 700.
                System.Windows.Point pCenter = gridCenter.PointToScreen(new System.Windows.Point(0, 0));
                System.Windows.Point pSpliter1 = gridSplitter1.PointToScreen(new System.Windows.Point(0, 0));
                System.Windows.Point pSpliter2 = gridSplitter2.PointToScreen(new System.Windows.Point(0, 0));

                int x = (int)pCenter.X;
                int y = (int)pCenter.Y;

                int width = (int)(pSpliter1.X - pCenter.X);
                int height = (int)(pSpliter2.Y - pCenter.Y);

                string desktopFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);

                // The file name is the number of seconds since 1970-01-01 UTC, rounded by
                // Convert.ToInt64, and the file is written to the desktop folder.
                DateTime now = DateTime.UtcNow;
                DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                TimeSpan span = now - unixEpoch;

                libScreenPicture.Init(0, 0, x, y, width, height, 80);
                libScreenPicture.StartPic(desktopFolder + @"/" + Convert.ToInt64(span.TotalSeconds).ToString() + ".png");

                PopupWindow popupWindow = new PopupWindow();
                popupWindow.Show();
            }
        }

        /// <summary>
        /// Handles document actions from the teacher panel; page changes need nothing here because
        /// the board reports them through OnEventBoardDocPageTurn.
        /// </summary>
        private void OnEventPannelDocPlayOpt(enumDocPlayOperation opt,string docId, int pageIndex)
        {
            switch (opt)
            {
                case enumDocPlayOperation.enuDocPlayStart:
                    // The main video goes home with its flag kept, the board takes the center, and
                    // both shape indices are reset before playback starts.
                    MoveMainPlayCtrlToOriginal();
                    gridCenter.Children.Clear();
                    gridCenter.Children.Add(playDocGraphBoard);
                    playDocGraphBoard.graphBoardView.GblGraphBoard.ShowBoard();
                    playDocGraphBoard.Visibility = System.Windows.Visibility.Visible;
                    playDocGraphBoard.CurShapeIndexTeacher = 0;
                    playDocGraphBoard.CurShapeIndexStudent = 100000000;
                    // A non-zero result counts as failure: an error message is shown and
                    // DocPlayStart is not sent, though the board stays in the center.
                    if(playDocGraphBoard.StartPlayDoc(docId, pageIndex, 0, string.Empty)!=0)
                    {
                        CommMessageBox.Show("播放文档失败，检查网络是否正常", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                        break;
                    }
                    // The name and page count sent to the other side come from the DocumentManager
                    // entry for docId.
                    DocumentManager.DocInfo info = DocumentManager.Instance().Find(docId);
                    libInterfaceClass.DocPlayStart(docId, info.docName, "", info.pageCount, pageIndex, 0);
                    break;
                case enumDocPlayOperation.enuDocPlayRefresh:
                    playDocGraphBoard.RefreshDoc();
                    break;
                case enumDocPlayOperation.enuDocPlayStop:
                    // Stop reverses start: the center is cleared, the board hidden, the flagged
                    // main video returns, and only then is DocPlayStop sent.
                    gridCenter.Children.Clear();
                    playDocGraphBoard.graphBoardView.GblGraphBoard.HideBoard();
                    playDocGraphBoard.Visibility = System.Windows.Visibility.Hidden;
                    MoveMainPlayCtrlToCenter();
                    libInterfaceClass.DocPlayStop(docId);
                    break;
                case enumDocPlayOperation.enuDocScreenCapStart:
                    libInterfaceClass.DocScreenCapStart();
                    break;
                case enumDocPlayOperation.enuDocScreenCapStop:
                    libInterfaceClass.DocScreenCapStop();
                    break;
                case enumDocPlayOperation.enuDocPageChange:
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 媒体索引
        /// <summary>
        /// Routes the four insert actions by source (cloud or local) and direction (start or stop);
        /// mediaId is not used here.
        /// </summary>
        private void OnEventPannelMediaPlayOpt(enumInsertMediaOperation opt,string mediaId,string url)
        {
            switch (opt)
            {
                case enumInsertMediaOperation.enuInsertMediaPlayCloudStart:
                    OnEventInsertMediaCloudStart(url);
                    break;
                case enumInsertMediaOperation.enuInsertMediaPlayCloudStop:
                    OnEventInsertMediaCloudStop(url);
                    break;
                case enumInsertMediaOperation.enuInsertMediaPlayLocalStart:
                    OnEventInsertMediaLocalStart(url);
                    break;
                case enumInsertMediaOperation.enuInsertMediaPlayLocalStop:
                    OnEventInsertMediaLocalStop(url);
                    break;
                default:
                    break;
            }
        }

        private int OnEventInsertMediaCloudStart(string url)
        {
            // String.Contains is ordinal and case-sensitive, so only a lowercase ".mp4" anywhere
            // in the url selects MP4, and every other url is treated as MP3.
            libInterfaceClass.enumInsertMediaType mediaType = url.Contains(".mp4")
                ? enumInsertMediaType.MP4
                : enumInsertMediaType.MP3;

            // The local layout switches before the library call; the library's return value is
            // passed back, but OnEventPannelMediaPlayOpt ignores it.
            InsertMediaStartTchr(mediaType);
            return libInterfaceClass.StartInsertMediaCloud(url, mediaType);
        }

        private void OnEventInsertMediaCloudStop(string url)
        {
            libInterfaceClass.enumInsertMediaType mediaType = url.Contains(".mp4")
                ? enumInsertMediaType.MP4
                : enumInsertMediaType.MP3;

            InsertMediaStopTchr(mediaType);
            libInterfaceClass.StopInsertMediaCloud(url, mediaType);
        }

        private int OnEventInsertMediaLocalStart(string url)
        {
            libInterfaceClass.enumInsertMediaType mediaType = url.Contains(".mp4")
                ? enumInsertMediaType.MP4
                : enumInsertMediaType.MP3;

            InsertMediaStartTchr(mediaType);
            return libInterfaceClass.StartInsertMediaLocal(url, mediaType);
        }

        private void OnEventInsertMediaLocalStop(string url)
        {
            libInterfaceClass.enumInsertMediaType mediaType = url.Contains(".mp4")
                ? enumInsertMediaType.MP4
                : enumInsertMediaType.MP3;

            InsertMediaStopTchr(mediaType);
            libInterfaceClass.StopInsertMediaLocal(url, mediaType);
        }

        /// <summary>
        /// The panel's CurInsertMediaType is set first because OnMoveToCent reads it to refuse
        /// switches during an MP4 insert. Only MP4 takes over the center; MP3 leaves the layout
        /// alone.
        /// </summary>
        private void InsertMediaStartTchr(libInterfaceClass.enumInsertMediaType mediaType)
        {
            teacherPanel.Dispatcher.Invoke(new Action(() =>
            {
                teacherPanel.insertMediaPlayStart();
                teacherPanel.CurInsertMediaType = mediaType;
            }));
            if (mediaType == enumInsertMediaType.MP4)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // 暂停主播视频
                    if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingRealVideo)
                    {
                        // Real video is moved out with its flag kept, while a document is only
                        // hidden; either one can be restored by InsertMediaStopTchr.
                        MoveMainPlayCtrlToOriginal();

                    }
                    else // 暂停课件播放
                    {
                        if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                        {
                            playDocGraphBoard.graphBoardView.GblGraphBoard.HideBoard();
                            playDocGraphBoard.Visibility = Visibility.Hidden;
                        }
                    }

                    // Whatever was in the center is cleared before the insert player is added.
                    gridCenter.Children.Clear();
                    gridCenter.Children.Add(InsertMediaPlayCtrl);
                    InsertMediaPlayCtrl.Visibility = Visibility.Visible;

                }));
            }

        }

        /// <summary>
        /// Resets the panel's insert type to None. For MP4 it restores whichever content the panel
        /// still reports as playing, real video or document.
        /// </summary>
        private void InsertMediaStopTchr(libInterfaceClass.enumInsertMediaType mediaType)
        {
            this.Dispatcher.Invoke(new Action(() =>
                {
                    teacherPanel.insertMediaPlayStop();
                    teacherPanel.CurInsertMediaType = enumInsertMediaType.None;
                }));

            if (mediaType == enumInsertMediaType.MP4)
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        InsertMediaPlayCtrl.Visibility = Visibility.Hidden;
                        gridCenter.Children.Clear();
                        // 继续播放主播视频
                        if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingRealVideo)
                        {
                            MoveMainPlayCtrlToCenter();
                        }
                        else // 继续播放课件     
                        {
                            if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                            {
                                gridCenter.Children.Add(playDocGraphBoard);
                                playDocGraphBoard.graphBoardView.GblGraphBoard.ShowBoard();
                                playDocGraphBoard.Visibility = Visibility.Visible;
                            }
                        }
                    }));
            }
        }

        /// <summary>
        /// Student-side start with no panel insert state. Like the teacher path, only MP4 hides
        /// real video or the document and puts the insert player in the center.
        /// </summary>
        private void InsertMediaStartStu(libInterfaceClass.enumInsertMediaType mediaType)
        {
            if (mediaType == enumInsertMediaType.MP4)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // 暂停学生视频
                    if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingRealVideo)
                    {
                        MoveMainPlayCtrlToOriginal();
                    }
                    else if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)// 暂停课件播放
                    {
                        playDocGraphBoard.graphBoardView.GblGraphBoard.HideBoard();
                        playDocGraphBoard.Visibility = Visibility.Hidden;
                    }

                    gridCenter.Children.Clear();
                    gridCenter.Children.Add(InsertMediaPlayCtrl);
                    InsertMediaPlayCtrl.Visibility = Visibility.Visible;
                }));
            }
        }

        /// <summary>
        /// Student-side counterpart of InsertMediaStopTchr, restoring from studentPanel's playing
        /// content.
        /// </summary>
        private void InsertMediaStopStu(libInterfaceClass.enumInsertMediaType mediaType)
        {
            if (mediaType == enumInsertMediaType.MP4)
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        InsertMediaPlayCtrl.Visibility = Visibility.Hidden;
                        gridCenter.Children.Clear();
                        // 继续播放学生视频
                        if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingRealVideo)
                        {
                            MoveMainPlayCtrlToCenter();
                        }
                        else if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)// 继续播放课件
                        {
                            gridCenter.Children.Add(playDocGraphBoard);
                            playDocGraphBoard.graphBoardView.GblGraphBoard.ShowBoard();
                            playDocGraphBoard.Visibility = Visibility.Visible;
                        }
                    }));
            }
        }

        /// <summary>
        /// Only a student client reacts; the teacher starts inserts from its own panel through
        /// OnEventPannelMediaPlayOpt. The result is always 0.
        /// </summary>
        public int StartInsertMedia(string url)
        {
            if (UserInfo.userType == enuClientType.Student)
            {
                InsertMediaStartStu(url.Contains(".mp4") ? enumInsertMediaType.MP4 : enumInsertMediaType.MP3);
            }
            return 0;
        }

        /// <summary>
        /// Same as the url overload but with the type already known; the result is always 0.
        /// </summary>
        public int StartInsertMedia(libInterfaceClass.enumInsertMediaType mediaType)
        {
            if (UserInfo.userType == enuClientType.Student)
            {
                InsertMediaStartStu(mediaType);
            }
            return 0;
        }

        /// <summary>
        /// Both roles react to a stop, each with its own restore path; the type comes from the same
        /// ".mp4" check as the start handlers.
        /// </summary>
        public int StopInsertMedia(string url)
        {

            if (UserInfo.userType == enuClientType.Teacher)
            {
                InsertMediaStopTchr(url.Contains(".mp4") ? enumInsertMediaType.MP4 : enumInsertMediaType.MP3);
            }
            else if (UserInfo.userType == enuClientType.Student)
            {
                InsertMediaStopStu(url.Contains(".mp4") ? enumInsertMediaType.MP4 : enumInsertMediaType.MP3);
            }
            return 0;
        }

        public int StopInsertMedia(libInterfaceClass.enumInsertMediaType mediaType)
        {

            if (UserInfo.userType == enuClientType.Teacher)
            {
                InsertMediaStopTchr(mediaType);
            }
            else if (UserInfo.userType == enuClientType.Student)
            {
                InsertMediaStopStu(mediaType);
            }
            return 0;
        }
        #endregion

        #region 学生操作课程事件处理
        /// <summary>
        /// Student course actions. Begin starts the network timer, the real-time window and the
        /// class timer, but sends no begin notice; that notice comes only from the teacher.
        /// </summary>
        public void OnEventClassOptStudentHandler(enumCourseOperation opt)
        {
            if (enumCourseOperation.enuCourseBegin == opt)
            {
                studentPanel.netinfo.NetTimer.Start();
                SetBeginRealTime();
                timer.Start();
            }
            else if (enumCourseOperation.enuCourseEnd == opt)
            {
                // 学生不需要结束视频，也不用等待， 教师发出请求后，sdk会结束课程，sdk会结束所有房间的视屏
                // 如果客户端结束视频，会出现某个流没有关闭的问题。
                studentPanel.netinfo.NetTimer.Stop();
                // Any full-screen window is closed before the modal leave dialog is shown.
                LeaveWnd leaveWnd = new LeaveWnd("课程已结束, 即将离开教室", 5);
                if (fullScreenWnd != null)
                {
                    fullScreenWnd.Close();
                    fullScreenWnd = null;
                }
                leaveWnd.ShowDialog();

                OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.LeaveClassRoom, conRoomInfo.CourseId, UserInfo.userId);
                EvtClassIsOver();

            }
            else if(enumCourseOperation.enuCourseSnapImage==opt)
            {
                // Same capture as the teacher snapshot: the center grid bounded by the two
                // splitters, saved to the desktop under a seconds-since-1970 name.
                System.Windows.Point pCenter = gridCenter.PointToScreen(new System.Windows.Point(0, 0));
                System.Windows.Point pSpliter1 = gridSplitter1.PointToScreen(new System.Windows.Point(0, 0));
                System.Windows.Point pSpliter2 = gridSplitter2.PointToScreen(new System.Windows.Point(0, 0));

                int x = (int)pCenter.X;
                int y = (int)pCenter.Y;

                int width = (int)(pSpliter1.X - pCenter.X);
                int height = (int)(pSpliter2.Y - pCenter.Y);

                string desktopFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);

                DateTime now = DateTime.UtcNow;
                DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                TimeSpan span = now - unixEpoch;

                libScreenPicture.Init(0, 0, x, y, width, height, 80);
                libScreenPicture.StartPic(desktopFolder + @"/" + Convert.ToInt64(span.TotalSeconds).ToString() + ".png");

                PopupWindow popupWindow = new PopupWindow();
                popupWindow.Show();
            }
        }
        #endregion

        #region  学生举手
        /// <summary>
        /// A hand-raise carries ConfigData.UserId and ServerTime converted by
        /// PubMethod.ConvertDateTimeInt; withdrawing sends only the id.
        /// </summary>
        private void OnEventHandOpt(libInterfaceClass.enumAnswerState answerOpt)
        {
            switch (answerOpt)
            {
                case libInterfaceClass.enumAnswerState.enuAnswerApply:
                    libInterfaceClass.AnswerApply(ConfigData.UserId, PubMethod.ConvertDateTimeInt(ServerTime));
                    break;
                case libInterfaceClass.enumAnswerState.enuAnswerUnApply:
                    libInterfaceClass.AnswerUnApply(ConfigData.UserId);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 学生列表控制
        /// <summary>
        /// Answering is allowed in class or during rest, and an empty student list makes a
        /// double-click do nothing.
        /// </summary>
        private void OnListStudentCtrlDbClick(string userId)
        {
            if(classState.GetClassState()!= enuClassState.InClass && classState.GetClassState() != enuClassState.Rest)
            {
                CommMessageBox.Show("非上课状态不能解答学生", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            if (listStudentInfo.Count <= 0)
            {
                return;
            }

            // The list control is marked as operating on this id before the answer starts, then
            // the teacher's own board becomes the main video and that is announced on channel 0.
            listStudentCtrl.AnswerId = userId;
            listStudentCtrl.ClickState = enuStuDoubleState.enuStateOperating;

            // 开始方法学生
            StartAnswerStudent(userId);

            MovePlayCtrlToCent(rightBoardPlayCtrl);
            libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, UserInfo.userId, 0);
        }

        /// <summary>
        /// Clears the list's link marks, stops the student, and puts the teacher's board back as
        /// the main video.
        /// </summary>
        private void OnListStudentCtrlUnLink(string userId)
        {
            if (listStudentInfo.Count <= 0)
            {
                return;
            }
            listStudentCtrl.linkDictionary.Clear();
            // 主持人不进中席，也不放大
            StopAnswerStudent(userId);

            MovePlayCtrlToCent(rightBoardPlayCtrl);
            libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, UserInfo.userId, 0);
        }

        /// <summary>
        /// Copies new answer states from the list control into matching entries and clears their
        /// answerOptTime to 0; ids absent from the dictionary keep their entries. The list is not
        /// reordered here.
        /// </summary>
        private void OnListStudentCtrlChange(Dictionary<string, libInterfaceClass.enumAnswerState> answerStates)
        {
            for (int i = 0; i < listStudentInfo.Count; ++i)
            {
                if (answerStates.ContainsKey(listStudentInfo[i].userId))
                {
                    stUserInfo user = new stUserInfo();
                    user.userId = listStudentInfo[i].userId;
                    user.userName = listStudentInfo[i].userName;
                    user.headUrl = listStudentInfo[i].headUrl;
                    user.answerState = (int)answerStates[listStudentInfo[i].userId];
                    user.role = listStudentInfo[i].role;
                    user.answerOptTime = 0;

                    // stUserInfo is a value type, so items are rebuilt and written back by index
                    // instead of being changed in place.
                    listStudentInfo[i] = user;
                }
            }
            // Reassigning the same list is what triggers the UI rebuild in the setter.
            ListStudentInfo = listStudentInfo;
        }

        /// <summary>
        /// Switching to a different student stops the previous one first; choosing the same student
        /// again sends no stop. The left feed icons are reset before the new id is set.
        /// </summary>
        public void StartAnswerStudent(string userId)
        {
            if ((curStudentId != "") && (curStudentId != userId))
            {
                libInterfaceClass.AnswerStop(CurStudentId);
                UpdateStudentAnswerState(CurStudentId, enumAnswerState.enuAnswerStop);
            }
            leftHeadPlayCtrl.UpdateOCImage(true);
            leftBoardPlayCtrl.UpdateOCImage(true);
            leftWidePlayCtrl.UpdateOCImage(true);
            // The setter checks the id against ListStudentInfo; an unknown id is cleared, and
            // AnswerStart is then sent with an empty id.
            CurStudentId = userId;
            UpdateHead(userId);
            UpdateOtherName();
            // The student's current shape index is sent with the start so drawing continues from
            // there.
            libInterfaceClass.AnswerStart(CurStudentId, playDocGraphBoard.CurShapeIndexStudent);

        }

        /// <summary>
        /// AnswerStop goes out only when userId is the current student, but the current student is
        /// cleared in every case.
        /// </summary>
        private void StopAnswerStudent(string userId)
        {
            if ((curStudentId != "") && (curStudentId == userId))
            {
                libInterfaceClass.AnswerStop(CurStudentId);
                UpdateStudentAnswerState(CurStudentId, enumAnswerState.enuAnswerStop);

            }
            leftHeadPlayCtrl.UpdateOCImage(true);
            leftBoardPlayCtrl.UpdateOCImage(true);
            leftWidePlayCtrl.UpdateOCImage(true);
            CurStudentId = "";
            listStudentCtrl.AnswerId = CurStudentId;
            UpdateOtherName();
        }
        #endregion

        #region 操作文档
        /// <summary>
        /// Pass-through of a local page turn, with its click index and H5 state, to the library.
        /// </summary>
        private void OnEventBoardDocPageTurn(string docId, int pageAction, int pageIndex, int clickIndex,string H5State)
        {
            libInterfaceClass.DocPageTurn(docId, pageAction, pageIndex, clickIndex, H5State);
        }
        #endregion

        #region 通知对方课堂状态
        /// <summary>
        /// Only a student client applies a delay for its own course, and only once per session:
        /// both end times move later by delayTime minutes, so 15 adds a quarter hour.
        /// </summary>
        public void OnDelayCourseTime(string courseId, int delayTime)
        {
            if ((UserInfo.userType == enuClientType.Student) && (courseId == conRoomInfo.CourseId))
            {
                if(bCourseTimeDelayed)
                {
                    return;
                }
                endTime += new TimeSpan(0, delayTime, 0);
                endRealTime += new TimeSpan(0, delayTime, 0);
                bCourseTimeDelayed = true;
            }
        }

        /// <summary>
        /// Handles presence changes. A one-to-one course rewrites the left label with an online or
        /// offline suffix; other course types maintain conRoomInfo.ListStudentInfo. A student whose
        /// peer goes offline turns its own mic off.
        /// </summary>
        public void UpdateOnlineAndOffline(string userId, string userName, int online)
        {
            if (conRoomInfo.courseType == enuCourseType.courseOne2One)
            {
                // An empty name falls back to the generic other-party text before the status
                // suffix is added.
                string strName = userName == "" ? "对方" : userName;
                if (online == 0)
                {
                    if (conRoomInfo.IsTeacher == false)
                    {
                        libInterfaceClass.SetMicStatus(0); // 学生只能关闭自己的声音
                    }
                    strName += "(离线)";
                }
                else
                {
                    if (conRoomInfo.IsTeacher == true)
                    {
                        // In one-to-one the teacher keeps exactly one student entry at index 0,
                        // which OnMoveToCent and UpdateUserState read.
                        conRoomInfo.ListStudentInfo.Clear();
                        stUserInfo userInfo = new stUserInfo();
                        userInfo.userId = userId;
                        userInfo.userName = userName;
                        conRoomInfo.ListStudentInfo.Insert(0, userInfo);
                    }
                    else
                    {
                        conRoomInfo.TeacherId = userId;
                        conRoomInfo.TeacherName = userName;
                    }
                    strName += "(在线)";
                }
                OtherName = strName;
            }
            else
            {
                if (online == 0) // 下线
                {
                    if (conRoomInfo.IsTeacher)
                    {
                        foreach (var item in conRoomInfo.ListStudentInfo)
                        {
                            if (item.userId == userId)
                            {
                                // Breaking right after Remove matters: continuing the foreach over
                                // a changed List would throw InvalidOperationException.
                                conRoomInfo.ListStudentInfo.Remove(item);
                                break;
                            }
                        }
                    }
                    else
                    {
                        libInterfaceClass.SetMicStatus(0);// 学生只能关闭自己的声音
                    }

                    // The label changes only when the user who left is the one answering.
                    if (CurStudentId == userId)
                    {
                        OtherName = userName + "(离线)";
                    }
                }
                else // 上线
                {
                    if (conRoomInfo.IsTeacher)
                    {
                        // An existing entry for the user is removed before the new one is added,
                        // so a rejoin causes no duplicate and moves the user to the end.
                        foreach (var item in conRoomInfo.ListStudentInfo)
                        {
                            if (item.userId == userId)
                            {
                                conRoomInfo.ListStudentInfo.Remove(item);
                                break;
                            }
                        }
                        stUserInfo userInfo = new stUserInfo();
                        userInfo.userId = userId;
                        userInfo.userName = userName;
                        conRoomInfo.ListStudentInfo.Add(userInfo);
                    }
                    else
                    {
                        conRoomInfo.TeacherId = userId;
                        conRoomInfo.TeacherName = userName;
                    }
                }
            }
        }
        #endregion

        #region 学生列表操作
        /// <summary>
        /// On a student client, an update about the local user also changes its panel, drawing bar
        /// and shape index, and refreshes the teacher-side feed icons. Then the matching list entry
        /// gets the new state and time, the list is reordered, and the UI is rebuilt.
        /// </summary>
        public void UpdateStudentAnswerState(string userId, libInterfaceClass.enumAnswerState state, uint answerOptTime = 0, int shapeIndex = 0)
        {
            if ((UserInfo.userType == enuClientType.Student) && (userId == UserInfo.userId))
            {
                studentPanel.ChangeAnswerState(state);
                if (state == enumAnswerState.enuAnswerStart)
                {
                    // Drawing is enabled only while answering, continuing from the shape index the
                    // teacher passed.
                    playDocGraphBoard.EnableGraphBar(true);
                    playDocGraphBoard.CurShapeIndexStudent = shapeIndex;
                    playDocGraphBoard.graphBoardView.GraphBoardWindow.LocalShapeIndex = shapeIndex;
                }
                else
                {
                    playDocGraphBoard.EnableGraphBar(false);
                }
                UpdateOCImage((int)enumMemberPannelType.PannelTeacherHead, true);
                UpdateOCImage((int)enumMemberPannelType.PannelTeacherBorad, true);
                UpdateOCImage((int)enumMemberPannelType.PannelTeacherWide, true);
            }

            for (int i = 0; i < listStudentInfo.Count; ++i)
            {
                if (listStudentInfo[i].userId == userId)
                {
                    libInterfaceClass.stUserInfo user = new libInterfaceClass.stUserInfo();
                    user.userId = listStudentInfo[i].userId;
                    user.userName = listStudentInfo[i].userName;
                    user.headUrl = listStudentInfo[i].headUrl;
                    user.answerState = (int)state;
                    user.answerOptTime = answerOptTime;
                    user.role = listStudentInfo[i].role;

                    listStudentInfo[i] = user;
                }
            }
            // The field itself is passed by ref, so after this call it points at the newly ordered
            // list.
            OrderStudentList(ref listStudentInfo);
            ListStudentInfo = listStudentInfo;
        }

        /// <summary>
        /// Groups entries as answering, applying, everyone else, then role 2. The role test comes
        /// first, so a role 2 entry goes last in any state. For example A applying at 20, B
        /// applying at 10, C idle and D with role 2 give B, A, C, D.
        /// </summary>
        public void OrderStudentList(ref List<stUserInfo> listStudentInfo)
        {
            List<stUserInfo> listAnswer = new List<stUserInfo>();
            List<stUserInfo> listUnAnswer = new List<stUserInfo>();
            List<stUserInfo> listOpting = new List<stUserInfo>();

            List<stUserInfo> listTeacher = new List<stUserInfo>();

            foreach (var e in listStudentInfo)
            {
                if (e.role == 2)
                {
                    listTeacher.Add(e);
                }
                else if (e.answerState == (int)libInterfaceClass.enumAnswerState.enuAnswerStart)
                {
                    listOpting.Add(e);
                }
                else if (e.answerState == (int)libInterfaceClass.enumAnswerState.enuAnswerApply)
                {
                    listAnswer.Add(e);
                }
                else
                {
                    listUnAnswer.Add(e);
                }
            }

            // Applicants are ordered by application time, then name, then id. The answering group
            // keeps its input order, and the other two groups are sorted by name; List.Sort is
            // unstable, so equal keys may swap.
            listAnswer.Sort(FuncOrderByRules);
            listUnAnswer.Sort(FuncOrderByName);
            listTeacher.Sort(FuncOrderByName);

            List<stUserInfo> listOrdered = new List<stUserInfo>();

            if (listOpting.Count > 0)
            {
                listOrdered.AddRange(listOpting);
            }

            if (listAnswer.Count > 0)
            {
                listOrdered.AddRange(listAnswer);
            }

            if (listUnAnswer.Count > 0)
            {
                listOrdered.AddRange(listUnAnswer);
            }

            if (listTeacher.Count > 0)
            {
                listOrdered.AddRange(listTeacher);
            }

            listStudentInfo = listOrdered;
        }

        private int FuncOrderByName(stUserInfo left, stUserInfo right)
        {
            // Uses culture-sensitive String.CompareTo on the names.
            return left.userName.CompareTo(right.userName); // 按名字排
        }

        private int FuncOrderByID(stUserInfo left, stUserInfo right)
        {
            return left.userId.CompareTo(right.userId); // 按ID排
        }

        /// <summary>
        /// Earlier answerOptTime first; equal times fall back to name and then id, so two entries
        /// compare equal only when all three match.
        /// </summary>
        private int FuncOrderByRules(stUserInfo left, stUserInfo right)
        {
            if (left.answerOptTime < right.answerOptTime)
            {
                return -1;
            }
            else if (left.answerOptTime > right.answerOptTime)
            {
                return 1;
            }
            else
            {
                int nameResult = FuncOrderByName(left, right);
                if (nameResult == 0)
                {
                    return FuncOrderByID(left, right);
                }
                return nameResult;
            }
        }
        #endregion

        #region  主播
        /// <summary>
        /// Applies a remote main-video switch. Channel 3 selects a wide control and any other value
        /// a board control; the local user's id selects the right side and any other id the left.
        /// </summary>
        public void TsMainPlay(string userId, int channelId)
        {
            libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, "主播切换");
            libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, "mainId: " + userId + " self: " + UserInfo.userId + " oldMainId: " + mainPlayId + " channelId: " + channelId);
            //一对一课程直接切换主播
            if (conRoomInfo.courseType == enuCourseType.courseOne2One)
            {
                // One-to-one switches the controls directly, without recording mainPlayId or
                // updating the head and name.
                if (userId == UserInfo.userId)
                {
                    if (channelId == 3)
                    {
                        MovePlayCtrlToCent(rightWidePlayCtrl);
                    }
                    else
                    {
                        MovePlayCtrlToCent(rightBoardPlayCtrl);
                    }
                }
                else
                {
                    if (channelId == 3)
                    {
                        MovePlayCtrlToCent(leftWidePlayCtrl);
                    }
                    else
                    {
                        MovePlayCtrlToCent(leftBoardPlayCtrl);
                    }
                }
                return;
            }

            // When the local user is main, only the right control moves; mainPlayId is not
            // changed.
            if (userId == UserInfo.userId)
            {
                if (channelId == 3)
                {
                    libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, "主播是自己的广角数据");
                    MovePlayCtrlToCent(rightWidePlayCtrl);
                }
                else
                {
                    libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, "主播是自己的白板");
                    MovePlayCtrlToCent(rightBoardPlayCtrl);
                }
                return;
            }
            else
            {
                // An empty id is logged and ignored, leaving the layout as it was.
                if (userId == "")
                {
                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "主播ID为空，切换失败");
                    return;
                }

                // mainPlayId is recorded before the move so UpdateOtherName can show the new main
                // user's name.
                mainPlayId = userId;
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "开始切换主播");

                if (channelId == 3)
                {
                    MovePlayCtrlToCent(leftWidePlayCtrl);
                }
                else
                {
                    MovePlayCtrlToCent(leftBoardPlayCtrl);
                }
                UpdateHead(userId);
                UpdateOtherName();
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "完成主播切换");
            }
        }
        #endregion

        #region 课程状态切换
        /// <summary>
        /// Maps the server's class state to panel transitions. In-class also fixes the real begin
        /// time once, and rest starts a five-minute pause.
        /// </summary>
        public void TsClassState(int nState)
        {
            if (nState == (int)enuClassState.BeforeClass)
            {
                classState.ChangeToBeforeClassState();
            }
            else if (nState == (int)enuClassState.InClass)
            {
                SetBeginRealTime();
                classState.ChangeToInClassState();
            }
            else if (nState == (int)enuClassState.AfterClass)
            {
                classState.ChangeToAfterClassState();
                // The end handlers show a modal dialog, so they are marshalled to the UI thread
                // with Invoke, which also makes this call wait until the dialog closes.
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (UserInfo.userType == enuClientType.Teacher)
                        {
                            OnEventClassOptHandler(enumCourseOperation.enuCourseEnd);
                        }
                        else
                        {
                            OnEventClassOptStudentHandler(enumCourseOperation.enuCourseEnd);
                        }
                    }));
            }
            else if (nState == (int)enuClassState.Rest)
            {
                SetPauseTime();
                classState.ChangeToRestState();
            }
        }
        #endregion

        #region 播放文档
        /// <summary>
        /// Shows a document sent by the other side. Dispatcher.Invoke is synchronous, so nResult
        /// holds the board's result by the time it is returned.
        /// </summary>
        public int StartPlayDoc(libInterfaceClass.MsgDocPlayStart req)
        {
            int nResult = -1;
            this.Dispatcher.Invoke(new Action(() =>
                {
                    if (UserInfo.userType == enuClientType.Teacher)
                    {
                        teacherPanel.SetCurPlayContent(enumClassPlayingContent.PlayingDocument);
                        teacherPanel.DocPlayState = enumDocPlayState.enuDocPlayStarted;
                        teacherPanel.SetDocRadioBtnChecked(true);   // 按键GUI状态
                    }
                    else
                    {
                        studentPanel.DocName = req.docName;
                        studentPanel.SetCurPlayContent(enumClassPlayingContent.PlayingDocument);
                    }

                    // The main video goes home with its flag kept, as in the teacher's own
                    // document start, so a later stop can bring it back.
                    MoveMainPlayCtrlToOriginal();
                    gridCenter.Children.Clear();
                    gridCenter.Children.Add(playDocGraphBoard);

                    playDocGraphBoard.graphBoardView.GblGraphBoard.ShowBoard();
                    playDocGraphBoard.Visibility = System.Windows.Visibility.Visible;

                    // The document is registered with DocumentManager so a later Find by id can
                    // return its name and page count.
                    DocumentManager.DocInfo docInfo = new DocumentManager.DocInfo();
                    docInfo.docID = req.docId;
                    docInfo.docName = req.docName;
                    docInfo.pageCount = req.pageCount;
                    DocumentManager.Instance().Insert(docInfo);

                    nResult = playDocGraphBoard.StartPlayDoc(req.docId, req.pageIndex, req.clickIndex, req.H5State);

                }));
            return nResult;
        }

        /// <summary>
        /// Stops a remote document only when the student panel reports one playing, returning 0
        /// then and -1 otherwise. On the UI thread it switches back to real video and returns the
        /// flagged main control to the center.
        /// </summary>
        public int StopPlayDoc(libInterfaceClass.MsgDocPlayStop req)
        {
            if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        studentPanel.SetCurPlayContent(enumClassPlayingContent.PlayingRealVideo);
                        playDocGraphBoard.graphBoardView.GblGraphBoard.HideBoard();
                        playDocGraphBoard.Visibility = System.Windows.Visibility.Hidden;
                        gridCenter.Children.Clear();
                        MoveMainPlayCtrlToCenter();
                    }));

                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Page turns are applied only while the student panel shows a document; otherwise -1 is
        /// returned.
        /// </summary>
        public int TurnPageDoc(libInterfaceClass.MsgPageTurn req)
        {
            int result = -1;
            if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    result = playDocGraphBoard.TurnDocPage(req.docId, req.pageAction, req.pageIndex, req.clickIndex, req.H5State);
                }));
            }

            return result;
        }
        #endregion

        #region 同步位图绘画
        /// <summary>
        /// The shape calls share one pattern: the active role's panel must report a document, and
        /// the board call runs through a synchronous Invoke so its result can be returned;
        /// otherwise -1.
        /// </summary>
        public int DrawShape(libInterfaceClass.MsgShapeInfo req, bool bRedraw = false)
        {
            int result = -1;
            if (UserInfo.userType == enuClientType.Teacher)
            {
                if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.DrawShape(req, bRedraw);
                    }));
                }
            }
            else
            {
                if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.DrawShape(req, bRedraw);
                    }));
                }
            }
            return result;
        }

        public int EraseShape(libInterfaceClass.MsgShapeErase req)
        {
            int result = -1;
            if (UserInfo.userType == enuClientType.Teacher)
            {
                if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.EraseShape(req);
                    }));
                }
            }
            else
            {
                if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.EraseShape(req);
                    }));
                }
            }
            return result;
        }

        public int ClearShape(libInterfaceClass.MsgShapeClear req)
        {
            int result = -1;
            if (UserInfo.userType == enuClientType.Teacher)
            {
                if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.ClearShape(req);
                    }));
                }
            }
            else
            {
                if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.ClearShape(req);
                    }));
                }
            }
            return result;
        }

        public int MoveLaser(libInterfaceClass.MsgLaserMove req)
        {
            int result = -1;
            if (UserInfo.userType == enuClientType.Teacher)
            {
                if (teacherPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.MoveLaser(req);
                    }));
                }
            }
            else
            {
                if (studentPanel.GetCurPlayContent() == enumClassPlayingContent.PlayingDocument)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        result = playDocGraphBoard.MoveLaser(req);
                    }));
                }
            }
            return result;
        }
        #endregion

        #region 开通和关闭音视频时通知对方
        /// <summary>
        /// Runs when the stream login succeeds. A teacher whose class is open or resting, as
        /// reported by state or by the panel, writes the open state back to the caller and sends
        /// the begin notice once. A student gets the drawing bar only in a one-to-one course.
        /// </summary>
        public void OnConnectStreamSuccess(string mainId, int channelId,ref int state)
        {
            lock (lockNotifyBeginClass)
            {
                mainPlayId = mainId;
                bLoginStreamer = true;
                if (UserInfo.userType == enuClientType.Teacher)
                {
                    if (state == (int)libInterfaceClass.enumClassState.enuClassOpen
                        || classState.GetClassState() == enuClassState.InClass
                        || state == (int)libInterfaceClass.enumClassState.enuClassRest
                        || classState.GetClassState() == enuClassState.Rest)
                    {
                        // state is a ref parameter, so forcing it to open changes the value the
                        // caller sees.
                        state = (int)libInterfaceClass.enumClassState.enuClassOpen;
                        SetBeginRealTime();
                        NotifyBeginClass(channelId);
                    }
                }
                else // 学生端
                {
                    if(conRoomInfo.courseType==enuCourseType.courseOne2One)
                    {
                        playDocGraphBoard.EnableGraphBar(true);
                    }
                    else
                    {
                        playDocGraphBoard.EnableGraphBar(false);
                    }                    
                }
            }
        }

        /// <summary>
        /// Only teacher channels change icons here, and the wide one only in the three-view layout;
        /// any other channel id is ignored.
        /// </summary>
        public void UpdateOCImage(int channelid, bool bOpen)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelTeacherHead)
                {
                    rightHeadPlayCtrl.UpdateOCImage(bOpen);
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelTeacherBorad)
                {
                    rightBoardPlayCtrl.UpdateOCImage(bOpen);
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelTeacherWide)
                {
                    if (conRoomInfo.ViewNum == 3)
                    {
                        rightWidePlayCtrl.UpdateOCImage(bOpen);
                    }
                }
            }));
        }


        /// <summary>
        /// Shows or hides the video area of the control that matches the channel. Wide channels
        /// count only when ViewNum is 3, and the single-voice channel instead shows a microphone
        /// warning while it is offline.
        /// </summary>
        public void VideoOnline(int channelid, bool bOnline)
        {

            this.Dispatcher.Invoke(new Action(() =>
            {
                if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelTeacherHead)
                {
                    if (bOnline == true)
                    {
                        rightHeadPlayCtrl.playHost.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        rightHeadPlayCtrl.playHost.Visibility = Visibility.Hidden;
                    }
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelTeacherBorad)
                {
                    if (bOnline == true)
                    {
                        rightBoardPlayCtrl.playHost.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        rightBoardPlayCtrl.playHost.Visibility = Visibility.Hidden;
                    }
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelTeacherWide)
                {
                    if (conRoomInfo.ViewNum == 3)
                    {
                        if (bOnline == true)
                        {
                            rightWidePlayCtrl.playHost.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            rightWidePlayCtrl.playHost.Visibility = Visibility.Hidden;
                        }
                    }
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelSingleVoice)
                {
                    // The warning is collapsed while the voice channel is online and visible with
                    // a tooltip while it is not.
                    teaMuteWarning.Visibility = bOnline == true ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    if (teaMuteWarning.Visibility == System.Windows.Visibility.Visible)
                        this.teaMuteWarning.ToolTip = "麦克风异常，请检测设备";
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelStudentHead)
                {
                    if (bOnline == true)
                    {
                        leftHeadPlayCtrl.playHost.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        leftHeadPlayCtrl.playHost.Visibility = Visibility.Hidden;
                    }
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelStudentBorad)
                {
                    if (bOnline == true)
                    {
                        leftBoardPlayCtrl.playHost.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        leftBoardPlayCtrl.playHost.Visibility = Visibility.Hidden;
                    }
                }
                else if (channelid == (int)libInterfaceClass.enumMemberPannelType.PannelStudentWide)
                {
                    if (conRoomInfo.ViewNum == 3)
                    {
                        if (bOnline == true)
                        {
                            leftWidePlayCtrl.playHost.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            leftWidePlayCtrl.playHost.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }));
        }
        #endregion

        #region  刷新相关
        /// <summary>
        /// Returns the first name matching CurStudentId, or the generic student text when nothing
        /// matches.
        /// </summary>
        public string GetCurStudentName()
        {
            foreach (var e in ListStudentInfo)
            {
                if (CurStudentId == e.userId)
                {
                    return e.userName;
                }
            }
            return "学生";
        }

        /// <summary>
        /// Rebuilds the list control from a snapshot array of ListStudentInfo, bracketed by
        /// UpdateState start and finish. It touches the list control directly, so it must run on
        /// the UI thread, as the ListStudentInfo setter arranges.
        /// </summary>
        public void UpdateStudentList()
        {
            ObservableCollection<StudentInfo> studentList = new ObservableCollection<StudentInfo>();
            listStudentCtrl.UpdateState = enumUpdateStuListState.enuUpdateStart;

            foreach (var e in ListStudentInfo.ToArray())
            {
                StudentInfo info = new StudentInfo();

                info.Id = e.userId;
                info.Name = e.userName;
                info.Role = e.role;
                if (UserInfo.userType == enuClientType.Student)
                {
                    info.IsShowTip = false;
                }
                // 获取头像失败用头像
                info.ImgSource = GetHeadImageSource(e.userId, enuClientType.Student);
                // The link dictionary is cleared whenever an answering entry is found, so it ends
                // up holding only the last such student.
                if (e.answerState == (int)enumAnswerState.enuAnswerStart)
                {
                    listStudentCtrl.linkDictionary.Clear();
                    listStudentCtrl.linkDictionary.Add(info.Id, true);
                }
                studentListCtrl.UpdateItemState(info, e.answerState, listStudentCtrl);

                studentList.Add(info);
            }
            listStudentCtrl.UpdateState = enumUpdateStuListState.enuUpdateFinish;
            labelPeopleCount.Dispatcher.Invoke(new Action(() =>
                {
                    // Twin-teacher courses label the list as classrooms and every other type as
                    // students, each with the current count.
                    if (ConRoomInfo.courseRealType == enuCourseType.courseShuangShi)
                        labelPeopleCount.Content = String.Format("教室列表({0:D})", ListStudentInfo.Count);
                    else
                        labelPeopleCount.Content = String.Format("学生列表({0:D})", ListStudentInfo.Count);
                    labelPeopleCount.FontSize = 14;
                }));

            listStudentCtrl.ListStuInfo = studentList;

            // 讨论中如果学生已经离开了
            if ((UserInfo.userType == enuClientType.Teacher) && (CurStudentId != ""))
            {
                bool studentLeft = true;
                foreach (var item in studentList)
                {
                    if (item.Id == CurStudentId)
                    {
                        studentLeft = false;
                        break;
                    }
                }
                if (studentLeft)
                {
                    leftHeadPlayCtrl.Visibility = Visibility.Hidden;
                    leftHeadPlayCtrl.Visibility = Visibility.Visible;
                    leftBoardPlayCtrl.Visibility = Visibility.Hidden;
                    leftBoardPlayCtrl.Visibility = Visibility.Visible;
                    leftWidePlayCtrl.Visibility = Visibility.Hidden;
                    leftWidePlayCtrl.Visibility = Visibility.Visible;
                    // CurStudentId is cleared only when the board was not already main; if it was,
                    // the old id remains and UpdateHead and UpdateOtherName use it.
                    if (rightBoardPlayCtrl.IsMainPlay == false)
                    {
                        MovePlayCtrlToCent(rightBoardPlayCtrl);
                        libInterfaceClass.NotifyMainVideo(conRoomInfo.CourseId, UserInfo.userId, 0);
                        // 置学生列表为空
                        CurStudentId = "";
                    }
                    UpdateHead(CurStudentId);
                    UpdateOtherName();
                }
            }
        }
        #endregion

        #region 课程逻辑相关
        /// <summary>
        /// Makes the begin notice a one-time event per session; CloseMedia clears it.
        /// </summary>
        bool bNotifiedBeginClass;

        //当播放主播流成功时，通知教室开始
        private void NotifyBeginClass(int channelId)
        {
            if (bNotifiedBeginClass)
            {
                return;
            }
            // Both guards return quietly, so a call made before the stream login is dropped;
            // OnConnectStreamSuccess calls again once the login succeeds.
            if (!bLoginStreamer)
            {
                return;
            }

            bNotifiedBeginClass = true;
            if (mainPlayId == "")
            {
                mainPlayId = UserInfo.userId;
            }

            // A network boot sends 1 and the room's agent id; any other boot type sends 0 and the
            // user's agent id.
            int bootType = ((GlobalData.gblBootType == enuBootType.Net) ? 1 : 0);
            string agentId = (GlobalData.gblBootType == enuBootType.Net ? RoomInfo.AgentID : UserInfo.agentId);
            // The end sent is the scheduled end plus DelayLength, matching the length the
            // ConRoomInfo setter computes.
            libInterfaceClass.BeginClass(bootType,agentId,mainPlayId, channelId, ConRoomInfo.CourseId,
                PubMethod.ConvertDateTimeInt(conRoomInfo.BeginTime), PubMethod.ConvertDateTimeInt(conRoomInfo.EndTime) + conRoomInfo.DelayLength);
        }

        #region 头像图片
        /// <summary>
        /// Returns the head URL stored for the user, or an empty string when the id is not in the
        /// list.
        /// </summary>
        private string GetStudentHeadUrl(string userId)
        {
            foreach (var item in ListStudentInfo)
            {
                if (userId == item.userId)
                {
                    return item.headUrl;
                }
            }
            return "";
        }

        /// <summary>
        /// Looks up a downloaded head file under the dictionary's lock, outside of which the path
        /// is used. The Uri is built as absolute, so a stored path must be absolute or the
        /// constructor throws UriFormatException.
        /// </summary>
        private ImageSource GetHeadImageSource(string userId, enuClientType clienttype)
        {
            string path = "";

            lock (dicHeadFiles.lockDic)
            {
                path = dicHeadFiles.dic.ContainsKey(userId) ? dicHeadFiles.dic[userId] : "";
            }

            // A user whose head file wasn't downloaded gets the default picture for the role.
            if (path == "")
            {
                if (clienttype == enuClientType.Student)
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + @"imgs/defStudent.png";
                }
                else
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + @"imgs/defTeacher.png";
                }
            }

            return new BitmapImage(new Uri(path, UriKind.Absolute));
        }

        // 更新头像
        private void UpdateHead(string leftUserId)
        {
            this.btnHeadRight.Dispatcher.Invoke(new Action(() =>
                {
                    ImageBrush leftBrush = new ImageBrush();
                    ImageBrush rightBrush = new ImageBrush();

                    if (ClientType == enuClientType.Student)
                    {
                        rightBrush.ImageSource = GetHeadImageSource(UserInfo.userId, enuClientType.Student);
                        // 如果上课过程突然学生掉线，客户端必须对应处理
                        if ((leftUserId == "") || (leftUserId == conRoomInfo.TeacherId) || (leftUserId == UserInfo.userId))
                        {
                            leftBrush.ImageSource = GetHeadImageSource(conRoomInfo.TeacherId, enuClientType.Teacher);
                        }
                        else
                        {
                            leftBrush.ImageSource = GetHeadImageSource(leftUserId, enuClientType.Student);
                        }
                    }
                    else
                    {
                        rightBrush.ImageSource = GetHeadImageSource(UserInfo.userId, enuClientType.Teacher);
                        leftBrush.ImageSource = GetHeadImageSource(leftUserId, enuClientType.Student);
                    }

                    btnHeadRight.Background = rightBrush;
                    btnHeadLeft.Background = leftBrush;

                }));
        }


        #endregion

        /// <summary>
        /// Marks the other party offline: the first listed student for a teacher, or the teacher
        /// for a student.
        /// </summary>
        public void UpdateUserState()
        {
            this.Dispatcher.Invoke(new Action(() =>
                {
                    if (clientType == enuClientType.Teacher)
                    {
                        if (conRoomInfo.ListStudentInfo.Count > 0)
                        {
                            OtherName = conRoomInfo.ListStudentInfo[0].userName + "(离线)";
                            UpdateHead(conRoomInfo.ListStudentInfo[0].userId);
                        }
                    }
                    else
                    {
                        OtherName = conRoomInfo.TeacherName + "(离线)";
                        UpdateHead(conRoomInfo.TeacherId);
                    }

                }));
        }

        /// <summary>
        /// A teacher names the left side after CurStudentId and a student after mainPlayId. If no
        /// list entry matches, the label keeps its old text; if several match, the last one wins.
        /// </summary>
        public void UpdateOtherName()
        {
            if (clientType == enuClientType.Teacher)
            {
                if ("" == CurStudentId)
                {
                    OtherName = "对方视频";
                }
                else
                {
                    foreach (var item in ListStudentInfo)
                    {
                        if (CurStudentId == item.userId)
                        {
                            OtherName = item.userName;
                        }
                    }
                }
            }
            else
            {
                if ("" == mainPlayId)
                {
                    OtherName = "对方视频";
                }
                else if (mainPlayId == conRoomInfo.TeacherId)
                {
                    if (conRoomInfo.TeacherName == "")
                    {
                        OtherName = "老师";
                    }
                    else
                    {
                        OtherName = conRoomInfo.TeacherName;
                    }
                }
                else
                {
                    foreach (var item in ListStudentInfo)
                    {
                        if (mainPlayId == item.userId)
                        {
                            OtherName = item.userName;
                        }
                    }
                }
            }

        }
        #endregion

        #region  打开和关闭对讲机逻辑
        /// <summary>
        /// 打开对讲机
        /// </summary>
        /// <param name="strRoomId"></param>
        /// <returns>打开成功返回true，否则返回false</returns>
        public bool OpenMediaChannel(string strRoomId)
        {
            // Any earlier media session is closed first, and the once-per-session flags are
            // cleared, so the extension prompt, a delay and the begin time can all happen again.
            libInterfaceClass.CloseMedia();
            bExtendClassShowed = false;
            bCourseTimeDelayed = false;
            bSetBeginTime = false;
            this.Dispatcher.Invoke(new Action(() =>
                {
                    if (timer != null)
                    {
                        timer.Stop();
                        timer = null;
                    }

                    // The timer runs at background priority on this control's dispatcher, because
                    // this line runs inside Invoke. A course whose Status is 3 goes straight to
                    // the in-class state and its timer starts here.
                    timer = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, 200), DispatcherPriority.Background, OnTimerUpdateClassTime, Dispatcher.CurrentDispatcher);
                    if (ConRoomInfo.Status == 3)
                    {
                        SetBeginRealTime();
                        classState.ChangeToInClassState();
                        timer.Start();
                    }
                }));

            // Describes the room to the library; the capture crop is the same center-grid area
            // used by the snapshot.
            libInterfaceClass.stuCourseInfo courseInfo = new libInterfaceClass.stuCourseInfo();
            courseInfo.szRoomId = strRoomId;
            courseInfo.nRoomType = (int)conRoomInfo.courseType;
            // Only the managed-class course type sets the record flag to 1; every other type sends
            // 0.
            courseInfo.bTuoGuanBanRecord = (conRoomInfo.courseRealType == enuCourseType.courseTuoguanban ? 1 : 0);
            courseInfo.IsLive = conRoomInfo.IsLive;
            courseInfo.viewNum = conRoomInfo.ViewNum;

            courseInfo.encoderWidth = 0;
            courseInfo.encoderHeight = 0;
            courseInfo.screenBitrate = 256000;
            // 采集区域

            this.Dispatcher.Invoke(new Action(() =>
            {
                System.Windows.Point pCenter = gridCenter.PointToScreen(new System.Windows.Point(0, 0));
                System.Windows.Point pSpliter1 = gridSplitter1.PointToScreen(new System.Windows.Point(0, 0));
                System.Windows.Point pSpliter2 = gridSplitter2.PointToScreen(new System.Windows.Point(0, 0));

                courseInfo.cropX = (int)pCenter.X;
                courseInfo.cropY = (int)pCenter.Y;

                courseInfo.cropWidth = (int)(pSpliter1.X - pCenter.X);
                courseInfo.cropHeight = (int)(pSpliter2.Y - pCenter.Y);
            }));

            // The unmanaged copy of the course info lives for the OpenMedia call and is freed
            // after it.
            IntPtr pCourseInfo = Marshal.AllocHGlobal(Marshal.SizeOf(courseInfo));
            // The struct is copied into unmanaged memory because OpenMedia takes a pointer.
            Marshal.StructureToPtr(courseInfo, pCourseInfo, true);

            // Handle order: right board, right head, right wide, left board, left head, left wide,
            // insert player. Any non-zero result means failure, and the memory is freed on both
            // paths.
            if (libInterfaceClass.OpenMedia(pCourseInfo, ConfigData.StreamType,
                GetRightBoardHWnd(),
                GetRightHeadHWnd(),
                GetRightWideHWnd(),
                GetLeftBoardHWnd(),
                GetLeftHeadHWnd(),
                GetLeftWideHWnd(),
                GetInsertMediaHWnd()) != 0)
            {
                Marshal.FreeHGlobal(pCourseInfo);
                return false;
            }

            Marshal.FreeHGlobal(pCourseInfo);
            return true;
        }

        /// <summary>
        /// Runs every 200 ms on the UI thread and pushes the current timeline into the active
        /// panel.
        /// </summary>
        private void OnTimerUpdateClassTime(Object sender, EventArgs e)
        {
            if (classState == null)
            {
                return;
            }
            // 老师在距下课不足10分钟时(倒计时变红)可延长一次课程
            if (!bExtendClassShowed && UserInfo.userType == enuClientType.Teacher && classState.GetClassState() == enuClassState.InClass
                && endRealTime - ServerTime < new TimeSpan(0, 10, 0))
            {
                // The flag is raised before the modal box opens; the timer keeps ticking during
                // the dialog's message loop, and the flag stops it from showing the prompt again.
                bExtendClassShowed = true;
                if (CommMessageBox.Show("距下课不足10分钟，是否延长课程？", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel))
                {
                    NotifyDelayCourseTime();
                }
            }
            classState.SetTime(ServerTime, beginTime, endTime, beginRealTime, endRealTime, pauseBeginTime, pauseEndTime);
        }

        /// <summary>
        /// The extension is 180 minus the scheduled length in minutes, with a floor of 1: a
        /// 120-minute class gets 60 and a 200-minute one gets 1. The library is told first, then
        /// the booking service gets the same amount in seconds.
        /// </summary>
        int NotifyDelayCourseTime()
        {
            try
            {
                int minute = (180 - (int)(endTime - beginTime).TotalMinutes);
                minute = minute > 0 ? minute : 1;

                libInterfaceClass.DelayClass(conRoomInfo.CourseId, minute);

                MsgDelayCourseTime.Req req = new MsgDelayCourseTime.Req();
                string url = "";
                string response = "";

                req.CouresId = ConRoomInfo.CourseId;
                req.ExtraTime = minute*60;
                MsgBodyPackAndParse.PackExtendCourseTimeUrl(req, ref url);

                int nRes = HttpProtocol.GetResponse(url, ref response, 10000);
                string msg = "";


                // HTTP failures -1, -2 and -3 get specific messages and any other code an empty
                // one; the method returns -1 without moving the local end times.
                if (nRes != 0)
                {
                    switch (nRes)
                    {
                        case -1:
                            msg = "URL为空！";
                            break;
                        case -2:
                            msg = "网络超时！";
                            break;
                        case -3:
                            msg = "用户名和密码不匹配！";
                            break;
                    }

                    CommMessageBox.Show(msg, MsgboxIcon.IconNone, MsgboxButton.ButtonOK);
                    return -1;
                }

                MsgDelayCourseTime.Resp rsp = null;
                MsgBodyPackAndParse.ParserOverTimeClassResp(response, ref rsp);

                // A non-OK status shows the server's error text, but the local end times below are
                // still extended.
                if (rsp.status != (int)enuCourseStatus.result_OK)
                {
                    HttpProtocol.GetErrorMsg(rsp.status, ref msg);
                    CommMessageBox.Show(msg, MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                }

                endTime += new TimeSpan(0, minute, 0);
                endRealTime += new TimeSpan(0, minute, 0);
            }
            catch (System.Exception ex)
            {
                string msg = "访问约课平台异常: " + ex.Message;
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, msg);
                return -1;
            }

            return 0;

        }

         /// <summary>
        /// 关闭对讲机
        /// </summary>
        public void CloseMedia()
        {
            // Does nothing unless the room is marked shown. After that guard, timer.Stop() has no
            // null check, so OpenMediaChannel must have created the timer.
            if (!bShowDlg)
            {
                return;
            }

            timer.Stop();
            timer = null;

            if (UserInfo.userType == enuClientType.Teacher)
            {
                teacherPanel.netinfo.NetTimer.Stop();
            }
            else if (UserInfo.userType == enuClientType.Student)
            {
                studentPanel.netinfo.NetTimer.Stop();
            }

            libInterfaceClass.CloseMedia();

            // Only hiding the board goes through the dispatcher; the other control changes below
            // run on the caller's thread, so that must be the UI thread.
            this.Dispatcher.Invoke(new Action(() =>
                {
                    // 会话框关闭的时候去掉位图窗口，防止发位图数据到会话窗口上
                    playDocGraphBoard.graphBoardView.GblGraphBoard.HideBoard();
                }));

            playDocGraphBoard.Visibility = Visibility.Hidden;



            rightBoardPlayCtrl.Reset();
            rightWidePlayCtrl.Reset();
            leftBoardPlayCtrl.Reset();
            leftWidePlayCtrl.Reset();

            rightBoardPlayCtrl.Visibility = Visibility.Hidden;
            rightWidePlayCtrl.Visibility = Visibility.Hidden;
            rightHeadPlayCtrl.Visibility = Visibility.Hidden;
            rightBoardPlayCtrl.Visibility = Visibility.Visible;
            rightWidePlayCtrl.Visibility = Visibility.Visible;
            rightHeadPlayCtrl.Visibility = Visibility.Visible;

            // The fields are cleared directly, bypassing the setters, so curUserInfo keeps its old
            // contents.
            curStudentId = "";
            mainPlayId = "";

            bNotifiedBeginClass = false;
            bLoginStreamer = false;

            bShowDlg = false;
        }

        /// <summary>
        /// Guards SetBeginRealTime and SetPauseTime; OnTimeEvt writes ServerTime without taking it.
        /// </summary>
        object lockTime = new object();
        public void OnTimeEvt(DateTime dt)
        {
            ServerTime = dt;
        }

        bool bSetBeginTime;
        /// <summary>
        /// Runs once per session until OpenMediaChannel clears bSetBeginTime. An outdated course
        /// gets the full length from now. Otherwise the time since beginRealTime is taken off: with
        /// 4200 in total and beginRealTime 1000 before ServerTime, the end is ServerTime plus 3200.
        /// Either way beginRealTime then becomes ServerTime.
        /// </summary>
        public void SetBeginRealTime()
        {
            lock (lockTime)
            {
                if (bSetBeginTime)
                {
                    return;
                }
                bSetBeginTime = true;

                classTimeLength = PubMethod.ConvertDateTimeInt(conRoomInfo.EndTime) - PubMethod.ConvertDateTimeInt(conRoomInfo.BeginTime) + conRoomInfo.DelayLength;
                if (ConRoomInfo.Status == (int)enuCourseStatus.course_OutDate)
                {
                    endRealTime = PubMethod.ConvertToDateTime(PubMethod.ConvertDateTimeInt(ServerTime) + classTimeLength);
                    beginRealTime = ServerTime;
                }
                else
                {
                    classTimeLength -= PubMethod.ConvertDateTimeInt(ServerTime) - PubMethod.ConvertDateTimeInt(beginRealTime);
                    endRealTime = PubMethod.ConvertToDateTime(PubMethod.ConvertDateTimeInt(ServerTime) + classTimeLength);
                    beginRealTime = ServerTime;
                }
            }
        }

        /// <summary>
        /// The pause starts at ServerTime and ends either at the scheduled endTime or five minutes
        /// later.
        /// </summary>
        public void SetPauseTime(bool bPauseForever=false)
        {
            lock (lockTime)
            {
                pauseBeginTime = ServerTime;
                if (true == bPauseForever)
                {
                    pauseEndTime = endTime;
                }
                else
                {
                    pauseEndTime = ServerTime + new TimeSpan(0, 5, 0);
                }
            }
        }

        /// <summary>
        /// Starts or stops the student panel's own time display.
        /// </summary>
        public void NotifyStudentPanelTime(bool bBegin)
        {
            if (bBegin)
            {
                studentPanel.BeginTime();
            }
            else
            {
                studentPanel.StopTime();
            }
        }

        #endregion


        /// <summary>
        /// A small class shows the student list and one-to-one hides it in favour of the side
        /// image; any other course type leaves the layout unchanged.
        /// </summary>
        public void SetRoomStyle(enuCourseType courseType)
        {
            if (courseType == enuCourseType.courseSmallClass)
            {
                imageLeftAD.Visibility = Visibility.Hidden;
                labelPeopleCount.Visibility = Visibility.Visible;
                listStudentCtrl.Visibility = Visibility.Visible;
            }
            else if (courseType == enuCourseType.courseOne2One)
            {
                imageLeftAD.Visibility = Visibility.Visible;
                labelPeopleCount.Visibility = Visibility.Hidden;
                listStudentCtrl.Visibility = Visibility.Hidden;
                studentPanel.SetPannelStyle(courseType);
            }
        }

        /// <summary>
        /// Restores document state after a rejoin: the shape indices are applied first, and a
        /// started document with a non-empty id is replayed through StartPlayDoc. That call's own
        /// Invoke runs inline because this code is already on the dispatcher thread.
        /// </summary>
        public void UpdateDocState(libInterfaceClass.DocStateInfo docInfo)
        {
            this.Dispatcher.Invoke(new Action(() =>
                {
                    playDocGraphBoard.CurShapeIndexTeacher = docInfo.shapeIndexTeacher;
                    playDocGraphBoard.CurShapeIndexStudent = docInfo.shapeIndexStudent;
                    if (docInfo.playState == (int)libInterfaceClass.enumDocPlayState.enuDocPlayStarted)
                    {
                        if (docInfo.docId.Length != 0)
                        {
                            libInterfaceClass.MsgDocPlayStart msg = new libInterfaceClass.MsgDocPlayStart();
                            msg.docId = docInfo.docId;
                            msg.docName = docInfo.docName;
                            msg.pageAddr = docInfo.pageAddr;
                            msg.pageCount = docInfo.pageCount;
                            msg.pageIndex = docInfo.curPageIndex;
                            msg.clickIndex = docInfo.clickIndex;
                            msg.H5State = docInfo.H5State;

                            StartPlayDoc(msg);
                        }
                    }
                }));
        }

        #region  用户控制
        /// <summary>
        /// Toggles the local microphone: the icon swaps between mute and nomute images from the
        /// application folder, and the library is told which way the student set it.
        /// </summary>
        private void stuMute_Click(object sender, RoutedEventArgs e)
        {
            if (!StuMutePressed)
            {
                StuMutePressed = true;
                stuMute.Image.ImageSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + @"imgs/mute.png", UriKind.RelativeOrAbsolute));
                libInterfaceClass.VoiceStatusNotify((int)libInterfaceClass.enumSwitchType.VoiceOFF, (int)libInterfaceClass.enumVoiceChangeType.enuStuSetMicSelf);
            }
            else
            {
                StuMutePressed = false;
                stuMute.Image.ImageSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + @"imgs/nomute.png", UriKind.RelativeOrAbsolute));
                libInterfaceClass.VoiceStatusNotify((int)libInterfaceClass.enumSwitchType.VoiceON, (int)libInterfaceClass.enumVoiceChangeType.enuStuSetMicSelf);
            }
        }

        /// <summary>
        /// Toggles the teacher's audio for this student and swaps the icon to match the new
        /// TeaMutePressed value.
        /// </summary>
        private void teaMute_Click(object sender, RoutedEventArgs e)
        {
            if (!TeaMutePressed)
            {
                TeaMutePressed = true;
                teaMute.Image.ImageSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + @"imgs/mute.png", UriKind.RelativeOrAbsolute));
                libInterfaceClass.MuteToTeacher(true);
            }
            else
            {
                TeaMutePressed = false;
                teaMute.Image.ImageSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + @"imgs/nomute.png", UriKind.RelativeOrAbsolute));
                libInterfaceClass.MuteToTeacher(false);
            }
        }
        #endregion

    }
}
