/*
 * Runs commands one at a time, in the order they were added, on a background thread.
 * CmdQueueThread guards its queue and running flag with a lock on the queue, and Add and Stop
 * pulse the waiting worker. UIAssistThread wraps one shared instance for the whole program.
 */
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
        private static CmdQueueThread thread = new CmdQueueThread();

        public static void StartServer()
        {
            thread.Start();
        }

        public static void StopServer()
        {
            thread.Stop();
        }

        public static void AddCmd(ICmd cmd)
        {
            thread.Add(cmd);
        }
    }

    /// <summary>
    /// 命令队列线程: Add放入队列, 后台线程按顺序执行. Stop后先执行完队列再退出.
    /// </summary>
    public class CmdQueueThread
    {
        private Queue<ICmd> queue = new Queue<ICmd>();
        private bool running = false;

        public void Start()
        {
            lock (queue)
            {
                // A Start while already running returns without starting another worker.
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

        public void Stop()
        {
            lock (queue)
            {
                running = false;
                Monitor.Pulse(queue);
            }
        }

        public void Add(ICmd cmd)
        {
            lock (queue)
            {
                queue.Enqueue(cmd);
                Monitor.Pulse(queue);
            }
        }

        private void Run()
        {
            while (true)
            {
                ICmd cmd;
                lock (queue)
                {
                    // The worker sleeps only while running with an empty queue. After Stop it
                    // keeps dequeuing until the queue is empty and then returns, and commands
                    // added after that stay queued until the next Start.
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
                // Runs outside the lock, so Add and Stop do not wait for a running command.
                cmd.ExeCmd();
            }
        }
    }
}
