/*
 * Keeps the current room's documents in one shared instance, along with the document, page and
 * H5ID now shown. Insert adds a document only when its docID is not yet listed, and Find returns
 * the first match or null. Local paths are built from ConfigData.DownloadPath and the docID: the
 * file gets the docName's extension appended, and the page images sit in a folder named by the
 * docID. The static name helpers split on the last backslash or slash and the last dot.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EduClientEx
{
    /// <summary>
    /// 房间文档列表. 下载的文档存为 DownloadPath + docID + 扩展名, 其页面图片存在 DownloadPath + docID 目录下.
    /// </summary>
    public class DocumentManager
    {
        public class DocType
        {
            public const string WORD = "word";
            public const string PPT = "ppt";
            public const string PDF = "pdf";
            public const string HTML5 = "html5";
            public const string HTML = "html";
        }

        public class DocInfo
        {
            public string docID;
            public string docName;
            public string docType;
            //有YzUrl的网页文档为HTML
            public string HtmlType;
            public string yzUrl;
            public string H5ID;
            public string IsCartoon;
            public int pageCount;
        }

        /// <summary>
        /// Created when the class is first used; Instance returns it and FilterAllFiles works on it
        /// directly.
        /// </summary>
        private static DocumentManager instance = new DocumentManager();

        public List<DocInfo> ListDocs = new List<DocInfo>();
        //没有当前文档时为""
        public string CurDocId = "";
        public string CurH5ID;
        public int CurPageIndex;

        public static DocumentManager Instance()
        {
            return instance;
        }

        public void Clear()
        {
            ListDocs.Clear();
            CurDocId = "";
        }

        //已有的文档保留原信息
        public void Insert(DocInfo docInfo)
        {
            // Duplicates are decided by docID alone, so a second DocInfo with a known id is
            // dropped and the first one's name, type and pageCount stay.
            if (Find(docInfo.docID) == null)
            {
                ListDocs.Add(docInfo);
            }
        }

        public DocInfo Find(string docId)
        {
            return ListDocs.Find(doc => doc.docID == docId);
        }

        /// <summary>
        /// pages为true时查页面图片目录, 否则查文档文件
        /// </summary>
        public bool checkFileExist(string docId, bool pages)
        {
            DocInfo docInfo = Find(docId);
            if (docInfo == null)
            {
                return false;
            }
            // With docId "42" and docName "x\lesson.pdf", the file checked is DownloadPath +
            // "42.pdf" and the page folder is DownloadPath + "42".
            return pages ? Directory.Exists(GetThumbUrl(docId, docInfo.docType)) : File.Exists(ConfigData.DownloadPath + docId + getFileDotExt(docInfo.docName));
        }

        //本地文档路径, 未下载返回null
        public string GetLocalDLUrlByDocId(string docId)
        {
            return checkFileExist(docId, false) ? ConfigData.DownloadPath + docId + getFileDotExt(Find(docId).docName) : null;
        }

        public string GetThumbUrl(string docId, string docType)
        {
            // docType is not used, so every type of document gets the same folder.
            return ConfigData.DownloadPath + docId;
        }

        //只留下能播放的文档
        public static void FilterAllFiles()
        {
            // A document stays if its HtmlType is html or its docType is word, ppt, pdf or html5;
            // anything else is removed.
            instance.ListDocs.RemoveAll(doc => doc.HtmlType != DocType.HTML && doc.docType != DocType.WORD
                && doc.docType != DocType.PPT && doc.docType != DocType.PDF && doc.docType != DocType.HTML5);
        }

        //带点的扩展名, 如".pdf"; 没有则为""
        public static string getFileDotExt(string fileName)
        {
            string name = getFileNameWithExt(fileName);
            // Only the name part is searched, so a dot in a folder name, as in "v1.2\readme",
            // still gives "".
            int pos = name.LastIndexOf('.');
            return pos < 0 ? "" : name.Substring(pos);
        }

        public static string getFileNameWithExt(string fileName)
        {
            // LastIndexOf gives -1 when there is no separator, so Max(-1, -1) + 1 = 0 keeps the
            // whole string; "C:\a\b.pdf" gives "b.pdf".
            return fileName.Substring(Math.Max(fileName.LastIndexOf('\\'), fileName.LastIndexOf('/')) + 1);
        }

        public static string getFileNameWithoutExt(string fileName)
        {
            string name = getFileNameWithExt(fileName);
            // Only the last dot counts, so "b.tar.gz" gives "b.tar".
            return name.Substring(0, name.Length - getFileDotExt(name).Length);
        }
    }
}
