/*
 * A user control that shows a document in a WebBrowser and keeps a separate borderless drawing
 * window lined up over it on screen. Open sets DocType, clears the drawn shapes, navigates, and
 * starts a 100 ms poll that raises EventOpened once the helper for that type reports the document
 * as loaded. DocumentCompleted hands the browser's DOM to Html5Helper or HtmlHelper, and the
 * paging methods then drive those helpers, or PPTHelper for any other DocType. Each paging call
 * also passes the new page index to the overlay's UpdateBoard. A 50 ms timer moves and sizes the
 * overlay on every tick so it follows the browser.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace libGraphicBoardCtrl
{
    public class GraphBoard : UserControl
    {
        public delegate void DelegateOpened();

        /// <summary>
        /// Invoked from openPollTimer_Tick on the UI thread, at most once per Open or Refresh, when
        /// the loaded check for the current DocType first passes.
        /// </summary>
        public DelegateOpened EventOpened;

        private int navigatedCount;

        private IContainer components = null;

        private WebBrowser webBrowser;

        /// <summary>
        /// Polls every 100 ms, starting at Open or Refresh and stopping as soon as EventOpened has
        /// been raised.
        /// </summary>
        private Timer openPollTimer { get; set; }

        /// <summary>
        /// Runs for the control's whole lifetime and realigns the overlay on each tick; only
        /// Dispose stops it.
        /// </summary>
        private Timer overlayTimer { get; set; }

        /// <summary>
        /// Chooses which helper each paging method uses: HTML5 goes to Html5Helper, HTML to
        /// HtmlHelper, and every other value to PPTHelper.
        /// </summary>
        internal DocType DocType { get; set; }

        public GraphBoard()
        {
            InitializeComponent();

            graphBoardDrawWindow = new GraphBoardDrawWindow();
            // Sizes the browser to the control once before any SizeChanged event; the handler
            // ignores its arguments, so nulls are passed.
            GraphBoard_SizeChanged(null, null);

            webBrowser.Navigated += webBrowser_Navigated;
            webBrowser.DocumentCompleted += webBrowser_DocumentCompleted;

            openPollTimer = new Timer();
            openPollTimer.Interval = 100;
            openPollTimer.Tick += openPollTimer_Tick;

            overlayTimer = new Timer();
            overlayTimer.Interval = 50;
            overlayTimer.Tick += overlayTimer_Tick;

            // The overlay timer starts here, but openPollTimer waits until Open or Refresh.
            overlayTimer.Start();
            bEventOpened = false;
        }

        void overlayTimer_Tick(object sender, EventArgs e)
        {
            ResizeBoard();
        }

        void openPollTimer_Tick(object sender, EventArgs e)
        {
            // Each branch checks bEventOpened and stops the timer after raising the event, so a
            // single load raises EventOpened only once.
            if (this.DocType == DocType.HTML5)
            {
                if (Html5Helper.Load() && !bEventOpened)
                {
                    EventOpened();
                    openPollTimer.Stop();
                    bEventOpened = true;
                }
            }
            else if (this.DocType == DocType.HTML)
            {
                // An HTML document counts as loaded once HtmlHelper reports at least one page.
                if (HtmlHelper.GetTotalPages() > 0 && !bEventOpened)
                {
                    EventOpened();
                    openPollTimer.Stop();
                    bEventOpened = true;
                }
            }
            else
            {
                // Any other type counts as loaded once PPTHelper reports a page number above zero.
                if (PPTHelper.GetPageNumber() > 0 && !bEventOpened)
                {
                    EventOpened();
                    openPollTimer.Stop();
                    bEventOpened = true;
                }
            }
        }


        #region webbrowser event
        void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            navigatedCount++;
        }

        /// <summary>
        /// Each completion replaces the helper's document with the browser's current DOM, cast to
        /// the MSHTML IHTMLDocument2 interface; for other types neither helper is touched.
        /// </summary>
        void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (this.DocType == DocType.HTML5)
            {
                Html5Helper.Document = (mshtml.IHTMLDocument2)webBrowser.Document.DomDocument;
            }
            else if(this.DocType == DocType.HTML)
            {
                HtmlHelper.Document = (mshtml.IHTMLDocument2)webBrowser.Document.DomDocument;
            }
        }
        #endregion

        #region method
        public GraphBoardDrawWindow graphBoardDrawWindow { get; set; }
        /// <summary>
        /// Guards EventOpened against being raised twice; Open and Refresh reset it to false.
        /// </summary>
        public bool bEventOpened { get; set; }

        #region graphDrawWindow show/hide/resize

        /// <summary>
        /// Does nothing while the overlay is hidden, so the 50 ms timer costs little then.
        /// </summary>
        private void ResizeBoard()
        {
            if (graphBoardDrawWindow != null && graphBoardDrawWindow.Visible)
            {
                // The browser sits at (0,0) inside the control, so this is its top-left corner on
                // screen; for example, a control at screen (100,200) gives p = (100,200).
                Point p = webBrowser.PointToScreen(new Point(webBrowser.Left, webBrowser.Top));

                graphBoardDrawWindow.Left = p.X;
                graphBoardDrawWindow.Top = p.Y;
                // The overlay takes the control's client size rather than the browser's, because
                // the browser is 17 px wider and that extra strip is clipped.
                graphBoardDrawWindow.Width = this.ClientSize.Width;
                graphBoardDrawWindow.Height = this.ClientSize.Height;

                // The inner board window is then moved to the same point and size as the overlay.
                graphBoardDrawWindow.ResizeChildWindow(p);
            }
        }
        /// <summary>
        /// 显示graphBoardDrawWindow绘图窗口
        /// </summary>
        public void ShowBoard()
        {
            // The disposed and visible checks make repeated calls no-ops; HideBoard mirrors this
            // on the same two windows.
            if (graphBoardDrawWindow != null && !graphBoardDrawWindow.IsDisposed && !graphBoardDrawWindow.Visible)
            {
                graphBoardDrawWindow.TopMost = graphBoardDrawWindow.graphBoardWindow.TopMost = true;
                graphBoardDrawWindow.Show();
                graphBoardDrawWindow.graphBoardWindow.Show();
            }
        }

        /// <summary>
        /// 隐藏graphBoardDrawWindow绘图窗口
        /// </summary>
        public void HideBoard()
        {
            if (graphBoardDrawWindow != null && !graphBoardDrawWindow.IsDisposed && graphBoardDrawWindow.Visible)
            {
                graphBoardDrawWindow.TopMost = graphBoardDrawWindow.graphBoardWindow.TopMost = false;
                graphBoardDrawWindow.Hide();
                graphBoardDrawWindow.graphBoardWindow.Hide();
            }
        }

        /// <summary>
        /// 退出程序时，关闭graphBoardWindow/graphBoardDrawWindow
        /// </summary>
        public void CloseGraphWindow()
        {
            // Clears the shapes, closes the inner window before the overlay, and then nulls both
            // references so ResizeBoard, ShowBoard and HideBoard skip them from then on.
            if (graphBoardDrawWindow != null)
            {
                graphBoardDrawWindow.graphBoardWindow.ShapesDictionary.Clear();
                graphBoardDrawWindow.graphBoardWindow.Close();
                graphBoardDrawWindow.Close();

                graphBoardDrawWindow.graphBoardWindow = null;
                graphBoardDrawWindow = null;
            }
        }
        #endregion

        #region UI event

        /// <summary>
        /// 打开文档
        /// </summary>
        /// <param name="url"></param>
        public void Open(string url, DocType docType)
        {
            // DocType is set first because DocumentCompleted and the poll both read it.
            this.DocType = docType;
            this.Clear();

            graphBoardDrawWindow.graphBoardWindow.UpdateBoard(1);

            // Dropping both documents keeps the poll and the paging calls off the previous page's
            // DOM until DocumentCompleted supplies the new one.
            if (docType == DocType.HTML5 || docType == DocType.HTML)
                Html5Helper.Document = HtmlHelper.Document = null;

            // new Uri throws UriFormatException when the string is not an absolute URI.
            webBrowser.Navigate(new Uri(url));

            bEventOpened = false;
            // Polling starts only for PPT, HTML5 and HTML; for any other value this call never
            // raises EventOpened.
            switch (docType)
            {
                case DocType.PPT:
                case DocType.HTML5:
                case DocType.HTML:
                    openPollTimer.Start();
                    break;
            }
        }

        /// <summary>
        /// Reloads the page and restarts polling from a reset flag, so EventOpened fires again once
        /// the reload is detected. Html5Helper gets the current DOM only if it has none, whatever
        /// the DocType.
        /// </summary>
        public void Refresh()
        {
            webBrowser.Refresh();
            if (Html5Helper.Document == null)
                Html5Helper.Document = (mshtml.IHTMLDocument2)webBrowser.Document.DomDocument;
            openPollTimer.Stop();
            bEventOpened = false;
            openPollTimer.Start();
        }

        private void Clear()
        {
            graphBoardDrawWindow.graphBoardWindow.ShapesDictionary.Clear();
            graphBoardDrawWindow.graphBoardWindow.ClearBoard(true);
        }
        /// <summary>
        /// Always goes to Html5Helper, whatever the DocType, and returns its result unchanged.
        /// </summary>
        public int Restore(string str)
        {
            return Html5Helper.Restore(str);
        }
        /// <summary>
        /// The overlay gets pageIndex unchanged, while HtmlHelper receives one less; for example,
        /// page 3 calls HtmlHelper.JumpSlide(2) but Html5Helper.JumpSlide(3).
        /// </summary>
        public void Page(int pageIndex)
        {
            graphBoardDrawWindow.graphBoardWindow.UpdateBoard(pageIndex);

            if (this.DocType == DocType.HTML5)
            {
                Html5Helper.JumpSlide(pageIndex);
            }
            else if(this.DocType == DocType.HTML)
            {
                HtmlHelper.JumpSlide(pageIndex - 1);
            }
            else
                PPTHelper.Page(pageIndex);
        }
        /// <summary>
        /// The switch has only a default case, so every DocType goes to PPTHelper.
        /// </summary>
        public void GotoClick(int clickIndex)
        {
            switch (this.DocType)
            {
                default:
                    PPTHelper.GotoClick(clickIndex);
                    break;
            }
        }
        /// <summary>
        /// Only HTML5 is handled; for other types state is left as passed in. The snapshot is taken
        /// after stepping back, so state describes the new position.
        /// </summary>
        public void Pre(ref string state)
        {
            if (this.DocType == DocType.HTML5)
            {
                int result = Html5Helper.Backward();
                string compressed = Html5Helper.Snapshot();
                Console.WriteLine("Backward_snapshot_value:" + compressed + ";res:" + result);
                state = compressed;

                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(Html5Helper.GetCurrentIndex());
            }
        }
        /// <summary>
        /// After each step the page index is read back from the helper rather than computed, and
        /// the overlay is updated from that value.
        /// </summary>
        public void Pre()
        {
            if (this.DocType == DocType.HTML5)
            {
                Html5Helper.Backward();
                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(Html5Helper.GetCurrentIndex());
                }
            else if(this.DocType == DocType.HTML)
            {
                HtmlHelper.UpPage();
                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(HtmlHelper.GetCurrentPage());
            }
            else
            {
                PPTHelper.Previous();
                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(PPTHelper.GetCurrentPageIndex());
            }
        }
        /// <summary>
        /// Mirrors Pre(ref string): HTML5 only, with the snapshot taken after stepping forward.
        /// </summary>
        public void Next(ref string value)
        {
            if (this.DocType == DocType.HTML5)
            {
                int result = Html5Helper.Forward();
                string compressed = Html5Helper.Snapshot();
                Console.WriteLine("Forward_snapshot_value:" + compressed + ";res:" + result);
                value = compressed;
                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(Html5Helper.GetCurrentIndex());
            }
        }
        public void Next()
        {
            if (this.DocType == DocType.HTML5)
            {
                Html5Helper.Forward();
                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(Html5Helper.GetCurrentIndex());
            }
            else if(this.DocType == DocType.HTML)
            {
                HtmlHelper.DownPage(1);
                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(HtmlHelper.GetCurrentPage());
            }
            else
            {
                PPTHelper.Next();
                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(PPTHelper.GetCurrentPageIndex());
            }
        }
        /// <summary>
        /// browser navigates to page index
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pageIndex"></param>
        public void Page(string url, int pageIndex)
        {
            graphBoardDrawWindow.graphBoardWindow.UpdateBoard(pageIndex);
            webBrowser.Navigate(new Uri(url));
        }
        /// <summary>
        /// browser navigates to page index
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pageIndex"></param>
        /// <param name="next">bool if browser scroll down</param>
        /// <param name="first">current page is first slide</param>
        /// <param name="last">current page is last slide</param>
        public bool Page(string url, int pageIndex, bool next, bool first, bool last)
        {
            if (!ScrollWhileWeb(next))
            {
                if ((next && last) || (!next && first))
                    return false;

                graphBoardDrawWindow.graphBoardWindow.UpdateBoard(pageIndex);
                
                webBrowser.Navigate(new Uri(url));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Scrolls by one viewport height and returns true when it scrolled. Going forward from
        /// y=1000 with scrollHeight 2000 and clientHeight 600 scrolls to 1600; from y=1500 the
        /// target 2100 is not below 2000, so it returns false.
        /// </summary>
        private bool ScrollWhileWeb(bool next)
        {
            var scrollHeight = webBrowser.Document.Body.ScrollRectangle.Height;
            var clientHeight = webBrowser.Document.Body.ClientRectangle.Height;
            // Pages whose content height is within 10 px of the viewport are treated as not
            // scrollable.
            if (Math.Abs(scrollHeight - clientHeight) > 10)
            {
                var y = webBrowser.Document.Body.ScrollRectangle.Location.Y;
                if (next)
                {
                    int targetY = y + clientHeight;
                    if (targetY < scrollHeight)
                    {
                        webBrowser.Document.Window.ScrollTo(0, targetY);
                        return true;
                    }
                }
                else
                {
                    // Going back is clamped at the top: from y=400 it scrolls to 0, and from y=0
                    // it returns false.
                    int targetY = Math.Max(y - clientHeight, 0);
                    if (y > 0)
                    {
                        webBrowser.Document.Window.ScrollTo(0, targetY);
                        return true;
                    }
                }

            }
            return false;
        }
        #endregion

        #endregion


        #region event

        /// <summary>
        /// The browser is 17 px wider than the control, so its rightmost 17 px are clipped by the
        /// control's bounds; heights match.
        /// </summary>
        private void GraphBoard_SizeChanged(object sender, EventArgs e)
        {
            webBrowser.Width = this.Width + 17;
            webBrowser.Height = this.Height;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Both timers are created outside components, so they are disposed here explicitly.
            if (disposing)
            {
                openPollTimer.Dispose();
                overlayTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the browser with its context menu and script error dialogs disabled and hooks
        /// SizeChanged; this runs before the constructor creates the overlay.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Location = new Point(0, 0);
            this.webBrowser.MinimumSize = new Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new Size(426, 452);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.ScriptErrorsSuppressed = true;
            IEVersion.BrowserEmulationSet();
            // 
            // GraphBoard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.Controls.Add(this.webBrowser);
            this.Margin = new Padding(0);
            this.Name = "GraphBoard";
            this.Size = new Size(697, 480);
            this.SizeChanged += new EventHandler(this.GraphBoard_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
