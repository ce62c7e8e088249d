// Stand-in for the Apache.NMS messaging interfaces (the NuGet package isn't served here): only the
// members MessageModeActiveMq calls. ActiveMq.cs implements them against the broker in Broker.cs.
using System;

namespace Apache.NMS
{
    public delegate void MessageListener(IMessage message);

    /// <summary>
    /// Only NonPersistent here; Apache.NMS also defines Persistent.
    /// </summary>
    public enum MsgDeliveryMode { NonPersistent }

    /// <summary>
    /// Only Normal here; Apache.NMS defines levels from Lowest to Highest.
    /// </summary>
    public enum MsgPriority { Normal }

    public interface IConnectionFactory
    {
        IConnection CreateConnection();
    }

    public interface IConnection : IDisposable
    {
        string ClientId { get; set; }
        void Start();
        ISession CreateSession();
        void Close();
    }

    public interface ISession : IDisposable
    {
        IMessageConsumer CreateDurableConsumer(ITopic destination, string name, string selector, bool noLocal);
        IMessageProducer CreateProducer(IDestination destination);
        void Close();
    }

    public interface IDestination { }

    public interface ITopic : IDestination { }

    public interface IMessageConsumer
    {
        event MessageListener Listener;
        void Close();
    }

    public interface IMessageProducer
    {
        ITextMessage CreateTextMessage();
        void Send(IMessage message, MsgDeliveryMode deliveryMode, MsgPriority priority, TimeSpan timeToLive);
    }

    public interface IMessage
    {
        string NMSMessageId { get; }
    }

    public interface ITextMessage : IMessage
    {
        string Text { get; set; }
    }
}
