using System;
using System.IO;
using GraphicBoardLib.Model;
using libGraphicBoardCtrl;

namespace GraphicBoardLib.ViewModel
{
    /// <summary>
    /// What the board views share: the open document's type and pages, and the page actions
    /// through which they turn pages for each other.
    /// </summary>
    public class MainViewModel : PropertyChangeBase
    {
        public MainViewModel()
        {
            DocType = DocType.ERR;
            CurPageAction = -1;
            Collection = new PageCollection();
            // The page selector replaces this with an action that moves the selector, which then
            // selects the page the same way.
            PageSelectAction = index => Collection.SelectedObject = index >= 0 && index < Collection.Count ? Collection[index] : null;
        }

        public DocType DocType { get; set; }

        /// <summary>
        /// The folder of the page images of a document shown as images (Word, PDF).
        /// </summary>
        public string ImageDir { get; set; }

        /// <summary>
        /// How the page turn under way was made: 0 or 1 the selector's next or previous, 2 the
        /// right button, 3 the left button, 4 a jump in the selector, -1 none.
        /// </summary>
        public int CurPageAction { get; set; }

        /// <summary>
        /// Selects a page by its zero-based position; -1 selects none.
        /// </summary>
        public Action<int> PageSelectAction { get; set; }

        /// <summary>
        /// Shows the selected page on the board; the content view sets it.
        /// </summary>
        public Action PageAction { get; set; }

        public PageCollection Collection { get; private set; }

        /// <summary>
        /// Sets DocType from the file's extension: PowerPoint, Word or PDF, else ERR.
        /// </summary>
        public void GetDocType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".ppt":
                case ".pptx":
                    DocType = DocType.Pptx;
                    break;
                case ".doc":
                case ".docx":
                    DocType = DocType.Word;
                    break;
                case ".pdf":
                    DocType = DocType.PDF;
                    break;
                default:
                    DocType = DocType.ERR;
                    break;
            }
        }

        /// <summary>
        /// Lists one page for each page of the document: PowerPoint, HTML5 and HTML documents
        /// count theirs in the board once it has opened them; a document shown as images has one
        /// image a page in imageDir. Nothing is selected afterwards.
        /// </summary>
        public void Open(string path, string imageDir, DocType docType)
        {
            DocType = docType;
            ImageDir = imageDir;
            int pages;
            if (docType == DocType.Pptx)
                pages = PPTHelper.GetPageNumber();
            else if (docType == DocType.Dh5)
                pages = Html5Helper.GetTotalSlides();
            else if (docType == DocType.Swf)
                pages = libGraphicBoardCtrl.HtmlHelper.GetTotalPages();
            else
            {
                pages = 0;
                while (File.Exists(Helper.HtmlHelper.GetUrl(imageDir, pages + 1)))
                    pages++;
            }

            Collection.SelectedObject = null;
            Collection.Clear();
            for (int i = 1; i <= pages; i++)
                Collection.Add(new PageEntity(i));
        }
    }
}
