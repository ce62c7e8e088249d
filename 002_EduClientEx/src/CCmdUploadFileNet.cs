/*
 * Uploads a local PDF, Word or PowerPoint file in one HTTP POST and adds it to the shared document
 * list. ExeCmd applies the same checks as the other upload command: the file must exist, be at
 * most 10 MB and have a name of at most 30 characters. upload Base64-encodes the agent and room
 * IDs, maps the extension to a numeric DocExt and reads the whole file into memory as Base64 text.
 * It then posts the file, and on status 200 decodes the returned document ID and inserts a
 * DocInfo. Each failure returns -1.
 */
using System;
using System.IO;
using System.Text;

namespace EduClientEx
{
    public class CCmdUploadFileNet : ICmd
    {
        private String fileName;//包含文件路径的文件名
        /// <summary>
        /// The same 10,485,760-byte cap as the other upload command.
        /// </summary>
        private const int max_file_size = 10 * 1024 * 1024;//10M

        public CCmdUploadFileNet(String filename)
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
            //1、文件上转到web服务器
            {
                MsgUploadFileNet.Req req = new MsgUploadFileNet.Req();
                // IDs come from RoomInfo in Net boot mode and from UserInfo otherwise, and are
                // Base64-encoded by PubMethod before sending.
                req.AgentID = PubMethod.BASE64IDEncode(GlobalData.gblBootType == enuBootType.Net ? RoomInfo.AgentID : UserInfo.agentId);
                req.RoomID = PubMethod.BASE64IDEncode(GlobalData.gblBootType == enuBootType.Net ? RoomInfo.RoomID : UserInfo.RoomId);
                req.DocName = DocumentManager.getFileNameWithoutExt(fileName);
                // Codes: ".pdf" is 1, ".doc"/".docx" is 2 and ".ppt"/".pptx" is 3; any other
                // extension returns -1 before the file is opened.
                string ext = DocumentManager.getFileDotExt(fileName);
                if (ext == ".pdf")
                {
                    req.DocExt = 1;
                }
                else if (ext == ".doc" || ext == ".docx")
                {
                    req.DocExt = 2;
                }
                else if (ext == ".ppt" || ext == ".pptx")
                {
                    req.DocExt = 3;
                }
                else
                {
                    return -1;
                }
                
                try
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // Files that reach upload are at most 10 MB, so the int cast keeps the
                        // full size. Base64 grows the data by a third: 10,485,760 bytes become
                        // 13,981,016 characters.
                        int length = (int)fs.Length; 
                        BinaryReader binReader = new BinaryReader(fs);
                        byte[] bytes = new byte[length];
                        binReader.Read(bytes, 0, length);
                        // The bytes are sent as Base64 text, so a binary document arrives whole.
                        req.SendFile = Convert.ToBase64String(bytes);
                    }
                }catch(IOException)
                {
                    // An IOException while opening or reading fails the upload; other exception
                    // types are not caught by this block.
                    return -1;
                }
                string body = "";
                string szResp = "";
                // Packing fills both the request address in szBuf and the POST body.
                MsgBodyPackAndParse.PackWebClientUploadFileNetReq(req, ref szBuf, ref body);
                // Unlike the smaller requests, this one is a POST carrying the whole file in its
                // body, with a fixed timeout in milliseconds.
                if (HttpProtocol.GetPostResponse(szBuf, body, ref szResp, 600000) != 0)//10min
                {
                    return -1;
                }
                
                MsgUploadFileNet.Resp resp = null;
                MsgBodyPackAndParse.ParseWebClientUploadFileNetResp(szResp, ref resp);
                if (resp.status != 200)
                {
                    return -1;
                }
                DocumentManager.DocInfo docInfo = new DocumentManager.DocInfo();
                // The server returns a Base64-encoded ID; an empty decoded ID counts as failure,
                // and nothing is inserted.
                docInfo.docID = PubMethod.BASE64IDDecode(resp.data.DocumentID);
                if(docInfo.docID == "")
                {
                    return -1;
                }
                docInfo.docName = DocumentManager.getFileNameWithExt(fileName);
                // The DocType is taken from the request's DocExt code rather than from the server
                // reply.
                if (req.DocExt == 1)
                {
                    docInfo.docType = DocumentManager.DocType.PDF;
                }
                else if (req.DocExt == 2)
                {
                    docInfo.docType = DocumentManager.DocType.WORD;
                }
                else if (req.DocExt == 3)
                {
                    docInfo.docType = DocumentManager.DocType.PPT;
                }else if(req.DocExt == 4)
                {
                    docInfo.docType = "excel";
                }
                DocumentManager.Instance().Insert(docInfo);
            }
            return 0;
        }
    }
}
