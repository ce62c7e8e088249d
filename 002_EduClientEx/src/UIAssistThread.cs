using System.Collections.Generic;
using System.Threading;

namespace EduClientEx
{
    /// <summary>
    /// 界面辅助线程: AddCmd放入队列, 后台线程按顺序执行, 不占用界面线程(如流媒体回调中要弹出的提示).
    /// StopServer后先执行完队列再退出.
    /// </summary>
    public static class UIAssistThread
    {
        private static Queue<ICmd> queue = new Queue<ICmd>();
        private static bool running = false;

        public static void StartServer()
        {
            lock (queue)
            {
                if (running)
                {
                    return;
                }
                running = true;
            }
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void StopServer()
        {
            lock (queue)
            {
                running = false;
                Monitor.Pulse(queue);
            }
        }

        public static void AddCmd(ICmd cmd)
        {
            lock (queue)
            {
                queue.Enqueue(cmd);
                Monitor.Pulse(queue);
            }
        }

        private static void Run()
        {
            while (true)
            {
                ICmd cmd;
                lock (queue)
                {
                    while (running && queue.Count == 0)
                    {
                        Monitor.Wait(queue);
                    }
                    if (queue.Count == 0)
                    {
                        return;
                    }
                    cmd = queue.Dequeue();
                }
                cmd.ExeCmd();
            }
        }
    }
}
