/*
 * Runs a timed audio device check. Loading starts the library's audio adjustment and a one-second
 * timer. Each tick counts down from ten, and at zero the window closes and opens the audio options
 * dialog. The Closed handler stops the timer and the adjustment.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// AdjustAudioDev.xaml 的交互逻辑
    /// </summary>
    public partial class AdjustAudioDev : DevAdjustWnd
    {
        System.Windows.Threading.DispatcherTimer timer;
        /// <summary>
        /// Ticks left before moving on; at one tick per second, ten gives about ten seconds.
        /// </summary>
        int count = 10;
        public AdjustAudioDev()
        {
            InitializeComponent();
        }

        private void DevAdjustWnd_Loaded(object sender, RoutedEventArgs e)
        {
            libInterfaceClass.StartAudioDevAdjust();
            // This constructor overload starts the timer at once, so no Start call follows; ticks
            // run at background priority on the current dispatcher.
            timer = new System.Windows.Threading.DispatcherTimer(new TimeSpan(0, 0, 0, 0, 1000), System.Windows.Threading.DispatcherPriority.Background, uiTimer, System.Windows.Threading.Dispatcher.CurrentDispatcher);
        }
        private void uiTimer(object sender, EventArgs e)
        {
            count--;
            if(count == 0)
            {
                // Close runs first, so this window is gone before the modal options dialog blocks
                // here.
                Close();
                AdjustAudioDevOpt wnd = new AdjustAudioDevOpt();
                wnd.ShowDialog();
            }
        }

        private void DevAdjustWnd_Closed(object sender, EventArgs e)
        {
            timer.Stop();
            libInterfaceClass.StopAudioDevAdjust();
        }
    }
}
