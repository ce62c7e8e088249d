/*
 * Runs the client's login window, which has two entry routes ending the same way. The replay route
 * takes one launch argument, decodes room and user details from it and fetches the course from the
 * server; the interactive route sends the typed user name and password. Both routes fill the
 * shared static UserInfo, ConfigData, RoomInfo, GlobalData and CourseList state, offer a client
 * update and load the agency logo. They then close this window and open ConsultFrame modally with
 * the server time. Saved accounts live in a binary AppInfo file beside the executable, with
 * remembered passwords protected for the current Windows user through DPAPI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EduClientEx
{
    /// <summary>
    /// LoginWnd.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWnd : Window
    {
        /// <summary>
        /// Saved accounts read from the AppInfo file by GetLoginInfo. SaveLoginInfo updates this
        /// list in place and writes all of it back, so an account missing here at save time is
        /// dropped from the file.
        /// </summary>
        List<User> users = new List<User>();

        //课程回放入口
        public LoginWnd(string[] args)
        {
            // Replay entry: the whole flow runs inside this constructor and this window is never
            // shown itself. Any failed step ends the process with exit code 0 instead of
            // returning.
            InitializeComponent();
            ConfigData.LoadConfigFile();

            // Only the first argument is read. ParseParam fills RoomInfo, and CmdGetRoomCourseInfo
            // needs its AgentID and RoomID, so these two steps must run in this order.
            if ( !ParseParam(args[0]) )
            {
                System.Environment.Exit(0);
            }

            //根据参数传入的AgentID/RoomID/UID/NAME/type
            if ( !CmdGetRoomCourseInfo() )
            {
                System.Environment.Exit(0);
            }

            //拼数据
            UserInfo.userId = RoomInfo.UID;
            UserInfo.userName = RoomInfo.UID;
            UserInfo.pwd = "admin";
            UserInfo.userType = RoomInfo.UserRole;
            UserInfo.name = RoomInfo.NickName;
            UserInfo.headUrl = "http://www.edu-portal.example/image/head.jpg";
            UserInfo.agentTel = RoomInfo.courseInfo.AgentTel;
            UserInfo.agentName = RoomInfo.courseInfo.AgentName;
            UserInfo.agentLogo = RoomInfo.courseInfo.AgentLOGO;
            UserInfo.agentType = enuAgentType.CooperationAgent;
            UserInfo.RoomId = RoomInfo.RoomID;

            ConfigData.UserName = UserInfo.userName;
            ConfigData.UserId = UserInfo.userId;

            //除了做测试账号，如果是超级账号，必须按超级账号方式处理
            GlobalData.superUserData = new SuperUserDataTables(System.DateTime.Now);

            //检查版本更新
            if ( RoomInfo.courseInfo.Version == "" || RoomInfo.courseInfo.Url == "" )
                CommMessageBox.ShowWhile("检测客户端更新失败", MsgboxIcon.IconWarning, 3);
            else
            {
                // CheckUpdate may start an installer and exit the process, in which case nothing
                // below runs.
                CheckUpdate(RoomInfo.courseInfo.Version, RoomInfo.courseInfo.Url);
            }

            // Reads UserInfo.agentLogo, so it must follow the UserInfo assignments above.
            GetAgentLOGO();

            //创建课程列表
            BuildRoomCourseInfo();

            //进入课程
            ConsultFrame consultFrame = new ConsultFrame();
            // The login window is closed before the consult frame is shown. ShowDialog blocks, so
            // the constructor does not return until ConsultFrame is closed.
            this.Close();
            consultFrame.SetTimer(RoomInfo.courseInfo.SvrTime);
            consultFrame.ShowDialog();
        }

        //参数形参：AgentID=XXXXXXXXXXXX;RoomID=XXXXXXXXXXXXXXXXXXXXXXXXXXX;UID=XXXXXXXXXXXXX;NickName=XXXXXXXXXXX;UserRole=X，(Base64密文)
        private bool ParseParam(string arg)
        {
            string param = arg.Substring(arg.LastIndexOf("//")+2);
            if ( param.EndsWith("/") )
            {
                param = param.Substring(0, param.Length-1);
            }

            // The payload decodes to semicolon-separated key=value pairs. AgentID and RoomID
            // values are decoded a second time on their own, UID is kept as is, and NickName goes
            // through PubMethod.UTF8_GB2312. Unknown keys are ignored, and a later duplicate key
            // overwrites an earlier one.
            string paramPlain = PubMethod.BASE64IDDecode(param);
            string[] segs = paramPlain.Split(';');
            foreach ( string s in segs )
            {
                // The value is sub[1], the text between the first and second '='.
                string[] sub = s.Split('=');
                if ( sub[0] == "AgentID" )
                {
                    RoomInfo.AgentID = PubMethod.BASE64IDDecode(sub[1]);
                    continue;
                }
                if ( sub[0] == "RoomID" )
                {
                    RoomInfo.RoomID = PubMethod.BASE64IDDecode(sub[1]);
                    continue;
                }
                if ( sub[0] == "UID" )
                {
                    RoomInfo.UID = sub[1];
                    continue;
                }
                if ( sub[0] == "NickName" )
                {
                    RoomInfo.NickName = PubMethod.UTF8_GB2312(sub[1]);
                    continue;
                }
                if ( sub[0] == "UserRole" )
                {
                    // Roles 1 and 3 both map to Teacher and 2 maps to Student. Any other number
                    // marks the role invalid and fails parsing at once, with no message and before
                    // the summary below is shown. A non-numeric role makes Convert.ToInt32 throw.
                    int type = Convert.ToInt32(sub[1]);
                    if ( type == 1 || type == 3 )
                        RoomInfo.UserRole = enuClientType.Teacher;
                    else if ( type == 2 )
                        RoomInfo.UserRole = enuClientType.Student;
                    else
                    {
                        RoomInfo.UserRole = enuClientType.InvalidClientType;
                        return false;
                    }
                    continue;
                }
            }

            // Shows the decoded values in a message box and waits for OK before they are checked.
            CommMessageBox.Show("AgentID:" + RoomInfo.AgentID + " RoomID:" + RoomInfo.RoomID + " UID: " + RoomInfo.UID + " NickName:" + RoomInfo.NickName + " UserRole:" + RoomInfo.UserRole.ToString(),
                MsgboxIcon.IconHint, MsgboxButton.ButtonOK);

            //检查参数语法
            if ( RoomInfo.AgentID.Length == 0 || RoomInfo.AgentID == "" ||
                RoomInfo.RoomID.Length == 0 || RoomInfo.RoomID == "" ||
                RoomInfo.UID.Length == 0 || RoomInfo.UID == "" ||
                RoomInfo.NickName.Length == 0 || RoomInfo.NickName == "")
            {
                // Reached when any of AgentID, RoomID, UID or NickName ended up as an empty
                // string.
                CommMessageBox.Show("参数错误！", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requests course details for RoomInfo.AgentID and RoomInfo.RoomID and copies them into a
        /// new RoomInfo.courseInfo. It returns false after showing a message for transport or
        /// status errors, and true only when the data passed the checks below.
        /// </summary>
        private bool CmdGetRoomCourseInfo()
        {
            MsgGetRoomCourseInfo.Req req = new MsgGetRoomCourseInfo.Req();
            string response = "";
            string url = "";

            req.AgentID = RoomInfo.AgentID;
            req.RoomID = RoomInfo.RoomID;

            try
            {
                MsgBodyPackAndParse.PackMsgGetRoomCourseReq(req, ref url);

                // GetResponse returns 0 on success. The codes -2 and -1 get their own messages and
                // any other code gets a generic one; all of them end the call with false.
                int ret = HttpProtocol.GetResponse(url, ref response, HttpProtocol.Timeout);

                string szErrMsg = "";
                switch ( ret )
                {
                case 0:
                    break;
                case -2:
                    szErrMsg = "登录服务器超时！";
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconWarning, MsgboxButton.ButtonOK);
                    return false;
                case -1:
                    szErrMsg = "无效的请求参数！";
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconWarning, MsgboxButton.ButtonOK);
                    return false;
                default:
                    szErrMsg = "请求课程信息失败！";
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconWarning, MsgboxButton.ButtonOK);
                    return false;
                }

                MsgGetRoomCourseInfo.Resp rep = null;
                MsgBodyPackAndParse.ParseMsgGetRoomCourseResp(response, ref rep);

                // The response body carries its own status, and anything but 200 is turned into
                // text by HttpProtocol.GetErrorMsg. If parsing leaves rep null, reading the status
                // throws and the catch below handles it.
                if ( rep.status != 200 )
                {
                    HttpProtocol.GetErrorMsg(rep.status, ref szErrMsg);
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    return false;
                }

                // Rejects the course silently unless CourseType is 1 or 2, TotalNum is at least 2
                // and Duration is 1 to 3. A TotalNum of 2 or more keeps TotalNum-1 in
                // BuildRoomCourseInfo at 1 or above, and Duration is used there as whole hours.
                if ( (rep.data.CourseType != 1 && rep.data.CourseType != 2) ||
                    rep.data.TotalNum < 2 ||
                    rep.data.Duration < 1 || rep.data.Duration > 3 )
                {
                    return false;
                }

                // RoomInfo.courseInfo is replaced only after validation, so a rejected response
                // leaves any earlier value untouched.
                RoomInfo.courseInfo = new RoomCourseInfo();
                RoomInfo.courseInfo.AgentLOGO = rep.data.AgentLOGO;
                RoomInfo.courseInfo.AgentName = rep.data.AgentName;
                RoomInfo.courseInfo.AgentTel = rep.data.AgentTel;
                RoomInfo.courseInfo.CourseType = rep.data.CourseType;
                RoomInfo.courseInfo.TotalNum = rep.data.TotalNum;
                RoomInfo.courseInfo.Version = rep.data.Version;
                RoomInfo.courseInfo.Url = rep.data.Url;
                RoomInfo.courseInfo.SvrTime = rep.data.SvrTime;
                RoomInfo.courseInfo.BeginTime = rep.data.BeginTime;
                RoomInfo.courseInfo.Duration = rep.data.Duration;
            }
            catch ( Exception expGetRoomCourseInfo )
            {
                // Any exception in packing, sending or parsing is logged, reported to the user and
                // counted as failure.
                string strLog = "登录约课平台异常: " + expGetRoomCourseInfo.Message;
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, strLog);
                CommMessageBox.Show("访问约课平台异常", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns RoomInfo into the only course in CourseList. The list is cleared first, so nothing
        /// from earlier remains and replay shows exactly one entry.
        /// </summary>
        private void BuildRoomCourseInfo()
        {
            CourseList.RemoveAllCourse();

            CourseInfo course = new CourseInfo();
            course.CourseId = RoomInfo.RoomID;
            course.CourseName = "课程回放";
            // BeginTime is a Unix timestamp and Duration is whole hours: a Duration of 2 makes
            // EndTime two hours after BeginTime.
            course.BeginTime = PubMethod.FromUnixTimeStamp(RoomInfo.courseInfo.BeginTime);
            course.EndTime = course.BeginTime + new TimeSpan(RoomInfo.courseInfo.Duration, 0, 0);
            course.CurIndex = 1;
            // Example: the server reports TotalNum 5, so the course stores 4; CurIndex starts at
            // 1.
            course.TotalNum = RoomInfo.courseInfo.TotalNum-1; //需求要，一期的课下标从0开始，但web从2开始
            course.Record = "";
            course.IsTeacher = RoomInfo.UserRole == enuClientType.Teacher;
            // courseType is always small class, while courseRealType follows the CourseType code:
            // 1 or 30 is one-to-one, 8 or 31 is small class, 36 and 81 get their own types, and
            // any other code falls back to small class.
            course.courseType = enuCourseType.courseSmallClass; //包班课类型为课外培训、审核课，都按小班课处理
            //course.courseRealType 正常上课若定义为小班课，课程不能拖动，不符合需求，故按课程的实际值上报
            if ( RoomInfo.courseInfo.CourseType == 1 || RoomInfo.courseInfo.CourseType == 30 )
                course.courseRealType = enuCourseType.courseOne2One;    //正常的1V1课
            else if ( RoomInfo.courseInfo.CourseType == 8 || RoomInfo.courseInfo.CourseType == 31 )
                course.courseRealType = enuCourseType.courseSmallClass;//正常的小班课
            else if ( RoomInfo.courseInfo.CourseType == 36 )
                course.courseRealType = enuCourseType.courseTuoguanban;//正常的托管班课
            else if ( RoomInfo.courseInfo.CourseType == 81 )
                course.courseRealType = enuCourseType.courseShuangShi;//正常的双师课
            else
                course.courseRealType = enuCourseType.courseSmallClass;//默认上报小班课
            // A teacher is stored as the course teacher and gets an empty student list; a student
            // appears as the single entry in that list.
            course.ListStudentInfo = new List<libInterfaceClass.stUserInfo>();
            if ( course.IsTeacher == true )
            {
                course.TeacherId = RoomInfo.UID;
                course.TeacherName = RoomInfo.NickName;
            }
            else
            {
                libInterfaceClass.stUserInfo student = default;
                student.userId = RoomInfo.UID;
                student.userName = RoomInfo.NickName;
                course.ListStudentInfo.Add(student);
            }

            CourseList.InputCourse(course);
        }

        /// <summary>
        /// Interactive entry: restores the last active account and shows a loading dialog while the
        /// banner command runs. It then shows this window modally from inside the constructor, so
        /// construction returns only after the window closes.
        /// </summary>
        public LoginWnd()
        {
            InitializeComponent();

            ConfigData.LoadConfigFile();

            // Must run after InitializeComponent, because it writes into the user name, password
            // and remember-password controls.
            GetLoginInfo();
            
            //显示banner图
            Loading loading = new Loading();
            CmdLoadBannerPic cmdBanner = new CmdLoadBannerPic();
            var listCmd = new List<ICmd>();
            listCmd.Add(cmdBanner);
            if ( loading.Start(listCmd) == 1 )
                loading.ShowDialog();

            // The banner is read from imgs/loginbanner.png under the program folder after the
            // loading step. The version text is appended to whatever the label already holds.
            this.imgLoginBanner.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/loginbanner.png", UriKind.Absolute));
            labelVersion.Content += ConfigData.Version;

            labelVersion.HorizontalContentAlignment = HorizontalAlignment.Right;

            this.ShowDialog();
        }

        /// <summary>
        /// Runs the interactive login. It validates input, saves the account, authenticates and
        /// offers an update, then loads the logo, fills CourseList from one of three sources and
        /// swaps this window for ConsultFrame.
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // An empty name or password shows an error and moves focus forward from the focused
            // control, so the user lands on the next field.
            if ( textBoxUserName.Text.Length == 0 || passwordBox.Password.Length == 0 )
            {
                CommMessageBox.Show("用户名密码不能为空", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                // To set focus on the next element within the focused element's container after the current one.
                var fwdRequest = new TraversalRequest(FocusNavigationDirection.Next);
                var elementWithFocus = Keyboard.FocusedElement as UIElement;
                if ( elementWithFocus != null )
                {
                    elementWithFocus.MoveFocus(fwdRequest);
                }
                return;
            }

            ConfigData.UserName = textBoxUserName.Text;
            ConfigData.Password = passwordBox.Password;
            // The account is written to AppInfo before the server is asked, so it is saved even
            // when the login then fails.
            SaveLoginInfo();

            string szUserId = "";
            int nServerTm = 0;
            string updateVersion = "";
            string updateUrl = "";
            enuAgentType agentType = enuAgentType.CooperationAgent;
            enuClientType type = enuClientType.InvalidClientType;

            // A nonzero result means LoginToWebServer has already shown its message; the window
            // stays open for another try.
            if ( LoginToWebServer(ref szUserId, ref nServerTm, ref type, ref updateVersion, ref updateUrl, ref agentType) != 0 )
                return;

            //检查版本更新
            if ( updateVersion == "" || updateUrl == "" )
                CommMessageBox.ShowWhile("检测客户端更新失败", MsgboxIcon.IconWarning, 3);
            else
            {
                // CheckUpdate may start an installer and exit the process, so the rest of this
                // handler would not run.
                CheckUpdate(updateVersion, updateUrl);
            }

            // Depends on UserInfo.agentLogo, which LoginToWebServer has just set.
            GetAgentLOGO();

            UserInfo.userName = ConfigData.UserName;
            UserInfo.pwd = ConfigData.Password;
            UserInfo.userType = type;

            //确定超级用户否
            GlobalData.superUserData = new SuperUserDataTables(PubMethod.FromUnixTimeStamp(nServerTm));
            // The super-user table is built from the server time, not the local clock. A super
            // user whose course is found gets the course, ID, type and name from the table instead
            // of from the server reply. If no course is found, nothing is added and the server's
            // values stay.
            if ( GlobalData.superUserData.IsSuperUser(ConfigData.UserName) == true )
            {
                //不允许请求全天课程描述
                CourseInfo course = new CourseInfo();
                if ( GlobalData.superUserData.GetCouresInfo(ConfigData.UserName, ref course) )
                {
                    szUserId = GlobalData.superUserData.GetUserID(ConfigData.UserName);
                    GlobalData.superUserData.GetUserType(ConfigData.UserName, ref type);
                    CourseList.InputCourse(course);

                    UserInfo.userType = type;
                    UserInfo.userId = szUserId;
                    UserInfo.name = GlobalData.superUserData.GetUserName(ConfigData.UserName);
                }
            }
            //是否测试账号
            else if ( agentType == enuAgentType.TestAgentOne2One )
            {
                //不允许请求全天课程描述
                CourseInfo course = new CourseInfo();
                // Test agents get one generated course from the class that matches their agent
                // type, built from the server time. Only AgentType 21 or 22 in the login reply
                // leads into these two branches.
                GlobalData.testUserCourse = new TestUserCourseOne2One(PubMethod.FromUnixTimeStamp(nServerTm));
                GlobalData.testUserCourse.GetCourseInfo(ConfigData.UserName, ref course);
                CourseList.InputCourse(course);
            }
            else if ( agentType == enuAgentType.TestAgentSmallClass )
            {
                //不允许请求全天课程描述
                CourseInfo course = new CourseInfo();
                GlobalData.testUserCourse = new TestUserCourseSamllClass(PubMethod.FromUnixTimeStamp(nServerTm));
                GlobalData.testUserCourse.GetCourseInfo(ConfigData.UserName, ref course);
                CourseList.InputCourse(course);
            }
            else
            {
                //课程列表，全天课程列表
                System.Globalization.GregorianCalendar gcalendar = new System.Globalization.GregorianCalendar();
                // Other accounts ask for one week of courses, Monday 07:00:00 to Sunday 23:59:59
                // of the current local week. Example: on a Wednesday dayOfWeek is 3, so the start
                // moves back 2 days and the end forward 4. On a Sunday, 0 becomes 7, the start
                // moves back 6 days and the end stays.
                DateTime dtNow = DateTime.Now;

                //用当前日期置成周一的7点0分0秒
                DateTime dtStart = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 7, 0, 0);
                int dayOfWeek = (int)gcalendar.GetDayOfWeek(dtStart);
                if ( dayOfWeek == 0 )
                    dayOfWeek = 7;
                TimeSpan tsdays = new TimeSpan(dayOfWeek - 1, 0, 0, 0);
                dtStart = dtStart - tsdays;

                //用当前日期置成周日的23点59分59秒
                DateTime dtEnd = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 23, 59, 59);
                tsdays = new TimeSpan(7 - dayOfWeek, 0, 0, 0);
                dtEnd = dtEnd + tsdays;
                // The user ID and client type from the login reply choose whose courses are
                // fetched for that range.
                CmdGetCourseList cmd = new CmdGetCourseList(szUserId, type, dtStart, dtEnd);


                var listCmd = new List<ICmd>();
                Loading loading = new Loading();
                listCmd.Add(cmd);
                if ( loading.Start(listCmd) == 1 )
                    loading.ShowDialog();
            }

            //设置ConfigData.UserId(挥板上报需要用到)
            ConfigData.UserId = szUserId;
            // Written again because the branches above may have changed the ID and type;
            // ConfigData.UserId takes the super user's table ID when that branch ran.
            ConfigData.UserName = textBoxUserName.Text;
            ConfigData.Password = passwordBox.Password;
            ConfigData.ClientType = type;

            ConsultFrame consultFrame = new ConsultFrame();
            this.Close();
            // SetTimer gets the server time from the login reply, and ShowDialog blocks this
            // handler until ConsultFrame closes.
            consultFrame.SetTimer(nServerTm);
            consultFrame.ShowDialog();
        }

        //0 : success
        //-1: err
        private int LoginToWebServer(ref string userId, ref int sysTime, ref enuClientType type, ref string updateVersion, ref string updateUrl, ref enuAgentType agentType)
        {
            // Sends the typed name and password and, on success, fills the ref parameters and
            // UserInfo from the reply. Every failure shows its own message before -1 is returned,
            // so callers only test for nonzero.
            LoginMsg.Req req = new LoginMsg.Req();
            req.UserName = textBoxUserName.Text;
            req.Password = passwordBox.Password;
            string response = "";

            try
            {
                string url = "";
                MsgBodyPackAndParse.PackLoginReqUrl(req, ref url);
                // Transport codes: -3 is a name/password mismatch, -1 an empty URL and -2 an
                // unavailable network; any other code is translated by HttpProtocol.GetErrorMsg.
                int ret = HttpProtocol.GetResponse(url, ref response, HttpProtocol.Timeout);

                string szErrMsg = "";
                switch ( ret )
                {
                case 0:
                    break;
                case -3:
                    szErrMsg = "用户名和密码不匹配！";
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    return -1;
                case -1:
                    szErrMsg = "URL为空！";
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    return -1;
                case -2:
                    szErrMsg = "登录失败,当前网络不可用,请检查您的网络设置！";
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    return -1;
                default:
                    HttpProtocol.GetErrorMsg(ret, ref szErrMsg);
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    return -1;
                }

                LoginMsg.Resp rep = null;
                MsgBodyPackAndParse.ParseLoginResp(response, ref rep);

                if ( rep.status != 200 )
                {
                    HttpProtocol.GetErrorMsg(rep.status, ref szErrMsg);
                    CommMessageBox.Show(szErrMsg, MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    return -1;
                }

                userId = rep.data.UserId;
                sysTime = (int)rep.data.SvrTime;
                // Server time and local time are captured together here, pairing the two clocks at
                // the moment of login.
                GlobalData.gblWebSvrStartTm = sysTime;
                GlobalData.gblLocalStartTm = PubMethod.ConvertDateTimeInt(System.DateTime.Now);
                // Status 1 means teacher and every other value student. AgentType 21 and 22 select
                // the test agents, and any other value, including 1, means a cooperation agent.
                type = rep.data.Status == 1 ? enuClientType.Teacher : enuClientType.Student;
                if ( rep.data.AgentType == 1 )
                    agentType = enuAgentType.CooperationAgent;
                else if ( rep.data.AgentType == 21 )
                    agentType = enuAgentType.TestAgentOne2One;
                else if ( rep.data.AgentType == 22 )
                    agentType = enuAgentType.TestAgentSmallClass;
                else
                    agentType = enuAgentType.CooperationAgent;

                UserInfo.userId = userId;
                UserInfo.userType = type;
                UserInfo.name = rep.data.Name;
                UserInfo.headUrl = rep.data.HeaderUrl;
                UserInfo.agentName = rep.data.AgentName;
                UserInfo.agentLogo = rep.data.Logo;
                UserInfo.agentTel = rep.data.Tel;
                UserInfo.agentType = agentType;
                UserInfo.RoomId = rep.data.RoomId;
                UserInfo.agentId = rep.data.AgentID;
                UserInfo.WebUrl = rep.data.WebUrl;
                updateVersion = rep.data.Version;
                updateUrl = rep.data.Url;
            }
            catch ( Exception expLoginWeb )
            {
                string strLog = "登录约课平台异常: " + expLoginWeb.Message;
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, strLog);
                CommMessageBox.Show("访问约课平台异常", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return -1;
            }

            // UserInfo is already filled at this point, so a reply without AgentID leaves those
            // values set while the login still counts as failed.
            if ( UserInfo.agentId == null )
            {
                CommMessageBox.Show("登录失败，请检查所属机构信息！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return -1;
            }

            return 0;
        }

        private void labelRegist_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Both links are built from ConfigData.WebHost over plain http and opened through
            // PubMethod.OpenWebPage.
            PubMethod.OpenWebPage("http://" + ConfigData.WebHost +
                "/index.php?c=Login&a=regoption");
        }

        private void labelForgetPassword_MouseUp(object sender, MouseButtonEventArgs e)
        {
            PubMethod.OpenWebPage("http://" + ConfigData.WebHost +
                "/index.php?c=Login&a=forgetpwd");
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// FileMode.Create truncates AppInfo, and the whole users list is then rewritten. Accounts
        /// matching the typed name are marked active and all others inactive; a new name is
        /// appended as active. The password is kept only when remember-password is checked and
        /// stored empty otherwise. Errors inside the try are written to the console and swallowed.
        /// </summary>
        private void SaveLoginInfo()
        {
            using ( FileStream fs = new FileStream(System.AppDomain.CurrentDomain.BaseDirectory + "AppInfo", FileMode.Create, FileAccess.Write) )
            {
                try
                {
                    bool bSave = false;
                    if ( users.Count > 0 )
                    {
                        foreach ( User u in users )
                        {
                            if ( u.LoginName == this.textBoxUserName.Text )
                            {
                                u.RememberPassword = this.checkBoxRememberPwd.IsChecked.Value;
                                if ( u.RememberPassword == true )
                                    u.LoginPassword = this.passwordBox.Password;
                                else
                                    u.LoginPassword = "";
                                u.Active = true;
                                bSave = true;
                            }
                            else
                                u.Active = false;
                        }
                    }

                    if ( !bSave )
                    {
                        User user = new User(this.textBoxUserName.Text, this.checkBoxRememberPwd.IsChecked.Value == true ? this.passwordBox.Password : "", this.checkBoxRememberPwd.IsChecked.Value, true);
                        users.Add(user);
                    }
                    WriteUsers(fs, users);
                    fs.Close();
                }
                catch ( System.Exception info )
                {
                    System.Console.WriteLine(info.Message);
                }
            }
        }

        /// <summary>
        /// Loads AppInfo into users if the file exists and fills the form from the active account.
        /// If several are active the last one wins, and the password box is filled only when that
        /// account remembers its password. A read error is written to the console, and users keeps
        /// its value from before the failed read.
        /// </summary>
        private void GetLoginInfo()
        {
            string strDir = System.AppDomain.CurrentDomain.BaseDirectory + "AppInfo";
            if ( File.Exists(strDir) )
            {
                using ( FileStream fs = new FileStream(strDir, FileMode.Open, FileAccess.Read) )
                {
                    try
                    {
                        users = ReadUsers(fs);
                        for ( int i = 0; i < users.Count; i++ )
                        {
                            if ( users[i].Active )
                            {
                                textBoxUserName.Text = users[i].LoginName;
                                checkBoxRememberPwd.IsChecked = users[i].RememberPassword;
                                if ( users[i].RememberPassword )
                                    passwordBox.Password = users[i].LoginPassword;
                            }
                        }
                        fs.Close();
                    }
                    catch ( System.Exception info )
                    {
                        System.Console.WriteLine(info.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Binary layout, read back by ReadUsers in the same order: an Int32 count, then for each
        /// account a length-prefixed UTF-8 name, the protected password string, and two booleans
        /// for remember and active. The writer leaves the stream open for the caller to close.
        /// </summary>
        private static void WriteUsers(Stream stream, List<User> list)
        {
            using ( BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true) )
            {
                writer.Write(list.Count);
                foreach ( User u in list )
                {
                    writer.Write(u.LoginName ?? "");
                    writer.Write(ProtectPassword(u.LoginPassword));
                    writer.Write(u.RememberPassword);
                    writer.Write(u.Active);
                }
                writer.Flush();
            }
        }

        /// <summary>
        /// A count larger than the entries present makes the reader run past the end and throw,
        /// which GetLoginInfo catches.
        /// </summary>
        private static List<User> ReadUsers(Stream stream)
        {
            List<User> list = new List<User>();
            using ( BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true) )
            {
                int count = reader.ReadInt32();
                for ( int i = 0; i < count; i++ )
                {
                    string loginName = reader.ReadString();
                    // Passwords are unprotected as they are read, so users holds them as plain
                    // text in memory.
                    string password = UnprotectPassword(reader.ReadString());
                    bool remember = reader.ReadBoolean();
                    bool active = reader.ReadBoolean();
                    list.Add(new User(loginName, password, remember, active));
                }
            }
            return list;
        }

        /// <summary>
        /// Null or empty stays empty, so an unremembered password is stored as an empty string.
        /// Otherwise the UTF-8 bytes are protected with DPAPI for the current Windows user and
        /// stored as Base64, so only that Windows user can unprotect them.
        /// </summary>
        private static string ProtectPassword(string password)
        {
            if ( string.IsNullOrEmpty(password) )
                return "";
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Text that is not Base64 is returned unchanged as a plain password. Base64 that DPAPI
        /// cannot unprotect, such as data saved by another Windows user, yields an empty password.
        /// </summary>
        private static string UnprotectPassword(string stored)
        {
            if ( string.IsNullOrEmpty(stored) )
                return "";
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch ( FormatException )
            {
                return stored;
            }
            catch ( CryptographicException )
            {
                return "";
            }
        }

        /// <summary>
        /// Holding the left button anywhere on the window and moving the mouse drags the window.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if ( e.LeftButton == MouseButtonState.Pressed )
                this.DragMove();
        }

        /// <summary>
        /// UpdateCheck.CheckUpdate decides from the server version whether a package must be
        /// downloaded or is already on disk, and gives its path in updateFilePackage. A download
        /// minimizes this window and waits in a modal DownloadWindow, whose completion event offers
        /// installation. A local package is started directly. A successful start ends the process;
        /// a failed start is ignored and the client carries on.
        /// </summary>
        private void CheckUpdate(string updateVersion, string updateUrl)
        {
            string updateFilePackage = "";
            UpdateCheck.UpdateState state = UpdateCheck.CheckUpdate(updateVersion, out updateFilePackage);
            if ( state == UpdateCheck.UpdateState.enumUpdateDownload )
            {
                if ( CommMessageBox.Show("程序版本已更新，是否下载？", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel) )
                {
                    this.WindowState = WindowState.Minimized;
                    DownloadWindow updateWindow = new DownloadWindow(updateVersion, updateUrl, updateFilePackage);
                    updateWindow.EventDownloadComplete += new DownloadWindow.DownloadCompleteHandler(update_EventDownloadComplete);
                    updateWindow.ShowDialog();
                }
            }
            else if ( state == UpdateCheck.UpdateState.enumUpdateLocal )
            {
                if ( CommMessageBox.Show("程序版本已更新，是否安装？", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel) )
                {
                    try
                    {
                        System.Diagnostics.Process.Start(updateFilePackage);
                        System.Environment.Exit(0);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Called by DownloadWindow when the download ends. A nonzero nResult is a failure;
        /// otherwise packFile is started after confirmation and the process exits.
        /// </summary>
        private void update_EventDownloadComplete(int nResult, string packFile)
        {
            if ( nResult != 0 )
            {
                CommMessageBox.Show("程序版本下载异常", MsgboxIcon.IconError, MsgboxButton.ButtonOKCancel);
                return;
            }

            if ( CommMessageBox.Show("程序版本已更新，是否安装?", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel) )
            {
                try
                {
                    System.Diagnostics.Process.Start(packFile);
                    System.Environment.Exit(0);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Enter moves focus to the next control instead of acting on the focused one, so pressing
        /// Enter steps through the fields. The event is marked handled before the base handler
        /// runs.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ( e.Key == Key.Enter )
            {
                // To set focus on the next element within the focused element's container after the current one.
                var fwdRequest = new TraversalRequest(FocusNavigationDirection.Next);
                var elementWithFocus = Keyboard.FocusedElement as UIElement;
                if ( elementWithFocus != null )
                {
                    elementWithFocus.MoveFocus(fwdRequest);
                }
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Sets GlobalData.imgSrcLogo. An empty logo path uses imgs\defAgentLogo.png from the
        /// program folder. Otherwise the image is fetched from HttpPrefix plus WebHost plus the
        /// path, with the same default used when the fetch returns null.
        /// </summary>
        private void GetAgentLOGO()
        {
            //下载LOGO
            if ( UserInfo.agentLogo == "" )
            {
                GlobalData.imgSrcLogo = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs\\defAgentLogo.png", UriKind.Absolute));
                return;
            }
            GlobalData.imgSrcLogo = PubMethod.GetImageFromNet(GlobalData.HttpPrefix+ConfigData.WebHost + UserInfo.agentLogo);
            if ( GlobalData.imgSrcLogo == null )
                GlobalData.imgSrcLogo = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs\\defAgentLogo.png", UriKind.Absolute));
        }

        /// <summary>
        /// Focuses the window and then its first focusable control, so typing starts in the form
        /// without a click.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Focus();

            // To set focus on the first element within the focused element's container after the current one.
            var fwdRequest = new TraversalRequest(FocusNavigationDirection.First);
            var elementWithFocus = Keyboard.FocusedElement as UIElement;
            if ( elementWithFocus != null )
            {
                elementWithFocus.MoveFocus(fwdRequest);
            }
        }

        private void textBoxUserName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Alpha 0 makes the close button background fully transparent when the pointer leaves;
        /// entering or pressing paints it opaque red.
        /// </summary>
        private void btnClose_MouseLeave(object sender, MouseEventArgs e)
        {
            this.btnClose.Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
        }

        private void btnClose_MouseEnter(object sender, MouseEventArgs e)
        {
            this.btnClose.Background = new SolidColorBrush(Color.FromArgb(255, 205, 49, 48));
        }

        private void btnClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.btnClose.Background = new SolidColorBrush(Color.FromArgb(255, 205, 49, 48));
        }
    }
}
