/*
 * A WPF user control that shows a PowerPoint file the user picks inside an embedded WebBrowser,
 * steps through its slides by PowerPoint automation, and starts or stops a stream of that screen
 * area. Clicking the open button starts a worker thread, which posts SetFilePath back to the UI
 * context. SetFilePath shows the file dialog and then calls OpenDoc, which points the browser at
 * the file, measures the browser's screen rectangle and runs the encoder set-up once. Each
 * LoadCompleted event waits for a running PowerPoint, records its active presentation for the
 * sending browser and reads the slide count. The page buttons and the live checkbox then work on
 * the shared currentPage, slidescount, presentations and isInit state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.IO;

using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Threading;
using System.Runtime.InteropServices;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
namespace EduClientEx
{
    /// <summary>
    /// liveDocumentItemCtr1New.xaml 的交互逻辑
    /// </summary>
    public partial class LiveDocumentItemCtr1New : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// 文档地址
        /// </summary>
        private string docId1 = "";
        private string docId2 = "";
        private string docName1 = "";
        private string docName2 = "";
        private string docPath1 = "";
        private string docPath2 = "";
        private string docLocalPath1 = "";
        private string docLocalPath2 = "";
        /// <summary>
        /// Full path of the file chosen in SetFilePath; OpenDoc turns it into a Uri and navigates
        /// every browser to it.
        /// </summary>
        private string Path;

        /// <summary>
        /// 倒计时器
        /// </summary>
        private System.Windows.Forms.Timer timer
        {
            get;
            set;
        }

        /// <summary>
        /// Running PowerPoint instance fetched through the COM running object table each time a
        /// browser finishes loading; it stays null until the first load completes.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Application pptApplication = null;
        private Presentation presentition = null;
        private Slides slides;
        private Slide slide;
        /// <summary>
        /// Keyed by a role name; the constructor adds only "CURRENT", so every loop over the values
        /// touches currentBrowser alone.
        /// </summary>
        private Dictionary<string, System.Windows.Controls.WebBrowser> browsers = new Dictionary<string, System.Windows.Controls.WebBrowser>();
        /// <summary>
        /// Keyed by the browser that raised LoadCompleted, so the page handlers can compare each
        /// key with currentBrowser or lastBrowser and pick the slide offset that browser shows.
        /// </summary>
        private Dictionary<Object, Presentation> presentations = new Dictionary<Object, Presentation>();
        /// <summary>
        /// One-based slide number shown in currentBrowser, matching the one-based index GotoSlide
        /// expects; OpenDoc resets it to 1.
        /// </summary>
        private int currentPage = 1;
        private int slidescount;
        private int slideindex;
        /// <summary>
        /// browser_x, browser_y, grid_width and grid_height form the screen-pixel rectangle that
        /// OpenDoc measures, and both the encoder and the screenshot set-up receive it.
        /// </summary>
        private int browser_x;
        private int browser_y;
        private int grid_width;
        private int grid_height;
        //直播地址
        private string liveId;
        /// <summary>
        /// Sent as the report's LiveID, while liveId goes into PictureID and to the stream start
        /// and stop calls.
        /// </summary>
        private string roomId;
        //文档加载成功
        bool docLoadSuc1;
        private bool docLoadSuc2;
		//视频开始直播
		private bool bWork;
		/// <summary>
		/// Set once the first OpenDoc has called init, so the encoder is set up once per control;
		/// DocCheckLive refuses to start streaming while it is false.
		/// </summary>
		private bool isInit;
        /// <summary>
        /// OpenDoc clears this, and the next load event reads the new slide count and sets it
        /// again.
        /// </summary>
        private bool isFirst;

        #region 截图

        //窗口
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern int GetWindowRect(IntPtr hwnd, out System.Windows.Rect lpRect);
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 影藏鼠标指针
        /// </summary>
        /// <param name="status"></param>
        [DllImport("user32.dll", EntryPoint = "ShowCursor", CharSet = CharSet.Auto)]
        public static extern void ShowCursor(int status);
        #endregion

        /// <summary>
        /// Reset to zero by OpenDoc and raised once for each LoadCompleted event.
        /// </summary>
        private int loadcounts;
        /// <summary>
        /// Captured in the constructor on the UI thread, so the worker thread started by the open
        /// button can post the dialog work back onto it.
        /// </summary>
        private SynchronizationContext m_SyncContext = null;
        private Thread thread;
        private System.Windows.Controls.ProgressBar current_ProgressBar;
        public LiveDocumentItemCtr1New()
        {
            this.InitializeComponent();
            //根据屏幕分辨率修改
            int currentheight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height; //获取屏幕的高度
            int currentWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width; //获取屏幕的宽度
            // Sizes the row and browser from the exact screen height: 768 gives 430 and 415, 1080
            // gives 550 and 545, and any other height gives 450 and 435.
            switch (currentheight)
            {
                case 768:
                    this.second_height.Height = new GridLength(430);
                    this.currentBrowser.Height = 415;
                    break;
                case 1080:
                    this.second_height.Height = new GridLength(550);
                    this.currentBrowser.Height = 545;
                    break;
                default:
                    this.second_height.Height = new GridLength(450);
                    this.currentBrowser.Height = 435;
                    break;

            }


            this.browsers.Add("CURRENT", this.currentBrowser);

            // Loads livedoc.html from the application's base directory as the first page, before
            // any file has been opened.
            foreach (var browser in browsers.Values)
                browser.Navigate(new Uri(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "livedoc.html")));

            // OnMouseEvent casts its sender to CheckBox, so these three controls must be
            // CheckBoxes or the cast throws InvalidCastException.
            this.buttonOpenFile.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEvent);
            this.lastPage.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEvent);
            this.nextPage.MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseEvent);

            isInit = false;
            isFirst = false;
            currentPage = 1;

            m_SyncContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// 是鼠标悬停有手型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var control = (System.Windows.Controls.CheckBox)sender;
            // A disabled control keeps its cursor, so only usable buttons get the hand.
            if (!control.IsEnabled)
                return;
            control.Cursor = System.Windows.Input.Cursors.Hand;
        }
        private void ThreadProSafePost()
        {
            
            // Post queues SetFilePath asynchronously on the UI context, so the dialog and every
            // control update run on the UI thread; this worker thread ends right after posting.
            m_SyncContext.Post(SetFilePath, "");
        }
        private void SetFilePath(object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "选择PPT文件";
            openFileDialog.Filter = "PowerPoint文件|*.ppt;*.pptx";
            openFileDialog.FileName = string.Empty;
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            // On Cancel, Path and the open document stay as they were.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                return;
            Path = System.IO.Path.GetFullPath(openFileDialog.FileName);
            // Enabled before OpenDoc, because OpenDoc checks this radio button.
            radioButtonDocument3.IsEnabled = true;
            OpenDoc();

        }

        private void WebBrowserDocumentCompleted_last(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            loadcounts++;
            Process[] process = Process.GetProcessesByName("POWERPNT");

            // This handler runs on the UI thread, and it polls every 500 ms for as long as the
            // number of POWERPNT processes differs from exactly one, with no upper bound.
            while (Process.GetProcessesByName("POWERPNT").Length != 1)
            {
                System.Threading.Thread.Sleep(500);
            }
            // Up to 120 tries of 500 ms each, so at most about 60 seconds are spent trying to
            // obtain the PowerPoint object.
            int loadcount = 0;
            do
            {
                System.Threading.Thread.Sleep(500);
                loadcount++;
                pptApplication = Marshal.GetActiveObject("PowerPoint.Application") as Microsoft.Office.Interop.PowerPoint.Application;
            } while (pptApplication == null && loadcount < 120);
            if (pptApplication != null)
            {
                // One presentation is kept per browser, so a later load from the same browser
                // keeps the first entry until OpenDoc clears the dictionary.
                if (!presentations.ContainsKey(sender))
                {
                    try
                    {
                        presentations.Add(sender, pptApplication.ActivePresentation);
                    }
                    catch (Exception E)
                    {
                        // If reading the active presentation fails, the browser gets no entry, and
                        // the page buttons then do not move it.
                        Console.WriteLine(E.ToString());
                    }
                   
                }

                // The slide count is read only on the first load after OpenDoc resets isFirst, so
                // later load events keep the count of the document just opened. Next stays enabled
                // only when there is a second slide.
                if(!isFirst)
                {
                    slides = pptApplication.ActivePresentation.Slides;
                    slidescount = slides.Count;
                    nextPage.IsEnabled = slidescount > 1;
                    isFirst = true;
                }
               
            }
        }

        public void setDocId(string id1, string id2)
        {
            this.docId1 = id1;
            this.docId2 = id2;

        }
        public void setDocName(string name1, string name2)
        {
            this.docName1 = name1;
            this.docName2 = name2;

        }
        public void setDocPath(string path1, string path2)
        {
            this.docPath1 = path1;
            this.docPath2 = path2;

        }

        public void setLiveID(string liveID)
        {
            liveId = liveID;
        }

        
        public void SetRoomId(string roomId)
        {
            this.roomId = roomId;
        }
        
        /// <summary>
        /// While this is false, DocCheckLive refuses to start the stream and unchecks the live box
        /// again.
        /// </summary>
        public void SetStartWork(bool bWork)
        {
            this.bWork = bWork;
        }

		/// <summary>
		/// Returns true once any document has been opened and the encoder set up.
		/// </summary>
		public bool getDocInit()
		{
			return isInit;
		}

        private void radioButtonDocument1_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void radioButtonDocument2_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void init()
        {
            // Passes the rectangle that OpenDoc computes just before calling init, so it must not
            // run before those fields are set.
            libInterfaceLive.VideoEncoderInit(0, 0, browser_x, browser_y, grid_width, grid_height, 80);
        }
        /// <summary>
        ///url编码
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private string UrlEncode(string url)
        {
            // Encodes as GB2312, copies bytes below 128 as characters, and takes each byte of 128
            // or more as the first of a two-byte pair, writing both bytes as lowercase %xx hex;
            // for example, the bytes B0 A1 become "%b0%a1".
            Byte[] encodedBytes = System.Text.Encoding.GetEncoding("GB2312").GetBytes(url);
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < encodedBytes.Length; i++)
            {
                if (encodedBytes[i] < 128)
                {
                    strBuilder.Append((char)encodedBytes[i]);
                }
                else
                {
                    strBuilder.Append("%" + encodedBytes[i++].ToString("x").PadLeft(2, '0'));
                    strBuilder.Append("%" + encodedBytes[i].ToString("x").PadLeft(2, '0'));
                }
            }
            return strBuilder.ToString();
        }
        private string get_uft8(string unicodeString)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            // Round-trips the text through UTF-8; a default UTF8Encoding swaps unpaired surrogates
            // for U+FFFD, and other text comes back unchanged.
            Byte[] encodedBytes = utf8.GetBytes(unicodeString);
            return utf8.GetString(encodedBytes);
        }

        private void webBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // ShowCursor(1) raises the Win32 cursor display counter by one after each navigation,
            // and the cursor is visible while that counter is zero or above.
            ShowCursor(1);
        }
        private void OpenDoc()
        {
            loadcounts = 0;

            // Removed first so each browser keeps one pair of handlers however many documents are
            // opened.
            foreach (var browser in browsers.Values)
            {
                browser.LoadCompleted -= new System.Windows.Navigation.LoadCompletedEventHandler(WebBrowserDocumentCompleted_last);
                browser.Navigated -= new System.Windows.Navigation.NavigatedEventHandler(webBrowser_Navigated);
                browser.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(WebBrowserDocumentCompleted_last);
                browser.Navigated += new System.Windows.Navigation.NavigatedEventHandler(webBrowser_Navigated);
            }
            // Cleared so the next load event reads the slide count of the file being opened now.
            isFirst = false;
            radioButtonDocument3.IsChecked = true;
            currentPage = 1;
            // Page 1 has no previous page, so the back button starts disabled.
            lastPage.IsEnabled = false;

           
            if (presentations.Count > 0)
            {
                // The keys are copied to a list first, because removing entries while enumerating
                // the dictionary itself would throw.
                foreach (Object browserKey in new List<Object>(presentations.Keys))
                {
                    presentations.Remove(browserKey);
                }
            }
            // Enabled until the first load event, which disables it again when the file has a
            // single slide.
            nextPage.IsEnabled = true;
            foreach (var browser in browsers.Values)
            {
                try
                {
                    // Path is absolute after GetFullPath, so Uri accepts it as a file URI; a
                    // failure is logged per browser and the loop goes on.
                    browser.Navigate(new Uri(Path));
                    // The browser is disabled, so input does not reach the hosted document; the
                    // page buttons drive the slides instead.
                    browser.IsEnabled = false;
                    browser.AllowDrop = false;
                }
                catch (Exception E)
                {
                    Console.WriteLine(E.ToString());
                }

            }
            //新添加判断是否变化控件可用设置为可用
            if (!nextPage.IsEnabled)
            {
                nextPage.IsEnabled = true;
            }
            Point pt = currentBrowser.PointToScreen(new Point(0, 0));
            browser_x = (int)pt.X;
            browser_y = (int)pt.Y;
            Point buttonRowPt = Zerogrid.PointToScreen(new Point(0, 0));
            int buttonRow_y = (int)buttonRowPt.Y;
            Point panelPt = gridcheck.PointToScreen(new Point(0, 0));
            // The width runs from the browser's left edge to gridcheck's left edge, and the height
            // from the browser's top to Zerogrid's top; for example, browser (100,200), gridcheck
            // X 901 and Zerogrid Y 745 give 801×545, which the odd checks raise to 802×546.
            grid_width = (int)(panelPt.X - pt.X);
            if (Convert.ToBoolean(grid_width & 0x01))
                grid_width += 1;
            grid_height = buttonRow_y - browser_y;
            if (Convert.ToBoolean(grid_height & 0x01))
                grid_height += 1;

            // Runs only for the first document, so a rectangle measured after a later open reaches
            // btnScreen_Click but not the encoder.
            if (!isInit)
            {
                this.init();
                isInit = true;
            }
        }

        public void StopLive()
        {
            // Acts only while the live box is checked; unchecking it sends DocCheckLive down the
            // stop branch.
            if (this.checkLive.IsChecked != true)
                return;
            this.checkLive.IsChecked = !this.checkLive.IsChecked;
            DocCheckLive();
        }

        private void buttonOpenFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // A new thread starts on each click; it only posts back, so the dialog opens on the UI
            // thread after this handler returns.
            thread = new Thread(ThreadProSafePost);
            thread.Start();

        }

        private void lastPage_Click(object sender, RoutedEventArgs e)
        {
            // The back button is disabled on page 1, so this does not drop below 1 through the UI.
            currentPage--;
            if (currentPage < slidescount)
            {
                nextPage.IsEnabled = true;
            }
            // Each browser shows an offset of currentPage: currentBrowser gets the page itself,
            // lastBrowser the page before it and any other the page after it, kept between 1 and
            // slidescount; at page 3 of 5 they show 3, 2 and 4.
            foreach (KeyValuePair<Object, Presentation> presentationPair in presentations)
            {
                if (presentationPair.Key.Equals(currentBrowser))
                {
                    presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage, MsoTriState.msoTrue);
                    // Calling Next as many times as GetClickCount reports plays every animation
                    // step, so the slide appears fully built.
                    int clickCount = presentationPair.Value.SlideShowWindow.View.GetClickCount();
                    for (int i = 0; i < clickCount; i++)
                    {
                        presentationPair.Value.SlideShowWindow.View.Next();
                    }
                }
                else if (presentationPair.Key.Equals(lastBrowser))
                {
                    if ((currentPage - 1) == 0)
                    {
                        presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage, MsoTriState.msoTrue);
                    }
                    else
                    {
                        presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage - 1, MsoTriState.msoTrue);
                    }

                    int clickCount = presentationPair.Value.SlideShowWindow.View.GetClickCount();
                    for (int i = 0; i < clickCount; i++)
                    {
                        presentationPair.Value.SlideShowWindow.View.Next();
                    }
                }
                else
                {
                    // On the last slide, a browser that shows the next page stays on the last
                    // slide rather than going past slidescount.
                    if ((currentPage + 1) > slidescount)
                    {
                        presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage, MsoTriState.msoTrue);
                    }
                    else
                    {
                        presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage + 1, MsoTriState.msoTrue);
                    }

                    int clickCount = presentationPair.Value.SlideShowWindow.View.GetClickCount();
                    for (int i = 0; i < clickCount; i++)
                    {
                        presentationPair.Value.SlideShowWindow.View.Next();
                    }
                }
            }
            if (currentPage == 1)
            {
                lastPage.IsEnabled = false;
            }
        }

        private void nextPage_Click(object sender, RoutedEventArgs e)
        {
            currentPage++;
            // After the increment, currentPage is at least 2, so going back is always possible
            // here.
            if (currentPage >= 2)
            {
                lastPage.IsEnabled = true;
            }

             foreach (KeyValuePair<Object, Presentation> presentationPair in presentations)
             {
                 if (presentationPair.Key.Equals(currentBrowser))
                 {
                     presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage, MsoTriState.msoTrue);
                     int clickCount = presentationPair.Value.SlideShowWindow.View.GetClickCount();
                     for (int i = 0; i < clickCount; i++)
                     {
                         presentationPair.Value.SlideShowWindow.View.Next();
                     }
                 }
                 else if (presentationPair.Key.Equals(lastBrowser))
                 {
                     // This cannot go below 1, because currentPage is at least 2 at this point.
                     presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage-1, MsoTriState.msoTrue);
                   
                     int clickCount = presentationPair.Value.SlideShowWindow.View.GetClickCount();
                     for (int i = 0; i < clickCount; i++)
                     {
                         presentationPair.Value.SlideShowWindow.View.Next();
                     }
                 }
                 else
                 {
                     if ((currentPage + 1) > slidescount)
                     {
                         presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage, MsoTriState.msoTrue);
                     }
                     else
                     {
                         presentationPair.Value.SlideShowWindow.View.GotoSlide(currentPage + 1, MsoTriState.msoTrue);
                     }

                     int clickCount = presentationPair.Value.SlideShowWindow.View.GetClickCount();
                     for (int i = 0; i < clickCount; i++)
                     {
                         presentationPair.Value.SlideShowWindow.View.Next();
                     }
                 }
             }
           
            // Reaching the final slide disables forward paging, which mirrors the page-1 check in
            // lastPage_Click.
            if (currentPage == slidescount)
            {
                nextPage.IsEnabled = false;
            }
        }

        private void checkLive_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DocCheckLive();
        }

        private void DocCheckLive()
        {
            UpdatePictureStatus.Req req = new UpdatePictureStatus.Req();
            req.PictureID = liveId;
            req.LiveID = roomId;
            string reqJson = "";
            string RspJson = "";
            // WPF toggles IsChecked before Click fires, so true here means the user has just asked
            // to go live.
            if(checkLive.IsChecked == true)
            {
				if(!bWork)
				{
					CommMessageBox.Show("未开始直播！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
					// Each guard resets the box before returning, so the checkbox never shows live
					// when the stream has not started.
					this.checkLive.IsChecked = !this.checkLive.IsChecked;
					return;
				}
				if(!isInit)
				{
					CommMessageBox.Show("请打开ppt！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
					this.checkLive.IsChecked = !this.checkLive.IsChecked;
					return;
				}
                if("" == liveId || liveId == null)
                {
                    CommMessageBox.Show("当前播放地址不可用！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    this.checkLive.IsChecked = !this.checkLive.IsChecked;
                    return;
                }

				// Starts the stream for liveId and marks the report with status 1; the else branch
				// stops it and reports status 2.
				libInterfaceLive.StartRtmp(liveId, "", IntPtr.Zero);
                req.PictureStatus = 1;
            }
            else {
                libInterfaceLive.StopRtmp(liveId, IntPtr.Zero);
                req.PictureStatus = 2;
            }

            //视频状态上报
            MsgBodyPackAndParse.PackUpdatePictureStatusReq(req, ref reqJson);
            // Any non-zero return counts as a failure and shows an error, but the stream's state
            // is left as it is; the response body is not read.
            int ret = HttpProtocol.GetResponse(reqJson, ref RspJson, HttpProtocol.Timeout);
            if (ret != 0)
            {
                CommMessageBox.Show("上报图像状态失败", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return;
            }
        }

        private void btnScreen_Click(object sender, RoutedEventArgs e)
        {
             // The elapsed time since the Unix epoch, in whole seconds, names the file, so two
             // clicks within the same second produce the same name.
             TimeSpan span = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Uses the rectangle from the last OpenDoc; before any file has been opened, all four
            // values are zero.
            libScreenPicture.Init(0, 0, browser_x, browser_y, grid_width, grid_height,80);
            libScreenPicture.StartPic("e:/image/" + Convert.ToInt64(span.TotalSeconds).ToString() + ".png");
        }
    }
}
