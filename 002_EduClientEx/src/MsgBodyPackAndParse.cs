using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EduClientEx;

namespace EduClientEx
{
    /// <summary>
    /// All members are static and keep no state of their own; every method returns true on any path
    /// that completes, so success has to be judged from the outputs.
    /// </summary>
    public class MsgBodyPackAndParse
    {
        #region 登陆消息
        public static bool PackLoginReqUrl(LoginMsg.Req reqLogin, ref string outUrl)
        {
            // Keys are distinct literals, so Dictionary.Add cannot throw here; adding the same key
            // twice in any packer would throw ArgumentException.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("UserName", reqLogin.UserName);    //账号
            // Only digests of the password are added: Password gets the MD5 form and PasswordSHA1
            // the SHA-1 form, both computed from the same reqLogin.Password, while the plain value
            // itself never enters the dictionary.
            dic.Add("Password", HttpProtocol.Md5_32(reqLogin.Password));    //密码
            dic.Add("PasswordSHA1", HttpProtocol.HashCodeSHA1(reqLogin.Password));    //密码
            HttpProtocol.GenerateUrl("http://" + ConfigData.WebAddr + "/index.php?m=App&c=index&a=doLogin", ref dic, ref outUrl);
            return true;
        }

        public static bool ParseLoginResp(string msgBody, ref LoginMsg.Resp resp)
        {
            // The deserialized object replaces whatever resp referred to; the true return says
            // nothing about whether the text produced a usable object, so callers must inspect
            // resp.
            resp = JsonHelper.DeserializeJsonToObject<LoginMsg.Resp>(msgBody);
            return true;
        }

        #endregion

        #region 个人已登录，获得课程列表
        public static bool PackGetCourseListReqUrl(GetCourseListMsg.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=course&a=getCourseList";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("UserId", req.UserId);    //操作用户ID
            dic.Add("BeginTime", req.BeginTime);    //查询起始时间
            dic.Add("EndTime", req.EndTime);    //查询终止时间
            dic.Add("Status", req.Status);    //查询状态
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }

        public static bool ParseGetCourseListResp(string msgBody, ref GetCourseListMsg.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<GetCourseListMsg.Resp>(msgBody);
            return true;
        }
       #endregion

        #region 获得操作日志
        public static bool PackOperationLogReqUrl(OperationLogMsg.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=course&a=addLog";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("UserId", req.UserId);    //操作用户ID
            dic.Add("CourseId", req.CourseId);    //课程ID
            dic.Add("Timestamp", req.Timestamp);    //UNIX格式时间戳(绝对时间)
            dic.Add("Action", req.Action);    //请求<br>[10101进入教室] [10103离开教室] [10111获得课堂主Token] [10121进入课堂成功] [10131进入课堂失败]
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        #endregion

        #region 获得老师，助教信息
        public static bool PackGetMemberInfoUrl(GetMemberInfoMsg.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=course&a=getCourseInfo";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("CourseId", req.CourseId);    //课程ID
            dic.Add("UserId", req.UserId);    //操作用户ID
            dic.Add("Status", req.Status);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseGetMemberInfoResp(string msgBody, ref GetMemberInfoMsg.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<GetMemberInfoMsg.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 课后评价
        public static bool PackEvaluateCourseUrl(EvaluateCourseMsg.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=course&a=addComment";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("CourseId", req.CourseId);    //课程ID
            dic.Add("Timestamp", req.Timestamp);    //时间戳
            dic.Add("Criteria1", req.Criteria1);    //评价指标1
            dic.Add("Criteria2", req.Criteria2);    //评价指标2
            dic.Add("Criteria3", req.Criteria3);    //评价指标3
            dic.Add("Content", req.Content);    //评价内容
            dic.Add("UserId", req.UserId);    //评价人ID
            dic.Add("TeacherId", req.TeacherId);    //教师ID
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        #endregion

        #region 获得机构信息
        public static bool PackGetOrgInfoReqUrl(GetOrgInfo.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr+"/index.php?m=App&c=course&a=getAgentInfo";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("UserId", req.UserId);
            dic.Add("CurrentPage", req.CurrentPage);
            dic.Add("PageSize", req.PageSize);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParserGetOrgInfo(string msgBody, ref GetOrgInfo.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<GetOrgInfo.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 超时状态
        public static bool PackExtendCourseTimeUrl(MsgDelayCourseTime.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=course&a=setExtraTime";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The request field CouresId is sent under the key RoomID, so the server receives it
            // as the room identifier.
            dic.Add("RoomID", req.CouresId);
            dic.Add("ExtraTime", req.ExtraTime);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParserOverTimeClassResp(string msgBody, ref MsgDelayCourseTime.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgDelayCourseTime.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 上报直播状态
        public static bool PackReportLiveState(ReportLiveState.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Live&a=updateLiveStatus";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("LiveRoomID", req.LiveRoomID);
            dic.Add("UserID", req.UserID);
            dic.Add("IsOpen", req.IsOpen);
            dic.Add("TimeLength", req.TimeLength);//单位毫秒
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParserReportLiveStateResp(string msgBody, ref ReportLiveState.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<ReportLiveState.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 获取直播列表
        public static bool PackGetLiveListReq(GetLiveList.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Live&a=getLiveList";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("UserID", req.UserID);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParserGetLiveListResp(string msgBody, ref GetLiveList.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<GetLiveList.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 获取直播Console Info
        public static bool PackGetLiveConsoleInfoReq(GetLiveConsoleInfo.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Live&a=getLiveConsoleInfo";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("LiveID", req.LiveID);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParserGetLiveConsoleInfoResp(string msgBody, ref GetLiveConsoleInfo.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<GetLiveConsoleInfo.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 改变图片状态
        public static bool PackUpdatePictureStatusReq(UpdatePictureStatus.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Picture&a=updatePictureStatus";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("PictureID", req.PictureID);
            dic.Add("PictureStatus", req.PictureStatus);
            dic.Add("LiveID", req.LiveID);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParserUpdatePictureStatus(string msgBody, ref UpdatePictureStatus.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<UpdatePictureStatus.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 上传文档消息
        public static bool PackUploadDocReqUrl(MsgUploadDoc.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Doc&a=addDoc";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("UserId", req.UserId); 
            dic.Add("DocName", req.DocName);
            dic.Add("DocType", req.DocType);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseUploadDocResp(string msgBody, ref MsgUploadDoc.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgUploadDoc.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 直播助手上传本地课件文件
        /// <summary>
        /// Unlike the other Pack methods, this one does the upload itself, synchronously. It POSTs
        /// the local file named by req.fileName to ConfigData.UploadHost and returns the reply text
        /// in outResp, ready for ParseWebClientUploadFileResp. agent_id is appended directly after
        /// agent_id= and flag is always 1 in the URL.
        /// </summary>
        public static bool PackWebClientUploadFileReq(MsgUploadFile.Req req, ref string outResp)
        {
            //MIME - Type: application/x-www-form-urlencoded
            string raw = "http://";
            raw += ConfigData.UploadHost;
            raw += "/index.php?c=UploadApiFile&a=uploadFile&agent_id=";
            raw += req.agent_id;
            raw += "&flag=1";
            // The using block disposes the WebClient even if UploadFile throws. Exceptions such as
            // WebException are not caught here and reach the caller, so true is returned only
            // after a completed upload.
            using (System.Net.WebClient myWebClient = new System.Net.WebClient())
            {
                myWebClient.Credentials = System.Net.CredentialCache.DefaultCredentials; //获取或设置用于对向 Internet 资源的请求进行身份验证的网络凭据。 

                myWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                byte[] responseArray = myWebClient.UploadFile(new Uri(raw), "POST", req.fileName);
                // The reply bytes are decoded as GB2312, so the JSON parses correctly only if the
                // server answers in that encoding.
                outResp = System.Text.Encoding.GetEncoding("gb2312").GetString(responseArray);
            }
            return true; 
        }
        public static bool ParseWebClientUploadFileResp(string msgBody, ref MsgUploadFile.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgUploadFile.Resp>(msgBody);
            return true;
        }
        /// <summary>
        /// 用户上传课件，信息通知
        /// </summary>
        /// <returns></returns>
        public static bool PackWebClientUploadFileInfoReq(MsgUploadFileInfo.Req req, ref string outUrl)
        {
            // Registers file details with a room; the document name goes out under the key
            // ZoldName, spelled exactly as the request field.
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Room&a=add";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("AgentID", req.AgentID);//私钥标示
            dic.Add("RoomID", req.RoomID);//房间ID
            dic.Add("ZoldName", req.ZoldName);//文档名称
            dic.Add("DocID", req.DocID);
            dic.Add("FileType", req.FileType);//文件类型
            dic.Add("Size", req.Size);//文档大小
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseWebClientUploadFileInfoResp(string msgBody, ref MsgUploadFileInfo.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgUploadFileInfo.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 直播助手上传在线课件
        public static bool PackWebClientUploadFileNetReq(MsgUploadFileNet.Req req, ref string outUrl, ref string msgBody)
        {
            string raw = "http://"+ConfigData.WebAddr+"/index.php?m=App&c=room&a=uploadDocForRoom";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("SendFile", req.SendFile);
            dic.Add("AgentID", req.AgentID);
            dic.Add("RoomID", req.RoomID);
            dic.Add("DocName", req.DocName);
            dic.Add("DocExt", req.DocExt);
            // Uses GeneratePostUrl, which fills both outUrl and msgBody, so the caller receives a
            // URL and a body to send, not a single GET URL.
            HttpProtocol.GeneratePostUrl(raw, ref dic, ref outUrl, ref msgBody);
            return true;
        }
        public static bool ParseWebClientUploadFileNetResp(string msgBody, ref MsgUploadFileNet.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgUploadFileNet.Resp>(msgBody);
            return true;
        }
        /// <summary>
        ///  前端获取当前房间文件信息信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="outUrl"></param>
        /// <returns></returns>
        public static bool PackMsgGetFileInfoReq(MsgGetFileInfo.Req req, ref string outUrl)
        {//AgentID RoomID UserID
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Room&a=getDocListByRoomID";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("AgentID", req.AgentID);
            dic.Add("RoomID", req.RoomID);
            // UserID is read from the global UserInfo.userId rather than from req, because
            // MsgGetFileInfo.Req has no user field; that global has to be set before this call.
            dic.Add("UserID", UserInfo.userId);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseMsgGetFileInfoResp(string msgBody, ref MsgGetFileInfo.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgGetFileInfo.Resp>(msgBody);
            return true;
        }
        public static bool PackMsgGetMediaFileInfoReq(MsgGetMediaFileInfo.Req req, ref string outUrl)
        {//AgentID RoomID
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Room&a=getMediaListByRoomID";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("AgentID", req.AgentID);
            dic.Add("RoomID", req.RoomID);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseMsgGetMediaFileInfoResp(string msgBody, ref MsgGetMediaFileInfo.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgGetMediaFileInfo.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 文档库
        public static bool PackMsgGetDocListReq(MsgGetDocList.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Doc&a=getDocList";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("UserId", req.UserId);

            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseMsgGetDocListResp(string msgBody, ref MsgGetDocList.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgGetDocList.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 获取课程当前状态信息
        /// <summary>
        /// Despite lacking the Pack prefix, it behaves like the other packers and only builds the
        /// URL into outUrl.
        /// </summary>
        public static bool GetRoomStatusReq(GetRoomStatus.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=course&a=getRoomStatus";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // 课程ID
            dic.Add("RoomID", req.RoomID);
            // 操作用户ID
            dic.Add("UID", req.UID);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseGetRoomStatusResp(string msgBody, ref GetRoomStatus.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<GetRoomStatus.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 获取教室基本信息
        public static bool PackMsgGetRoomCourseReq(MsgGetRoomCourseInfo.Req req, ref string outUrl)
        {//AgentID RoomID
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Room&a=getRoomInfo";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("AgentID", req.AgentID);
            dic.Add("RoomID", req.RoomID);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseMsgGetRoomCourseResp(string msgBody, ref MsgGetRoomCourseInfo.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<MsgGetRoomCourseInfo.Resp>(msgBody);
            return true;
        }
        #endregion

        #region 开始上课，向服务器上传平台信息
        /// <summary>
        /// Start-of-class report sent through GeneratePostUrl, which also produces msgBody for the
        /// caller; SubjectID and SubjectType are not included here.
        /// </summary>
        public static bool RecordClassStartForLearningEvidenceReq(RecordClassForLearningEvidence.Req req, ref string outUrl, ref string msgBody)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Study&a=record";
            // PicContent is URL-encoded with HttpUtility.UrlEncode before it enters the
            // dictionary. For example, "a+b/=" becomes "a%2bb%2f%3d" and a space becomes '+',
            // while a null PicContent gives null. ExpireTime is always 600, whatever the request
            // holds.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            //机构ID
            dic.Add("AgentID", req.AgentID);
            // 房间id
            dic.Add("RoomID", req.RoomID);
            //  状态：0-课程暂停，1-课程开始
            dic.Add("Status", req.Status);
            // 课程缩略图
            dic.Add("PicContent", HttpUtility.UrlEncode(req.PicContent));
            //  保存时间
            dic.Add("ExpireTime", 600);
            HttpProtocol.GeneratePostUrl(raw, ref dic, ref outUrl, ref msgBody);
            return true;
        }
        public static bool ParseRecordClassStartForLearningEvidenceResp(string msgBody, ref RecordClassForLearningEvidence.Resp resp)
        {
            resp = JsonHelper.DeserializeJsonToObject<RecordClassForLearningEvidence.Resp>(msgBody);
            return true;
        }
        /// <summary>
        /// Stop counterpart on the same Study/record endpoint. It builds a plain GenerateUrl URL
        /// with no PicContent or ExpireTime but adds SubjectID and SubjectType, while Status
        /// carries the state.
        /// </summary>
        public static bool RecordClassStopForLearningEvidenceReq(RecordClassForLearningEvidence.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Study&a=record";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("AgentID", req.AgentID);
            dic.Add("RoomID", req.RoomID);
            dic.Add("Status", req.Status);
            dic.Add("SubjectID", req.SubjectID);
            dic.Add("SubjectType", req.SubjectType);
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        #endregion

        #region 上传答题卡结果
        public static bool CollectAnswerForStudyReq(CollectAnswerInfo.Req req, ref string outUrl)
        {
            string raw = "http://" + ConfigData.WebAddr + "/index.php?m=App&c=Study&a=collectReuslt";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("AgentID", req.AgentID);
            dic.Add("SubjectID", req.SubjectID);
            dic.Add("AnswerResult", req.AnswerResult);
            // Example: a list holding new LogInfo("s1", "A", "12") becomes the string
            // [{"SID":"s1","Answer":"A","TimeLength":"12"}], and a null logList becomes the text
            // null.
            dic.Add("Log", JsonConvert.SerializeObject(req.logList));
            HttpProtocol.GenerateUrl(raw, ref dic, ref outUrl);
            return true;
        }
        public static bool ParseCollectAnswerForStudyResp(string msgBody, ref CollectAnswerInfo.Resp resp)
        {
            // As with every parser here, true comes back whatever the deserializer produced, so an
            // empty or malformed reply has to be detected from resp.
            resp = JsonHelper.DeserializeJsonToObject<CollectAnswerInfo.Resp>(msgBody);
            return true;
        }
        #endregion

    }
}
