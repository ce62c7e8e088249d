/*
 * Drives the teacher's classroom panel: class state buttons and countdowns, switching between live
 * video and document playback, document upload and recording, and inserted media. classState moves
 * between before, in, rest and after class, and decides which labels and buttons show. Changes the
 * teacher makes are reported outward through the EventClassOpt, EventDocPlayOpt and
 * EventMediaPlayOpt delegates. Timing arrives through SetTime, which updates the countdowns and
 * ends the class once the real end time passes. The flags bDocRecPressed and bInsertMediaPressed
 * keep the record and insert-media button icons in step with their state.
 */
using static EduClientEx.libInterfaceClass;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EduClientEx
{
    /// <summary>
    /// TeacherPanel.xaml 的交互逻辑
    /// </summary>
    public partial class TeacherPanel : UserControl, IClassState
    {
        /// <summary>
        /// Holds the countdown label's normal brush while the label is shown red. A non-null value
        /// is also the flag that the label is currently red.
        /// </summary>
        SolidColorBrush oldBrush = null;

        /// <summary>
        /// Set by SetCurPlayContent and read through GetCurPlayContent. It starts on live video,
        /// matching the course radio button that InitPlatform checks.
        /// </summary>
        private enumClassPlayingContent playContent = enumClassPlayingContent.PlayingRealVideo;

        private enumInsertMediaType curInsertMediaType = enumInsertMediaType.None;

        /// <summary>
        /// Tracks whether a document is playing, so switching back to course mode knows it must
        /// send a stop.
        /// </summary>
        private enumDocPlayState docPlayState = enumDocPlayState.enuDocPlayStoped;

        /// <summary>
        /// Starts before class and is changed only by the ChangeTo* methods.
        /// </summary>
        private enuClassState classState = enuClassState.BeforeClass;

        private PlayDocBrowserWnd curBrowserWnd = null;

        public DelegateClassOpt EventClassOpt;

        public DelegateDocPlayOpt EventDocPlayOpt;

        public DelegateMediaPlayOpt EventMediaPlayOpt;

        List<stUserInfo> listStudentInfo = new List<stUserInfo>();

        /// <summary>
        /// While an MP4 is being inserted, both mode radio buttons are disabled so the teacher
        /// can't switch between course and document mode. Any other type re-enables them.
        /// </summary>
        public enumInsertMediaType CurInsertMediaType 
        {
            get { return curInsertMediaType; }
            set 
            {
                curInsertMediaType = value;
                if (curInsertMediaType == enumInsertMediaType.MP4)
                {
                    radiobtnCoursePlay.IsEnabled = false;
                    radiobtnDocPlay.IsEnabled = false;
                }
                else
                {
                    radiobtnCoursePlay.IsEnabled = true;
                    radiobtnDocPlay.IsEnabled = true;
                }
            }
        }

        public enumDocPlayState DocPlayState
        {
            get { return docPlayState; }
            set { docPlayState = value; }
        }

        private string mediaUrl = "";

        /// <summary>
        /// InitPlatform and setTeacherPanel need the named controls, which exist only after
        /// InitializeComponent. setTeacherPanel hands the player control a reference back to this
        /// panel.
        /// </summary>
        public TeacherPanel()
        {
            InitializeComponent();
            InitPlatform();
            playerCtr.setTeacherPanel(this);
        }

        private void btnClassOpt_Click(object sender, RoutedEventArgs e)
        {  
            // Ending a class needs a confirmation. The state moves to after class before the end
            // event is sent, and then the network timer stops.
            if (enuClassState.InClass == classState)
            {
                if (CommMessageBox.Show("确定要下课吗？", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel))
                {
                    ChangeToAfterClassState();
                    EventClassOpt(enumCourseOperation.enuCourseEnd);
                    netinfo.NetTimer.Stop();
                }
            }
            else
            {
                // Any other state, including rest and after class, takes the begin path and starts
                // the network timer.
                ChangeToInClassState();
                EventClassOpt(enumCourseOperation.enuCourseBegin);
                netinfo.NetTimer.Start();
            }
        }

        /// <summary>
        /// Toggles between in class and rest; before or after class the button does nothing.
        /// </summary>
        private void btnRest_Click(object sender, RoutedEventArgs e)
        {
            if (classState == enuClassState.Rest)
            {
                ChangeToInClassState();
                EventClassOpt(enumCourseOperation.enuCourseContinue);
            }
            else if (classState == enuClassState.InClass)
            {
                ChangeToRestState();
                EventClassOpt(enumCourseOperation.enuCourseRest);
            }
        }

        /// <summary>
        /// Resets the panel to its before-class look: elapsed-time labels and document buttons
        /// hidden, countdown zeroed, and the class button back to its start caption.
        /// </summary>
        public void InitPlatform()
        {
            labelAfterBegin.Visibility = Visibility.Hidden;
            labelTimeAfterBegin.Visibility = Visibility.Hidden;

            btnDocUpload.Visibility = Visibility.Hidden;
            btnDocOpen.Visibility = Visibility.Hidden;

            labelBefore.Content = "距上课";
            labelTimeBefore.Content = "00:00:00";
            // A countdown left red by the last class gets its saved brush back.
            if (oldBrush != null)
            {
                labelTimeBefore.SetValue(Label.ForegroundProperty, oldBrush);
                oldBrush = null;
            }
            btnClassOpt.Content = "上课";

            // Checking the course radio button raises its Checked handler, which hides the
            // document buttons and stops a playing document. If the button is already checked, no
            // event is raised.
            radiobtnCoursePlay.IsChecked = true;
        }

        //设置为上课前
        public void ChangeToBeforeClassState()
        {
            // Each ChangeTo* method returns at once when already in the target state, so repeated
            // calls don't redo the UI work.
            if (enuClassState.BeforeClass == classState) return;

            classState = enuClassState.BeforeClass;

            // Dispatcher.Invoke runs the reset synchronously on the UI thread, so this method can
            // be called from another thread.
            this.Dispatcher.Invoke(new Action(() => { InitPlatform(); }));

        }

        public void ChangeToInClassState()
        {
            if (enuClassState.InClass == classState) return;

            // Here the state is set inside the UI-thread call, unlike ChangeToBeforeClassState,
            // which sets it before the call.
            this.Dispatcher.Invoke(new Action(() =>
            {
                classState = enuClassState.InClass;

                labelAfterBegin.Visibility = Visibility.Visible;
                labelTimeAfterBegin.Visibility = Visibility.Visible;

                labelBefore.Content = "距下课：";
                labelAfterBegin.Content = "已上课：";
                btnClassOpt.Content = "下课";
            }));
             // The network timer is started on every entry to in class, including when resuming
             // from rest.
             netinfo.NetTimer.Start();
        }

        public void ChangeToRestState()
        {
            if (enuClassState.Rest == classState) return;

            this.Dispatcher.Invoke(new Action(() =>
            {
                classState = enuClassState.Rest;

                labelAfterBegin.Visibility = Visibility.Visible;
                labelTimeAfterBegin.Visibility = Visibility.Visible;

                labelAfterBegin.Content = "已休息：";
                labelBefore.Content = "距下课：";
            }));
        }

        /// <summary>
        /// Only records the state; no labels change. Callers that need the end event send it
        /// themselves, as btnClassOpt_Click and SetTime do.
        /// </summary>
        public void ChangeToAfterClassState()
        {
            if (enuClassState.AfterClass == classState) return;
            classState = enuClassState.AfterClass;
        }

        public enuClassState GetClassState()
        {
            return classState;
        }

        public void SetTimeToBegin(string time)
        {
            labelTimeBefore.Content = time;
        }

        public void SetTimePasted(string time)
        {
            labelTimeAfterBegin.Content = time;
        }

        /// <summary>
        /// Expects hh:mm:ss text; TimeSpan.ParseExact throws on any other form. Under ten minutes
        /// the label turns red: 00:09:59 is about 9.98 minutes and turns red, while 00:10:00 is
        /// exactly 10 and restores the saved brush.
        /// </summary>
        public void SetTimeToEnd(string time)
        {
            TimeSpan ts = TimeSpan.ParseExact(time, @"hh\:mm\:ss", null);
            if (ts.TotalMinutes < 10)
            {
                // Saving only when oldBrush is null keeps the original brush from being
                // overwritten by the red one on later ticks.
                if (oldBrush == null)
                {
                    oldBrush = (SolidColorBrush)labelTimeBefore.GetValue(Label.ForegroundProperty);
                    labelTimeBefore.SetValue(Label.ForegroundProperty, new SolidColorBrush(Color.FromRgb(200, 0, 0)));
                }
            }
            else
            {
                if (oldBrush != null)
                {
                    labelTimeBefore.SetValue(Label.ForegroundProperty, oldBrush);
                    oldBrush = null;
                }
            }

            labelTimeBefore.Content = time;
        }

        public void SetTimeRested(string time)
        {
            labelTimeAfterBegin.Content = time;
        }

        /// <summary>
        /// Acts only while in class. Elapsed time counts from the real begin time, and the
        /// countdown runs toward the real end time. For example, a class begun at 10:00 that ends
        /// at 12:00 shows 55 minutes elapsed and 5 minutes left at 11:55. Once curTime reaches
        /// endRealTime, the state moves to after class before the end event fires, so later calls
        /// skip this block and the event is sent only once.
        /// </summary>
        public void SetTime(DateTime curTime, DateTime beginTime, DateTime endTime, DateTime beginRealTime, DateTime endRealTime, DateTime pauseBeginTime, DateTime pauseEndTime)
        {
            if (enuClassState.InClass == classState)
            {  
                SetTimePasted(PubMethod.GetShowTimeBySpan(curTime - beginRealTime));

                if (endRealTime > curTime)
                {
                    SetTimeToEnd(PubMethod.GetShowTimeBySpan(endRealTime - curTime));
                }
                else
                {
                    ChangeToAfterClassState();
                    EventClassOpt(enumCourseOperation.enuCourseEnd);
                }
            }
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy.
        /// </summary>
        public void SetListStudent(List<stUserInfo> listInfo)
        {
            listStudentInfo = listInfo;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The url is kept so btnPlayVideo_Click can later send a stop for the same media. The
        /// current document id goes out with every media operation.
        /// </summary>
        public void OnInsertMediaPlayOpt(enumInsertMediaOperation opt, string url)
        {
            mediaUrl = url;
            if(EventMediaPlayOpt != null)
            {
                EventMediaPlayOpt(opt, DocumentManager.Instance().CurDocId, url);
            }
        }

        /// <summary>
        /// A start request unchecks and then rechecks the document radio button, so its Checked
        /// handler runs even when document mode is already selected. A refresh request is passed
        /// straight on.
        /// </summary>
        public void OnDocPlayOpt(enumDocPlayOperation opt, string curPlayId, int pageIndex)
        {
            switch(opt)
            {
                case enumDocPlayOperation.enuDocPlayStart:
                    radiobtnDocPlay.IsChecked = false;
                    radiobtnDocPlay.IsChecked = true;
                    break;
                case enumDocPlayOperation.enuDocPlayRefresh:
                    {
                        if (EventDocPlayOpt != null)
                        {
                            EventDocPlayOpt(enumDocPlayOperation.enuDocPlayRefresh, curPlayId, pageIndex);
                        }
                    }
                    break;
            }
        }

        // 切换到课程模式
        private void radiobtnCoursePlay_Checked(object sender, RoutedEventArgs e)
        {
            // Leaving document mode ends screen recording: the icons reset, a capture stop is
            // sent, and the flag is cleared so it stays in step with btnDocRecord_Click.
            if(bDocRecPressed)
            {
                btnDocRecord.Image.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory + "imgs/doc_record.png", UriKind.RelativeOrAbsolute));
                btnDocRecord.OverImage.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory + "imgs/doc_record_over.png", UriKind.RelativeOrAbsolute));

                if (EventDocPlayOpt != null)
                {
                    EventDocPlayOpt(enumDocPlayOperation.enuDocScreenCapStop, "", 0);
                }
                bDocRecPressed = !bDocRecPressed;
            }

            btnDocUpload.Visibility = Visibility.Hidden;
            btnDocOpen.Visibility = Visibility.Hidden;
            btnDocRecord.Visibility = Visibility.Hidden;
            SetCurPlayContent(enumClassPlayingContent.PlayingRealVideo);
            // Only a document that was started gets a stop, sent with the current document and
            // page. In rest or before class, the class then resumes or begins.
            if (DocPlayState == enumDocPlayState.enuDocPlayStarted)
            {
                if (EventDocPlayOpt != null)
                {
                    EventDocPlayOpt(enumDocPlayOperation.enuDocPlayStop, DocumentManager.Instance().CurDocId, DocumentManager.Instance().CurPageIndex);
                }

                DocPlayState = enumDocPlayState.enuDocPlayStoped;
                if (EventClassOpt != null)
                {
                    if(classState == enuClassState.Rest)
                    {
                        ChangeToInClassState();
                        EventClassOpt(enumCourseOperation.enuCourseContinue);
                    }
                    else if(classState == enuClassState.BeforeClass)
                    {
                        ChangeToInClassState();
                        EventClassOpt(enumCourseOperation.enuCourseBegin);
                    }
                }
            }
        }

        // 切换到文档模式
        private void radiobtnDocPlay_Checked(object sender, RoutedEventArgs e)
        {
            btnDocUpload.Visibility = Visibility.Visible;
            btnDocOpen.Visibility = Visibility.Visible;
            btnDocRecord.Visibility = Visibility.Visible;
            // These accounts, among them the small-class demo teacher account, get the
            // open-document button disabled.
            if (ConfigData.UserName == "20151212123" ||
                ConfigData.UserName == "20150820123" ||
                ConfigData.UserName == "20140622123" ||
                ConfigData.UserName == "20160606000")
            {
                btnDocOpen.IsEnabled = false;
            }
            // An empty current document id means there is nothing to play, so only the buttons are
            // shown.
            if (DocumentManager.Instance().CurDocId != "")
            {
                SetCurPlayContent(enumClassPlayingContent.PlayingDocument);

                if (EventClassOpt != null)
                {
                    // Starting a document before class also starts the class.
                    if (classState == enuClassState.BeforeClass)
                    {
                        ChangeToInClassState();
                        EventClassOpt(enumCourseOperation.enuCourseBegin);
                    }
                }

                if (EventDocPlayOpt != null)
                {
                    EventDocPlayOpt(enumDocPlayOperation.enuDocPlayStart, DocumentManager.Instance().CurDocId, DocumentManager.Instance().CurPageIndex);
                }

                DocPlayState = enumDocPlayState.enuDocPlayStarted;
            }   
        }

        // 设置当前状态
        public void SetCurPlayContent(enumClassPlayingContent type)
        {
            playContent = type;
        }

        // 获取当前状态
        public enumClassPlayingContent GetCurPlayContent()
        {
            return playContent;
        }

        private void btnDocUpload_Click(object sender, RoutedEventArgs e)
        {
            // A room holds at most two documents, so the upload is refused once two are listed.
            if( DocumentManager.Instance().ListDocs.Count >= 2 )
            {
                CommMessageBox.Show("文档数已满，一个教室最多允许两个文档！", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            string filename = OpenFileDialogHelper.OFDialog(new System.Windows.Forms.OpenFileDialog(), "PPT文档|*.ppt;*.pptx;|所有文件|*.*");
            if (filename != null)
            {
                Loading loading = new Loading();
 
                List<ICmd> cmdList = new List<ICmd>();
                // Network boot uploads with the net command; other boot types use the local one.
                if (GlobalData.gblBootType == enuBootType.Net)
                {
                    CCmdUploadFileNet cmduploadfile = new CCmdUploadFileNet(filename);
                    cmdList.Add(cmduploadfile);
                }
                else
                {
                    CCmdUploadFile cmduploadfile = new CCmdUploadFile(filename);
                    cmdList.Add(cmduploadfile);
                }

                // A start result of 1 shows the loading dialog modally until the command ends. On
                // failure, the upload rules are shown and the method returns without the success
                // message.
                if (loading.Start(cmdList, true) == 1)
                {
                    loading.ShowDialog();
                    if (Loading.Result.failure == loading.ExeResult)
                    {                   
                        CommMessageBox.Show("上传失败: \r\n--文件不大于10M;\r\n--只允许.pptx/.ppt格式;\r\n--文件名称长度不大于30;\r\n--不允许重复上传。", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                        return;
                    }
                }

                CommMessageBox.Show("上传成功", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
            }
        }

        // 本地媒体插播: 选择文件后由播放条播放
        private void radiobtnMediaPlay_Click(object sender, RoutedEventArgs e)
        {
            // The chosen mp3 or mp4 path is handed to the player control; a null filename does
            // nothing.
            string filename = OpenFileDialogHelper.OFDialog(new System.Windows.Forms.OpenFileDialog(), "媒体文件|*.mp3;*.mp4");
            if (filename != null)
            {
                playerCtr.setMediaUrl(filename);
            }
        }

        private void btnDocOpen_Click(object sender, RoutedEventArgs e)
        {
            // Switching documents is blocked while an MP4 is being inserted, matching the disabled
            // mode buttons.
            if (curInsertMediaType == enumInsertMediaType.MP4)
            {
                CommMessageBox.Show("正在视频插播，不能切换课程", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            PlayDocBrowserWnd playDocBrowserWnd = new PlayDocBrowserWnd(this);
            playDocBrowserWnd.ShowDialog();
        }

        bool bDocRecPressed = false;

        /// <summary>
        /// Each click sends the room id (the network room under network boot, otherwise the user's
        /// room) and then flips bDocRecPressed. The icons and the capture start or stop follow the
        /// new value.
        /// </summary>
        private void btnDocRecord_Click(object sender, RoutedEventArgs e)
        {
            string courseid = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.RoomID : UserInfo.RoomId;
            libInterfaceClass.DocRecordNotify(courseid);

            bDocRecPressed = !bDocRecPressed;
            if (bDocRecPressed)
            {
                btnDocRecord.Image.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory + "imgs/doc_record_stop.png", UriKind.RelativeOrAbsolute));
                btnDocRecord.OverImage.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory + "imgs/doc_record_stop_over.png", UriKind.RelativeOrAbsolute));

                if(EventDocPlayOpt != null)
                    EventDocPlayOpt(enumDocPlayOperation.enuDocScreenCapStart, "", 0);
            }
            else
            {
                btnDocRecord.Image.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory + "imgs/doc_record.png", UriKind.RelativeOrAbsolute));
                btnDocRecord.OverImage.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory + "imgs/doc_record_over.png", UriKind.RelativeOrAbsolute));

                if (EventDocPlayOpt != null)
                    EventDocPlayOpt(enumDocPlayOperation.enuDocScreenCapStop, "", 0);
            }
        }

        /// <summary>
        /// 设置按钮状态
        /// </summary>
        /// <param name="bChecked"></param>
        public void SetDocRadioBtnChecked(bool bChecked = true)
        {
            // Uses the same uncheck-then-check as OnDocPlayOpt so the document handler runs again;
            // false does nothing.
            if (bChecked == true)
            {
                radiobtnDocPlay.IsChecked = false;
                radiobtnDocPlay.IsChecked = true;
            }
        }

        private void btnPrintScreen_Click(object sender, RoutedEventArgs e)
        {
            EventClassOpt(enumCourseOperation.enuCourseSnapImage);
        }

        /// <summary>
        /// bInsertMediaPressed is changed only by insertMediaPlayStart and insertMediaPlayStop, not
        /// by this click. When it is false, the media list is fetched behind a loading dialog and
        /// the browser window opens. When it is true, a cloud stop is sent for the stored mediaUrl.
        /// </summary>
        private void btnPlayVideo_Click(object sender, RoutedEventArgs e)
        {
            if (!bInsertMediaPressed)
            {
                Loading loading = new Loading();
                List<ICmd> cmdList = new List<ICmd>();
                CCmdGetMediaFileInfo cmdGetMediaFileInfo = new CCmdGetMediaFileInfo();
                cmdList.Add(cmdGetMediaFileInfo);

                if (loading.Start(cmdList, true) == 1)
                {
                    loading.ShowDialog();
                }
                PlayMediaBrowserWnd playMediaBrowserWnd = new PlayMediaBrowserWnd(this);
                playMediaBrowserWnd.ShowDialog();
            }
            else
            {
                OnInsertMediaPlayOpt(enumInsertMediaOperation.enuInsertMediaPlayCloudStop, mediaUrl);
            }
        }

        bool bInsertMediaPressed = false;

        /// <summary>
        /// Clears the flag and swaps the play button back to its play icons; insertMediaPlayStart
        /// does the reverse with the stop icons.
        /// </summary>
        public void insertMediaPlayStop()
        {
            bInsertMediaPressed = false;
            btnPlayVideo.Image.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory
                + "imgs/insertplay.png", UriKind.RelativeOrAbsolute));
            btnPlayVideo.OverImage.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory
                + "imgs/insertplay_over.png", UriKind.RelativeOrAbsolute));
        }

        public void insertMediaPlayStart()
        {
            bInsertMediaPressed = true;
            btnPlayVideo.Image.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory
                + "imgs/insertplaystop.png", UriKind.RelativeOrAbsolute));
            btnPlayVideo.OverImage.ImageSource = new BitmapImage(new Uri(System.AppDomain.CurrentDomain.BaseDirectory
                + "imgs/insertplaystop_over.png", UriKind.RelativeOrAbsolute));
        }

    }
}
