/*
 * Shows a recorded lesson in a window that hosts a Windows Forms playback control in row 1 of the
 * grid. The constructor builds the title from the course details and stores the recording URL.
 * Window_Loaded then starts playback with that URL. Closing asks for confirmation and stops
 * playback before the window closes. The maximize button toggles between maximized and a centred
 * half-screen size.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// playbackvideo.xaml 的交互逻辑
    /// </summary>
    public partial class PlaybackVideo : Window
    {
        private wfPlayWndCtrl.PlayBackWnd playbackctl = new wfPlayWndCtrl.PlayBackWnd();
        public PlaybackVideo(string courseName, DateTime begintime, DateTime endTime, string teacherName, string recordUrl)
        {
            InitializeComponent();
            System.Windows.Forms.Integration.WindowsFormsHost host =
                new System.Windows.Forms.Integration.WindowsFormsHost();
            host.Child = playbackctl;
            host.SetValue(Grid.RowProperty, 1);
            gridPlayback.Children.Add(host);

            string videoTitle = courseName;
            videoTitle += "（授课老师：" + teacherName;
            videoTitle += "  课程时间：";
            videoTitle += begintime.ToString("yyyy-MM-dd") + " ";
            videoTitle += begintime.ToString("HH:mm:ss") + "至";
            videoTitle += endTime.ToString("HH:mm:ss") + "）";
            textBlockTitle.Text = videoTitle;
            // Playback does not start here. The URL is kept until Window_Loaded, after the hosted
            // control has been added to the grid.
            _videoUrl = recordUrl;
        }

        string _videoUrl;
        private void Window_Loaded(object sender, EventArgs e)
        {
            playbackctl.StartPlay(_videoUrl);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled unless the dialog returns true. StopPlay runs only on a
            // confirmed close, so a cancelled close leaves playback running.
            if (CommMessageBox.Show("确实要关闭回放？", MsgboxIcon.IconNone, MsgboxButton.ButtonYesNo))
            {
                playbackctl.StopPlay();
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnMinmize_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                ResetNormalSize();
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
        }
        /// <summary>
        /// Sets the window to half the primary screen, then offsets it by half its own size so it
        /// sits centred. For a 1920x1080 screen: Width 960, Height 540, Left 480, Top 270.
        /// </summary>
        private void ResetNormalSize()
        {
            WindowState = WindowState.Normal;
            Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2;
            Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2;
            // Manual placement is set so that the Left and Top values assigned next decide the
            // window position.
            WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

            Left = Width / 2;
            Top = Height / 2;
        }

        private void textBlockTitle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
