/*
 * Hosts a GraphBoard control and keeps it, the MainViewModel page selector and remote peers in
 * step for Dh5, Swf, Pptx and image-page documents. open stores the start page, click step and
 * state, then opens the board; GraphBoardOpened later replays them. Local arrow clicks move the
 * board through _btnLeft_Click or _btnRight_Click, then report page, click and state through
 * EventContentPageBtn. TurnPage applies the same kind of report from elsewhere and resynchronises
 * through checkPageAndClick. The PageAction delegate installed on a data-context change is what
 * other views call to move the board to the selected item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GraphicBoardLib.ViewModel;
using libGraphicBoardCtrl;

namespace GraphicBoardLib.View
{
    public partial class ContentView : UserControl
    {
        /// <summary>
        /// Source path kept by open until GraphBoardOpened passes it to viewmodel.Open.
        /// </summary>
        private string _pathName;
        private string _imageDir;
        /// <summary>
        /// One-based page to show once the board reports it opened. open clamps it to at least 1,
        /// so _pageIndex - 1 is never below 0 as a selector index.
        /// </summary>
        private Int32 _pageIndex;
        /// <summary>
        /// Last page seen for image documents. The arrow handlers reset _clickIndex to 0 when the
        /// page differs from it, and checkPageAndClick skips the jump when the reported page equals
        /// it.
        /// </summary>
        private Int32 _pageIndexOld;
        /// <summary>
        /// Click step for the current page. For Swf it can hold the packed value built in
        /// btnRight_Click: width from bit 16 up, click count in the low 16 bits.
        /// </summary>
        private Int32 _clickIndex;
        /// <summary>
        /// Upper bound for _clickIndex on image documents; increments stop at this value.
        /// </summary>
        private Int32 clickIndexMax;
        /// <summary>
        /// State handed to open, already wrapped in single quotes. GraphBoardOpened restores it
        /// once and then clears it.
        /// </summary>
        private string _H5State;
        /// <summary>
        /// Current Dh5 state. graphBoard.Pre and Next fill it through ref, and received states are
        /// stored here wrapped in single quotes before Html5Helper.Restore.
        /// </summary>
        private string H5State;
        public delegate void DelegateContentPageBtn(int pageAction, int pageIndex, int clickIndex, string H5State);
        /// <summary>
        /// Raised after each local arrow click with action 2 (right) or 3 (left), the one-based
        /// page, the click step and, for Dh5, the state; TurnPage accepts the same four values.
        /// </summary>
        public DelegateContentPageBtn EventContentPageBtn { get; set; }

        private MainViewModel viewmodel { get; set; }

        public ContentView()
        {
            InitializeComponent();
            graphBoard.EventOpened += GraphBoardOpened;
            this.Loaded += ContentView_Loaded;
            this.Unloaded += ContentView_Unloaded;
            this.DataContextChanged += ContentView_DataContextChanged;
            // This handler is never removed, so the graph window is closed on application exit
            // even after the view has unloaded.
            Application.Current.Exit += Current_Exit;
            _pageIndex = 0;
            _pageIndexOld = 0;
            _clickIndex = 0;
            clickIndexMax = 2;
        }

        #region 
        /// <summary>
        /// Runs when graphBoard finishes opening and uses the values open stored beforehand. For
        /// Dh5, Swf and Pptx the view model is opened only at this point; the selector then moves
        /// to _pageIndex - 1 and the saved position is replayed.
        /// </summary>
        private void GraphBoardOpened()
        {
            if (viewmodel.DocType == DocType.Dh5)
            {
                viewmodel.Open(_pathName, _imageDir, DocType.Dh5);
                viewmodel.PageSelectAction(_pageIndex - 1);
                // Dh5 never calls graphBoard.Page here, so its position comes only from the saved
                // state, when there is one.
                if (_H5State != null)
                {
                    graphBoard.Restore(_H5State);
                    System.Console.WriteLine("GraphBoardOpened_H5State:" + _H5State);
                    _H5State = null;
                }
            }
            else if (viewmodel.DocType == DocType.Swf)
            {
                viewmodel.Open(_pathName, _imageDir, DocType.Swf);
                viewmodel.PageSelectAction(_pageIndex - 1);
                graphBoard.Page(_pageIndex);
                double zoom = 1.0;
                Int32 clickIndex = 0;
                // This unpacks the value from btnRight_Click. Example: 52428803 gives packedWidth
                // 800 and clickIndex 3, and a board 983 wide gets zoom = round(1000 / 800 + 0.2,
                // 2) = 1.45.
                if (_clickIndex > 0)
                {
                    Int32 packedWidth = _clickIndex >> 16;
                    clickIndex = _clickIndex & 0xFFFF;
                    if (packedWidth > 0)
                    {
                        zoom = Math.Round((graphBoard.Width + 17) / (double)packedWidth + 0.2, 2);
                    }
                }
                // Each saved click is replayed as one DownPage(1.0). A zoom above 1.0 also adds
                // one DownPage(zoom - 1.0) per click, so the example above runs three steps of
                // 0.45 and then three steps of 1.0.
                if (clickIndex > 0)
                {
                    for (int i = 0; i < clickIndex; i++)
                    {
                        if (zoom > 1.0)
                        {
                            HtmlHelper.DownPage(zoom - 1.0);
                        }
                    }
                    for (int i = 0; i < clickIndex; i++)
                    {
                        HtmlHelper.DownPage(1.0);
                    }
                }
            }
            else if (viewmodel.DocType == DocType.Pptx)
            {
                viewmodel.Open(_pathName, _imageDir, DocType.Pptx);
                viewmodel.PageSelectAction(_pageIndex - 1);
                graphBoard.Page(_pageIndex);
                // After the slide is shown, Pptx replays the saved click count as one
                // PPTHelper.Next per click.
                if (_clickIndex > 0)
                {
                    for (int i = 0; i < _clickIndex; i++)
                    {
                        PPTHelper.Next();
                    }
                }
            }
        }
        #endregion 

        private void ContentView_Loaded(object sender, RoutedEventArgs e)
        {
            // This assumes Application.Current.MainWindow already exists when the control is
            // loaded; Unloaded removes the handler again.
            Application.Current.MainWindow.StateChanged += MainWindow_StateChanged;
            // The shape style is set only when the draw window is not null.
            if (graphBoard.graphBoardDrawWindow != null)
            {                               
                graphBoard.graphBoardDrawWindow.graphBoardWindow.SetShapeDrawStyle(enumShapeType.estAllShapes, 255, 255, 255, 5);
            }
        }

        private void ContentView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded hides the board and removes the StateChanged handler that Loaded added, so
            // repeated load and unload cycles do not stack handlers.
            graphBoard.HideBoard();
            Application.Current.MainWindow.StateChanged -= MainWindow_StateChanged;
        }

        private void MainWindow_StateChanged(object sender, EventArgs e)
        {
            // The board follows the main window: it is hidden while the window is minimized and
            // shown in every other state.
            if (Application.Current.MainWindow.WindowState != WindowState.Minimized)
            {
                graphBoard.ShowBoard();
            }
            else
            {
                graphBoard.HideBoard();
            }
        }

        /// <summary>
        /// data bindding
        /// </summary>
        void ContentView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Each new data context gets its own PageAction. GraphComboView can invoke it from a
            // BackgroundWorker thread, so Dh5 and Swf post their board call to the UI dispatcher,
            // while Pptx and image pages call graphBoard directly on the calling thread.
            viewmodel = this.DataContext as MainViewModel;
            viewmodel.PageAction =
                () =>
                {
                    if (viewmodel.DocType == DocType.Pptx)
                    {
                        // When PPTHelper reports a click count above 0 for the slide, GotoClick
                        // moves to that count.
                        graphBoard.Page(viewmodel.Collection.SelectedObject.Index);
                        Int32 clickCounts = PPTHelper.GetClickCount();
                        if (clickCounts > 0)
                        {
                            PPTHelper.GotoClick(clickCounts);
                        }
                    }
                    else if (viewmodel.DocType == DocType.Dh5)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Dh5 is given Index - 1 and Swf is given Index, which matches the
                            // other code here: Html5Helper indices feed the selector directly,
                            // while HtmlHelper pages have 1 subtracted.
                            graphBoard.Page(viewmodel.Collection.SelectedObject.Index - 1);
                        }));
                    }
                    else if (viewmodel.DocType == DocType.Swf)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            graphBoard.Page(viewmodel.Collection.SelectedObject.Index);
                        }));
                    }
                    else
                    {
                        // Image documents load the page from a URL built from ImageDir and the
                        // one-based index.
                        graphBoard.Page(Helper.HtmlHelper.GetUrl(viewmodel.ImageDir, viewmodel.Collection.SelectedObject.Index), viewmodel.Collection.SelectedObject.Index);
                    }
                };
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            graphBoard.CloseGraphWindow();
        }


        /// <summary>
        /// Steps back once locally without raising any event; btnLeft_Click and TurnPage both use
        /// it. On page 1 the selector is forced to 0, and for image documents a load of the
        /// previous index is still tried.
        /// </summary>
        private void _btnLeft_Click()
        {
            if (viewmodel.Collection.SelectedObject != null && viewmodel.Collection.SelectedObject.Index == 1)
            {
                viewmodel.PageSelectAction(0);
                if (viewmodel.DocType != DocType.Pptx && viewmodel.DocType != DocType.Dh5 && viewmodel.DocType != DocType.Swf)
                {
                    if (graphBoard.Page(Helper.HtmlHelper.GetUrl(viewmodel.ImageDir, viewmodel.Collection.SelectedObject.Index - 1), viewmodel.Collection.SelectedObject.Index - 1, false, viewmodel.Collection.SelectedObject.Index == 1, viewmodel.Collection.SelectedObject.Index == viewmodel.Collection.Count))
                    {
                        viewmodel.PageSelectAction(viewmodel.Collection.SelectedObject.Index - 2);
                    }
                    graphBoard.graphBoardDrawWindow.graphBoardWindow.EraseShape((int)enumShapeType.estAllShapes);
                }
                return;
            }

            // Dh5, Swf and Pptx step inside the board and then read the new position back. The
            // Html5Helper index goes to the selector unchanged, while HtmlHelper and PPTHelper
            // pages are one-based and have 1 subtracted.
            if (viewmodel.DocType == DocType.Dh5)
            {
                graphBoard.Pre(ref H5State);
                viewmodel.PageSelectAction(libGraphicBoardCtrl.Html5Helper.GetCurrentIndex());
            }
            else if (viewmodel.DocType == DocType.Swf)
            {
                graphBoard.Pre();
                viewmodel.PageSelectAction(libGraphicBoardCtrl.HtmlHelper.GetCurrentPage() - 1);
            }
            else if (viewmodel.DocType == DocType.Pptx)
            {
                graphBoard.Pre();
                viewmodel.PageSelectAction(PPTHelper.GetCurrentPageIndex() - 1);
            }
            else
            {
                // For image pages, Index - 1 is loaded by URL and the selector moves only if that
                // load succeeds; all drawn shapes are erased whether or not it does.
                if (viewmodel.Collection.Count > 0)
                {
                    if (graphBoard.Page(Helper.HtmlHelper.GetUrl(viewmodel.ImageDir, viewmodel.Collection.SelectedObject.Index - 1), viewmodel.Collection.SelectedObject.Index - 1, false, viewmodel.Collection.SelectedObject.Index == 1, viewmodel.Collection.SelectedObject.Index == viewmodel.Collection.Count))
                    {
                        viewmodel.PageSelectAction(viewmodel.Collection.SelectedObject.Index - 2);
                    }
                    graphBoard.graphBoardDrawWindow.graphBoardWindow.EraseShape((int)enumShapeType.estAllShapes);
                }
            }
        }

        /// <summary>
        /// 左方向键显示上一页事件
        /// </summary>
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            // The local step runs first so the position read afterwards is the new one. The
            // reported page is one-based for every type, which is why Dh5 sends PageIndex + 1.
            _btnLeft_Click();
            viewmodel.CurPageAction = 3;//点击向左方向键显示上一页
            if (viewmodel.DocType == DocType.Dh5)
            {
                Int32 PageIndex = libGraphicBoardCtrl.Html5Helper.GetCurrentIndex();
                var clickIndex = libGraphicBoardCtrl.Html5Helper.GetClickIndex();
                if (H5State.Length > 32) H5State = H5State.Substring(0, 31);
                EventContentPageBtn(3, PageIndex + 1, clickIndex, H5State);
            }
            else if (viewmodel.DocType == DocType.Swf)
            {
                Int32 PageIndex = libGraphicBoardCtrl.HtmlHelper.GetCurrentPage();
                Int32 clickIndex = libGraphicBoardCtrl.HtmlHelper.GetClickIndex();
                EventContentPageBtn(3, PageIndex, clickIndex, string.Empty);
            }
            else if (viewmodel.DocType == DocType.Pptx)
            {
                Int32 PageIndex = libGraphicBoardCtrl.PPTHelper.GetCurrentPageIndex();
                Int32 clickIndex = libGraphicBoardCtrl.PPTHelper.GetClickIndex();
                EventContentPageBtn(3, PageIndex, clickIndex, string.Empty);
            }
            else
            {
                // Image documents count clicks locally. Arriving on a new page resets the count to
                // 0, and staying on the same page lowers it to a floor of 0, so repeated presses
                // on page 4 starting from 2 send 1, 0, 0.
                if (viewmodel.Collection.SelectedObject.Index != _pageIndexOld)
                {
                    _pageIndexOld = viewmodel.Collection.SelectedObject.Index;
                    _clickIndex = 0;
                }
                else
                {
                    _clickIndex--;
                    if (_clickIndex < 0) _clickIndex = 0;
                }
                EventContentPageBtn(3, viewmodel.Collection.SelectedObject.Index, _clickIndex, string.Empty);
            }
        }

        /// <summary>
        /// Steps forward once locally without raising any event; btnRight_Click and TurnPage both
        /// use it.
        /// </summary>
        private void _btnRight_Click()
        {
            // On the last page, image documents still try Index+1. The selector advances only if
            // graphBoard.Page reports success. Swf scrolls on through its own branch below.
            if (viewmodel.DocType != DocType.Swf && viewmodel.Collection.SelectedObject != null && viewmodel.Collection.SelectedObject.Index == viewmodel.Collection.Count)
            {
                // Selector indices are zero-based while Index is one-based, so Count - 1 selects
                // the last item.
                viewmodel.PageSelectAction(viewmodel.Collection.Count - 1);
                if (viewmodel.DocType != DocType.Pptx && viewmodel.DocType != DocType.Dh5)
                {
                    if (graphBoard.Page(Helper.HtmlHelper.GetUrl(viewmodel.ImageDir, viewmodel.Collection.SelectedObject.Index + 1), viewmodel.Collection.SelectedObject.Index + 1, true, viewmodel.Collection.SelectedObject.Index == 1, viewmodel.Collection.SelectedObject.Index == viewmodel.Collection.Count))
                    {
                        viewmodel.PageSelectAction(viewmodel.Collection.SelectedObject.Index);
                    }
                    graphBoard.graphBoardDrawWindow.graphBoardWindow.EraseShape((int)enumShapeType.estAllShapes);
                }
                return;
            }
            if (viewmodel.DocType == DocType.Dh5)
            {
                graphBoard.Next(ref H5State);
                Int32 PageIndex = libGraphicBoardCtrl.Html5Helper.GetCurrentIndex();
                viewmodel.PageSelectAction(PageIndex);
            }
            else if (viewmodel.DocType == DocType.Swf)
            {
                graphBoard.Next();
                Int32 PageIndex = libGraphicBoardCtrl.HtmlHelper.GetCurrentPage();
                viewmodel.PageSelectAction(PageIndex - 1);
            }
            else if (viewmodel.DocType == DocType.Pptx)
            {
                graphBoard.Next();
                Int32 PageIndex = PPTHelper.GetCurrentPageIndex();
                viewmodel.PageSelectAction(PageIndex - 1);
            }
            else
            {
                if (viewmodel.Collection.Count > 0)
                {
                    // Loads Index + 1 by URL. Only on success does the selector move to Index,
                    // which is that next item's zero-based position.
                    if (graphBoard.Page(Helper.HtmlHelper.GetUrl(viewmodel.ImageDir, viewmodel.Collection.SelectedObject.Index + 1), viewmodel.Collection.SelectedObject.Index + 1, true, viewmodel.Collection.SelectedObject.Index == 1, viewmodel.Collection.SelectedObject.Index == viewmodel.Collection.Count))
                    {
                        viewmodel.PageSelectAction(viewmodel.Collection.SelectedObject.Index);
                    }
                    graphBoard.graphBoardDrawWindow.graphBoardWindow.EraseShape((int)enumShapeType.estAllShapes);
                }
            }
        }

        /// <summary>
        /// 右方向键显示下一页事件
        /// </summary>
        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            _btnRight_Click();
            viewmodel.CurPageAction = 2;//点击右方向键显示下一页
            if (viewmodel.DocType == DocType.Pptx)
            {
                Int32 PageIndex = libGraphicBoardCtrl.PPTHelper.GetCurrentPageIndex();
                Int32 clickIndex = libGraphicBoardCtrl.PPTHelper.GetClickIndex();
                EventContentPageBtn(2, PageIndex, clickIndex, string.Empty);
            }
            else if (viewmodel.DocType == DocType.Dh5)
            {
                Int32 PageIndex = libGraphicBoardCtrl.Html5Helper.GetCurrentIndex();
                var clickIndex = libGraphicBoardCtrl.Html5Helper.GetClickIndex();
                if (H5State.Length > 32) H5State = H5State.Substring(0, 31);
                EventContentPageBtn(2, PageIndex + 1, clickIndex, H5State);
            
            }
            else if (viewmodel.DocType == DocType.Swf)
            {
                Int32 PageIndex = libGraphicBoardCtrl.HtmlHelper.GetCurrentPage();
                Int32 clickIndex = libGraphicBoardCtrl.HtmlHelper.GetClickIndex();
                //页宽＋页间距17（padding：15px,border:1px）
                clickIndex = (graphBoard.Width + 17) << 16 | clickIndex;
                EventContentPageBtn(2, PageIndex, clickIndex, string.Empty);
            }            
            else
            {
                // The image click count works like the left arrow but goes up, capped at
                // clickIndexMax. Repeated presses that stay on page 4 send 1, 2, 2.
                if (viewmodel.Collection.SelectedObject.Index != _pageIndexOld)
                {
                    _pageIndexOld = viewmodel.Collection.SelectedObject.Index;
                    _clickIndex = 0;
                }
                else
                {
                    _clickIndex++;
                    if (_clickIndex >= clickIndexMax) _clickIndex = clickIndexMax;
                }
                EventContentPageBtn(2, viewmodel.Collection.SelectedObject.Index, _clickIndex, string.Empty);
            }
        }

        /// <summary>
        /// Entry point for showing a document. pageIndex is one-based; clickIndex is a plain click
        /// count or, for Swf, the packed value; docType selects Dh5 or Swf directly, and otherwise
        /// viewmodel.GetDocType decides from the path. Fields are stored before graphBoard.Open so
        /// GraphBoardOpened can replay them.
        /// </summary>
        public void open(string pathName, string imageDir, int pageIndex, int clickIndex, int docType, string h5State)
        {
            if(pageIndex < 1)pageIndex = 1;
            this._pathName = pathName;
            this._imageDir = imageDir;
            this._pageIndex = pageIndex;
            this._pageIndexOld = pageIndex;
            this._clickIndex = clickIndex;
            // A null or empty state leaves _H5State as it was.
            if (h5State != null && h5State != string.Empty)
            {
                string quote = "'";
                this._H5State = quote + h5State + quote;
            }
            if (docType == (int)DocType.Dh5)
            {
                viewmodel.DocType = DocType.Dh5;
                graphBoard.Open(pathName, DocType.Dh5);
            }
            else if (docType == (int)DocType.Swf)
            {
                viewmodel.DocType = DocType.Swf;
                graphBoard.Open(pathName, DocType.Swf);
            }
            else
            {
                viewmodel.GetDocType(pathName);
                if (viewmodel.DocType == DocType.Pptx)
                {
                    graphBoard.Open(pathName, DocType.Pptx);
                }
                else
                {
                    // Image documents are opened in the view model here rather than in
                    // GraphBoardOpened. The board loads the starting page by URL, and the saved
                    // click is clamped to clickIndexMax.
                    viewmodel.Open(GraphicBoardLib.Convert.DocExtEncrypt.DocExtEnc(pathName), imageDir, viewmodel.DocType);
                    graphBoard.Open(Helper.HtmlHelper.GetUrl(imageDir, pageIndex), viewmodel.DocType);
                    viewmodel.PageSelectAction(pageIndex - 1);
                    clickIndexMax = 2;
                    if (_clickIndex >= clickIndexMax) _clickIndex = clickIndexMax;
                }
            }
        }

        public void refresh()
        {
            graphBoard.Refresh();
        }

        /* 翻页处理
        1.通过GetCurrentPage相关方法获得当前页码（新的页码）
        2.判断页码是否发生变化：
        3.如果页码发生变化获取当前页码下的页面点击次数（新的点击次数）
        4.如果点击次数发生变化（主要用于ppt翻页用）
        5.如果页码没有发生变化则需要往前还是往后挪
        */
        public void TurnPage(int pageAction, int pageIndex, int clickIndex, string h5State)
        {
            // Applies a page action received from elsewhere: 2 moves forward, 3 moves back, and
            // any other value jumps straight to the one-based pageIndex. With no selected item
            // nothing moves, though a Dh5 board is refreshed.
            if (viewmodel.Collection.SelectedObject == null)
            {
                if (viewmodel.DocType == DocType.Dh5)
                {
                    this.refresh();
                }
                return;
            }

            if (pageAction == 2)
            {
                if (viewmodel.DocType == DocType.Dh5)
                {
                    // Forward on Dh5 only restores the received state, posted to the dispatcher;
                    // without a state nothing happens.
                    if (h5State != null && h5State != string.Empty)
                    {
                        string quote = "'";
                        this.H5State = quote + h5State + quote;
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            libGraphicBoardCtrl.Html5Helper.Restore(this.H5State);
                            Int32 PageIndex = libGraphicBoardCtrl.Html5Helper.GetCurrentIndex();
                            viewmodel.PageSelectAction(PageIndex);
                            graphBoard.graphBoardDrawWindow.graphBoardWindow.UpdateBoard(PageIndex);
                        }));
                    }
                }
                else if (viewmodel.DocType == DocType.Swf)
                {
                    // Swf receives the packed value from btnRight_Click, and the scroll step is
                    // scaled by this board's width over the sender's. Example: a packed width of
                    // 800 on a board 983 wide gives round(1.25 + 0.3, 2) = 1.55.
                    Int32 packedWidth = clickIndex >> 16;
                    libGraphicBoardCtrl.HtmlHelper.DownPage(Math.Round((graphBoard.Width + 17) / (double)packedWidth + 0.3, 2));//增加0.3是为了页码正常
                    //右移后当前页可能改变 需修改
                    Int32 PageIndex = libGraphicBoardCtrl.HtmlHelper.GetCurrentPage();
                    viewmodel.PageSelectAction(PageIndex - 1);//修改绑定页码
                    graphBoard.graphBoardDrawWindow.graphBoardWindow.UpdateBoard(PageIndex - 1);
                }
                else
                {
                    // Other types replay the local step and then correct the page and click
                    // against the sender's values.
                    _btnRight_Click();
                    checkPageAndClick(pageIndex, clickIndex, string.Empty);
                }
            }
            else if (pageAction == 3)
            {
                if (viewmodel.DocType == DocType.Dh5)
                {
                    // Back on Dh5 steps locally first; checkPageAndClick then restores the
                    // sender's state if the page or click still differ.
                    graphBoard.Pre();
                    Int32 PageIndex = libGraphicBoardCtrl.Html5Helper.GetCurrentIndex();
                    viewmodel.PageSelectAction(PageIndex);
                    checkPageAndClick(pageIndex, clickIndex, h5State);
                    graphBoard.graphBoardDrawWindow.graphBoardWindow.UpdateBoard(PageIndex);
                }
                else
                {
                    _btnLeft_Click();
                    checkPageAndClick(pageIndex, clickIndex, string.Empty);
                }
            }
            else
            {
                // Actions 0, 1 and 4 from GraphComboView arrive here and jump directly to the
                // page.
                viewmodel.PageSelectAction(pageIndex - 1);
                viewmodel.PageAction();
            }
        }

        /// <summary>
        /// Brings this board to the sender's page and click after a local step. Swf is left alone
        /// here.
        /// </summary>
        private void checkPageAndClick(int pageIndex, Int32 clickIndex, string h5State)
        {
            if (viewmodel.DocType == DocType.Pptx)
            {
                // Pptx jumps to the slide and replays the click only when the slide differs; on
                // the same slide it moves only if the click differs.
                if (pageIndex != libGraphicBoardCtrl.PPTHelper.GetCurrentPageIndex())
                {
                    graphBoard.Page(pageIndex);
                    if (clickIndex > 0)
                    {
                        PPTHelper.GotoClick(clickIndex);
                    }
                }
                else if (clickIndex > 0 && clickIndex != PPTHelper.GetClickIndex())
                {
                    PPTHelper.GotoClick(clickIndex);
                }
            }
            else if (viewmodel.DocType == DocType.Dh5)
            {
                // The sender's one-based page and click are compared with this board's. State is
                // restored only when a non-empty state was received.
                if ((pageIndex != Html5Helper.GetCurrentIndex() + 1 || clickIndex != Html5Helper.GetClickIndex()) && h5State != null && h5State != string.Empty)
                {
                    string quote = "'";
                    this.H5State = quote + h5State + quote;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        libGraphicBoardCtrl.Html5Helper.Restore(this.H5State);
                        Int32 PageIndex = libGraphicBoardCtrl.Html5Helper.GetCurrentIndex();
                        viewmodel.PageSelectAction(PageIndex);
                    }));
                }
            }
            else if (viewmodel.DocType != DocType.Swf)
            {
                // Image documents track only the page. A repeated report for the page already held
                // in _pageIndexOld does nothing.
                if (pageIndex != _pageIndexOld)
                {
                    _pageIndexOld = pageIndex;
                    viewmodel.PageSelectAction(pageIndex - 1);
                    viewmodel.PageAction();
                }
            }
        }


    }
   
}
