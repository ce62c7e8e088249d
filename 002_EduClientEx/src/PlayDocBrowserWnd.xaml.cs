/*
 * Lets the teacher pick a document from DocumentManager's list and start or refresh its playback
 * on the TeacherPanel passed in. On load, UpdateDocList keeps only documents that pass its type
 * and file checks, wraps each in a DocInfoItem with an icon, and copies them into the collection
 * bound to the list box. Selecting an entry enables the start button only if that entry is not
 * already the current document. Starting sets the manager's current document and page 1, hands the
 * start operation to the panel and closes the window. The refresh button acts only on the document
 * that is already current.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;

namespace EduClientEx
{
    /// <summary>
    /// Row model for the document list box: icon, display name, id, position among the shown rows,
    /// and whether that row's refresh button is visible.
    /// </summary>
    public class DocInfoItem
    {
        private ImageSource docIconSource;

        public ImageSource DocIconSource
        {
            get { return docIconSource; }
            set { docIconSource = value; }
        }
        private string docName;

        public string DocName
        {
            get { return docName; }
            set { docName = value; }
        }
        private string docId;

        public string DocId
        {
            get { return docId; }
            set { docId = value; }
        }
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Hidden by default; UpdateDocList makes it visible only for HTML5 documents.
        /// </summary>
        private Visibility btnReVisibility = Visibility.Hidden;
        public Visibility BtnReVisibility
        {
            get { return btnReVisibility; }
            set { btnReVisibility = value; }
        }

    }
    /// <summary>
    /// PlayDocBrowserWnd.xaml 的交互逻辑
    /// </summary>
    public partial class PlayDocBrowserWnd : CommWnd
    {
        private TeacherPanel teacherPannel;
        private System.Windows.Controls.ProgressBar current_ProgressBar;

        /// <summary>
        /// The single collection bound as ItemsSource; it is never replaced, only cleared and
        /// refilled.
        /// </summary>
        ObservableCollection<DocInfoItem> listDocuments = new ObservableCollection<DocInfoItem>();
        public ObservableCollection<DocInfoItem> ListDocuments
        {
            get
            {
                return listDocuments;
            }
            // Copies items into the existing collection instead of swapping the reference, so the
            // list box binding set in the constructor stays valid; null just empties the list.
            set
            {
                
                listDocuments.Clear();

                if (value != null)
                {
                    foreach (DocInfoItem item in value)
                    {
                        listDocuments.Add(item);
                    }
                }
            }
        }
        private string dlPathFile;
        public PlayDocBrowserWnd(TeacherPanel pannel)
        {
            InitializeComponent();
            this.teacherPannel = pannel;
            listBoxDocs.ItemsSource = listDocuments;
            // Start stays disabled until the selection is a document other than the current one.
            btnDocStartPlay.IsEnabled = false;
            Topmost = true;
        }

        /// <summary>
        /// Requires a selection, and asks for confirmation when the class hasn't begun; it then
        /// records the document as current at page 1 before asking the panel to start it.
        /// </summary>
        private void btnDocStartPlay_Click(object sender, RoutedEventArgs e)
        {
            if(listBoxDocs.SelectedIndex == -1)
            {
                CommMessageBox.Show("请选择要播放的课件！", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }
            if (teacherPannel.GetClassState() == enuClassState.BeforeClass)
            {
                if (!CommMessageBox.Show("是否开始上课，并播放文档?", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel))
                {
                    return;
                }
            }

            // The index lookup works because ItemsSource is listDocuments and the rows follow its
            // order.
            DocInfoItem info = (listBoxDocs.ItemsSource as ObservableCollection<DocInfoItem>)[listBoxDocs.SelectedIndex];

            DocumentManager.Instance().CurDocId = info.DocId;
            DocumentManager.Instance().CurPageIndex = 1;
            this.Visibility = System.Windows.Visibility.Hidden;

            this.teacherPannel.OnDocPlayOpt(enumDocPlayOperation.enuDocPlayStart, info.DocId, 1);
            Close();
            
        }

        /// <summary>
        /// Clears the bound collection, builds a new one from DocumentManager.Instance().ListDocs,
        /// then copies it in through the ListDocuments setter.
        /// </summary>
        private void UpdateDocList()
        {
            int nIndex = 0;
            ListDocuments = null;
            
            ObservableCollection<DocInfoItem> listDocs = new ObservableCollection<DocInfoItem>();

            foreach (DocumentManager.DocInfo item in DocumentManager.Instance().ListDocs)
            {
                // A PPT not in HTML form is kept only if it has an H5ID or checkFileExist(docID,
                // false) succeeds. Any other document is kept if it is HTML5, is in HTML form, or
                // checkFileExist(docID, true) succeeds.
                if (item.docType == DocumentManager.DocType.PPT && item.HtmlType != DocumentManager.DocType.HTML)
                {
                    if (item.H5ID != "" || DocumentManager.Instance().checkFileExist(item.docID, false))
                    { }
                    else
                    {
                        continue;
                    }
                }
                else if (item.docType == DocumentManager.DocType.HTML5 || item.HtmlType == DocumentManager.DocType.HTML || DocumentManager.Instance().checkFileExist(item.docID, true))
                { }
                else
                {
                    continue;
                }
               
               
               
                string strIconName = null;
                // Types with no icon here, anything but PPT, HTML5, WORD or PDF, are dropped even
                // if they passed the filter above.
                if (item.docType == DocumentManager.DocType.PPT || item.docType == DocumentManager.DocType.HTML5 )
                {
                    strIconName = "docicon_ppt.png";
                }
                else if (item.docType == DocumentManager.DocType.WORD)
                {
                    strIconName = "docicon_word.png";
                }
                else if (item.docType == DocumentManager.DocType.PDF)
                {
                    strIconName = "docicon_pdf.png";
                }
                else
                {
                    continue;
                }
                DocInfoItem info = new DocInfoItem();

                // Icons load from the imgs folder under the application base directory.
                info.DocIconSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "\\imgs\\" + strIconName, UriKind.Absolute));

                info.DocName = item.docName;
                info.DocId = item.docID;
                // nIndex counts only kept documents, so Index matches the row position rather than
                // the position in ListDocs.
                info.Index = nIndex;
                // 多媒体演示课件才允许刷新
                if (item.docType == DocumentManager.DocType.HTML5)
                {
                    info.BtnReVisibility = Visibility.Visible;
                }
                listDocs.Add(info);

                nIndex++;
            }

            ListDocuments = listDocs;
        }

        private void Windows_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The bound list was cleared before the loop, so an exception while building it
                // leaves the list empty and shows one error box.
                UpdateDocList();
            }
            catch (System.Exception)
            {
                CommMessageBox.Show("加载文档列表失败", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
            }
        }

        /// <summary>
        /// Clearing the selection leaves the button in whatever state it was in.
        /// </summary>
        private void listBoxDocs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxDocs.SelectedIndex != -1)
            {
                DocInfoItem info = (listBoxDocs.ItemsSource as ObservableCollection<DocInfoItem>)[listBoxDocs.SelectedIndex];
                if (DocumentManager.Instance().CurDocId != info.DocId)
                {
                   btnDocStartPlay.IsEnabled = true;
                }
                else
                {
                   btnDocStartPlay.IsEnabled = false;
                }
            }
        }


        /// <summary>
        /// The clicked button's Tag carries its DocInfoItem. Refresh is sent only for the current
        /// document; otherwise the click does nothing and the window stays open.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;
            DocInfoItem info = btn.Tag as DocInfoItem;
            if (info != null && DocumentManager.Instance().CurDocId == info.DocId)
            {
                this.teacherPannel.OnDocPlayOpt(enumDocPlayOperation.enuDocPlayRefresh, info.DocId, 1);
                Close();
            }
        }


    }
}
