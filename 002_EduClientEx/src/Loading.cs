/*
 * Runs a list of ICmd steps behind the LoadNet waiting dialog, stops at the first failure, and
 * records the outcome in the inherited ExeResult and ErrorMsg. The Finish flag blocks overlapping
 * runs. It also lets the Loaded handler close the window at once when the work ended before the
 * window appeared.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace EduClientEx
{
    /// <summary>
    /// 等待窗口: 与LoadNet同一个对话框, 这里依次执行一组命令.
    /// 异步执行时Start返回1, 调用者再ShowDialog, 命令执行完窗口自行关闭;
    /// 同步执行或上一组命令未完成时返回0.
    /// 有命令失败(返回非0)时停止, ExeResult为failure, ErrorMsg为该命令的ErrorMsg.
    /// </summary>
    public class Loading : LoadNet
    {
        public Loading()
        {
            //窗口显示前命令已执行完
            this.Loaded += (sender, e) =>
            {
                if (this.Finish)
                    this.Close();
            };
        }

        public int Start(List<ICmd> cmds, bool bAsync = true)
        {
            // While a run is in progress, a second Start does nothing.
            if (!this.Finish)
                return 0;
            this.Finish = false;

            if (!bAsync)
            {
                this.Run(cmds);
                return 0;
            }

            Thread thread = new Thread(() =>
            {
                this.Run(cmds);
                // Close must run on the UI thread. If the window is not loaded yet, the Loaded
                // handler closes it instead, because Finish is already true.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.IsLoaded)
                        this.Close();
                }));
            });
            // A background thread, so an unfinished command does not keep the process alive at
            // shutdown.
            thread.IsBackground = true;
            thread.Start();
            return 1;
        }

        private void Run(List<ICmd> cmds)
        {
            // Reset on each run; an empty list ends as success.
            this.ExeResult = Result.success;
            this.ErrorMsg = "";
            foreach (ICmd cmd in cmds)
            {
                if (cmd.ExeCmd() != 0)
                {
                    this.ExeResult = Result.failure;
                    this.ErrorMsg = cmd.ErrorMsg;
                    break;
                }
            }
            this.Finish = true;
        }
    }
}
