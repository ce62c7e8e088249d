/*
 * Command that runs on the given dispatcher's thread to create a new ConsultFrame, set its timer
 * from the stored system time and show it. Dispatcher.Invoke is synchronous, so ExeCmd returns 0
 * only after the window has been shown. Debug log marks are written before, inside and after the
 * marshalled work.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net;
using System.Net.Mail;

namespace EduClientEx
{
    public class CmdInMain : ICmd
    {
        public int sysTime;
        private Dispatcher dispatcher;
        public CmdInMain(int _sysTime, Dispatcher _dispatcher)
        {
            this.sysTime = _sysTime;
            this.dispatcher = _dispatcher;
        }

        public override int ExeCmd()
        {
            ILog log = log4net.LogManager.GetLogger("LoginWnd CmdInMain");
            log.Debug("001");
            // Invoke blocks this thread until the delegate has finished on the dispatcher's
            // thread, so "999" is logged only after the window is shown.
            dispatcher.Invoke(
            new Action(
                delegate()
                {
                    log.Debug("002");
                    ConsultFrame consultFrame = new ConsultFrame();
                    consultFrame.SetTimer(sysTime);
                    consultFrame.Show();
                }
                ));

            log.Debug("999");
            return 0;
        }
    }
}
