// Stand-in for the Apache.NMS.ActiveMQ client (the NuGet package isn't served here): a connection is one
// TCP connection to the broker stand-in in Broker.cs at the URI's host and port (e.g.
// tcp://127.0.0.1:61616). Frames are written with BinaryWriter: 'S' topic, client id, subscription
// name opens a durable subscription for the connection, and the broker answers true; 'P' topic,
// message id, text publishes; 'C' detaches the connection's subscription. The broker sends back message
// id and text. Sends are asynchronous, and delivery mode, priority, time to live, selector and noLocal
// are not kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Apache.NMS.ActiveMQ.Commands;

namespace Apache.NMS.ActiveMQ
{
    public class ConnectionFactory : IConnectionFactory
    {
        private readonly Uri brokerUri;

        public ConnectionFactory(string brokerUri)
        {
            this.brokerUri = new Uri(brokerUri);
        }

        public IConnection CreateConnection()
        {
            return new Connection(new TcpClient(brokerUri.Host, brokerUri.Port));
        }
    }

    internal class Connection : IConnection, ISession
    {
        private readonly TcpClient client;
        private readonly BinaryReader reader;
        private readonly BinaryWriter writer;
        private Consumer consumer;

        public string ClientId { get; set; }

        internal Connection(TcpClient client)
        {
            this.client = client;
            reader = new BinaryReader(client.GetStream());
            writer = new BinaryWriter(client.GetStream());
        }

        // Callers start the connection before they open its consumer, and delivery starts with that.
        public void Start()
        {
        }

        // One session per connection is all the callers use, so the connection is its own session.
        public ISession CreateSession()
        {
            return this;
        }

        public IMessageConsumer CreateDurableConsumer(ITopic destination, string name, string selector, bool noLocal)
        {
            consumer = new Consumer(this);
            Write('S', ((ActiveMQTopic)destination).TopicName, ClientId, name);
            // The broker answers once the subscription is open; its messages follow on a thread of their own.
            reader.ReadBoolean();
            new Thread(Receive) { IsBackground = true }.Start();
            return consumer;
        }

        public IMessageProducer CreateProducer(IDestination destination)
        {
            return new Producer(this, ((ActiveMQTopic)destination).TopicName);
        }

        internal void Write(char op, params string[] fields)
        {
            lock (writer)
            {
                writer.Write(op);
                foreach (string field in fields)
                {
                    Frame.WriteText(writer, field);
                }
                writer.Flush();
            }
        }

        private void Receive()
        {
            try
            {
                while (true)
                {
                    TextMessage message = new TextMessage { NMSMessageId = Frame.ReadText(reader), Text = Frame.ReadText(reader) };
                    consumer.Dispatch(message);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        // Closing the session closes the connection: both are one here, and callers close them together.
        public void Close()
        {
            client.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    internal class Consumer : IMessageConsumer
    {
        private readonly Connection connection;
        private readonly Queue<IMessage> waiting = new Queue<IMessage>();
        private MessageListener listener;
        private bool closed;

        internal Consumer(Connection connection)
        {
            this.connection = connection;
        }

        // Messages that came before a listener was added wait for it.
        public event MessageListener Listener
        {
            add
            {
                lock (waiting)
                {
                    listener += value;
                    while (waiting.Count > 0)
                    {
                        value(waiting.Dequeue());
                    }
                }
            }
            remove { lock (waiting) listener -= value; }
        }

        internal void Dispatch(IMessage message)
        {
            lock (waiting)
            {
                if (closed)
                {
                    return;
                }
                if (listener == null)
                {
                    waiting.Enqueue(message);
                }
                else
                {
                    listener(message);
                }
            }
        }

        // The durable subscription stays with the broker, which keeps its messages until it is opened again.
        public void Close()
        {
            lock (waiting)
            {
                closed = true;
            }
            connection.Write('C');
        }
    }

    internal class Producer : IMessageProducer
    {
        private readonly Connection connection;
        private readonly string topicName;

        internal Producer(Connection connection, string topicName)
        {
            this.connection = connection;
            this.topicName = topicName;
        }

        public ITextMessage CreateTextMessage()
        {
            return new TextMessage();
        }

        public void Send(IMessage message, MsgDeliveryMode deliveryMode, MsgPriority priority, TimeSpan timeToLive)
        {
            TextMessage textMessage = (TextMessage)message;
            textMessage.NMSMessageId = "ID:" + Guid.NewGuid();
            connection.Write('P', topicName, textMessage.NMSMessageId, textMessage.Text);
        }
    }

    internal class TextMessage : ITextMessage
    {
        public string NMSMessageId { get; set; }
        public string Text { get; set; }
    }

    // A string field: whether it is there, then its text.
    internal static class Frame
    {
        internal static void WriteText(BinaryWriter writer, string text)
        {
            writer.Write(text != null);
            if (text != null)
            {
                writer.Write(text);
            }
        }

        internal static string ReadText(BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }
    }
}

namespace Apache.NMS.ActiveMQ.Commands
{
    public class ActiveMQTopic : ITopic
    {
        internal readonly string TopicName;

        public ActiveMQTopic(string topicName)
        {
            TopicName = topicName;
        }
    }
}
