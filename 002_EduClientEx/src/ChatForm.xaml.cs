using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace EduClientEx
{
    /// <summary>
    /// 课堂聊天: the room's messages over the message server, and a box to send one.
    /// </summary>
    public partial class ChatForm : UserControl
    {
        private IMessageMode messageMode;

        public ChatForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Joins the chat of the current room as the current user: the topic is the room id, the
        /// client id (and durable subscription) the user id. A room entered before is left first.
        /// </summary>
        public void InitMq()
        {
            if (messageMode != null)
            {
                messageMode.ReleaseResource();
                messageMode = null;
            }
            MessageModeActiveMq mq = new MessageModeActiveMq();
            mq.brokerUri = ConfigData.BrokerUri;
            mq.TopicName = GlobalData.gblBootType == enuBootType.Net ? RoomInfo.RoomID : UserInfo.RoomId;
            mq.clientId = UserInfo.userId;
            mq.UserName = UserInfo.name;
            mq.EventRecvMsg += OnRecvMsg;
            if (mq.InitProducer() != 0 || mq.InitConsumer() != 0)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "接入消息服务器失败: " + ConfigData.BrokerUri);
                return;
            }
            messageMode = mq;
        }

        // Raised on the message server's thread.
        private void OnRecvMsg(ref MessageInfo info)
        {
            MessageInfo received = info;
            this.Dispatcher.BeginInvoke(new Action(() => AddMsg(received)));
        }

        private void AddMsg(MessageInfo info)
        {
            this.ChatMsgs.Document.Blocks.Add(new Paragraph(new Run(info.myname + "  " + info.time + "\n" + info.msg)));
            this.ChatMsgs.ScrollToEnd();
        }

        // MessageModeActiveMq skips its own message when it comes back, so a sent one is shown here.
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            if (messageMode == null || this.textMsg.Text == "")
            {
                return;
            }
            MessageInfo info = new MessageInfo();
            info.toname = "";
            info.msg = this.textMsg.Text;
            info.time = DateTime.Now.ToString("T");
            info.myname = UserInfo.name;
            if (messageMode.SendToMsg(info) == 0)
            {
                AddMsg(info);
                this.textMsg.Clear();
            }
        }
    }
}
