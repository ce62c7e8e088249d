/*
 * Asynchronous commands derive from ICmd, and ExeCmd returns 0 for success. One command downloads
 * the login banner from the configured web host into imgs. The other downloads head pictures by
 * key into imgs\head, reusing files already on disk, and records each saved path in a shared
 * dictionary under its lock.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;


namespace EduClientEx
{
    public abstract class ICmd
    {
        public string ErrorMsg { get; set; }
        /// <summary>
        /// 异步命令执行
        /// </summary>
        /// <returns>0表示成功,其他表示失败</returns>
        abstract public int ExeCmd();

    }//endclass ICMD

    public class CmdLoadBannerPic : ICmd
    {
        public override int ExeCmd()
        {
            string strUrl = "http://" + ConfigData.WebHost + "/Public/ad/loginbanner.png";
            string picname = AppDomain.CurrentDomain.BaseDirectory + "imgs/loginbanner.png";
            HttpProtocol.HttpDownloadFile(strUrl,picname);
            // The download result is not checked, so this command returns 0 whatever happens.
            return 0;
        }
    }

    public class CCmdLoadHead : ICmd
    {
        CDictionaryHeadFiles dicFiles;
        Dictionary<string, string> dicHeadRealUrl = new Dictionary<string, string>();
        /// <summary>
        /// Full URLs are built at construction from the current WebHost; the caller's dictionary
        /// object is kept, so ExeCmd fills that same instance.
        /// </summary>
        public CCmdLoadHead(Dictionary<string, string> dicHeadUrl, ref CDictionaryHeadFiles dicheadfiles)
        {
            dicFiles = dicheadfiles;
            foreach (KeyValuePair<string,string> item in dicHeadUrl)
            {
                // Each value is a path under WebHost, e.g. "/u/1.jpg".
                string strUrl = "http://" + ConfigData.WebHost;
                strUrl += item.Value;
                dicHeadRealUrl.Add(item.Key, strUrl);
            }
        }
        public override int ExeCmd()
        {
            foreach (KeyValuePair<string,string> item in dicHeadRealUrl)
            {
                string picname = AppDomain.CurrentDomain.BaseDirectory + "imgs\\head\\" + item.Key;
                int pos = item.Value.LastIndexOf(".");
                string extname = item.Value.Substring(pos + 1, item.Value.Length - 1 - pos);
                picname += ("." + extname.ToLower());
                // A file already on disk counts as success without downloading; otherwise only a
                // download returning 0 does.
                if (File.Exists(picname) || HttpProtocol.HttpDownloadFile(item.Value, picname) == 0)
                {
                    // Changes to dic happen under lockDic, so other code locking the same object
                    // sees whole updates.
                    lock (dicFiles.lockDic)
                    {
                        if (dicFiles.dic.ContainsKey(item.Key))
                        {
                            // An existing key gets its path replaced, and continue skips the Add,
                            // which would throw on a duplicate key.
                            dicFiles.dic[item.Key] = picname;
                            continue;
                        }
                        dicFiles.dic.Add(item.Key, picname);
                    }
                }
            }
            return 0;
        }
    }
}
