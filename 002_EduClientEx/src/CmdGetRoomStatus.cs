/*
 * Asks the server for a room's status for a user and stores it in UserInfo.RoomStatus when the
 * reply has status 200. ExeCmd always returns 0. Any other status or an exception leaves
 * RoomStatus unchanged, and an exception is only logged and kept in ErrorMsg.
 */
using System;

namespace EduClientEx
{
    public class CmdGetRoomStatus : ICmd
    {
        public string roomId;
        public string userId;

        public CmdGetRoomStatus(string roomId, string userId)
        {
            this.roomId = roomId;
            this.userId = userId;
        }

        public override int ExeCmd()
        {
            return GetRoomStatus(roomId, userId);
        }

        private int GetRoomStatus(string roomId, string userId)
        {
            string szResp = "";
            string szBuf = "";
            GetRoomStatus.Req req = new GetRoomStatus.Req();
            GetRoomStatus.Resp resp = null;
            req.RoomID = this.roomId;
            req.UID = this.userId;

            try
            {
                MsgBodyPackAndParse.GetRoomStatusReq(req, ref szBuf);
                // The reply is parsed whatever the HTTP call returns; a parse failure lands in the
                // catch below.
                HttpProtocol.GetResponse(szBuf, ref szResp, HttpProtocol.Timeout);
                MsgBodyPackAndParse.ParseGetRoomStatusResp(szResp, ref resp);
                if (resp.status == 200)
                {
                    UserInfo.RoomStatus = resp.data.Status;      //设置房间状态
                }
            }
            catch (Exception e)
            {
                base.ErrorMsg = e.Message;
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "解析教室状态数据异常: " + base.ErrorMsg);
            }

            return 0;
        }

    }
}
