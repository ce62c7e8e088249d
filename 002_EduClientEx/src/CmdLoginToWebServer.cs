/*
 * Command wrapping a web-server login. The constructor stores the login window and credentials.
 * ExeCmd passes them to the window's LoginToWebServerAsync, which fills the public output fields
 * by reference. Callers read ret, userId, sysTime, cltType and the other outputs after execution,
 * because ExeCmd itself returns 0 whatever the login yields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net;
using System.Net.Mail;

namespace EduClientEx
{
    public class CmdLoginToWebServer : ICmd
    {
        
        //public IN OUT参数
        public LoginWnd wnd;

        //public 输出参数
        public String userId = "";
        public int sysTime = 0;
        public String svrVersion = "";
        public String svrPackUrl = "";
        public enuClientType cltType = enuClientType.InvalidClientType;
        public enuAgentType agentType = enuAgentType.CooperationAgent;
        /// <summary>
        /// Holds -1 until ExeCmd stores the return value of LoginToWebServerAsync in it.
        /// </summary>
        public int ret = -1;
        public string logErrMsg = "";

        public String UserName = "";
        public String Password = "";


        public CmdLoginToWebServer(LoginWnd _wnd,String _UserName, String _Password)
        {
            this.wnd = _wnd;
            this.UserName = _UserName;
            this.Password = _Password;
        }

        public override int ExeCmd()
        {
            ret = this.wnd.LoginToWebServerAsync(ref userId, ref sysTime, ref cltType, ref svrVersion, ref svrPackUrl, ref agentType, this.UserName, this.Password, ref logErrMsg);

            return 0;
        }
    }
}
