/*
 * Shows an OK message box on the owner window's UI thread. Dispatcher.Invoke holds the calling
 * thread until the box is dismissed, and the command always returns 0.
 */
using System;
using System.Windows;

namespace EduClientEx
{
    /// <summary>
    /// 在owner窗口的界面线程上弹出提示框(由UIAssistThread执行, 不阻塞流媒体回调).
    /// </summary>
    public class MessageBoxCmd : ICmd
    {
        private string msg;
        private Window owner;
        private MsgboxIcon icon;

        public MessageBoxCmd(string msg, Window owner, MsgboxIcon icon)
        {
            this.msg = msg;
            this.owner = owner;
            this.icon = icon;
        }

        public override int ExeCmd()
        {
            this.owner.Dispatcher.Invoke(new Action(() =>
            {
                CommMessageBox.Show(this.msg, this.icon, MsgboxButton.ButtonOK);
            }));
            return 0;
        }
    }
}
