/*
 * Chat-style messaging over an ActiveMQ topic. InitConsumer opens one long-lived connection with a
 * durable subscription named by clientId and passes incoming text messages to EventRecvMsg.
 * InitProducer only creates a factory, and each SendToMsg opens, uses and closes its own
 * connection. Outgoing text is the user name, "$$$" and the message; the listener splits on that
 * separator and skips the echo of the last message this instance sent. brokerUri, clientId and
 * TopicName must be set before the init calls, and ReleaseResource closes the consumer side.
 */
using System;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using Apache.NMS.ActiveMQ.Commands;
using Newtonsoft.Json;

namespace EduClientEx
{
    public class MessageModeActiveMq : IMessageMode
    {
        private IConnectionFactory producerFactory;
        private IConnectionFactory consumerFactory;
        private IConnection connection;
        private ISession session;
        private IMessageConsumer consumer;
        public event DelegateRecvMsg EventRecvMsg;
        /// <summary>
        /// Joins sender name and message text and is split back apart in consumer_Listener, so a
        /// name containing "$$$" would shift the parts.
        /// </summary>
        private string separator = "$$$";
        /// <summary>
        /// ID of the last message sent by this instance; null until the first send.
        /// </summary>
        private string messageId;

        public string clientId { get; set; }
        public string brokerUri { get; set; }
        public string UserName { get; set; }

        public string TopicName { get; set; }
        public MessageModeActiveMq() { }

        public int InitConsumer()
        {
            try
            {
                // The consumer is created only once; later calls return 0 without reconnecting, and a
                // call after a failure tries again.
                if (consumer == null)
                {
                    consumerFactory = new ConnectionFactory(brokerUri);
                    connection = consumerFactory.CreateConnection();
                    // The client ID is set before the session and durable consumer are created,
                    // and the same value names the subscription below.
                    connection.ClientId = clientId;
                    connection.Start();
                    session = connection.CreateSession();
                    //消费者--持久订阅
                    IDestination dest = new ActiveMQTopic(TopicName);
                    // With a null selector and noLocal false, this instance also receives its own
                    // messages, which the listener filters by ID.
                    consumer = session.CreateDurableConsumer((Apache.NMS.ITopic)dest, clientId, null, false);
                    consumer.Listener += new MessageListener(consumer_Listener);
                }
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        public int InitProducer()
        {
            try
            {
                // A null or empty broker URI returns -2 without creating a factory, and SendToMsg
                // then returns -1 because the factory is null.
                if (!string.IsNullOrEmpty(brokerUri))
                {
                    producerFactory = new ConnectionFactory(brokerUri);
                    return 0;
                }
                else
                {
                    return -2;
                }
            }
            catch
            {
                return -1;
            }
        }

        public int SendToMsg(MessageInfo msg)
        {

            if (producerFactory != null)
            {
                try
                {
                    using (IConnection connection = producerFactory.CreateConnection())
                    {
                        using (ISession session = connection.CreateSession())
                        {
                            IDestination dest = new ActiveMQTopic(TopicName);
                            IMessageProducer producer = session.CreateProducer(dest);
                            ITextMessage message = producer.CreateTextMessage();
                            // Example: UserName "t1" and text "hi" are sent as "t1$$$hi".
                            message.Text = UserName + separator + msg.msg;//在消息上加入用户名                 
                            // The ID of the last sent message is kept so the listener can skip its
                            // own echo; the lock holds the echo back until the ID is kept.
                            lock (this)
                            {
                                //发送消息
                                producer.Send(message, MsgDeliveryMode.NonPersistent,
                                         MsgPriority.Normal, System.TimeSpan.MinValue);
                                this.messageId = message.NMSMessageId;
                            }
                            session.Close();
                            connection.Close();
                        }
                    }
                    return 0;
                }
                catch
                {
                    return -1;
                }
            }
            else
            {
                // Without a prior successful InitProducer, every send returns -1.
                return -1;
            }
        }

        public void ReleaseResource()
        {
            consumer.Close();
            session.Close();
            connection.Close();
        }

        private void consumer_Listener(IMessage message)
        {
            ITextMessage textMessage = message as ITextMessage;
            if (textMessage == null || textMessage.Text == null)
            {
                return;
            }
            MessageInfo info = new MessageInfo();
            // Waits for a send still under way to keep its message's ID.
            lock (this) { }
            // A message passes only when its ID differs from the last sent ID and messageId is not
            // the empty string; before any send, messageId is null, so every message passes.
            if (!textMessage.NMSMessageId.Equals(messageId) && messageId != "")
            {
                // Empty pieces are dropped: "t1$$$hi$$$x" yields three parts and only the second
                // is used, while "$$$hi" yields one part and is ignored.
                string[] parts = textMessage.Text.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                {
                    return;
                }
                info.toname = "";
                info.msg = parts[1];
                // The time is the local receive time in the long time pattern, not a time carried
                // in the message.
                info.time = DateTime.Now.ToString("T");
                info.myname = parts[0];
                EventRecvMsg(ref info);
            }
        }
    }
}
