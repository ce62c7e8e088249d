// Stand-in for the ActiveMQ broker that the chat connects to (none can be had here): a small topic
// broker for the frames of ActiveMq.cs. A published message goes to every durable subscription of its
// topic, keyed by client id and subscription name; a subscription whose client is away keeps its
// messages and hands them on when it is opened again. Nothing is written to disk.
// Started as a program it listens on the address and port it is given: Apache.NMS.exe [address [port]]
// (defaults 127.0.0.1 61616).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Apache.NMS.ActiveMQ;

namespace Apache.NMS.StandIn
{
    public class Broker
    {
        private class Subscription
        {
            public string Topic;
            public BinaryWriter Client;
            public readonly Queue<string[]> Waiting = new Queue<string[]>();
        }

        private readonly TcpListener listener;
        private readonly Dictionary<string, Subscription> subscriptions = new Dictionary<string, Subscription>();

        public Broker(IPAddress address, int port)
        {
            listener = new TcpListener(address, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Stop()
        {
            listener.Stop();
        }

        public static void Main(string[] args)
        {
            Broker broker = new Broker(IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1"), args.Length > 1 ? int.Parse(args[1]) : 61616);
            Console.WriteLine("broker listening on port " + broker.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            BinaryReader reader = new BinaryReader(client.GetStream());
            BinaryWriter writer = new BinaryWriter(client.GetStream());
            List<Subscription> opened = new List<Subscription>();
            try
            {
                while (true)
                {
                    char op = reader.ReadChar();
                    string[] fields = new string[op == 'C' ? 0 : 3];
                    for (int i = 0; i < fields.Length; i++)
                    {
                        fields[i] = Frame.ReadText(reader);
                    }
                    lock (subscriptions)
                    {
                        if (op == 'S')
                        {
                            Subscription subscription;
                            string key = fields[1] + "\n" + fields[2];
                            if (!subscriptions.TryGetValue(key, out subscription))
                            {
                                subscriptions[key] = subscription = new Subscription();
                            }
                            // Opened on another topic, a subscription starts anew.
                            if (subscription.Topic != fields[0])
                            {
                                subscription.Waiting.Clear();
                                subscription.Topic = fields[0];
                            }
                            // A second connection that opens the same client id and subscription
                            // name takes the subscription over here, while ActiveMQ refuses a
                            // client id that is already connected.
                            subscription.Client = writer;
                            opened.Add(subscription);
                            writer.Write(true);
                            writer.Flush();
                            while (subscription.Waiting.Count > 0 && Deliver(subscription, subscription.Waiting.Peek()))
                            {
                                subscription.Waiting.Dequeue();
                            }
                        }
                        else if (op == 'P')
                        {
                            string[] message = { fields[1], fields[2] };
                            foreach (Subscription subscription in subscriptions.Values)
                            {
                                if (subscription.Topic == fields[0] && !Deliver(subscription, message))
                                {
                                    subscription.Waiting.Enqueue(message);
                                }
                            }
                        }
                        else
                        {
                            Detach(opened, writer);
                        }
                    }
                }
            }
            catch (IOException) { }
            finally
            {
                lock (subscriptions)
                {
                    Detach(opened, writer);
                }
                client.Close();
            }
        }

        // Writes a message to the subscription's client; false when the client is away.
        private static bool Deliver(Subscription subscription, string[] message)
        {
            if (subscription.Client == null)
            {
                return false;
            }
            try
            {
                Frame.WriteText(subscription.Client, message[0]);
                Frame.WriteText(subscription.Client, message[1]);
                subscription.Client.Flush();
                return true;
            }
            catch (IOException)
            {
                subscription.Client = null;
                return false;
            }
        }

        private static void Detach(List<Subscription> opened, BinaryWriter writer)
        {
            foreach (Subscription subscription in opened)
            {
                if (subscription.Client == writer)
                {
                    subscription.Client = null;
                }
            }
            opened.Clear();
        }
    }
}
