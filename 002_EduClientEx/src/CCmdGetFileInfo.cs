/*
 * Fetches the room's document list from the server over HTTP and rebuilds the shared
 * DocumentManager list from it. ExeCmd takes the agent and room IDs from RoomInfo in Net boot mode
 * and from UserInfo otherwise. It packs a request, sends it and parses the reply, then clears both
 * the document and media managers and inserts one DocInfo per listed item. Each item's type comes
 * from its IsCartoon flag, then from its file extension, and otherwise from the server's
 * DocumentType. Returns 0 on success, and -1 on a null room ID, a failed request or any exception.
 */
using System;
using EduClientEx.model;

namespace EduClientEx
{
    /// <summary>
    /// 获取文件资料
    /// </summary>
    public class CCmdGetFileInfo : ICmd
    {
        public CCmdGetFileInfo()
        {

        }

        public override int ExeCmd()
        {
           MsgGetFileInfo.Resp resp = null;

            try
            {
                MsgGetFileInfo.Req req = new MsgGetFileInfo.Req();
                string szResp = "";
                string szBuf = "";
                req.AgentID = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.AgentID : UserInfo.agentId;
                req.RoomID = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.RoomID : UserInfo.RoomId;
                // A null room ID stops before any request is built; an empty string is not caught
                // here and is sent as it is.
                if(req.RoomID == null)
                {
                    libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "获取文档列表时，房间号为空");
                    return -1;
                }
                MsgBodyPackAndParse.PackMsgGetFileInfoReq(req, ref szBuf);

                // Any nonzero result from the HTTP call becomes -1, with no log line of its own
                // here.
                if(HttpProtocol.GetResponse(szBuf, ref szResp, HttpProtocol.Timeout) != 0)
                {
                    return -1;
                }

                MsgBodyPackAndParse.ParseMsgGetFileInfoResp(szResp, ref resp);

                // A status of 201 counts as success but returns before the managers are cleared,
                // so lists loaded by an earlier call stay in place.
                if (resp.status == 201)
                {
                    return 0;
                }
                if(resp.data != null)
                {
                    // The media list is cleared here too, although this command only inserts into
                    // DocumentManager.
                    DocumentManager.Instance().Clear();
                    MediaManager.Instance().Clear();
                    foreach (MsgGetFileInfo.Info info in resp.data.list)
                    {
                        DocumentManager.DocInfo docInfo = new DocumentManager.DocInfo();
                        docInfo.docID = info.DocumentID;
                        docInfo.docName = info.DocName;
                        docInfo.H5ID = info.H5ID;
                        docInfo.IsCartoon = info.IsCartoon;
                        // yzUrl is kept for items whose H5ID is "100" whatever their IsCartoon
                        // value; items with another H5ID get yzUrl, and HtmlType HTML, only in the
                        // non-cartoon branch below.
                        if(info.H5ID == "100" && info.YzUrl != null && !info.YzUrl.Equals(""))
                        {
                            docInfo.yzUrl = info.YzUrl;
                        }
                        
                        if(info.IsCartoon == "1")
                        {
                            docInfo.docType = DocumentManager.DocType.HTML5;
                        }
                        else
                        {
                            // Example: "Notes.PPTX" lowercases to ".pptx" and maps to PPT, while
                            // "a.txt" matches none of the listed extensions and takes the server's
                            // DocumentType.
                            string fileExt = DocumentManager.getFileDotExt(info.DocName).ToLower();
                            if(info.H5ID != "100" && info.YzUrl != null && !info.YzUrl.Equals(""))
                            {
                                docInfo.HtmlType = DocumentManager.DocType.HTML;
                                docInfo.yzUrl = info.YzUrl;
                            }
                            if (fileExt == ".doc" || fileExt == ".docx")
                            {
                                docInfo.docType = DocumentManager.DocType.WORD;
                            }
                            else if(fileExt == ".pdf")
                            {
                                docInfo.docType = DocumentManager.DocType.PDF;
                            }
                            else if(fileExt == ".ppt" || fileExt == ".pptx")
                            {
                                docInfo.docType = DocumentManager.DocType.PPT;
                            }
                            else
                            {
                                docInfo.docType = info.DocumentType;
                            }
                        }
                        
                        DocumentManager.Instance().Insert(docInfo);                                             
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
