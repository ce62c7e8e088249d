/*
 * Shows live network quality for the current user. A DispatcherTimer is created stopped and
 * exposed through NetTimer, so the owner decides when it runs. Once started, it sends an
 * asynchronous ping to ConfigData.PingHost every 500 ms. PingCompletedCallback turns each reply
 * into a delay, a loss percentage and a coloured quality label, or shows the offline state on
 * failure. Byte-count samples arrive separately through OnStreamFlowEx into two queues, and each
 * successful ping shows and removes the oldest upload and download sample. SetUserid must be
 * called first so that samples can be matched to this user.
 */
using static EduClientEx.libInterfaceClass;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Threading;

namespace EduClientEx
{
    /// <summary>
    /// NetworkInfo.xaml 的交互逻辑
    /// </summary>
    public partial class NetworkInfo : UserControl
    {
        public NetworkInfo()
        {
            InitializeComponent();
            // Kept in a public field so the owner can hand OnStreamFlowEx out as the flow-sample
            // callback; holding the reference keeps the delegate alive for as long as this control
            // is alive.
            this._delegateStreamFlow = new libInterfaceClass.CallbackStreamFlowEx(this.OnStreamFlowEx);

            // One Ping instance is reused for every tick, and all of its results come back through
            // PingCompletedCallback.
            pingSender.PingCompleted += new PingCompletedEventHandler(PingCompletedCallback);

            // Set once here and passed with every send, so each probe carries the whole buffer
            // unfragmented.
            options.DontFragment = true;
            
          
            // Ticks every 500 ms at Background priority on the creating thread's dispatcher; the
            // Stop below leaves it idle until a caller starts it through NetTimer.
            netTimer = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, 500), DispatcherPriority.Background, new EventHandler(netTimerFun), System.Windows.Threading.Dispatcher.CurrentDispatcher);
            if(netTimer != null)
            {
                netTimer.Stop();
            }
            
            
            
        }

        /// <summary>
        /// Payload sent with every ping; its length is the reference that the echoed reply length
        /// is compared against to compute loss.
        /// </summary>
        private static string data = "$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$";
        public libInterfaceClass.CallbackStreamFlowEx _delegateStreamFlow;
        private string userid;
        /// <summary>
        /// Lets the owner start and stop probing; nothing in this control starts the timer itself.
        /// </summary>
        public DispatcherTimer NetTimer
        {
            get
            {
               return netTimer;
            }
        }

        /// <summary>
        /// Must be set before samples arrive: OnStreamFlowEx matches incoming ids against this
        /// value plus a send or recv suffix.
        /// </summary>
        public void SetUserid(string uid)
        {
            userid = uid;
        }
        /// <summary>
        /// FIFO queues of raw byte counts per direction, filled by OnStreamFlowEx and drained by at
        /// most one entry per successful ping.
        /// </summary>
        private List<uint>  listStreamUpFlow = new List<uint>();
        private List<uint> listStreamDownFlow = new List<uint>();
        private DispatcherTimer netTimer;
        private Ping pingSender = new Ping();
        PingOptions options = new PingOptions();
        AutoResetEvent waiter = new AutoResetEvent(false);


        private string pingHost = ConfigData.PingHost;

        /// <summary>
        /// Quality labels ordered from best to worst delay band; the last entry is shown when the
        /// host can't be reached.
        /// </summary>
        private string[] netStateTexts = { "非常好", "很好", "正常", "较差", "非常差", "请检查本地网络环境" };
        private byte[] buffer = Encoding.ASCII.GetBytes(data);
        /// <summary>
        /// Ping timeout in milliseconds, well under the 500 ms tick interval.
        /// </summary>
        int timeout = 120;
        /// <summary>
        /// Counts consecutive exceptions thrown by SendAsync; a successful reply resets it to zero.
        /// </summary>
        private int expCount = 0;

        /// <summary>
        /// Routes a sample by id: for user u, "usend" goes to the upload queue and "urecv" to the
        /// download queue, and any other id is ignored. Returns 0 in every case.
        /// </summary>
        private int OnStreamFlowEx(string UserId, uint nFlow)
        {
            if (UserId.Equals(userid + "send"))
            {
                listStreamUpFlow.Add(nFlow);
            }
            else if (UserId.Equals(userid + "recv"))
            {
                listStreamDownFlow.Add(nFlow);
            }
            return 0;
        }

        /// <summary>
        /// Only fires the probe; its results are handled in PingCompletedCallback, not here.
        /// </summary>
        private void netTimerFun(object sender, EventArgs e)
        {
            
            try
            {
                pingSender.SendAsync(pingHost, timeout, buffer,options,null);

            }

            catch (System.Exception)
            {
                // SendAsync throws synchronously, for example while the previous ping is still
                // pending. One failure is tolerated; from the second in a row, the panel shows the
                // offline display.
                expCount++;
                if(expCount>=2)
                {
                    this.uplinkvalue.Content = "0kb/s";
                    this.downlinkvalue.Content = "0kb/s";
                    this.netstatevalue.Content = netStateTexts[5];
                    this.netstatevalue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xD6, 0x39, 0x3B));
                    this.pktlossvalue.Content = "100%";
                    this.netdelayvalue.Content = "--ms";
                
                }
             
            }
            
           
        }


        /// <summary>
        /// Cancelled pings change nothing, and errors show the offline state. Only a Success status
        /// updates delay, loss, quality and rates; any other status leaves the labels as they were.
        /// </summary>
        private void PingCompletedCallback(object sender, PingCompletedEventArgs e)
        {
            if (e.Cancelled)
            {

                return;
            }
            if (e.Error != null)
            {

                this.uplinkvalue.Content = "0kb/s";
                this.downlinkvalue.Content = "0kb/s";
                this.netstatevalue.Content = netStateTexts[5];
                this.netstatevalue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xD6, 0x39, 0x3B));
                this.pktlossvalue.Content = "100%";
                this.netdelayvalue.Content = "--ms";
               
              
               
                return;
            }
            PingReply reply = e.Reply;

            if (reply.Status == IPStatus.Success)
            {
                expCount = 0;
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {

                    // The round trip is halved as a one-way delay estimate. For example, an 85 ms
                    // round trip gives 42 after integer division, which falls in the under-50 band
                    // and shows the second label.
                    long time = reply.RoundtripTime / 2;
                    this.netdelayvalue.Content = string.Format("{0}ms", time.ToString());
                    int replyLength = reply.Buffer.Length;
                    // Loss is the share of the sent buffer missing from the echo: an equal-length
                    // reply gives 0% and an empty one 100%.
                    double lossPercent = (double)(buffer.Length - replyLength) / buffer.Length * 100;
                    this.pktlossvalue.Content = string.Format("{0}%", lossPercent.ToString());
                    
                    // Bands on the halved delay: under 30, 50, 100 and 200 ms map to labels 0 to
                    // 3, and anything larger maps to label 4.
                    if (time < 30)
                    {

                        this.netstatevalue.Content = netStateTexts[0];
                        this.netstatevalue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x10, 0xB6, 0x18));
                       
                    }
                    else if (time < 50)
                    {
                        this.netstatevalue.Content = netStateTexts[1];
                        this.netstatevalue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x10, 0xB6, 0x5E));

                        
                    }
                    else if (time < 100)
                    {
                        this.netstatevalue.Content = netStateTexts[2];
                        this.netstatevalue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x95, 0xD8));
                        
                    }
                    else if (time < 200)
                    {
                        this.netstatevalue.Content = netStateTexts[3];
                        this.netstatevalue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xC4, 0xCA, 0x1F));

                      
                    }
                    else
                    {
                        this.netstatevalue.Content = netStateTexts[4];
                        this.netstatevalue.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xD6, 0x39, 0x3B));

                       
                    }

                }));
                // Posted separately from the delay update; a direction with an empty queue simply
                // keeps its previous rate text.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {

                    if (listStreamUpFlow.Count > 0)
                    {
                        
                        // The uint division by 1000 truncates before scaling, so a sample of 12345
                        // gives 12 * 0.8 = 9.6.
                        double kbps = listStreamUpFlow[0] / 1000 * 0.8;

                        this.uplinkvalue.Content = string.Format("{0}kb/s", kbps.ToString());
                        // Removing the shown sample means each ping consumes one sample per
                        // direction, oldest first.
                        listStreamUpFlow.RemoveAt(0);
                    }

                    if (listStreamDownFlow.Count > 0)
                    {
                        
                        double kbps = listStreamDownFlow[0] / 1000 * 0.8;

                        this.downlinkvalue.Content = string.Format("{0}kb/s", kbps.ToString());
                        listStreamDownFlow.RemoveAt(0);
                        
                    }

                }));

            }
        }


        
    }
}
