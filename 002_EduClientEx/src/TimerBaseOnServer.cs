/*
 * A clock driven by server time. It converts the UNIX-second server time given at construction to
 * local time. Every second it raises timeEvent on a thread-pool thread with that start time plus
 * the Stopwatch time since the object was created, so changes to the local system clock do not
 * shift it.
 */
using System;
using System.Diagnostics;
using System.Timers;

namespace EduClientEx
{
    /// <summary>
    /// 以服务器时间为准的时钟: 从登录时的服务器时间(UNIX秒)起, 按本机经过的时间走,
    /// 每秒通过timeEvent发出当前的服务器时间(在计时器线程上).
    /// </summary>
    public class TimerBaseOnServer
    {
        public delegate void TimeEvent(DateTime time);
        public event TimeEvent timeEvent;

        private DateTime serverStartTime;
        private Stopwatch elapsed = Stopwatch.StartNew();
        private Timer timer = new Timer(1000);

        public TimerBaseOnServer(long serverTime)
        {
            this.serverStartTime = PubMethod.FromUnixTimeStamp(serverTime);
            this.timer.Elapsed += OnTimer;
            this.timer.Start();
        }

        private void OnTimer(object sender, ElapsedEventArgs e)
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // leave a null delegate.
            TimeEvent evt = this.timeEvent;
            if (evt != null)
            {
                evt(this.serverStartTime + this.elapsed.Elapsed);
            }
        }
    }
}
