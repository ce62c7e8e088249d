/*
 * Fetches the room's media list over HTTP and rebuilds the shared MediaManager list from it,
 * keeping only MP3 and MP4 entries. The flow matches the document-list command: IDs from RoomInfo
 * in Net boot mode or from UserInfo otherwise, then pack, send and parse, then clear and insert.
 * Returns 0 on success or a 201 status, and -1 on a null room ID, a failed request or an
 * exception.
 */
using System;
using EduClientEx.model;

namespace EduClientEx
{
    /// <summary>
    /// 获取文件资料
    /// </summary>
    public class CCmdGetMediaFileInfo : ICmd
    {
        public CCmdGetMediaFileInfo()
        {

        }

        public override int ExeCmd()
        {
            MsgGetMediaFileInfo.Resp resp = null;

            try
            {
                MsgGetMediaFileInfo.Req req = new MsgGetMediaFileInfo.Req();
                string szResp = "";
                string szBuf = "";
                req.AgentID = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.AgentID : UserInfo.agentId;
                req.RoomID = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.RoomID : UserInfo.RoomId;
                if (req.RoomID == null)
                {
                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "获取文档列表时，房间号为空");
                    return -1;
                }
                MsgBodyPackAndParse.PackMsgGetMediaFileInfoReq(req, ref szBuf);

                if (HttpProtocol.GetResponse(szBuf, ref szResp, HttpProtocol.Timeout) != 0)
                {
                    return -1;
                }

                MsgBodyPackAndParse.ParseMsgGetMediaFileInfoResp(szResp, ref resp);

                // With status 201 the media list is not cleared, so earlier entries remain.
                if (resp.status == 201)
                {
                    return 0;
                }
                if (resp.data != null)
                {
                    // Only the media list is cleared; the document list is left as it is.
                    MediaManager.Instance().Clear();
                    foreach (MsgGetMediaFileInfo.Info info in resp.data.list)
                    {
                        // Entries of any other type are skipped and never reach MediaManager.
                        if(info.DocumentType == MediaManager.MediaType.MP3 || info.DocumentType == MediaManager.MediaType.MP4)
                        {
                            MediaManager.MediaInfo mediaInfo = new MediaManager.MediaInfo();
                            mediaInfo.id = info.DocumentID;
                            mediaInfo.name = info.DocName;
                            mediaInfo.type = info.DocumentType;
                            // createtime is copied as received, with no conversion here.
                            mediaInfo.createtime = info.CreateTime;
                            MediaManager.Instance().Insert(mediaInfo);
                        }
                                          
                    }
                }

            }
            catch (Exception e)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "获取课件列表异常: " + e.Message);
                return -1;
            }

            return 0;
        }
    }
}
