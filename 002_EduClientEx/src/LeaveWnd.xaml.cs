/*
 * A notice window that shows a message with a live count of seconds and then closes itself. A
 * one-second DispatcherTimer counts down, redraws the text and closes the window at zero.
 */
using System;
using System.Windows.Threading;

namespace EduClientEx
{
    /// <summary>
    /// 离开提示: 显示消息和剩余秒数, 倒计时结束后自动关闭.
    /// </summary>
    public partial class LeaveWnd : CommWnd
    {
        private string msg;
        private int seconds;
        private DispatcherTimer timer = new DispatcherTimer();

        public LeaveWnd(string msg, int seconds)
        {
            InitializeComponent();
            this.msg = msg;
            this.seconds = seconds;
            ShowMsg();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += timer_Tick;
            timer.Start();
            // Stops the timer if the user closes the window first.
            this.Closed += (sender, e) => timer.Stop();
        }

        private void ShowMsg()
        {
            textBlockMsg.Text = msg + "(" + seconds + "秒)";
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            seconds--;
            // Starting from 3, the text shows 3, then 2, then 1, and the third tick closes the
            // window; a start value of 0 or less closes on the first tick.
            if (seconds <= 0)
            {
                timer.Stop();
                this.Close();
                return;
            }
            ShowMsg();
        }
    }
}
