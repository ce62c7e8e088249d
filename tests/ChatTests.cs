/*
 * Tests a classroom chat: MessageModeActiveMq clients talk through an in-process Broker on the
 * loopback address. Join sets up each client on topic "room1" and puts everything its EventRecvMsg
 * hands over into that client's own BlockingCollection. Send wraps plain text in a MessageInfo.
 * Next waits on an inbox, so a missing message fails the test after a bounded wait and does not
 * hang it. xUnit makes a new instance for each test, so each test gets a fresh broker, which
 * Dispose stops.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using Apache.NMS.StandIn;
using EduClientEx;
using Xunit;

// Part 002: the classroom chat through MessageModeActiveMq, against the broker stand-in on 127.0.0.1.
public class ChatTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the broker pick a free port; every client URI is then built from broker.Port.
    /// </summary>
    private readonly Broker broker = new Broker(IPAddress.Loopback, 0);

    public void Dispose()
    {
        broker.Stop();
    }

    /// <summary>
    /// A client is fully joined only after both inits return 0: the producer for sending and the
    /// consumer for receiving.
    /// </summary>
    private MessageModeActiveMq Join(string userId, string name, BlockingCollection<MessageInfo> inbox)
    {
        MessageModeActiveMq mq = new MessageModeActiveMq();
        mq.brokerUri = "tcp://127.0.0.1:" + broker.Port;
        mq.TopicName = "room1";
        mq.clientId = userId;
        mq.UserName = name;
        // BlockingCollection is thread-safe and supports a timed TryTake, which lets Next wait for
        // a message arriving through the event.
        mq.EventRecvMsg += (ref MessageInfo info) => inbox.Add(info);
        Assert.Equal(0, mq.InitProducer());
        Assert.Equal(0, mq.InitConsumer());
        return mq;
    }

    private static int Send(MessageModeActiveMq mq, string text)
    {
        // Only msg is set; the receiver still sees the sender's UserName in myname, as the first
        // test checks.
        return mq.SendToMsg(new MessageInfo { msg = text });
    }

    private static MessageInfo Next(BlockingCollection<MessageInfo> inbox)
    {
        MessageInfo info;
        // A false result from TryTake after 10 seconds becomes an assertion failure with a
        // message.
        Assert.True(inbox.TryTake(out info, TimeSpan.FromSeconds(10)), "no message came");
        return info;
    }

    [Fact]
    public void MessageReachesAnotherClientOnTheTopic()
    {
        BlockingCollection<MessageInfo> teacherInbox = new BlockingCollection<MessageInfo>(), studentInbox = new BlockingCollection<MessageInfo>();
        MessageModeActiveMq teacher = Join("t1", "Teacher Li", teacherInbox);
        // The student's client is not kept, but its consumer must exist before the send for the
        // message to reach its inbox.
        Join("s1", "Student Wang", studentInbox);

        Assert.Equal(0, Send(teacher, "Open page 12"));

        MessageInfo info = Next(studentInbox);
        Assert.Equal("Teacher Li", info.myname);
        Assert.Equal("Open page 12", info.msg);
    }

    // Messages come in order, so the sender's own message would come before the reply.
    [Fact]
    public void SenderDoesNotReceiveItsOwnMessage()
    {
        BlockingCollection<MessageInfo> teacherInbox = new BlockingCollection<MessageInfo>(), studentInbox = new BlockingCollection<MessageInfo>();
        MessageModeActiveMq teacher = Join("t1", "Teacher Li", teacherInbox);
        MessageModeActiveMq student = Join("s1", "Student Wang", studentInbox);

        Send(teacher, "Any questions?");
        // Waiting for the student to get the first message puts the reply after it in the
        // teacher's stream.
        Assert.Equal("Any questions?", Next(studentInbox).msg);
        Send(student, "No");

        Assert.Equal("No", Next(teacherInbox).msg);
    }

    [Fact]
    public void MessageWithNoTextIsDropped()
    {
        BlockingCollection<MessageInfo> teacherInbox = new BlockingCollection<MessageInfo>(), studentInbox = new BlockingCollection<MessageInfo>();
        MessageModeActiveMq teacher = Join("t1", "Teacher Li", teacherInbox);
        Join("s1", "Student Wang", studentInbox);

        // The empty message goes first. If it were delivered, Next would return it ahead of
        // "Hello".
        Send(teacher, "");
        Send(teacher, "Hello");

        Assert.Equal("Hello", Next(studentInbox).msg);
        MessageInfo more;
        // Nothing more arrives within one second, so the empty message was not delivered after
        // "Hello" either.
        Assert.False(studentInbox.TryTake(out more, TimeSpan.FromSeconds(1)));
    }

    // A join retried after the broker could not be reached gets the room's messages.
    [Fact]
    public void ConsumerRetriedAfterAnUnreachableBrokerReceives()
    {
        BlockingCollection<MessageInfo> studentInbox = new BlockingCollection<MessageInfo>();
        MessageModeActiveMq teacher = Join("t1", "Teacher Li", new BlockingCollection<MessageInfo>());
        // The client is built directly instead of through Join, and port 1 on loopback is expected
        // to have no listener, so the first InitConsumer fails.
        MessageModeActiveMq student = new MessageModeActiveMq { brokerUri = "tcp://127.0.0.1:1", TopicName = "room1", clientId = "s1", UserName = "Student Wang" };
        student.EventRecvMsg += (ref MessageInfo info) => studentInbox.Add(info);
        Assert.Equal(-1, student.InitConsumer());
        // The same object is retried with only the URI changed, so a failed init must leave it
        // able to init again.
        student.brokerUri = "tcp://127.0.0.1:" + broker.Port;
        Assert.Equal(0, student.InitConsumer());

        Send(teacher, "Welcome");
        Assert.Equal("Welcome", Next(studentInbox).msg);
    }
}
