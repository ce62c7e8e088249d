/*
 * Plain data holders for document and classroom-study messages, used by the pack and parse methods
 * in MsgBodyPackAndParse. Each message class nests a Req, whose fields are copied into named
 * request parameters, and usually a Resp derived from CMsgType, which JSON reply text is
 * deserialized into. None of these classes holds logic beyond storing values.
 */
using System.Collections.Generic;

namespace EduClientEx
{
    /// <summary>
    /// Element type of the upload and document-list replies; PageCount is the only numeric field,
    /// while ids, names and addresses stay strings as received.
    /// </summary>
    public class DocInfo
    {
        public string DocId;
        public string DocName;
        public string DocType;
        public int PageCount;
        public string PageAddr;
        public string PageThumbAddr;

        public DocInfo()
        { }
    }

    //////////////上传文档/////////////
    public class MsgUploadDoc
    {
        public MsgUploadDoc() { }

        //请求数据
        public class Req
        {
            public string UserId;
            public string DocName;
            public string DocType;
        }

        //返回协议
        public class Resp : CMsgType
        {
            public DocInfo data;
        }
    }

    ///文档库//////
    public class MsgGetDocList
    {
        public MsgGetDocList() { }

        //请求数据
        public class Req
        {
            public string UserId;
            public int LastTime;
        }

        //返回协议
        public class Resp : CMsgType
        {
            public List<DocInfo> data;
        }
    }

    //课堂状态调整为上课中   并开始录课
    public class RecordClassForLearningEvidence
    {
        public RecordClassForLearningEvidence() { }

        //请求数据
        public class Req
        {
            /// <summary>
            /// Start and stop requests share this Req. The start packer reads PicContent but not
            /// SubjectID or SubjectType, and the stop packer does the reverse; both send AgentID,
            /// RoomID and Status.
            /// </summary>
            public string AgentID;
            public string RoomID;
            public string Status;
            public string PicContent;
            public string SubjectID;
            public string SubjectType;
        }

        //返回协议
        public class Resp : CMsgType
        {
            public string data;
        }
    }
    public class CollectAnswerInfo
    {
        public CollectAnswerInfo() { }

        //请求数据
        public class Req
        {
            public string AgentID;
            public string SubjectID;
            public string AnswerResult;
            /// <summary>
            /// Serialized with JsonConvert into one JSON string and sent as the Log parameter, so
            /// LogInfo's field names become the JSON keys.
            /// </summary>
            public List<LogInfo> logList;
        }
        public class LogInfo
        {
            public string SID;
            public string Answer;
            public string TimeLength;
            /// <summary>
            /// This is the only constructor, and each value is stored exactly as passed, with
            /// TimeLength kept as text.
            /// </summary>
            public LogInfo(string id, string answer, string time)
             {
                SID = id;
                Answer = answer;
                TimeLength = time;
             }
        }
        //返回协议
        public class Resp : CMsgType
        {
        }
    }
}
