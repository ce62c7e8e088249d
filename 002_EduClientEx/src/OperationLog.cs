using System;
using System.Collections.Generic;
using System.Threading;

namespace EduClientEx
{
    /// <summary>
    /// 操作日志: AddMsg放入队列, 后台线程逐条上报(course/addLog). StopServer后先发完队列再退出.
    /// </summary>
    public class OperationLog
    {
        private static OperationLog instance = new OperationLog();
        private Queue<OperationLogMsg.Req> queue = new Queue<OperationLogMsg.Req>();
        private bool running = false;

        public static OperationLog GetInstance()
        {
            return instance;
        }

        public void StartServer()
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

        public void StopServer()
        {
            lock (queue)
            {
                running = false;
                Monitor.Pulse(queue);
            }
        }

        public void AddMsg(OperationLogMsg.enuAction action, string courseId, string userId, string extra = "")
        {
            OperationLogMsg.Req req = new OperationLogMsg.Req();
            req.UserId = userId;
            req.CourseId = courseId;
            req.Timestamp = PubMethod.ConvertDateTimeInt(DateTime.Now);
            req.Action = (int)action;
            lock (queue)
            {
                queue.Enqueue(req);
                Monitor.Pulse(queue);
            }
        }

        private void Run()
        {
            while (true)
            {
                OperationLogMsg.Req req;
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
                    req = queue.Dequeue();
                }
                string url = "";
                string resp = "";
                MsgBodyPackAndParse.PackOperationLogReqUrl(req, ref url);
                HttpProtocol.GetResponse(url, ref resp, HttpProtocol.Timeout);
            }
        }
    }
}
