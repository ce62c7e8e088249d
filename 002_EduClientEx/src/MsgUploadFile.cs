/*
 * Message shapes for course-file upload and for room file and course-information queries, filled
 * and read by MsgBodyPackAndParse. Req classes supply parameter values and Resp classes receive
 * deserialized JSON. Every Resp derives from CMsgType except MsgUploadFile.Resp, which is parsed
 * from the raw reply text of the direct file upload. RoomCourseInfo is the only class that sets
 * defaults, in its constructor.
 */
using System.Collections.Generic;

namespace EduClientEx
{
    public class MsgUploadFile
    {
        public MsgUploadFile() { }
        public class Req 
        {           
            /// <summary>
            /// fileName is the local path handed to WebClient.UploadFile, and agent_id is placed
            /// straight into the upload query string.
            /// </summary>
            public string fileName;
            public string agent_id;
            public int flag;
        }
        public class Resp
        {
            public int error;
            public string url;
            public string oldName;
            public string fileId;
            public int fileType;
            public int size;
        }
    }
    public class MsgUploadFileInfo
    {
        public MsgUploadFileInfo() { }
        public class Req
        {
            public string AgentID;
            public string RoomID;
            /// <summary>
            /// Sent under the parameter name ZoldName, exactly as spelled here.
            /// </summary>
            public string ZoldName;
            public string DocID;
            public int FileType;
            public int Size;
        }
        public class Resp : CMsgType
        {
            public string DocumentID;
        }
    }
    public class MsgUploadFileNet
    {
        public MsgUploadFileNet() { }
        public class Req
        {
            public string AgentID;
            public string RoomID;
            public string DocName;
            public int DocExt;
            /// <summary>
            /// SendFile is added to the dictionary like the other fields and goes out through
            /// GeneratePostUrl.
            /// </summary>
            public string SendFile;
        }
        public class FileNetInfo
        {
            public string DocumentID;
        }
        public class Resp : CMsgType
        {
            public FileNetInfo data;
        }
    }
    //前端获取当前房间文件转码信息信息
    public class MsgGetFileInfo
    {
        public MsgGetFileInfo() { }
        public class Info
        {
            public string DocumentID;
            public string DocName;
            public string CreateTime;
            public string DocumentType;
            public string H5ID;
            public string IsCartoon;
            //优质课链接
            public string YzUrl;
        }
        public class FileData
        {
            /// <summary>
            /// Paging counters arrive as strings, so consumers have to parse them before doing any
            /// arithmetic.
            /// </summary>
            public string total;
            public string pageRows;
            public string nowPage;
            public List<Info> list;
        }
        public class Req
        {
            /// <summary>
            /// There is no user field here; the packer supplies UserID from UserInfo.userId.
            /// </summary>
            public string AgentID;
            public string RoomID;
        }
        public class Resp : CMsgType
        {
            public FileData data;
        }
    }
    //前端获取当前房间媒体文件转码信息信息
    public class MsgGetMediaFileInfo
    {
        public MsgGetMediaFileInfo() { }
        public class Info
        {
            public string DocumentID;
            public string DocName;
            public string CreateTime;
            public string DocumentType;
        }
        public class Req
        {
            public string AgentID;
            public string RoomID;
        }
        public class FileData
        {
            public string total;
            public string pageRows;
            public string nowPage;
            public List<Info> list;
        }
        public class Resp : CMsgType
        {
            public FileData data;
        }
    }
    public class RoomCourseInfo 
    {
        /// <summary>
        /// These defaults remain in any field that the deserialized data leaves unset. SvrTime and
        /// BeginTime each come from a separate DateTime.Now call through PubMethod.ToUnixTimeStamp,
        /// so they can differ by a second if the clock ticks between the two calls.
        /// </summary>
        public RoomCourseInfo() 
        {
            AgentLOGO = "";
            AgentName = "";
            AgentTel = "";
            CourseType = 1;
            TotalNum = 2;
            Version = "";
            Url = "";
            SvrTime = PubMethod.ToUnixTimeStamp(System.DateTime.Now);
            BeginTime = PubMethod.ToUnixTimeStamp(System.DateTime.Now);
            Duration = 2;
        }
        // 机构logo
        public string AgentLOGO;
        // 机构名称
        public string AgentName;
        // 机构电话
        public string AgentTel;
        //        预约课程：1
        //上课堂：2
        //录播课堂：3
        //公开课：4
        public int CourseType;
        // 总人数  
        public int TotalNum;
        // 通知版本号1 插件通知版本 2 教室接口协议版本好      
        public string Version;
        // 录播课件 链接
        public string Url;
        // 服务器当前时间
        public int SvrTime;
        // 课程开始时间
        public int BeginTime;
        // 持续时长
        public int Duration;
    }
    public class MsgGetRoomCourseInfo
    {
        public MsgGetRoomCourseInfo() { }
        public class Req
        {
            public string AgentID;
            public string RoomID;
        }
        public class Resp : CMsgType
        {
            /// <summary>
            /// Holds the RoomCourseInfo parsed by ParseMsgGetRoomCourseResp, with constructor
            /// defaults in any field the reply omits.
            /// </summary>
            public RoomCourseInfo data;
        }
    }
}
