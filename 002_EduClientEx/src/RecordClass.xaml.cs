/*
 * Records the board and head video through libInterfaceClass as a three-state machine: stop,
 * recording and paused. The record button starts or stops a recording, and the pause button
 * toggles between recording and paused. Close stops any running recording before it releases the
 * resource taken by Init. OnTimeEvt runs on the timer thread: it adds each tick's server-time gap
 * to the recording or pause total, depending on the current state, and posts the shown duration to
 * the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// 录课: 板书和头像两路画面由课堂库录制. Init取录制资源, 开始/暂停/继续/停止,
    /// 录课时长(不含暂停)按服务器时钟(OnTimeEvt)累计, 停止时连同暂停时长交给课堂库保存.
    /// </summary>
    public partial class RecordClass : UserControl
    {
        private RecordCourseState recordState = RecordCourseState.RecordCourseStateStop;
        private bool bInit = false;
        private DateTime curTime;
        private TimeSpan recordSpan;
        private TimeSpan pauseSpan;

        public RecordClass()
        {
            InitializeComponent();
        }

        public RecordCourseState RecordState
        {
            get { return recordState; }
        }

        //取录制资源, 已取到则不再取
        public bool Init()
        {
            if (!bInit)
            {
                // Any nonzero return counts as failure and leaves bInit false, so the next Init
                // call tries again.
                bInit = libInterfaceClass.GetRecordResource(ConfigData.StreamerIp, UserInfo.userId, UserInfo.pwd) == 0;
            }
            return bInit;
        }

        //退出时停止录制并释放资源
        public void Close()
        {
            if (recordState != RecordCourseState.RecordCourseStateStop)
            {
                StopRecord();
            }
            if (bInit)
            {
                libInterfaceClass.ReleaseRecordResource();
                bInit = false;
            }
        }

        //服务器时钟, 在计时器线程上调用
        public void OnTimeEvt(DateTime dt)
        {
            // On the first tick curTime still holds the default value, so the span is zero and
            // only the time is stored. After that, ticks one second apart add one second to
            // whichever total matches the state; in stop state neither total grows.
            TimeSpan span = curTime == default(DateTime) ? TimeSpan.Zero : dt - curTime;
            curTime = dt;
            if (recordState == RecordCourseState.RecordCourseStateRecording)
            {
                recordSpan += span;
            }
            else if (recordState == RecordCourseState.RecordCourseStatePause)
            {
                pauseSpan += span;
            }
            // Copied to a local so the UI callback shows this tick's value, not whatever
            // recordSpan holds when the dispatcher runs it.
            TimeSpan show = recordSpan;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                labelRecordTime.Content = "录课时长：" + PubMethod.GetShowTimeBySpan(show);
            }));
        }

        private void StopRecord()
        {
            // Passes the course name from the text box and both totals in whole seconds (the uint
            // cast drops fractions). It then resets the buttons and disables pause until the next
            // start.
            libInterfaceClass.StopRecord(textBoxCourseName.Text, (uint)recordSpan.TotalSeconds, (uint)pauseSpan.TotalSeconds, 1);
            recordState = RecordCourseState.RecordCourseStateStop;
            btnRecord.Content = "开始录课";
            btnPause.Content = "暂停";
            btnPause.IsEnabled = false;
        }

        private void btnRecord_Click(object sender, RoutedEventArgs e)
        {
            if (recordState != RecordCourseState.RecordCourseStateStop)
            {
                StopRecord();
                return;
            }
            // A nonzero return leaves the state at stop and both totals unchanged. Only on success
            // are the totals reset, so each recording counts from zero.
            if (libInterfaceClass.StartRecord(UserInfo.userId, 0, boardVideoCtrl.GetPlayWndHandle(), headVideoCtrl.GetPlayWndHandle()) != 0)
            {
                CommMessageBox.Show("开始录课失败!", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return;
            }
            recordSpan = TimeSpan.Zero;
            pauseSpan = TimeSpan.Zero;
            recordState = RecordCourseState.RecordCourseStateRecording;
            btnRecord.Content = "停止录课";
            btnPause.IsEnabled = true;
        }

        private void btnPause_Click(object sender, RoutedEventArgs e)
        {
            // In stop state a click does nothing; StopRecord also disables this button.
            if (recordState == RecordCourseState.RecordCourseStateRecording)
            {
                libInterfaceClass.PauseRecord(1);
                recordState = RecordCourseState.RecordCourseStatePause;
                btnPause.Content = "继续";
            }
            else if (recordState == RecordCourseState.RecordCourseStatePause)
            {
                libInterfaceClass.PauseRecord(0);
                recordState = RecordCourseState.RecordCourseStateRecording;
                btnPause.Content = "暂停";
            }
        }
    }
}
