/*
 * Sends operation-log entries to the server from one background worker, one HTTP request per
 * entry, in the order they were added. Callers share the single instance: AddMsg stamps each entry
 * with the current time in UNIX seconds and queues it. Entries added before StartServer wait in
 * the queue. StopServer lets the worker send everything already queued before it exits.
 */
using System;

namespace EduClientEx
{
    /// <summary>
    /// 操作日志: AddMsg放入队列, 后台线程逐条上报(course/addLog). StopServer后先发完队列再退出.
    /// </summary>
    public class OperationLog
    {
        private static OperationLog instance = new OperationLog();
        private CmdQueueThread thread = new CmdQueueThread();

        public static OperationLog GetInstance()
        {
            return instance;
        }

        public void StartServer()
        {
            thread.Start();
        }

        public void StopServer()
        {
            thread.Stop();
        }

        public void AddMsg(OperationLogMsg.enuAction action, string courseId, string userId, string extra = "")
        {
            OperationLogMsg.Req req = new OperationLogMsg.Req();
            req.UserId = userId;
            req.CourseId = courseId;
            req.Timestamp = PubMethod.ConvertDateTimeInt(DateTime.Now);
            req.Action = (int)action;
            thread.Add(new CmdReportLog(req));
        }

        private class CmdReportLog : ICmd
        {
            private OperationLogMsg.Req req;

            public CmdReportLog(OperationLogMsg.Req req)
            {
                this.req = req;
            }

            /// <summary>
            /// Builds the request URL from the stored entry and returns HttpProtocol's result code.
            /// The response text is dropped, and the queue worker does not use the returned code
            /// either.
            /// </summary>
            public override int ExeCmd()
            {
                string url = "";
                string resp = "";
                MsgBodyPackAndParse.PackOperationLogReqUrl(req, ref url);
                return HttpProtocol.GetResponse(url, ref resp, HttpProtocol.Timeout);
            }
        }
    }
}
