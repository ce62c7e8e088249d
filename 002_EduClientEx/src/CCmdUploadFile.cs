/*
 * Uploads a local courseware file and registers it in the shared document list. ExeCmd first
 * checks that the file exists, is at most 10 MB and has a name of at most 30 characters after the
 * last backslash, then calls upload. upload hands the file to a web-client upload call and sends
 * the returned file attributes to the server over HTTP. Only when that reply has status 200 does
 * it insert a DocInfo, whose type is chosen from the returned fileType. Every failure returns -1.
 */
using System;
using System.IO;
using System.Text;

namespace EduClientEx
{
    public class CCmdUploadFile : ICmd
    {
        private String fileName;//包含文件路径的文件名
        /// <summary>
        /// The limit in bytes is 10 * 1024 * 1024 = 10,485,760; a file of exactly that size is
        /// allowed.
        /// </summary>
        private const int max_file_size = 10 * 1024 * 1024;//10M

        public CCmdUploadFile(String filename)
        {
            fileName = filename;
        }

        public override int ExeCmd()
        {
            if (!File.Exists(fileName))
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "上传课件不存在");
                return -1;
            }

            FileInfo fileInfo = new FileInfo(fileName);
            if (fileInfo.Length > max_file_size)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "上传文件最大允许10MB");
                return -1;
            }

            //截取出文件名称
            int fileNameLength = fileName.Length - fileName.LastIndexOf('\\') - 1;
            // Example: for "C:\docs\lesson.pdf" the length is 18 and the last backslash is at
            // index 7, so 18 - 7 - 1 = 10, the length of "lesson.pdf". With no backslash,
            // LastIndexOf gives -1 and the whole path counts. Names over 30 characters, extension
            // included, are refused.
            if (fileNameLength > 30)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "上传文件名字太长:" + fileNameLength);
                return -1;
            }

            //上传课件
            if (upload() != 0)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "上传课件失败, 文件名称:" + fileName);
                return -1;
            }

            return 0;
        }

        private int upload()
        {             
            String szBuf = "";                                        
            MsgUploadFile.Resp resp = null;
            //1、文件上转到web服务器
            {
                MsgUploadFile.Req req = new MsgUploadFile.Req();
                req.flag = 1;
                req.fileName = fileName;
                req.agent_id = UserInfo.agentId;
                // The buffer filled by the pack step is parsed directly as the upload reply; no
                // HttpProtocol call sits between these two steps.
                MsgBodyPackAndParse.PackWebClientUploadFileReq(req, ref szBuf);
                MsgBodyPackAndParse.ParseWebClientUploadFileResp(szBuf, ref resp);
                // A nonzero error stops before the attribute request, so nothing is inserted.
                if (resp.error != 0)
                {
                    return -1;
                }

                //2、发送文件属性
                {
                    MsgUploadFileInfo.Req fileInfoReq = new MsgUploadFileInfo.Req();
                    string szfileInfoResp = "";
                    // The room follows the boot mode, but AgentID reuses the upload request's
                    // agent_id, which always comes from UserInfo.
                    fileInfoReq.RoomID = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.RoomID : UserInfo.RoomId;
                    fileInfoReq.AgentID = req.agent_id;
                    //把文件名编码一次，防止告诉接入层转发到文件服务器时名字有特殊字符导致无法打开（httpService未转UTF8整数）
                    fileInfoReq.ZoldName = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(resp.oldName)); 
                    fileInfoReq.DocID = resp.fileId;
                    fileInfoReq.FileType = resp.fileType;
                    fileInfoReq.Size = resp.size;

                    MsgBodyPackAndParse.PackWebClientUploadFileInfoReq(fileInfoReq, ref szBuf);
                    //因为base64编码的名字会有“+”，在Url转发的时候会把‘+’当作空格，所以加一个UrlEncode,变成%2B，服务接收到时会url解码
                    szBuf = szBuf.Replace("+", "%2B");

                    if (HttpProtocol.GetResponse(szBuf, ref szfileInfoResp, HttpProtocol.Timeout) != 0)
                    {
                        return -1;
                    }
                    MsgUploadFileInfo.Resp fileInfoResp = null;
                    MsgBodyPackAndParse.ParseWebClientUploadFileInfoResp(szfileInfoResp, ref fileInfoResp);
                    // Only status 200 continues; any other value, 201 included, fails the upload.
                    if (200 != fileInfoResp.status)
                    {
                        return -1;
                    }
                }
            }

            DocumentManager.DocInfo docInfo = new DocumentManager.DocInfo();
            docInfo.docID = resp.fileId;
            // docName is the local file name with its extension, not the oldName returned by the
            // server.
            docInfo.docName = DocumentManager.getFileNameWithExt(fileName);
            // Type codes 1 to 4 map to PDF, WORD, PPT and "excel"; any other code leaves docType
            // unset, but the document is still inserted.
            if (resp.fileType == 1)
            {
                docInfo.docType = DocumentManager.DocType.PDF;
            }
            else if(resp.fileType == 2)
            {
                docInfo.docType = DocumentManager.DocType.WORD;
            }
            else if(resp.fileType == 3)
            {
                docInfo.docType = DocumentManager.DocType.PPT;
            }
            else if(resp.fileType == 4)
            {
                docInfo.docType = "excel";
            }
            DocumentManager.Instance().Insert(docInfo);

            return 0;
        }
    }
}
