/*
 * Command that downloads one courseware page from a URL to a local file and skips the download
 * when the file already exists. Returns 0 on success or for an existing file, and -1 when the
 * download call fails.
 */
using System;
using System.IO;

namespace EduClientEx
{
    public class CmdDownLoadDocPage : ICmd
    {
        private String pageUrl;//课件页的连接地址
        private String pageFile;//下载到本地的课件文件

        public CmdDownLoadDocPage(String url, String path)
        {
            pageFile = path;
            pageUrl = url;
        }

        public override int ExeCmd()
        {
            //文件都已经下载完成过了！
            if (File.Exists(pageFile))
            {
                return 0;
            }

            if (HttpProtocol.HttpDownloadFile(pageUrl, pageFile) != 0)
            {
                return -1;
            }

            return 0;
        }
    }
}
