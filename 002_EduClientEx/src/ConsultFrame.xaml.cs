/*
 * Hosts the main client window, which switches among a course schedule, a classroom, a live view
 * and a course-recording view, and passes the native class library's callbacks on to the classroom
 * control. On load it copies the user's details to unmanaged memory and initialises the class
 * library, audio render and capture, and background services, then shows the audio device dialog.
 * Tab handlers check the class, broadcast or recording state of the current view before leaving
 * it, and SwitchCtrl then shows one view from dicCtrl. OnInterfaceClassMsg routes each native
 * message to a handler that copies a structure from the pointer and forwards it to consultRoom.
 * Closing undoes the initialisation and then calls TerminateProcess on the current process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;


namespace EduClientEx
{
    /// <summary>
    /// ConsultFrame.xaml 的交互逻辑
    /// </summary>
    public partial class ConsultFrame : Window
    {
        /// <summary>
        /// Names the views this window can show. curCtrlType holds one of them, and each tab
        /// handler branches on it to decide what must be refused or stopped before the current view
        /// is left. Only four of the values are keys in dicCtrl, so only those four can be passed
        /// to SwitchCtrl.
        /// </summary>
        private enum enuCtrlType
        {
            enuCtrlTypeDevAdjust,       //设备调试
            enuCtrlTypeCourseSchedule,  //课程表
            enuCtrlTypeClassRoom,       //教室
            enuCtrlTypeLive,            //直播
            enuCtrlTypeRecordClass      //录课
        };

        /// <summary>
        /// Audio format used by both the render and the capture initialisation in Window_Loaded:
        /// one channel, 16-bit samples and 8000 samples per second. Playback and echo-cancelled
        /// capture are therefore opened with identical parameters.
        /// </summary>
        private const int nChannels = 1;
        private const int nBit = 16;
        private const int nSampleRate = 8000;

        /// <summary>
        /// Starts on the schedule, so switching to the schedule does nothing until another view has
        /// been entered. The login-response handlers, OnClassIsOver and MsgKickOff assign this
        /// field directly instead of going through SwitchCtrl.
        /// </summary>
        private enuCtrlType curCtrlType = enuCtrlType.enuCtrlTypeCourseSchedule;
        //通过类型来查找是否已经保存此类型
        private Dictionary<enuCtrlType, Control> dicCtrl = new Dictionary<enuCtrlType, Control>();
        /// <summary>
        /// Unmanaged code does not keep a delegate alive. This field holds the reference that stops
        /// the garbage collector from collecting the callback handed to Init, and it lasts as long
        /// as the window.
        /// </summary>
        private libInterfaceClass.CallbackInterfaceClassMsg delegateInterfaceClassMsg = null;
        /// <summary>
        /// Created by SetTimer from the time value it is given. Its timeEvent is forwarded to the
        /// classroom, schedule and recording controls.
        /// </summary>
        private TimerBaseOnServer m_timer;
        /// <summary>
        /// The four tab buttons that HighlightTabButton restyles as a group. After a tab handler
        /// completes its switch, exactly one of them has the pressed style.
        /// </summary>
        private List<Button> tabButtons = new List<Button>();

        /// <summary>
        /// Wires the schedule's enter and playback events, stores the native callback delegate,
        /// registers the four switchable views and collects the tab buttons. Library initialisation
        /// waits for Window_Loaded because it needs the native window handle.
        /// </summary>
        public ConsultFrame()
        {
            InitializeComponent();
            this.imageLogo.Source = GlobalData.imgSrcLogo;
            // Only the handler wiring is guarded. If it throws, a hint is shown and construction
            // continues, so the views are still registered and the window still opens.
            try
            {
                this.courseSchedule.EventEnterRoom = OnEnterRoom;
                this.courseSchedule.EventPlayBack = OnPlayBack;
                this.delegateInterfaceClassMsg = OnInterfaceClassMsg;
                this.consultRoom.ClientType = UserInfo.userType;
            }
            catch (System.Exception)
            {
                CommMessageBox.Show("初始化应用界面异常", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
            }
            // Registers each switchable view under its type. SwitchCtrl hides every control in
            // this dictionary and then shows the one keyed by the target type.
            this.dicCtrl.Add(enuCtrlType.enuCtrlTypeCourseSchedule, this.courseSchedule);
            this.dicCtrl.Add(enuCtrlType.enuCtrlTypeClassRoom, this.consultRoom);
            this.dicCtrl.Add(enuCtrlType.enuCtrlTypeLive, this.liveCtrl);
            this.dicCtrl.Add(enuCtrlType.enuCtrlTypeRecordClass, this.recordClassCtrl);
            // Students cannot record. The button is collapsed so it takes no layout space, and the
            // recording control is hidden.
            if (UserInfo.userType == enuClientType.Student)
            {
                this.btnRecordClass.Visibility = Visibility.Collapsed;
                this.recordClassCtrl.Visibility = Visibility.Hidden;
            }
            // The order here does not matter to HighlightTabButton, because it compares each
            // button against the sender.
            this.tabButtons.Add(this.btnAdjustDev);
            this.tabButtons.Add(this.btnLive);
            this.tabButtons.Add(this.btnRecordClass);
            this.tabButtons.Add(this.btnReturnCourseTable);
        }

        /// <summary>
        /// Runs the one-time library setup once the window exists. It stops early if there is no
        /// native window handle or the configured user id is empty. Any exception during setup
        /// aborts the rest of loading, including the audio dialog and the automatic room entry.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle is needed because InitAudioRender receives it as an int.
            System.Windows.Interop.WindowInteropHelper windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(this);

            if (windowInteropHelper.Handle == IntPtr.Zero)
                return;

            // With an empty configured user id nothing is initialised, so the native callbacks,
            // audio and background services all stay inactive.
            if (ConfigData.UserId == "")
                return;

            try
            {
                // Fills the structure the native Init expects. The streamer address comes from
                // ConfigData and the identity fields come from UserInfo.
                libInterfaceClass.stuUserInfo userInfo = new libInterfaceClass.stuUserInfo();
                userInfo.szIp = ConfigData.StreamerIp;
                userInfo.szUserId = UserInfo.userId;
                userInfo.szUserName = UserInfo.name;
                userInfo.szHeadUrl = UserInfo.headUrl;
                userInfo.szPwd = UserInfo.pwd;
                // Teachers are encoded as 0 and every other client type as 1. The branch below
                // relies on these two values to pick the panel whose network info receives the
                // stream-flow callback.
                userInfo.userType = (UserInfo.userType == enuClientType.Teacher) ? 0 : 1;

                // The structure is copied into a block of unmanaged memory sized to its marshalled
                // layout, so Init can read it through a pointer.
                IntPtr pUserInfo = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                    System.Runtime.InteropServices.Marshal.SizeOf(userInfo));
                System.Runtime.InteropServices.Marshal.StructureToPtr(userInfo, pUserInfo, true);

                // Init receives the callback delegate held in delegateInterfaceClassMsg, and from
                // then on native messages arrive through OnInterfaceClassMsg. The recording part
                // of the library is initialised right after it.
                libInterfaceClass.Init(delegateInterfaceClassMsg, pUserInfo, 0);
                libInterfaceClass.RecordClassInit();

                // Only the panel that matches the role gets the user id and registers its
                // stream-flow delegate. For example, a student (1) uses studentPanel, and the
                // teacherPanel delegate is not registered.
                if (userInfo.userType == 0)
                {
                    this.consultRoom.teacherPanel.netinfo.SetUserid(userInfo.szUserId);
                    libInterfaceClass.SetCallbackStreamFlowEx(this.consultRoom.teacherPanel.netinfo._delegateStreamFlow);
                }
                else if (userInfo.userType == 1)
                {
                    this.consultRoom.studentPanel.netinfo.SetUserid(userInfo.szUserId);
                    libInterfaceClass.SetCallbackStreamFlowEx(this.consultRoom.studentPanel.netinfo._delegateStreamFlow);
                }

                // A nonzero return means failure. The failure is logged and a timed warning is
                // shown, but loading continues, so the client still runs on without audio output.
                if (libInterfaceClass.InitAudioRender("", (int)windowInteropHelper.Handle, nChannels, nSampleRate, nBit) != 0)
                {
                    libInterfaceClass.WriteLog(
                        libInterfaceClass.enuLogLevel.enuLogLevelError, "音频外放初始化失败");
                    CommMessageBox.ShowWhile("音频外放初始化失败，请检查声卡驱动是否安装或线路连接是否正常！",
                        MsgboxIcon.IconWarning, 3);
                }

                // A capture failure is handled the same way as a render failure: it is logged, a
                // warning is shown, and loading continues.
                if (libInterfaceClass.InitAECAudioCaptor("", nChannels, nSampleRate, nBit) != 0)
                {
                    libInterfaceClass.WriteLog(
                        libInterfaceClass.enuLogLevel.enuLogLevelError, "音频采集初始化失败");
                    CommMessageBox.ShowWhile("音频采集初始化失败，请检查声卡驱动是否安装或线路连接是否正常！",
                        MsgboxIcon.IconWarning, 3);
                }

                // The helper thread and the operation log are started only after the library is
                // up. Window_Closed stops both of them first during teardown.
                UIAssistThread.StartServer();
                OperationLog.GetInstance().StartServer();
                // From here on, a finished class in consultRoom calls OnClassIsOver, which returns
                // the window to the schedule.
                this.consultRoom.EvtClassIsOver = OnClassIsOver;
                // The schedule is the initial view, so its button starts with the pressed style.
                this.btnReturnCourseTable.SetValue(StyleProperty,
                    System.Windows.Application.Current.Resources["ButtonDownStyle_Font"]);
            }
            catch (System.Exception)
            {
                // Any exception in setup shows a hint and returns, which skips the device dialog
                // and the automatic room entry below.
                CommMessageBox.Show("应用初始化异常", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            // The audio device dialog is modal, so the network-boot room entry below waits until
            // the user closes it.
            AdjustAudioDev dev = new AdjustAudioDev();
            dev.ShowDialog();

            // In network boot mode the client goes straight into the first course in CourseList.
            // An empty list shows an error and leaves the schedule in view.
            if (GlobalData.gblBootType == enuBootType.Net)
            {
                if (CourseList.Course.Count > 0)
                {
                    OnEnterRoom(CourseList.Course.First().Value);
                }
                else
                {
                    CommMessageBox.Show("课程信息为空，请检查课程状态", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                }
            }
            return;
        }

        /// <summary>
        /// Gives the pressed style to the button that raised the event and the normal style to the
        /// other three. The sender must be a Button, because any other type makes the cast throw.
        /// For example, sender btnLive leaves btnLive pressed and btnAdjustDev, btnRecordClass and
        /// btnReturnCourseTable normal.
        /// </summary>
        private void HighlightTabButton(Object sender)
        {
            Button clicked = (Button)sender;
            foreach (Button b in tabButtons)
            {
                if (b.Equals(clicked))
                {
                    b.SetValue(StyleProperty,
                        System.Windows.Application.Current.Resources["ButtonDownStyle_Font"]);
                }
                else
                {
                    b.SetValue(StyleProperty,
                        System.Windows.Application.Current.Resources["ButtonStyle_Font"]);
                }
            }
        }
        /// <summary>
        /// Converts the given integer time to set the classroom and schedule clocks. It then
        /// creates a timer from the same value and subscribes the classroom, schedule and recording
        /// controls to its tick event. Each call replaces m_timer with a new timer object.
        /// </summary>
        public void SetTimer(int time)
        {
            this.consultRoom.Time = PubMethod.ConvertToDateTime(time);
            this.courseSchedule.Time = PubMethod.ConvertToDateTime(time);
            this.m_timer=new TimerBaseOnServer(time);
            m_timer.timeEvent +=new TimerBaseOnServer.TimeEvent(consultRoom.OnTimeEvt);
            m_timer.timeEvent +=new TimerBaseOnServer.TimeEvent(courseSchedule.OnTimeEvt);
            m_timer.timeEvent += new TimerBaseOnServer.TimeEvent(recordClassCtrl.OnTimeEvt);
            
        }
        //控件切换
        private void SwitchCtrl(enuCtrlType type)
        {
            // Switching to the current type does nothing, so clicking a tab again leaves
            // visibility untouched. The check depends on curCtrlType, so any path that changes
            // visibility directly, such as ReturnToCourseTable, has to keep that field in step.
            if (this.curCtrlType == type)
            {
                return;
            }
            this.curCtrlType = type;

            // Every registered view is hidden first, and then only the target is shown. The target
            // type must be one of the four keys added in the constructor, because the indexer
            // throws on a missing key.
            foreach (KeyValuePair<enuCtrlType, Control> kvp in this.dicCtrl)
            {
                kvp.Value.Visibility = System.Windows.Visibility.Hidden;
            }
            this.dicCtrl[curCtrlType].Visibility = System.Windows.Visibility.Visible;
            //需要做重绘工作
            this.dicCtrl[curCtrlType].Visibility = System.Windows.Visibility.Visible;

            return;
        }

        //最小化按钮按下消息响应函数
        private void btnMinmize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        //退出按钮按下消息响应函数
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when the user answers Yes. The teardown itself happens in
            // Window_Closed.
            if (CommMessageBox.Show("确定要退出系统吗？", MsgboxIcon.IconNone, MsgboxButton.ButtonYesNo))
            {
                this.Close();
            }
        }

        /// <summary>
        /// Tears down in this order: the helper thread and log service; then classroom media and
        /// the live and recording controls; then the audio render, audio capture, and the main and
        /// recording parts of the library; and finally the schedule and classroom controls. It then
        /// calls TerminateProcess on the current process handle with exit code 1.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            UIAssistThread.StopServer();
            OperationLog.GetInstance().StopServer();
            this.consultRoom.CloseMedia();
            this.liveCtrl.UnInit();
            this.recordClassCtrl.Close();

            libInterfaceClass.UnInitAudioRender();
            libInterfaceClass.UnInitAECAudioCaptor();
            libInterfaceClass.UnInit();
            libInterfaceClass.RecordClassUnInit();
            this.courseSchedule.Close();
            this.consultRoom.Close();

            libGraphicBoardCtrl.FWindowHelper.TerminateProcess(System.Diagnostics.Process.GetCurrentProcess().Handle, 1);
            return;
        }

        //返回课程表按钮事件响应
        private void btnReturnCourseTable_Click(object sender, RoutedEventArgs e)
        {
            //进课程表请求
            if (this.curCtrlType == enuCtrlType.enuCtrlTypeClassRoom)
            {
                //教室中
                enuClassState state = this.consultRoom.ClassState.GetClassState();
                // In the classroom, leaving is refused while the class is in progress or on a
                // break. Any other class state lets the user leave.
                if (state == enuClassState.InClass || state == enuClassState.Rest)
                {
                    CommMessageBox.Show("上课中禁止进入课程表", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }

                //正常返回
                Loading ld = new Loading();

                // Leaving the room is done as a command run by the Loading helper. Its dialog is
                // shown modally only when Start returns 1. Otherwise no dialog is shown and the
                // handler continues to the switch.
                CLeaveConsultRoom cmd = new CLeaveConsultRoom(this.consultRoom);
                List<ICmd> cmds = new List<ICmd>();
                cmds.Add(cmd);

                if (1 == ld.Start(cmds, true))
                {
                    ld.ShowDialog();
                }
            }
            else if (this.curCtrlType == enuCtrlType.enuCtrlTypeLive)
            {
                //中录直播界面
                if (this.liveCtrl.gblBroadcastStat ==  enuBroadcastStat.liveBroadcastStatRunning
                    || this.liveCtrl.gblBroadcastStat == enuBroadcastStat.liveBroadcastStatPause)
                {
                    // A running or paused broadcast blocks the return, and the view stays as it
                    // is.
                    CommMessageBox.Show("直播中禁止进入课程表!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
                else
                {
                    // A live view that is neither running nor paused has its session stopped
                    // through libInterfaceLive before the schedule is shown.
                    libInterfaceLive.StopLive();
                }
            }
            else if (this.curCtrlType == enuCtrlType.enuCtrlTypeRecordClass)
            {
                // A recording that is running or paused blocks the return. Any other recording
                // state lets the view be left without stopping anything.
                if (this.recordClassCtrl.RecordState == RecordCourseState.RecordCourseStatePause ||
                    this.recordClassCtrl.RecordState == RecordCourseState.RecordCourseStateRecording)
                {
                    CommMessageBox.Show("录课中禁止进入课程表!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
            }
            // Reached from any view whose checks passed, including the schedule itself. In that
            // case SwitchCtrl does nothing, but the button is still restyled.
            HighlightTabButton(sender);
            this.SwitchCtrl(enuCtrlType.enuCtrlTypeCourseSchedule);
        }

        /// <summary>
        /// Set on a press over the logo and consumed on release, so the About dialog opens only
        /// when both the press and the release land on the logo.
        /// </summary>
        private bool bLogoMouseDown = false;
        private void imageLogo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bLogoMouseDown = true;
        }

        private void imageLogo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bLogoMouseDown == true)
            {
                AboutWindow dlg = new AboutWindow();
                dlg.ShowDialog();
            }
            bLogoMouseDown = false;
        }

        /// <summary>
        /// Opens the audio device dialog without changing views or restyling any tab. Unlike the
        /// other tab handlers, this one refuses in the classroom in every class state. The live and
        /// recording views refuse only while running or paused.
        /// </summary>
        private void btnAdjustDev_Click(object sender, RoutedEventArgs e)
        {
            //判断当前状态
            if (this.curCtrlType == enuCtrlType.enuCtrlTypeClassRoom)
            {
                CommMessageBox.Show("教室中禁止设备调试，请退出教室重试!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }
            else if (this.curCtrlType == enuCtrlType.enuCtrlTypeLive)
            {
                //中录直播界面
                if (this.liveCtrl.gblBroadcastStat == enuBroadcastStat.liveBroadcastStatRunning
                    || this.liveCtrl.gblBroadcastStat == enuBroadcastStat.liveBroadcastStatPause)
                {
                    CommMessageBox.Show("直播中禁止设备调试!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
            }
            else if (this.curCtrlType == enuCtrlType.enuCtrlTypeRecordClass)
            {
                //中录课界面禁止设备调试
                if (this.recordClassCtrl.RecordState == RecordCourseState.RecordCourseStatePause ||
                    this.recordClassCtrl.RecordState == RecordCourseState.RecordCourseStateRecording)
                {
                    CommMessageBox.Show("录课中禁止设备调试!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
            }

            AdjustAudioDev dev = new AdjustAudioDev();
            dev.ShowDialog();
        }

        //点击直播按钮事件
        private void btnLive_Click(object sender, RoutedEventArgs e)
        {
            // Clicking again while already in the live view does nothing, so no second list
            // request is made.
            if (this.curCtrlType == enuCtrlType.enuCtrlTypeLive)
            {
                return;
            }
            else if (this.curCtrlType == enuCtrlType.enuCtrlTypeClassRoom)
            {
                //教室中禁止直播
                enuClassState state = this.consultRoom.ClassState.GetClassState();
                // From the classroom, a class in progress or on a break blocks live. Otherwise the
                // room is left through the same Loading command the other tabs use, before the
                // live list is fetched.
                if (state == enuClassState.InClass || state == enuClassState.Rest)
                {
                    CommMessageBox.Show("上课中禁止直播!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }

                //正常返回
                Loading ld = new Loading();

                CLeaveConsultRoom cmd = new CLeaveConsultRoom(this.consultRoom);
                List<ICmd> cmds = new List<ICmd>();
                cmds.Add(cmd);

                if (1 == ld.Start(cmds, true))
                {
                    ld.ShowDialog();
                }
            }

            else if(this.curCtrlType == enuCtrlType.enuCtrlTypeRecordClass)
            {
                //录课界面不允许直播
                if(this.recordClassCtrl.RecordState == RecordCourseState.RecordCourseStateRecording
                    || this.recordClassCtrl.RecordState == RecordCourseState.RecordCourseStatePause)
                {
                    // A running or paused recording blocks live. Any other recording state goes on
                    // to the list request without stopping the recording control.
                    CommMessageBox.Show("录课中禁止直播!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
            }

            // This window is filled here. Its IsSelected, LiveId and status are read after it
            // closes to decide whether to switch and what to hand to the live control.
            WndLiveList wndliveList = new WndLiveList();
            // For this one fixed user name no server list is requested. The window is marked as
            // selected with a fixed live id and is never shown.
            if("20160915000" == UserInfo.userName)
            {
                wndliveList.IsSelected = true;
                wndliveList.LiveId = "demo1";
            }
            else
            {
                // The request carries only the user id. It is packed into a post body and sent
                // with HttpProtocol's timeout, and the reply text is parsed into resp.
                GetLiveList.Req req = new GetLiveList.Req();
                req.UserID = UserInfo.userId;

                string strPostCon = "";
                string strRespCon = "";
                //打包
                MsgBodyPackAndParse.PackGetLiveListReq(req, ref strPostCon);
                //获取应答
                int nRet = HttpProtocol.GetResponse(strPostCon, ref strRespCon, HttpProtocol.Timeout);
                // Any nonzero transport result is reported as a failure, and nothing changes.
                if (nRet != 0 )
                {
                    CommMessageBox.Show("获取直播列表失败", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    return;
                }
                //解析应答
                GetLiveList.Resp resp = new GetLiveList.Resp();
                MsgBodyPackAndParse.ParserGetLiveListResp(strRespCon, ref resp);
                // A non-200 status and an empty data list both produce the same no-live hint.
                if (200 != resp.status)
                {
                    CommMessageBox.Show("当前没有直播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
                if (resp.data.Count <= 0)
                {
                    CommMessageBox.Show("当前没有直播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
                // Keeps only the entries whose window contains the current time, with the window
                // opening 1800 earlier in the integer time that ConvertDateTimeInt returns. For
                // example, BeginTime 10000 and EndTime 13600 match any now from 8200 to 13600
                // inclusive. A now of 8199 or 13601 is skipped.
                foreach (GetLiveList.LiveInfo info in resp.data)
                {
                    int now = PubMethod.ConvertDateTimeInt(DateTime.Now);
                    if (now >= info.BeginTime-1800 && now <= info.EndTime)
                    {
                        // SetTime runs for every matching entry, so when several entries match,
                        // the live control ends up with the begin and end times of the last
                        // matching one.
                        this.liveCtrl.SetTime(info.BeginTime,info.EndTime);
                        LiveInfo liveInfo = new LiveInfo();
                        liveInfo.LiveId = info.LiveID;
                        liveInfo.LiveName = info.LiveName;
                        // Both times are formatted as year-month-day hour:minute:second strings
                        // for the list, and status takes the entry's IsOpen value.
                        liveInfo.StartTime = PubMethod.ConvertToDateTime(info.BeginTime).ToString("yyyy-MM-dd HH:mm:ss");
                        liveInfo.EndTime = PubMethod.ConvertToDateTime(info.EndTime).ToString("yyyy-MM-dd HH:mm:ss");
                        liveInfo.status = info.IsOpen;
                        wndliveList.ListLiveInfo.Add(liveInfo);
                    }
                }

                // If no entry falls inside its window, the hint is shown and the selection window
                // is never opened.
                if (wndliveList.ListLiveInfo.Count <= 0)
                {
                    CommMessageBox.Show("当前没有直播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
                wndliveList.ShowDialog();
            }
            // A cancelled window or an empty live id ends here, and the current view and tab
            // styles stay unchanged. If the classroom was left above, it stays left.
            if (!wndliveList.IsSelected || "" == wndliveList.LiveId)
            {
                 return;
            }
            // The chosen id and status from the window are handed to the live control before the
            // preview is started.
            this.liveCtrl.SetRoomId(wndliveList.LiveId);
            this.liveCtrl.status = wndliveList.status;
            // The preview is started before the view switches, so the live control is ready when
            // it becomes visible; a failed preview leaves it uninitialised for the Start button.
            this.liveCtrl.isInit = this.liveCtrl.StartPreview();
            HighlightTabButton(sender);
            this.SwitchCtrl(enuCtrlType.enuCtrlTypeLive);
        }

        //进入录课事件
        private void btnRecordClass_Click(object sender, RoutedEventArgs e)
        {
            // Clicking again in the recording view does nothing, so Init is not run twice from
            // here.
            if (this.curCtrlType == enuCtrlType.enuCtrlTypeRecordClass)
            {
                return;
            }

            if (this.curCtrlType == enuCtrlType.enuCtrlTypeClassRoom)
            {
                //教室中禁止录课
                enuClassState state = this.consultRoom.ClassState.GetClassState();
                // From the classroom, a class in progress or on a break blocks recording.
                // Otherwise the room is left through the Loading command before the recorder is
                // initialised.
                if (state == enuClassState.InClass || state == enuClassState.Rest)
                {
                    CommMessageBox.Show("上课中禁止录课!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }

                //正常返回
                Loading ld = new Loading();

                CLeaveConsultRoom cmd = new CLeaveConsultRoom(this.consultRoom);
                List<ICmd> cmds = new List<ICmd>();
                cmds.Add(cmd);

                if (1 == ld.Start(cmds, true))
                {
                    ld.ShowDialog();
                }
            }

            else if (this.curCtrlType == enuCtrlType.enuCtrlTypeLive)
            {
                //中录直播界面
                if (this.liveCtrl.gblBroadcastStat == enuBroadcastStat.liveBroadcastStatRunning
                    || this.liveCtrl.gblBroadcastStat ==enuBroadcastStat.liveBroadcastStatPause)
                {
                    // A running or paused broadcast blocks recording.
                    CommMessageBox.Show("直播中禁止录课!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
            }

            // Init runs after any classroom exit above. If it fails, the hint is shown and
            // curCtrlType keeps its previous value.
            if (false == this.recordClassCtrl.Init())
            {
                CommMessageBox.Show("录课初始化失败!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            //销毁直播
            libInterfaceLive.StopLive();
            HighlightTabButton(sender);
            this.SwitchCtrl(enuCtrlType.enuCtrlTypeRecordClass);
            return;
        }

        //下课后操作
        private void OnClassIsOver()
        {
            // Runs synchronously on the window's dispatcher, so the caller blocks until the room
            // media is closed, the chat document is emptied, the schedule is refreshed and the
            // schedule view is restored.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.consultRoom.CloseMedia();
                this.consultRoom.chat.ChatMsgs.Document.Blocks.Clear();
                this.courseSchedule.UpdateCourseAfterClassOver();
                this.btnAdjustDev.Visibility = Visibility.Visible;
                // ReturnToCourseTable only sets visibility, so curCtrlType is reset by hand
                // afterwards; otherwise SwitchCtrl would still treat the classroom as current. The
                // tab button styles are not touched.
                this.ReturnToCourseTable();
                this.curCtrlType = enuCtrlType.enuCtrlTypeCourseSchedule;
            }));
        }

        //进入教室房间请求
        private void OnEnterRoom(CourseInfo conRoomInfo)
        {
            //如果演示文档对话框已经打开则进行激活
            if (this.consultRoom.IsShowDlg == true)
            {
                // IsShowDlg is set once a login response has shown the room. After that, an entry
                // request only brings the classroom back into view instead of repeating the whole
                // entry sequence.
                this.SwitchCtrl(enuCtrlType.enuCtrlTypeClassRoom);
                return;
            }

            // The steps run in a fixed order: fetch file info, download documents, fetch room
            // status, set the role, store the course, load avatars and send the room login. The
            // login reply arrives later through OnInterfaceClassMsg, and the view is switched
            // there.
            Loading ld = new Loading();

            List<ICmd> cmds = new List<ICmd>();
            CCmdGetFileInfo getFileInfo = new CCmdGetFileInfo();
            cmds.Add(getFileInfo);

            // As elsewhere, the loading dialog is shown modally only when Start returns 1.
            if (1 == ld.Start(cmds, true))
            {
                ld.ShowDialog();
            }

            // Documents are filtered before the download loop. Each remaining document that is
            // neither HTML5 nor of HTML type gets its own modal download dialog, so downloads
            // happen one after another.
            DocumentManager.FilterAllFiles();
            //处理下载
            if (DocumentManager.Instance().ListDocs.Count > 0)
            {
                foreach (DocumentManager.DocInfo doc in DocumentManager.Instance().ListDocs)
                {
                    if (doc.docType != DocumentManager.DocType.HTML5)
                    {
                        if (doc.HtmlType != DocumentManager.DocType.HTML)
                        {
                            //下载文件
                            DownloadDoc dlg = new DownloadDoc(doc);
                            dlg.ShowDialog();
                        }
                    }
                }
            }

            //清理
            cmds.Clear();
            //获取课程信息
            Loading getRoomStatusld = new Loading();

            // The status request uses the room and user ids from UserInfo. Its result is read
            // afterwards from UserInfo.RoomStatus.
            CmdGetRoomStatus getRoomStatus = new CmdGetRoomStatus(UserInfo.RoomId,UserInfo.userId);
            cmds.Add(getRoomStatus);

            if (1 == getRoomStatusld.Start(cmds, true))
            {
                getRoomStatusld.ShowDialog();
            }

            //清理
            cmds.Clear();
            //通过返回的课程状态状态设置文档操作权限(自由模式下是否有教师)
            if (UserInfo.userType == enuClientType.Student && UserInfo.RoomStatus.Equals("2"))
            {
                // Status "2" makes a student an audience member with the hand button hidden. The
                // same status marks the course as live on the non-student branch below.
                this.consultRoom.studentPanel.btnHandOpt.Visibility = Visibility.Hidden;
                libInterfaceClass.SetRole(libInterfaceClass.UserRole.enumRoleAudience);
            }
            else if(UserInfo.userType == enuClientType.Student && UserInfo.RoomStatus.Equals("1"))
            {
                // Status "1" gives a student the line-mic role. Any other combination, which
                // includes every teacher, falls to the teacher role below.
                libInterfaceClass.SetRole(libInterfaceClass.UserRole.enumRoleLineMic);
            }
            else
            {
                //如果是开始直播则把课程状态变成直播 为下一步流媒体登陆做准备
                if (UserInfo.RoomStatus.Equals("2"))
                {
                    // IsLive is set on the course object that is stored in consultRoom.ConRoomInfo
                    // just below, before the login command is built.
                    conRoomInfo.IsLive = 1;
                }
                libInterfaceClass.SetRole(libInterfaceClass.UserRole.enumRoleTea);
            }

            // Must be set before DownloadHeadImg, which reads the course id, teacher id and
            // student list from ConRoomInfo.
            this.consultRoom.ConRoomInfo = conRoomInfo;

            //获取头像
            this.DownloadHeadImg();

            //消息交互发送登陆请求
            CEnterConsultRoom ecCmd = new CEnterConsultRoom(this.consultRoom);

            cmds.Add(ecCmd);

            ld.Start(cmds, true);
        }

        //课程回放事件
        private void OnPlayBack(string courseName, System.DateTime begintime, System.DateTime endtime, string teacher, string recordUrl)
        {
            // Opens the playback window modally with this window as its owner, so it stays above
            // the frame and blocks it until closed.
            PlaybackVideo dlg = new PlaybackVideo(courseName, begintime, endtime, teacher, recordUrl);
            dlg.Owner = this;
            dlg.ShowDialog();
        }

        //通过用户名获得头像地址
        private string GetHeadUrlById(string courseId, string userId, int userType)
        {
            // Every failure path returns this empty string, so callers test for an empty result
            // rather than for an exception or null.
            string headUrl = "";
            GetMemberInfoMsg.Resp resp = null;

            try
            {
                GetMemberInfoMsg.Req req = new GetMemberInfoMsg.Req();
                req.UserId = userId;
                req.CourseId = courseId;
                // The status sent is the user type plus one: a teacher (0) is sent as 1 and a
                // student (1) as 2.
                req.Status = userType + 1;

                //打包
                string strPostCon = "";
                MsgBodyPackAndParse.PackGetMemberInfoUrl(req, ref strPostCon);
                //获取应答
                string strRespCon = "";
                // A transport result of -2 logs an error and returns the empty string. Other
                // results go on to parsing.
                if (HttpProtocol.GetResponse(strPostCon, ref strRespCon, HttpProtocol.Timeout) == -2)
                {
                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "获取课程成员信息失败");
                    return headUrl;
                }
                //解析应答
                MsgBodyPackAndParse.ParseGetMemberInfoResp(strRespCon, ref resp);

                // A non-200 status is turned into a message and logged, and headUrl stays empty.
                if (resp.status != 200)
                {
                    string strMsg = "";
                    HttpProtocol.GetErrorMsg(resp.status, ref strMsg);
                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, strMsg);
                }
                else
                {
                    // Type 0 takes the teacher's image. Any other type searches the student list
                    // for the first entry whose SID equals userId and stops there.
                    if (userType == 0)
                    {
                        if (resp.data.Teacher != null)
                        {
                            headUrl = resp.data.Teacher.HEADIMG;
                        }
                    }
                    else
                    {
                        if (resp.data.Student != null && resp.data.Student.Count > 0)
                        {
                            foreach (GetMemberInfoMsg.CStudentInfo student in resp.data.Student)
                            {
                                if (student.SID == userId)
                                {
                                    headUrl = student.HEADIMG;
                                    break;
                                }
                            }
                        }
                    }
                }
                return headUrl;
            }
            catch (System.Exception ex)
            {
                // Exceptions from the request, the parsing or member access are logged with their
                // text, and the empty string is returned.
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "获取成员头像异常" + ex.ToString());
                return headUrl;
            }
        }

        //获取头像下载URL并下载头像
        private void DownloadHeadImg()
        {
            // In network boot mode nothing is looked up or loaded here.
            if (GlobalData.gblBootType == enuBootType.Net)
            {
                //网络启动暂不处理
                return;
            }

            //获取课程讲师的头像
            Dictionary<string, string> users = new Dictionary<string, string>();
            //获取学员头像
            if (this.consultRoom.ConRoomInfo.ListStudentInfo != null)
            {
                // Each student's URL is looked up with a separate request. An empty URL is
                // skipped, and the first URL found for a user id is kept.
                foreach (libInterfaceClass.stUserInfo user in this.consultRoom.ConRoomInfo.ListStudentInfo)
                {
                    string url = GetHeadUrlById(this.consultRoom.ConRoomInfo.CourseId, user.userId, 1);
                    if (url != "" && !users.ContainsKey(user.userId))
                    {
                        users.Add(user.userId, url);
                    }
                }
            }

            //获取讲师
            if (this.consultRoom.ConRoomInfo.TeacherId != null)
            {
                // The teacher is looked up with type 0 and added unless that id already has an
                // entry.
                string url = GetHeadUrlById(this.consultRoom.ConRoomInfo.CourseId, this.consultRoom.ConRoomInfo.TeacherId,0);
                if (url != "" && !users.ContainsKey(this.consultRoom.ConRoomInfo.TeacherId))
                {
                    users.Add(this.consultRoom.ConRoomInfo.TeacherId, url);
                }
            }

            // The current user is looked up last, with its own type, so an id already filled by
            // the student or teacher lookups keeps that earlier URL.
            string head = GetHeadUrlById(this.consultRoom.ConRoomInfo.CourseId, UserInfo.userId, (int)UserInfo.userType);
            if (head != "" && !users.ContainsKey(UserInfo.userId))
            {
                users.Add(UserInfo.userId, head);
            }

            // The download command starts only when the map is not empty.
            if (users.Count > 0)
            {
                Loading ld = new Loading();

                // The room's dicHeadFiles field is passed by reference, so the command receives a
                // reference to that field itself rather than a copy of its current value.
                CCmdLoadHead loadHeadCmd = new CCmdLoadHead(users, ref this.consultRoom.dicHeadFiles);
                List<ICmd> cmds = new List<ICmd>();
                cmds.Add(loadHeadCmd);

                if (1 == ld.Start(cmds, true))
                {
                    ld.ShowDialog();
                }
            }
            return;
        }

        //课堂流媒体交互消息
        private int OnInterfaceClassMsg(libInterfaceClass.enuInterfaceClassMsg type,
            libInterfaceClass.enuInterfaceClassResult result, IntPtr pData, long userData)
        {
            // Routes every native message to its handler. The return value stays 0 except for the
            // insert-media, video on/off and video-online messages, whose results go back to the
            // library. Handlers run on the thread the library calls from; some, such as
            // MsgOnAndOffline, MsgKickOff and the two login responses, marshal part of their work
            // through a Dispatcher.
            int nRet = 0;
            switch (type)
            {
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDelayClass:
                    MsgDelayClass(pData);
                    break;

                //人员上下线通知
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgOnAndOffline:
                    MsgOnAndOffline(result, pData);
                    break;

                //开始解答
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerStart:
                    MsgAnswerStart(result, pData);
                    break;

                //停止解答
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerStop:
                    MsgAnswerStop(result, pData);
                    break;

                //回复解答
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerApply:
                    MsgAnswerApply(result, pData);
                    break;

                //取消回复解答
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerUnApply:
                    MsgAnswerUnApply(result, pData);
                    break;

                //踢下线
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgKickOff:
                    MsgKickOff(result, pData);
                    break;

                //更新学生列表
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgUpdateStudentList:
                    MsgUpdateCounselList(result, pData);
                    break;

                //主流媒体
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgTSMainVideo:
                    MsgTSMainVideo(result, pData);
                    break;

                //课程状态
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgTSCourseState:
                    MsgTSCourseState(result, pData);
                    break;

                //文档开始播放
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocPlayStart:
                    OnMsgDocPlayStart(result, pData);
                    break;

                //文档停止播放
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocPlayStop:
                    OnMsgDocPlayStop(result, pData);
                    break;

                //文档翻页
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocPageTurn:
                    OnMsgDocPageTurn(result, pData);
                    break;

                //文档内绘制
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocShapeDraw:
                    OnMsgDocShapeDraw(result, pData);
                    break;

                //文档内形状移动
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocShapeMove:
                    // A move reuses the draw handler with bRedraw set to true, so DrawShape
                    // receives the redraw flag along with the shape structure.
                    OnMsgDocShapeDraw(result, pData, true);
                    break;

                //文档内形状擦除
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocShapeErase:
                    OnMsgDocShapeErase(result, pData);
                    break;

                //文档内墨迹清除
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocShapeClear:
                    OnMsgDocShapeClear(result, pData);
                    break;

                //文档内激光绘制
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocLaserMove:
                    OnMsgDocLaserMove(result, pData);
                    break;

                //插入媒体开始
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgInsertMediaStart:
                    // The classroom's result for starting inserted media becomes this callback's
                    // return value.
                    nRet = OnMsgStartInsertMediaReq(pData);
                    break;

                //插入媒体停止
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgInsertMediaStop:
                    nRet = OnMsgStopInsertMediaReq(pData);
                    break;

                //其他设备视频开启关闭
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgOCVideo:
                    // The video on/off and video-online handlers both return 0 after updating the
                    // room.
                    nRet = OnMsgOCVideoReq(pData);
                    break;

                //通知其他设备同一用户下的其他设备视频是否在线
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgMediaOnline:
                    nRet = OnMsgVideoOnline(pData);
                    break;

                //消息中增加设备标识
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgGetDevIdResp:
                    OnMsgGetDevIDResp(result, pData);
                    break;

                /*****************************流媒体发送过来的处理通知***********************************/
                //回复1对1教室进入
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgLoginOne2OneResp:
                    MsgLoginOne2OneClassResp(result, pData);
                    break;
                //回复小班教室进入
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgLoginSmallClass:
                    MsgLoginSmallClassResp(result, pData);
                    break;
                //回复解答请求
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerStartResp:
                    MsgAnswerStartResp(result, pData);
                    break;

                //回复停止解答
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerStopResp:
                    MsgAnswerStopResp(result, pData);
                    break;

                //回复申请解答
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerApplyResp:
                    MsgAnswerApplyResp(result, pData);
                    break;

                //回复取消解答
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgAnswerUnApplyResp:
                    MsgAnswerUnApplyResp(result, pData);
                    break;

                // This message type and the ones that follow are accepted without action and
                // return 0, as does any unlisted type through default.
                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgBeginClass:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgEndClass:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgMicClose:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgMicOpen:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgSpkClose:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgSpkOpen:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocShapeDrawEx:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocShapeMoveEx:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocDownloadNotify:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocDownloadNotifyResp:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocDownloadStatus:
                    //暂不处理
                    break;

                case libInterfaceClass.enuInterfaceClassMsg.enuInterfaceClassMsgDocDownloadStatusResp:
                    //暂不处理
                    break;

                default:
                    break;
            }
            return nRet;
        }

        //返回课程表
        private void ReturnToCourseTable()
        {
            // Sets the visibility of the classroom, the schedule and the return button directly,
            // without SwitchCtrl. The live and recording views are left as they are and
            // curCtrlType is not changed, so callers reset it themselves.
            this.consultRoom.Visibility = Visibility.Hidden;
            this.courseSchedule.Visibility = Visibility.Visible;
            this.btnReturnCourseTable.Visibility = Visibility.Visible;
            return;
        }

        //课程延时
        private void MsgDelayClass(IntPtr pData)
        {
            // Copies the delay message into a managed structure and forwards its course id and
            // delay time to the classroom.
            libInterfaceClass.MsgDelayTime delayMsg =
                (libInterfaceClass.MsgDelayTime)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgDelayTime));
            this.consultRoom.OnDelayCourseTime(delayMsg.courseId,delayMsg.delayTime);
        }

        //人员上下线
        private void MsgOnAndOffline(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            // The structure is read before dispatching, so the lambda captures a managed copy
            // rather than the unmanaged pointer. The room list is then updated on the UI thread,
            // and the caller blocks until that is done.
            libInterfaceClass.peerOnline onlineNotify = (libInterfaceClass.peerOnline)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.peerOnline));

            this.Dispatcher.Invoke(new Action(() =>
            {
                this.consultRoom.UpdateOnlineAndOffline(
                    onlineNotify.peerId, onlineNotify.peerName, onlineNotify.online);
            }));
        }

        //开始解答
        private void MsgAnswerStart(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.AnswerReq answerReq = (libInterfaceClass.AnswerReq)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerReq));
            // CurStudentId is set before the state update, so the room already holds the answered
            // student's id. The operation time and shape index from the request are passed on.
            this.consultRoom.CurStudentId = answerReq.userId;
            this.consultRoom.UpdateStudentAnswerState(answerReq.userId,libInterfaceClass.enumAnswerState.enuAnswerStart,answerReq.answerOptTime,answerReq.shapeIndex);
        }

        //停止解答
        private void MsgAnswerStop(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.AnswerReq answerReq = (libInterfaceClass.AnswerReq)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerReq));
            // Stop and un-apply pass zero for both the time and the shape index.
            this.consultRoom.UpdateStudentAnswerState(
                answerReq.userId, libInterfaceClass.enumAnswerState.enuAnswerStop, 0,0);
        }

        //回复解答
        private void MsgAnswerApply(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.AnswerReq answerReq = (libInterfaceClass.AnswerReq)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerReq));
            // Apply passes the request's operation time and zero for the shape index.
            this.consultRoom.UpdateStudentAnswerState(
                answerReq.userId, libInterfaceClass.enumAnswerState.enuAnswerApply,
                answerReq.answerOptTime,0);
        }

        //取消回复解答
        private void MsgAnswerUnApply(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.AnswerReq answerReq = (libInterfaceClass.AnswerReq)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerReq));
            this.consultRoom.UpdateStudentAnswerState(
                answerReq.userId, libInterfaceClass.enumAnswerState.enuAnswerUnApply, 0,0);
        }

        //被踢下线
        private void MsgKickOff(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            // Runs on the classroom's dispatcher. The schedule is shown, the view type is reset, a
            // leave notice is shown modally, and then the window closes, which runs the full
            // teardown in Window_Closed.
            this.consultRoom.Dispatcher.Invoke(new Action(() =>
            {
                this.ReturnToCourseTable();
                this.curCtrlType = enuCtrlType.enuCtrlTypeCourseSchedule;
                // The notice is created with the message text and the value 5, and ShowDialog
                // blocks until it closes, before Close is called.
                LeaveWnd wnd = new LeaveWnd("用户被踢下线，本客户端将退出！", 5);
                wnd.ShowDialog();
                this.Close();
            }));
        }

        //更新师生列表
        private void MsgUpdateCounselList(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            // The request holds a pointer, a count and the reported user's online flag. The helper
            // copies count user structures starting at pInfo into a managed list.
            libInterfaceClass.studentListReq reqMsg = (libInterfaceClass.studentListReq)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.studentListReq));

            //返回所有师生列表
            List<libInterfaceClass.stUserInfo> tempList = PubMethod.MarshalPtrToStructArray<libInterfaceClass.stUserInfo>(reqMsg.pInfo, reqMsg.count);

            /* 如果有人下线了 并且时自己 并且在被解答中 则先清理掉去往对方连线状态 才可以开始由解答状态向自由状态过度
             * 否则再也没有机会去除对方的去往连线状态 照样显示去往对方
             *  */
            //消除之前无意义的状态
            if (this.consultRoom.curStudentId == reqMsg.userId && reqMsg.online == 0)
            {
                // Runs only when the reported user is the student currently being answered and
                // online is 0. For example, that student coming online (1), or a different student
                // going offline, changes nothing here.
                this.consultRoom.listStudentCtrl.linkDictionary.Clear();
                this.consultRoom.listStudentCtrl.AnswerId = "";
                this.consultRoom.CurStudentId = "";
                //更新其他人的名字信息 告诉里面的 对方已经断开连线
                this.consultRoom.UpdateOtherName();

                //如果当前麦克风是被禁用的 那么设置为可以发音
                if (this.consultRoom.StuMutePressed)
                {
                    // The flag is cleared at once, but the icon change is queued with BeginInvoke,
                    // so this handler does not wait for the UI thread.
                    this.consultRoom.StuMutePressed = false;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The unmuted icon is loaded from the imgs folder under the application
                        // base directory.
                        this.consultRoom.stuMute.Image.ImageSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/nomute.png", UriKind.RelativeOrAbsolute));
                    }));
                }
            }

            // The room sorts the list in place before it is assigned, so ListStudentInfo receives
            // the ordered list.
            this.consultRoom.OrderStudentList(ref tempList);
            this.consultRoom.ListStudentInfo = tempList;

            return;
        }

        //主流媒体切换
        private void MsgTSMainVideo(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.mainVideoReq reqMsg = (libInterfaceClass.mainVideoReq)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.mainVideoReq));

            // The video id and channel from the message are forwarded to the classroom's
            // main-stream switch.
            this.consultRoom.TsMainPlay(reqMsg.videoId, reqMsg.nchannel);

            return;
        }

        //课程状态切换
        private void MsgTSCourseState(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.courseStateReq reqMsg = (libInterfaceClass.courseStateReq)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.courseStateReq));

            // The class state value from the message is passed to the classroom unchanged.
            this.consultRoom.TsClassState(reqMsg.nstate);
        }

        private void OnMsgDocPlayStart(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.MsgDocPlayStart infoDocPlay = (libInterfaceClass.MsgDocPlayStart)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgDocPlayStart));
            // The copy's H5State is emptied and both shape counters are reset before StartPlayDoc,
            // so playback starts from these values.
            infoDocPlay.H5State = string.Empty;
            this.consultRoom.playDocGraphBoard.CurShapeIndexTeacher = 0;
            this.consultRoom.playDocGraphBoard.CurShapeIndexStudent = 100000000;
            this.consultRoom.StartPlayDoc(infoDocPlay);
        }

        private void OnMsgDocPlayStop(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.MsgDocPlayStop infoDocPlay = (libInterfaceClass.MsgDocPlayStop)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgDocPlayStop));
            this.consultRoom.StopPlayDoc(infoDocPlay);
            return;
        }

        //文档翻页
        private void OnMsgDocPageTurn(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            // Like the other document handlers, this copies the structure from pData and calls the
            // matching classroom method on the calling thread.
            libInterfaceClass.MsgPageTurn pageTurn = (libInterfaceClass.MsgPageTurn)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgPageTurn));

            this.consultRoom.TurnPageDoc(pageTurn);

            return;
        }

        //初始化图形 正常绘制和重绘
        private void OnMsgDocShapeDraw(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData, bool bRedraw = false)
        {
            libInterfaceClass.MsgShapeInfo shapeInfo = (libInterfaceClass.MsgShapeInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgShapeInfo));

            // bRedraw defaults to false for plain draws. Only the shape-move message passes true.
            this.consultRoom.DrawShape(shapeInfo, bRedraw);

            return;
        }

        //文档内擦除
        private void OnMsgDocShapeErase(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.MsgShapeErase shapeErase = (libInterfaceClass.MsgShapeErase)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgShapeErase));

            this.consultRoom.EraseShape(shapeErase);

            return;
        }

        //文档内形状清除
        private void OnMsgDocShapeClear(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.MsgShapeClear shapeClear = (libInterfaceClass.MsgShapeClear)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgShapeClear));

            this.consultRoom.ClearShape(shapeClear);

            return;
        }

        //激光笔
        private void OnMsgDocLaserMove(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.MsgLaserMove laserMove = (libInterfaceClass.MsgLaserMove)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgLaserMove));

            this.consultRoom.MoveLaser(laserMove);

            return;
        }

        //插入媒体开始
        private int OnMsgStartInsertMediaReq(IntPtr pData)
        {
            libInterfaceClass.MsgInsertMedia insertMedia = (libInterfaceClass.MsgInsertMedia)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgInsertMedia));
            // The media URL from the message is passed to the room, and the room's result is
            // returned to OnInterfaceClassMsg.
            return this.consultRoom.StartInsertMedia(insertMedia.url);
        }

        //插入媒体结束
        private int OnMsgStopInsertMediaReq(IntPtr pData)
        {
            libInterfaceClass.MsgInsertMedia insertMedia = (libInterfaceClass.MsgInsertMedia)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgInsertMedia));
            return this.consultRoom.StopInsertMedia(insertMedia.url);
        }

        //其他终端设备视频开启关闭
        private int OnMsgOCVideoReq(IntPtr pData)
        {
            libInterfaceClass.MsgOCVideo msgOCVideo = (libInterfaceClass.MsgOCVideo)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgOCVideo));
            // A flag of 0 becomes true and any other value becomes false. For example, flag 1 on
            // channel 2 passes channel 2 with false.
            this.consultRoom.UpdateOCImage(msgOCVideo.channelId, msgOCVideo.flag == 0);
            return 0;
        }

        //视频是否在线
        private int OnMsgVideoOnline(IntPtr pData)
        {
            libInterfaceClass.MsgOCVideo msgOCVideo = (libInterfaceClass.MsgOCVideo)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgOCVideo));
            // Uses the same structure and flag mapping as the on/off message, but calls
            // VideoOnline.
            this.consultRoom.VideoOnline(msgOCVideo.channelId, msgOCVideo.flag == 0);
            return 0;
        }

        //获取设备ID返回
        private void OnMsgGetDevIDResp(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            // The device id from the reply is recorded in the operation log as a device-online
            // action, together with the current course and user ids.
            libInterfaceClass.MsgGetDevIDResp devIdResp = (libInterfaceClass.MsgGetDevIDResp)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.MsgGetDevIDResp));

            //保存到操作日志
            OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.DevOnline,this.consultRoom.ConRoomInfo.CourseId,UserInfo.userId, devIdResp.devId);
            return;
        }

        /**************************响应流媒体消息响应处理***********************************/
        // 回复1对1课堂登入
        private void MsgLoginOne2OneClassResp(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "收到登录一对一教室的回复");
            // Failure codes other than the two handled below return without closing media or
            // telling the user.
            if (result != libInterfaceClass.enuInterfaceClassResult.enuInterfaceClassResultSuccess)
            {
                //登入一对一流媒体服务器失败
                if (result == libInterfaceClass.enuInterfaceClassResult.enuInterfaceClassResultGetStreamerAddrFail)
                {
                    this.consultRoom.CloseMedia();
                    // The error box is queued on the helper thread's command list rather than
                    // shown here.
                    UIAssistThread.AddCmd(new MessageBoxCmd(
                        "登录一对一服务器超时", this, MsgboxIcon.IconError));
                }
                else if (result == libInterfaceClass.enuInterfaceClassResult.enuInterfaceClassResultLoginStreamerForConsultFail)
                {
                    this.consultRoom.CloseMedia();
                    UIAssistThread.AddCmd(new MessageBoxCmd(
                        "登录一对一服务器失败", this, MsgboxIcon.IconError));
                }

                return;
            }

            //接收参数
            libInterfaceClass.loginOne2OneClassResp respMsg = (libInterfaceClass.loginOne2OneClassResp)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.loginOne2OneClassResp));
            
            // courseState is passed by reference, so any change the room makes to it is what
            // TsClassState receives below.
            this.consultRoom.OnConnectStreamSuccess(respMsg.mainVideoId, respMsg.channel, ref respMsg.courseState);

            // A teacher opens the main stream only when the room has a MainPlayId after the
            // connect step. A student opens it whenever the reply names a main video.
            if (UserInfo.userType == enuClientType.Teacher)
            {
                //如果有主播流媒体 就打开主播窗口
                if (this.consultRoom.MainPlayId != "")
                {
                    this.consultRoom.TsMainPlay(respMsg.mainVideoId, respMsg.channel);
                }
            }
            else
            {
                if (respMsg.mainVideoId != "")
                {
                    this.consultRoom.TsMainPlay(respMsg.mainVideoId, respMsg.channel);
                }
            }

            //主播和解答流显示初始化
            this.consultRoom.TsClassState(respMsg.courseState);

            //更新界面角色
            this.consultRoom.UpdateUserState();

            //切换界面
            this.curCtrlType = enuCtrlType.enuCtrlTypeClassRoom;
            // curCtrlType is set on the calling thread just before this. Then the one-to-one room
            // style is applied, the room is shown and the schedule is hidden, directly rather than
            // through SwitchCtrl.
            this.consultRoom.Dispatcher.Invoke(new Action(() =>
            {
                this.consultRoom.SetRoomStyle(enuCourseType.courseOne2One);
                this.consultRoom.Visibility = Visibility.Visible;
                this.courseSchedule.Visibility = Visibility.Hidden;
                this.btnReturnCourseTable.Visibility = Visibility.Visible;
            }));

            // From here on, OnEnterRoom only switches back to the room. The entry is logged with
            // the course and user ids.
            this.consultRoom.IsShowDlg = true;
            OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.EnterClassRoom,this.consultRoom.ConRoomInfo.CourseId, UserInfo.userId, "");

            //因为文档窗口非独立窗口 必须是在教室创建后才可以显示
            libInterfaceClass.DocStateInfo docInfo = (libInterfaceClass.DocStateInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(
                respMsg.pDocState, typeof(libInterfaceClass.DocStateInfo));

            // The document state is read from a second pointer inside the reply and applied only
            // after the room is visible.
            this.consultRoom.UpdateDocState(docInfo);

            //插入媒体
            if (respMsg.insertState != 0)
            {
                // Any nonzero insertState other than 2 is mapped to MP3. So 2 gives MP4, and 1 or
                // 3 gives MP3.
                this.consultRoom.StartInsertMedia(
                    respMsg.insertState == 2 ? libInterfaceClass.enumInsertMediaType.MP4 : libInterfaceClass.enumInsertMediaType.MP3);
            }

            return;
        }

        //回复小班课登入
        private void MsgLoginSmallClassResp(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "收到进入小班教室的回复");
            // Three failure codes close media and queue a specific error. Any other failure
            // returns without further action.
            if (result != libInterfaceClass.enuInterfaceClassResult.enuInterfaceClassResultSuccess)
            {
                if (result == libInterfaceClass.enuInterfaceClassResult.enuInterfaceClassResultConnectSvrFail)
                {
                    this.consultRoom.CloseMedia();
                    UIAssistThread.AddCmd(new MessageBoxCmd(
                        "登录管理服务器超时", this, MsgboxIcon.IconError));
                }
                else if (result == libInterfaceClass.enuInterfaceClassResult.enuInterfaceClassResultGetStreamerAddrFail)
                {
                    this.consultRoom.CloseMedia();
                    UIAssistThread.AddCmd(new MessageBoxCmd(
                        "获取流服务器地址超时", this, MsgboxIcon.IconError));
                }
                else if (result == libInterfaceClass.enuInterfaceClassResult.enuInterfaceClassResultLoginStreamerForConsultFail)
                {
                    this.consultRoom.CloseMedia();
                    UIAssistThread.AddCmd(new MessageBoxCmd(
                        "登录流服务器失败", this, MsgboxIcon.IconError));
                }
                return;
            }

            //接收参数
            libInterfaceClass.loginSmallClassResp respMsg = (libInterfaceClass.loginSmallClassResp)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.loginSmallClassResp));

            //文档消息解析
            libInterfaceClass.DocStateInfo docInfo = (libInterfaceClass.DocStateInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(
                respMsg.pDocState, typeof(libInterfaceClass.DocStateInfo));

            // Here the document state is read before the connect step, but as in the one-to-one
            // path it is applied only after the room is shown.
            this.consultRoom.OnConnectStreamSuccess(respMsg.mainVideoId, respMsg.channel, ref respMsg.classState);

            //老师或者学生列表更新
            libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "更新学生列表");
            // The reply carries the initial member list as a pointer and a count. The list is
            // ordered and assigned the same way as in MsgUpdateCounselList.
            List<libInterfaceClass.stUserInfo> tempList = PubMethod.MarshalPtrToStructArray<libInterfaceClass.stUserInfo>(respMsg.pInfo, respMsg.count);

            this.consultRoom.OrderStudentList(ref tempList);
            this.consultRoom.ListStudentInfo = tempList;

            // A teacher who rejoins while a student is being answered restores both shape counters
            // from the document state and resumes answering that student.
            if (respMsg.counselId != "" && UserInfo.userType == enuClientType.Teacher)
            {
                this.consultRoom.playDocGraphBoard.CurShapeIndexTeacher = docInfo.shapeIndexTeacher;
                this.consultRoom.playDocGraphBoard.CurShapeIndexStudent = docInfo.shapeIndexStudent;
                this.consultRoom.StartAnswerStudent(respMsg.counselId);
                this.consultRoom.listStudentCtrl.AnswerId = respMsg.counselId;
            }
            // Set for both roles, so an empty counselId clears the current student.
            this.consultRoom.CurStudentId = respMsg.counselId;

            //初始化主播和解答流媒体级切换
            if (UserInfo.userType == enuClientType.Student)
            {
                // A student opens the main stream named in the reply. A teacher uses the room's
                // own MainPlayId with the reply's channel.
                if (respMsg.mainVideoId != "")
                {
                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "打开主播流媒体");
                    this.consultRoom.TsMainPlay(respMsg.mainVideoId, respMsg.channel);
                }
            }
            else
            {
                if (this.consultRoom.MainPlayId != "")
                {
                    this.consultRoom.TsMainPlay(this.consultRoom.MainPlayId, respMsg.channel);
                }
            }
            // The class state may have been updated by the connect step before it is applied here.
            // After this the view type becomes the classroom, and only this small-class path
            // starts the chat message connection at the end.
            this.consultRoom.TsClassState(respMsg.classState);
            this.curCtrlType = enuCtrlType.enuCtrlTypeClassRoom;
            this.consultRoom.Dispatcher.Invoke(new Action(() =>
            {
                this.consultRoom.SetRoomStyle(enuCourseType.courseSmallClass);
                this.consultRoom.Visibility = Visibility.Visible;
                this.courseSchedule.Visibility = Visibility.Hidden;
                this.btnReturnCourseTable.Visibility = Visibility.Visible;
            }));

            //教师端显示对话框 防止切换来回切换时series计算下次绘制索引发生变化
            this.consultRoom.IsShowDlg = true;
            OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.EnterClassRoom, this.consultRoom.ConRoomInfo.CourseId, UserInfo.userId, "");
            /*因为文档窗口非独立窗口 必须是在教室创建后才可以显示*/
            this.consultRoom.UpdateDocState(docInfo);
            //插入媒体
            if (respMsg.insertState != 0)
            {
                // The insertState mapping is the same as for one-to-one rooms: 2 gives MP4, and
                // any other nonzero value gives MP3.
                this.consultRoom.StartInsertMedia(
                    respMsg.insertState == 2 ? libInterfaceClass.enumInsertMediaType.MP4 : libInterfaceClass.enumInsertMediaType.MP3);
            }

            /*****接入消息服务器*******/
            this.consultRoom.chat.InitMq();
            return;
        }

        //回复解答请求
        private void MsgAnswerStartResp(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "收到选择解答对象回复");
            libInterfaceClass.AnswerResp answerResp = (libInterfaceClass.AnswerResp)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerResp));
            // A result of 0 moves the student to the answering state. Any other result queues a
            // hint that the student is no longer online.
            if (answerResp.result == 0)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "准备打开对方流媒体");
                this.consultRoom.UpdateStudentAnswerState(
                    answerResp.userId, libInterfaceClass.enumAnswerState.enuAnswerStart, 0,0);
            }
            else
            {
                UIAssistThread.AddCmd(new MessageBoxCmd(
                    "当前开始解答的对象已不在线！", this, MsgboxIcon.IconNone));
            }

            //更新StuPanel的Lable内容
            if (this.consultRoom.listStudentCtrl.ClickState == libInterfaceClass.enuStuDoubleState.enuStateOperating)
            {
                // An operating click state is advanced to operated whichever result arrived. Other
                // click states are left alone.
                this.consultRoom.listStudentCtrl.ClickState = libInterfaceClass.enuStuDoubleState.enuStateOperated;
            }
            return;
        }

        //回复解答停止
        private void MsgAnswerStopResp(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelDebug, "收到停止解答的回复");
            libInterfaceClass.AnswerResp answerResp = (libInterfaceClass.AnswerResp)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerResp));
            // The reply's user id is moved to the stopped state, with zero time and zero shape
            // index.
            this.consultRoom.UpdateStudentAnswerState(
                answerResp.userId, libInterfaceClass.enumAnswerState.enuAnswerStop, 0,0);
            return;
        }

        //回复申请解答
        private void MsgAnswerApplyResp(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.AnswerResp answerResp = (libInterfaceClass.AnswerResp)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerResp));
            // The reply's user id and operation time set the applied state, with shape index 0.
            this.consultRoom.UpdateStudentAnswerState(
                answerResp.userId, libInterfaceClass.enumAnswerState.enuAnswerApply,
                answerResp.answerOptTime,0);
            return;
        }

        //回复取消回复解答
        private void MsgAnswerUnApplyResp(libInterfaceClass.enuInterfaceClassResult result, IntPtr pData)
        {
            libInterfaceClass.AnswerResp answerResp = (libInterfaceClass.AnswerResp)System.Runtime.InteropServices.Marshal.PtrToStructure(
                pData, typeof(libInterfaceClass.AnswerResp));
            // The reply's user id is moved to the un-applied state, with zero time and zero shape
            // index.
            this.consultRoom.UpdateStudentAnswerState(
                answerResp.userId, libInterfaceClass.enumAnswerState.enuAnswerUnApply, 0,0);
            return;
        }
    } 
}
