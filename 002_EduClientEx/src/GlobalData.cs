/*
 * Process-wide static state shared by the windows: the boot mode, the login clock pair, the
 * organisation logo, the logged-in user, and the room parameters from a link boot. All fields are
 * plain statics without locks. Login or link start writes them, and room and chat code reads them
 * later. GetRoomScreenStat gathers room and document state into one text block.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace EduClientEx
{
    /// <summary>
    /// 全局数据
    /// </summary>
    public class GlobalData
    {
        /// <summary>
        /// Stays Local unless the program was started with a link argument.
        /// </summary>
        public static enuBootType gblBootType = enuBootType.Local;
        public static string HttpPrefix = "http://";
        //登录时服务器时间和本地时间(UNIX秒)
        public static int gblWebSvrStartTm;
        public static int gblLocalStartTm;
        //机构logo; 字段用object, 加载本类时不需要WPF程序集
        private static object logo;
        public static ImageSource imgSrcLogo
        {
            // Returns null until a logo is set.
            get { return (ImageSource)logo; }
            set { logo = value; }
        }
        public static SuperUserDataTables superUserData;
        public static TestUserCourseBase testUserCourse;

        /// <summary>
        /// 教室画面状态, 诊断控制台显示
        /// </summary>
        public static string GetRoomScreenStat()
        {
            DocumentManager docs = DocumentManager.Instance();
            // Fields are joined with CRLF so the console shows one per line.
            return "RoomId: " + UserInfo.RoomId + "\r\nRoomStatus: " + UserInfo.RoomStatus
                + "\r\nDocCount: " + docs.ListDocs.Count + "\r\nCurDocId: " + docs.CurDocId
                + "\r\nCurPageIndex: " + docs.CurPageIndex + "\r\nCurH5ID: " + docs.CurH5ID;
        }
    }

    /// <summary>
    /// 登录用户信息
    /// </summary>
    public class UserInfo
    {
        public static string userId;
        public static string userName;
        public static string name;
        public static string pwd;
        public static string headUrl;
        public static enuClientType userType;
        public static enuAgentType agentType;
        public static string agentId;
        public static string agentName;
        public static string agentTel;
        public static string agentLogo;
        public static string RoomId;
        //房间状态 "1"/"2"
        public static string RoomStatus = "";
        public static string WebUrl;
    }

    /// <summary>
    /// 网页链接启动时的房间参数
    /// </summary>
    public class RoomInfo
    {
        /// <summary>
        /// Empty strings until a link boot fills them.
        /// </summary>
        public static string AgentID = "";
        public static string RoomID = "";
        public static string UID = "";
        public static string NickName = "";
        public static enuClientType UserRole;
        public static RoomCourseInfo courseInfo;
    }

    /// <summary>
    /// 已下载的头像文件, 用户ID对应本地文件
    /// </summary>
    public class CDictionaryHeadFiles
    {
        /// <summary>
        /// A Dictionary is not safe for concurrent writes; lockDic is the object to lock around any
        /// use of dic.
        /// </summary>
        public object lockDic = new object();
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }
}
