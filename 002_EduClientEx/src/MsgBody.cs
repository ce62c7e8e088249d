/*
 * Data shapes for the business server's messages. Each message class groups a Req holding the
 * request fields and, where a reply is parsed, a Resp that extends CMsgType with the status code
 * and usually a data payload. Json.NET matches Resp fields to reply keys by name, so renaming a
 * field stops it from being filled. Unknown keys in a reply are ignored.
 */
using System.Collections.Generic;

namespace EduClientEx
{
    //应答基类: status 200成功, 201没有数据, 其他见HttpProtocol.ErrMsg
    public class CMsgType
    {
        /// <summary>
        /// Every reply type has this field; 200 means success, and GetErrorMsg turns other values
        /// into text.
        /// </summary>
        public int status;
    }

    //////////////登录/////////////
    public class LoginMsg
    {
        public class Req
        {
            public string UserName;
            public string Password;
        }
        public class Data
        {
            public string UserId;
            /// <summary>
            /// A long here, while GlobalData keeps its login clock fields as int.
            /// </summary>
            public long SvrTime;
            //1 教师, 其他为学生
            public int Status;
            public int AgentType;
            public string Name;
            public string HeaderUrl;
            public string AgentName;
            public string Logo;
            public string Tel;
            public string RoomId;
            public string AgentID;
            public string WebUrl;
            public string Version;
            public string Url;
        }
        public class Resp : CMsgType
        {
            public Data data;
        }
    }

    //////////////课程表/////////////
    public class GetCourseListMsg
    {
        public class Req
        {
            public string UserId;
            public int BeginTime;
            public int EndTime;
            //1 教师, 2 学生
            public int Status;
        }
        //学生看到的课程(含老师)
        public class CTeacherInfo
        {
            public long BeginTime;
            public long EndTime;
            public int ExtraTime;
            public string CourseId;
            public string CourseName;
            public int CurIndex;
            public int Status;
            public int TotalNum;
            public string Record;
            public string TeacherName;
            public string TeacherID;
            public long RealStartTime;
            public int ViewNum;
            public int IsLive;
            public int DelayLength;
            public int CourseType;
        }
        //老师看到的课程, 每个学生一条
        public class CStudentInfo : CTeacherInfo
        {
            public string StudentID;
            public string StudentName;
        }
        public class Data
        {
            /// <summary>
            /// Either list is left null when the reply omits it.
            /// </summary>
            public List<CTeacherInfo> Teacher;
            public List<CStudentInfo> Student;
        }
        public class Resp : CMsgType
        {
            public Data data;
        }
    }

    //////////////操作日志/////////////
    public class OperationLogMsg
    {
        public enum enuAction
        {
            /// <summary>
            /// Req.Action is an int, so these codes are sent by casting; they run from 10100 to
            /// 10106.
            /// </summary>
            DevOnline = 10100,
            EnterClassRoom = 10101,
            AttendClass = 10102,
            LeaveClassRoom = 10103,
            ClassOver = 10104,
            ContinueClass = 10105,
            Rest = 10106,
        }
        public class Req
        {
            public string UserId;
            public string CourseId;
            /// <summary>
            /// Whole seconds as an int.
            /// </summary>
            public int Timestamp;
            public int Action;
        }
    }

    //////////////课程成员头像/////////////
    public class GetMemberInfoMsg
    {
        public class Req
        {
            public string CourseId;
            public string UserId;
            public int Status;
        }
        /// <summary>
        /// Teacher and student head images use the server's upper-case keys, and SID marks the
        /// student.
        /// </summary>
        public class CTeacherInfo
        {
            public string HEADIMG;
        }
        public class CStudentInfo
        {
            public string SID;
            public string HEADIMG;
        }
        public class Data
        {
            public CTeacherInfo Teacher;
            public List<CStudentInfo> Student;
        }
        public class Resp : CMsgType
        {
            public Data data;
        }
    }

    //////////////课后评价/////////////
    public class EvaluateCourseMsg
    {
        public class Req
        {
            public string CourseId;
            public int Timestamp;
            /// <summary>
            /// Three separate ratings; no range is checked here.
            /// </summary>
            public int Criteria1;
            public int Criteria2;
            public int Criteria3;
            public string Content;
            public string UserId;
            public string TeacherId;
        }
    }

    //////////////机构信息/////////////
    public class GetOrgInfo
    {
        public class Req
        {
            public string UserId;
            public int CurrentPage;
            public int PageSize;
        }
        /// <summary>
        /// Only the status is parsed, and any data in the reply is ignored.
        /// </summary>
        public class Resp : CMsgType
        {
        }
    }

    //////////////拖堂/////////////
    public class MsgDelayCourseTime
    {
        public class Req
        {
            public string CouresId;
            //秒
            public int ExtraTime;
        }
        /// <summary>
        /// Only the status is parsed.
        /// </summary>
        public class Resp : CMsgType
        {
        }
    }

    //////////////直播/////////////
    public class ReportLiveState
    {
        public class Req
        {
            public string LiveRoomID;
            public string UserID;
            /// <summary>
            /// Carries an enuBroadcastStat number, from Idle 0 to Stop 3.
            /// </summary>
            public int IsOpen;
            public int TimeLength;
        }
        public class Resp : CMsgType
        {
        }
    }

    public class GetLiveList
    {
        public class Req
        {
            public string UserID;
        }
        public class LiveInfo
        {
            public string LiveID;
            public string LiveName;
            public int BeginTime;
            public int EndTime;
            public int IsOpen;
        }
        public class Resp : CMsgType
        {
            /// <summary>
            /// Here data is a list directly, not a Data object as in the other replies.
            /// </summary>
            public List<LiveInfo> data;
        }
    }

    public class GetLiveConsoleInfo
    {
        public class Req
        {
            public string LiveID;
        }
        public class PictureInfo
        {
            public string pic_id;
            public List<string> video_src;
        }
        public class Data
        {
            public List<PictureInfo> PictureList;
            /// <summary>
            /// Declared as object, so Json.NET leaves it as a raw JSON token for the caller to
            /// read.
            /// </summary>
            public object DocInfo;
        }
        public class Resp : CMsgType
        {
            public Data data;
        }
    }

    public class UpdatePictureStatus
    {
        public class Req
        {
            public string PictureID;
            //1 直播, 2 停止
            public int PictureStatus;
            public string LiveID;
        }
        public class Resp : CMsgType
        {
        }
    }

    //////////////房间状态/////////////
    public class GetRoomStatus
    {
        public class Req
        {
            public string RoomID;
            public string UID;
        }
        public class Data
        {
            /// <summary>
            /// Kept as text, the same form as UserInfo.RoomStatus.
            /// </summary>
            public string Status;
        }
        public class Resp : CMsgType
        {
            public Data data;
        }
    }
}
