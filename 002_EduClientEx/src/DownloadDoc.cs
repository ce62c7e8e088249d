/*
 * A waiting dialog that downloads one document before the room opens. DownloadDoc passes a single
 * CmdDownLoadDoc to Loading.Start, which runs it on a background thread. The command fetches the
 * document file, then fetches page images numbered from 1 until the first one fails, and records
 * the page count in the DocInfo it was given.
 */
using System.Collections.Generic;

namespace EduClientEx
{
    /// <summary>
    /// 进教室前下载一个文档的等待窗口: 文档文件存为 DownloadPath + docID + 扩展名,
    /// 页面图片 1.png, 2.png … 存在 DownloadPath + docID 目录下.
    /// 文件在上传服务器的 /ApiUploads/机构ID/docID + 扩展名, 页面图片在 /ApiUploads/机构ID/docID/ 下.
    /// </summary>
    public class DownloadDoc : Loading
    {
        public DownloadDoc(DocumentManager.DocInfo doc)
        {
            this.Title = "下载文档: " + doc.docName;
            List<ICmd> cmds = new List<ICmd>();
            cmds.Add(new CmdDownLoadDoc(doc));
            this.Start(cmds);
        }
    }

    /// <summary>
    /// 下载文档文件, 再依次下载页面图片直到没有下一页, 页数记入pageCount; 已下载的文件不再下载.
    /// </summary>
    public class CmdDownLoadDoc : ICmd
    {
        private DocumentManager.DocInfo doc;

        public CmdDownLoadDoc(DocumentManager.DocInfo doc)
        {
            this.doc = doc;
        }

        public override int ExeCmd()
        {
            // A link boot takes the organisation id from the link's room parameters; an account
            // login takes it from the logged-in user.
            string agentId = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.AgentID : UserInfo.agentId;
            string url = "http://" + ConfigData.UploadHost + "/ApiUploads/" + agentId + "/" + doc.docID;
            string path = ConfigData.DownloadPath + doc.docID;
            string ext = DocumentManager.getFileDotExt(doc.docName);
            // Only a failure on the document file fails the command; the page images are optional.
            if (new CmdDownLoadDocPage(url + ext, path + ext).ExeCmd() != 0)
            {
                ErrorMsg = "下载文档失败: " + doc.docName;
                return -1;
            }
            // The loop stops at the first page that fails, so with pages 1 to 3 present, page 4
            // fails and pageCount stays 3. If page 1 fails, pageCount keeps its earlier value.
            for (int page = 1; new CmdDownLoadDocPage(url + "/" + page + ".png", path + "\\" + page + ".png").ExeCmd() == 0; page++)
            {
                doc.pageCount = page;
            }
            return 0;
        }
    }
}
