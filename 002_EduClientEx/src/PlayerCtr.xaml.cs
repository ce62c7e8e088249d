/*
 * Drives playback of one loaded local media file and keeps the play and pause buttons, the slider
 * and the time labels in step with it. setMediaUrl opens the file through libInterfaceClass and
 * shows the control; start_Player, pause_Player and the stop handler then send commands, while
 * updatePlayerTime and PlayerOver take progress and end-of-play reports. State is kept twice, in
 * mediaState and in the integer code m_playerStauts, whose value decides how a start is sent. UI
 * work goes through Dispatcher.Invoke, and setTeacherPanel must have been called before
 * start_Player, which uses the panel without a null check.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using log4net;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace EduClientEx
{
    /// <summary>
    /// PlayerCtr.xaml 的交互逻辑
    /// </summary>
    public partial class PlayerCtr : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set outside the Dispatcher call in setMediaUrl, pause_Player and the stop handler, so it
        /// changes on the caller's thread.
        /// </summary>
        enuMediaState mediaState = enuMediaState.close;
        public PlayerCtr()
        {
            InitializeComponent();
        }


        //播放器状态0没播过  1正在播  2暂停  3播完  4 关闭，播放器之前的状态
        private int m_playerStauts = 0;
        /// <summary>
        /// Exposes the raw status code; its setter skips the button and mediaState updates that the
        /// methods make.
        /// </summary>
        public int playerStauts
        {
            get { return m_playerStauts; }
            set { m_playerStauts = value; }
        }

        private int lastMediaPlayerStatus = 0;
        /// <summary>
        /// Copied from m_playerStauts after each button action and at play end; stop stores 4
        /// directly, the closed code that reSet leaves.
        /// </summary>
        public int LastMediaPlayerStatus
        {
            get { return lastMediaPlayerStatus; }
            set { lastMediaPlayerStatus = value; }
        }

        //设置播放路径
        private string m_MediaUrl = "";
        public void setMediaUrl(string mediaUrl)
        {
            mediaState = enuMediaState.ready;
            this.Dispatcher.Invoke(new Action(() =>
             {
                 // reSet leaves status 4 and a zero duration; status is then set to 0 so the next
                 // start plays from the beginning, and the zero duration lets updatePlayerTime
                 // record the new length.
                 reSet();
                 m_playerStauts = 0;
                 m_MediaUrl = mediaUrl;
                 // The returned value goes to updatePlayerTime as the total length, which
                 // timeToStr reads as seconds.
                 int duration = libInterfaceClass.OpenMediaFile(mediaUrl);
                 updatePlayerTime(0, duration);
                 this.Visibility = System.Windows.Visibility.Visible;
             }));
        }

        TeacherPanel m_teacherPanel = null;
        public void setTeacherPanel(TeacherPanel teacherPanel)
        {
            m_teacherPanel = teacherPanel;
        }

        /// <summary>
        /// The extension matches in any case and anywhere in the path. A name with ".MP4" gives
        /// MP4, and ".mp4" is tested before ".mp3".
        /// </summary>
        public libInterfaceClass.enumInsertMediaType GetMediaType()
        {
            // An empty URL, as left by reSet, gives None before any extension test.
            if (m_MediaUrl.Length == 0) return libInterfaceClass.enumInsertMediaType.None;
            if (m_MediaUrl.ToLower().Contains(".mp4")) return libInterfaceClass.enumInsertMediaType.MP4;
            else if (m_MediaUrl.ToLower().Contains(".mp3")) return libInterfaceClass.enumInsertMediaType.MP3;
            else return libInterfaceClass.enumInsertMediaType.None;
        }
        //播放状态为关闭  清空数据
        private void reSet()
        {
            m_duration = 0;
            m_MediaUrl = "";
            m_playerStauts = 4;   //播放状态为关闭
            mpbtplayer.Visibility = Visibility.Visible;   //播放按键显示
            mpbtPause.Visibility = Visibility.Collapsed;  //暂停按键隐藏
        }

        public void start_Player()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                #region 非上课状态不能播放媒体文件
                // With nothing loaded, or after a stop has cleared the URL, it returns without
                // touching state or buttons.
                if (m_MediaUrl.Length == 0) return;
                if (m_teacherPanel.GetClassState() == enuClassState.BeforeClass)
                {
                    CommMessageBox.Show("非上课状态不能播放媒体文件", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                    return;
                }
                #endregion
                // Set after the checks above, so a refused play leaves the state as it was.
                m_teacherPanel.DocPlayState = libInterfaceClass.enumDocPlayState.enuMediaPlayStarted;

                mpbtplayer.Visibility = Visibility.Collapsed;     //播放按键隐藏
                mpbtPause.Visibility = Visibility.Visible;  //暂停按键显示
                // Example: after PlayerOver (3) the library is sent 0 and playback restarts; after
                // a pause (2) it is sent 1 and resumes; a fresh load already holds 0.
                if (m_playerStauts == 3) m_playerStauts = 0;         //播放状态为从头开始播放
                else if (m_playerStauts != 0) m_playerStauts = 1;   //不播完的播放状态为  继续播放
                mediaState = enuMediaState.playering;
                // Anything without ".mp4" is sent as MP3 here; there is no None case because an
                // empty URL has already returned above.
                libInterfaceClass.enumInsertMediaType mediaType = m_MediaUrl.ToLower().Contains(".mp4")
                    ? libInterfaceClass.enumInsertMediaType.MP4 : libInterfaceClass.enumInsertMediaType.MP3;
                libInterfaceClass.StartInsertMediaLocal(m_MediaUrl, mediaType, m_playerStauts);
                // Status becomes playing only after the call, so the library received the start
                // mode computed above.
                m_playerStauts = 1;
                m_teacherPanel.radiobtnMediaPlay.IsChecked = true;
                m_teacherPanel.radiobtnDocPlay.IsEnabled = true;
                m_teacherPanel.radiobtnCoursePlay.IsEnabled = true;
                if (this.Visibility == System.Windows.Visibility.Collapsed) this.Visibility = System.Windows.Visibility.Visible;
            }));
        }
        //播放
        private void btnPlayer_Click(object sender, RoutedEventArgs e)
        {
            start_Player();
            // Dispatcher.Invoke waits for its work, so the status read here already reflects
            // start_Player; if it returned early, the old value is recorded.
            lastMediaPlayerStatus = m_playerStauts;
        }
        //暂停
        public void pause_Player()
        {
            mediaState = enuMediaState.pause;
            // Pausing uses the same StartInsertMediaLocal call as a start; the code 2 is what is
            // passed in place of the 0 or 1 a start sends.
            m_playerStauts = 2;            //播放状态变为 暂停
            this.Dispatcher.Invoke(new Action(() =>
            {
                libInterfaceClass.enumInsertMediaType mediaType = m_MediaUrl.ToLower().Contains(".mp4")
                    ? libInterfaceClass.enumInsertMediaType.MP4 : libInterfaceClass.enumInsertMediaType.MP3;
                libInterfaceClass.StartInsertMediaLocal(m_MediaUrl, mediaType, m_playerStauts);
                mpbtplayer.Visibility = Visibility.Visible;  //播放按键显示
                mpbtPause.Visibility = Visibility.Collapsed;  //暂停按键隐藏
            }));
        }

        private void btnPause_Click(object sender, RoutedEventArgs e)
        {
            pause_Player();
            lastMediaPlayerStatus = m_playerStauts;
        }

        //停止
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            mediaState = enuMediaState.close;
            libInterfaceClass.enumInsertMediaType mediaType = m_MediaUrl.ToLower().Contains(".mp4")
                ? libInterfaceClass.enumInsertMediaType.MP4 : libInterfaceClass.enumInsertMediaType.MP3;
            // The library is told to stop before reSet clears m_MediaUrl, which this call still
            // needs.
            libInterfaceClass.StopInsertMediaLocal(m_MediaUrl, mediaType);
            this.Dispatcher.Invoke(new Action(() =>
            {
                reSet();
            }));
            lastMediaPlayerStatus = 4;
        }

        //移动mediaplay进度
        private bool isdragging = false;  //防止在拖动滑动条时进度条抖动

        /// <summary>
        /// While isdragging is set, updatePlayerTime returns at once, so progress reports cannot
        /// move the thumb while it is being dragged.
        /// </summary>
        private void slider_DragStarted(object sender, DragStartedEventArgs e)
        {
            isdragging = true;
            mpbtplayer.Visibility = Visibility.Collapsed;  //播放按键隐藏
            mpbtPause.Visibility = Visibility.Visible;  //暂停按键显示
        }

        private void slider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Once a duration is known the slider runs from 0 to 1, so the value sent is a
            // fraction of the file, e.g. 0.5 for the midpoint.
            libInterfaceClass.SetPlayerDrag(slidermp.Value);
            mpbtplayer.Visibility = Visibility.Collapsed;  //播放按键隐藏
            mpbtPause.Visibility = Visibility.Visible;  //暂停按键显示
            isdragging = false;
        }

        public void PlayerOver()
        {
            mediaState = enuMediaState.playerover;
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Status 3 makes the next start_Player send 0 and play from the beginning.
                m_playerStauts = 3;       //播放状态赋值为  播完
                mpbtplayer.Visibility = Visibility.Visible;  //播放按键显示
                mpbtPause.Visibility = Visibility.Collapsed;  //暂停按键隐藏
                lastMediaPlayerStatus = m_playerStauts;
            }));

        }

        /// <summary>
        /// Zero means no length has been recorded yet; reSet zeroes it for each new file.
        /// </summary>
        private int m_duration = 0;
        public void updatePlayerTime(int playing, int duration)
        {
            if (isdragging) return;
            this.Dispatcher.Invoke(new Action(() =>
            {

                mptmstart.Content = timeToStr(playing);
                // Only the first report after a reset fixes the length and the end label; later
                // duration arguments are ignored, and a report of 0 leaves it unset for the next
                // call.
                if (m_duration == 0)
                {
                    slidermp.Maximum = 1;
                    m_duration = duration;
                    mptmend.Content = timeToStr(duration);
                }
                // The zero check avoids dividing by zero before any length has arrived.
                if (!isdragging && m_duration != 0)
                {

                    // Example: playing 30 with a length of 120 gives 0.25, a quarter of the way
                    // along.
                    slidermp.Value = playing * 1.0 / m_duration * 1.0;

                }

            }));
        }
        //根据参数将时间转为时分秒并以字符串输出
        private string timeToStr(int duration)
        {
            // Example: 3725 seconds gives "01:02:05" and 65 gives "01:05"; the hour part appears
            // only when non-zero, and any part below 10 gets a leading zero.
            TimeSpan timeSpan = new TimeSpan(0, 0, duration);
            string time = "";
            if (timeSpan.Hours > 0)
            {
                if (timeSpan.Hours > 9)
                    time = timeSpan.Hours + ":";
                else
                    time = "0" + timeSpan.Hours + ":";
            }
            if (timeSpan.Minutes > 9)
                time = time + timeSpan.Minutes + ":";
            else
                time = time + "0" + timeSpan.Minutes + ":";
            if (timeSpan.Seconds > 9)
                time = time + timeSpan.Seconds;
            else
                time = time + "0" + timeSpan.Seconds;

            return time;
        }
    }

}
