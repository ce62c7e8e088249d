/*
 * Drives a live broadcast panel. StartPreview fetches the live console info from the server,
 * configures two camera panels and a document panel, and then initialises and starts the native
 * live library. The start/stop button flips the panel between idle and running, and
 * ReportLiveState sends the state to the server when a broadcast starts or stops. While running, a
 * 200 ms dispatcher timer moves stream-flow and frame-rate samples, queued by native callbacks,
 * into the labels. The same timer counts down to endTime, grants one extension, and then stops.
 * The room id and times are read from fields set by SetRoomId and SetTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using wfPlayWndCtrl;
using System.Windows.Threading;

namespace EduClientEx
{
    public partial class LiveCastNew : UserControl
    {
        /// <summary>
        /// Sent as LiveID in the console request and as LiveRoomID in state reports. When it is
        /// non-empty it also becomes picId3, the id handed to the document panel.
        /// </summary>
        private String liveRoomID;
        /// <summary>
        /// Integer timestamp from PubMethod.ConvertDateTimeInt, taken when the broadcast starts.
        /// Both the elapsed-time label and the reported TimeLength are measured from it.
        /// </summary>
        public int realBeginTime = 0;
        public int beginTime = 0;
        /// <summary>
        /// End of the slot in the same integer time. uiTimer counts down to it and adds 30 to it
        /// once, the first time it passes.
        /// </summary>
        public int endTime = 0;

        /// <summary>
        /// Idle until the first start. The button treats Running as "stop on click" and any other
        /// value as "start on click".
        /// </summary>
        public enuBroadcastStat gblBroadcastStat = enuBroadcastStat.liveBroadcastStatIdle;

        /// <summary>
        /// Created on each start. StopLive and UnInit stop it and set it to null.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer; 

        //新回调
        private libInterfaceLive.CallbackNetStateEx _delegateNetState;
        /// <summary>
        /// The delegates are kept in fields because native code holds only their function pointers.
        /// Without a managed reference, the garbage collector could reclaim a delegate while native
        /// code still calls it.
        /// </summary>
        private libInterfaceLive.CallbackStreamFlowEx _delegateStreamFlow;
        private libInterfaceLive.CallbackFrameRate _delegateStreamFrameRate;
        private libInterfaceLive.CallbackStreamResolution _delegateStreamResolution;

        /// <summary>
        /// Filled by OnStreamFlowEx and OnFrameRate for picId1 only. uiTimer consumes one sample
        /// per tick, oldest first.
        /// </summary>
        private List<UInt32> listStreamFlow = new List<uint>();
        private List<UInt32> listFrameRate = new List<uint>();

        /// <summary>
        /// Stream ids from the console response. picId1 and picId2 are the first two pictures and
        /// picId3 is the room id; an empty picId2 means there is no second camera stream.
        /// </summary>
        private String picId1 = "";
        private String picId2 = "";
        private String picId3 = "";

        private String docId1 = "";
        private String docId2 = "";

        private String docName1 = "";
        private String docName2 = "";

        private String docPath1 = "";
        private String docPath2 = "";

        //是否初始化
        public bool isInit = false;
        /// <summary>
        /// Set when endTime first passes and the extension begins. While it is set, a further
        /// overrun stops the broadcast and the button will not start a new one.
        /// </summary>
        public bool isStartFreeTime = false;
        public bool isDelay = false;

        public LiveCastNew()
        {
            InitializeComponent();
        }

        //设置直播房间号
        public void SetRoomId(String roomId)
        {
            liveRoomID = roomId;
        }

        //设置直播时间
        public void SetTime(int nBeginTime, int nEndTime)
        {
            this.beginTime = nBeginTime;
            this.endTime = nEndTime;
        }

        //0：没有按时开始 1是按时开始
        public int status
        {
            // When this is 1, starting a broadcast skips the Running report.
            set;
            get;
        }

        /// <summary>
        /// Packs the state with the room, user and time elapsed since realBeginTime, posts it and
        /// parses the reply. Transport failures and non-200 statuses are only shown to the user;
        /// nothing is returned, so the caller carries on either way.
        /// </summary>
        private void ReportLiveState(enuBroadcastStat stat)
        {
            String strReportLiveState = "";
            String strResp = "";

            //请求报文打包
            ReportLiveState.Req req = new ReportLiveState.Req();
            req.LiveRoomID = liveRoomID;
            req.UserID = UserInfo.userId;
            // The enum value itself is sent as IsOpen.
            req.IsOpen = (int)stat;

            // Example: a broadcast started at 1000 and reported at 1600 gives TimeLength 600, in
            // ConvertDateTimeInt's units.
            req.TimeLength = PubMethod.ConvertDateTimeInt(DateTime.Now) - realBeginTime;
            MsgBodyPackAndParse.PackReportLiveState(req, ref strReportLiveState);

            int nRet = HttpProtocol.GetResponse(strReportLiveState, ref strResp, HttpProtocol.Timeout);

            if (nRet != 0)
            {
                //失败
                CommMessageBox.Show("直播状态返回失败!", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }

            ReportLiveState.Resp resp = new ReportLiveState.Resp();
            MsgBodyPackAndParse.ParserReportLiveStateResp(strResp, ref resp);

            
            if (200 != resp.status)
            {
                String strMsg = "";
                // Status 900009 is handled as "the server ended the broadcast": the button is
                // reset, the stream is torn down locally and the next Start initialises it again.
                if (resp.status.ToString().Trim().Equals("900009"))
                {
                    isInit = false;
                    this.isStartFreeTime = false;
                    btnBeginRecord.Content = "开始直播";
                    // StopLive reports the stop itself; when that report gets 900009 too, StopLive
                    // is already running and is not called again.
                    if (stat != enuBroadcastStat.liveBroadcastStatStop)
                    {
                        StopLive();
                        UnInit();
                    }
                    strMsg = "直播结束";
                }
                else
                {
                    // Any other status is shown together with the text that HttpProtocol.ErrMsg
                    // holds for it.
                    strMsg = "更新直播状态失败_" + resp.status.ToString() + ": " + HttpProtocol.ErrMsg[resp.status];
                }

                CommMessageBox.Show(strMsg, MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
            } 
        }
        
        /// <summary>
        /// Tears down the native live session and stops the tick loop. It neither reports to the
        /// server nor resets labels; StopLive is the path that does those.
        /// </summary>
        public void UnInit()
        {
            //关闭预览流
            StopPreview();

            if(timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        private int OnNetStateEx(String strLiveId, libInterfaceLive.enuNetState state)
        {
            return 0;
        }

        /// <summary>
        /// Only samples for picId1 are kept, so the bit-rate label follows the first camera stream
        /// and samples for other ids are dropped.
        /// </summary>
        private int OnStreamFlowEx(String strLiveId, UInt32 nFlow)
        {
            if (this.picId1 == strLiveId)
            {
                this.listStreamFlow.Add(nFlow);
            }
            return 0;
        }

        private int OnStreamResolution(libInterfaceLive.enuResolution resolution)
        {
            // The resolution callback carries no stream id, so the value is stored under whichever
            // entry LiveVideoItemCtrlNew.itemName names when it arrives.
            LiveVideoItemCtrlNew.resolutions[LiveVideoItemCtrlNew.itemName] = resolution;
            return 0;
        }

        private int OnFrameRate(String strLiveId, UInt32 nFrameRate)
        {
            if (this.picId1 == strLiveId)
            {
                this.listFrameRate.Add(nFrameRate);
            }
            return 0;
        }


        /// <summary>
        /// Registers the four native callbacks. With no user id it returns early and registers
        /// none, so no samples reach the labels.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (UserInfo.userId == "")
            {
                return;
            }


            //连续回调
            _delegateNetState = new libInterfaceLive.CallbackNetStateEx(OnNetStateEx);
            _delegateStreamFlow = new libInterfaceLive.CallbackStreamFlowEx(OnStreamFlowEx);
            _delegateStreamFrameRate = new libInterfaceLive.CallbackFrameRate(OnFrameRate);
            _delegateStreamResolution = new libInterfaceLive.CallbackStreamResolution(OnStreamResolution);

            libInterfaceLive.SetCallbackNetStateEx(_delegateNetState);
            libInterfaceLive.SetCallbackStreamFlowEx(_delegateStreamFlow);
            libInterfaceLive.SetCallbackFrameRate(_delegateStreamFrameRate);
            libInterfaceLive.SetCallbackStreamResolution(_delegateStreamResolution);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reports Stop before anything is torn down. It then switches the child panels out of work
        /// mode, resets state and labels, stops each panel's stream and finally stops the tick
        /// loop.
        /// </summary>
        private void StopLive()
        {
            this.ReportLiveState(enuBroadcastStat.liveBroadcastStatStop);

            liveCtrlA.SetStartWork(false);
            liveCtrlB.SetStartWork(false);
            liveDocument.SetStartWork(false);
            livePush.SetWorkStart(false);
            gblBroadcastStat = enuBroadcastStat.liveBroadcastStatStop;
            btnBeginRecord.Content = "开始直播";
            labelSurplusTime.Content = "00:00:00";
            labelBitRate.Content = "直播码率：0kps";
            labelFrameRate.Content = "直播帧率：0fps";
            labelLiveTime.Content = "直播时长：00:00:00";
            labelLiveState.Content = "直播状态：未开始";

            // Unlike UnInit, this path does not call StopPreview.
            livePush.StopLive();
            liveCtrlA.StopLive();
            liveCtrlB.StopLive();
            liveDocument.StopLive();

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        /// <summary>
        /// Toggles the broadcast. While running, it asks before stopping. Otherwise it runs
        /// StartPreview when not yet initialised, puts the panels into work mode, records
        /// realBeginTime and starts the timer.
        /// </summary>
        private void btnBeginRecord_Click(object sender, RoutedEventArgs e)
        {
            // Once the extension has been used, a click only shows the ended message. If the
            // broadcast is still running, it falls through to the stop prompt.
            if (this.isStartFreeTime)
            {
                CommMessageBox.Show("您的直播已经停止", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel);
                if(gblBroadcastStat != enuBroadcastStat.liveBroadcastStatRunning)
                    return;
            }
            if (gblBroadcastStat == enuBroadcastStat.liveBroadcastStatRunning)
            {
                if (CommMessageBox.Show("是否停止直播？", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel))
                {
                    StopLive();
                }
                // This is cleared even when the prompt is cancelled, so the next start after any
                // later stop calls StartPreview again.
                isInit = false;
                return;
            }

            if (!isInit)
            {
                // A failed preview has shown its message; the broadcast does not start.
                if (!StartPreview())
                    return;
                isInit = true;
            }

            
            // With an empty room id nothing starts, although StartPreview may already have run and
            // set isInit.
            if ("" != liveRoomID)
            {
                liveCtrlA.SetStartWork(true);
                liveCtrlB.SetStartWork(true);
                liveDocument.SetStartWork(true);
                livePush.SetWorkStart(true);

                realBeginTime = PubMethod.ConvertDateTimeInt(DateTime.Now);
                labelLiveState.Content = "正在直播";
                btnBeginRecord.Content = "停止直播";
                gblBroadcastStat = enuBroadcastStat.liveBroadcastStatRunning;

                // Ticks come every 200 ms at Background priority on this control's dispatcher, so
                // they run on the UI thread after input and rendering work.
                timer = new System.Windows.Threading.DispatcherTimer(new TimeSpan(0, 0, 0, 0, 200), System.Windows.Threading.DispatcherPriority.Background, new EventHandler(uiTimer), this.Dispatcher);
                timer.Start();
                // When status is 1, only the Running report at start is skipped; StopLive still
                // sends the Stop report.
                if(this.status != 1)
                    ReportLiveState(enuBroadcastStat.liveBroadcastStatRunning);             
            }
        }

        /// <summary>
        /// Each tick shows and removes at most one queued sample from each list. It then recomputes
        /// the countdown to endTime and the time elapsed since realBeginTime.
        /// </summary>
        private void uiTimer(object sender, EventArgs e)
        {
            if(this.listStreamFlow.Count > 0)
            {
                // Multiplied before the division, so 12,345 bytes gives 98 kbps.
                UInt32 bitRate = this.listStreamFlow[0] * 8 / 1000;
                this.labelBitRate.Content = String.Format("直播码率：{0}kbps", bitRate);
                this.listStreamFlow.RemoveAt(0);
            }
            if (this.listFrameRate.Count > 0)
            {
                UInt32 frameRate = this.listFrameRate[0];
                this.labelFrameRate.Content = String.Format("直播帧率：{0}fps", frameRate);
                this.listFrameRate.RemoveAt(0);
            }

            TimeSpan ts = PubMethod.ConvertToDateTime(this.endTime) - DateTime.Now;
            // On the first overrun, endTime is pushed back by 30 and the label switches to the
            // final countdown. The span is recomputed so that this tick shows the extended time
            // instead of stopping.
            if (ts.TotalMilliseconds < 0 && !isStartFreeTime)
            {
                this.isDelay = true;
                if (isDelay)
                {
                    this.endTime += 30;
                }
                this.SurplusTime.Content = "本次直播即将结束,倒计时：";
                isStartFreeTime = true;
                ts = PubMethod.ConvertToDateTime(this.endTime) - DateTime.Now;
            }
            // A second overrun during the extension ends the broadcast from the timer. The labels
            // below are still written by this tick.
            if(ts.TotalMilliseconds < 0 && isStartFreeTime)
            {
                StopLive();
            }
            labelSurplusTime.Content = PubMethod.GetShowTimeBySpan(ts);

            TimeSpan tsLive = (DateTime.Now - PubMethod.ConvertToDateTime(this.realBeginTime));
            this.labelLiveTime.Content = "直播时长：" + PubMethod.GetShowTimeBySpan(tsLive);
        }


        //开始预览
        public bool StartPreview()
        {
            //请求直播控制台
            GetLiveConsoleInfo.Req req = new GetLiveConsoleInfo.Req();
            req.LiveID = this.liveRoomID;

            String strReq = "";
            String strResp = "";

            MsgBodyPackAndParse.PackGetLiveConsoleInfoReq(req, ref strReq);

            int nRet = HttpProtocol.GetResponse(strReq, ref strResp, HttpProtocol.Timeout);
            if (nRet != 0)
            {
                CommMessageBox.Show("获取直播信息失败", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return false;
            }

            GetLiveConsoleInfo.Resp resp = new GetLiveConsoleInfo.Resp();
            MsgBodyPackAndParse.ParserGetLiveConsoleInfoResp(strResp, ref resp);

            if (200 != resp.status)
            {
                CommMessageBox.Show("当前没有直播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return false;
            }

            // An empty PictureList is rejected before any field or control changes.
            if (resp.data.PictureList.Count <= 0)
            {
                CommMessageBox.Show("当前没有直播", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return false;
            }


            //第一个直播ID：
            picId1 = resp.data.PictureList[0].pic_id;

            liveCtrlA.checkLive.IsEnabled = false;
            // Each video_src code enables one radio button on panel A. Codes other than "1", "2"
            // and "4" are ignored, and buttons not named keep their previous state.
            foreach (String s in resp.data.PictureList[0].video_src)
            {
                switch (s)
                {
                    case "1":
                        liveCtrlA.radioButtonVideo1.IsEnabled = true;
                        break;
                    case "2":
                        liveCtrlA.radioButtonVideo2.IsEnabled = true;
                        break;
                    case "4":
                        liveCtrlA.radioButtonVideo3.IsEnabled = true;
                        break;
                }
            }


            //如果存在第二个直播IDp
            picId2 = "";
            // picId2 has just been cleared, so a response with one picture leaves it empty; panel
            // B is then disabled and gets no preview.
            if (resp.data.PictureList.Count > 1)
            {
                picId2 = resp.data.PictureList[1].pic_id;

                liveCtrlB.checkLive.IsEnabled = false;

                foreach (String s in resp.data.PictureList[1].video_src)
                {
                    switch (s)
                    {
                        case "1":
                            liveCtrlB.radioButtonVideo1.IsEnabled = true;
                            break;
                        case "2":
                            liveCtrlB.radioButtonVideo2.IsEnabled = true;
                            break;
                        case "4":
                            liveCtrlB.radioButtonVideo3.IsEnabled = true;
                            break;
                    }
                   
                }
            }
            else if (resp.data.PictureList.Count == 1)
            {
                liveCtrlB.checkLive.IsEnabled = false;
                liveCtrlB.radioButtonVideo1.IsEnabled = false;
                liveCtrlB.radioButtonVideo2.IsEnabled = false;
                liveCtrlB.radioButtonVideo3.IsEnabled = false;
                liveCtrlB.button.IsEnabled = false;
            }

            // Without DocInfo, every document control is disabled; this method never re-enables
            // them when DocInfo is present.
            if (resp.data.DocInfo == null)
            {
                liveDocument.checkLive.IsEnabled = false;
                liveDocument.radioButtonDocument1.IsEnabled = false;
                liveDocument.radioButtonDocument2.IsEnabled = false;
                liveDocument.radioButtonDocument3.IsEnabled = false;
                liveDocument.buttonOpenFile.IsEnabled = false;
                liveDocument.lastPage.IsEnabled = false;
                liveDocument.nextPage.IsEnabled = false;
                liveDocument.btnScreen.IsEnabled = false;
            }


            // picId3 is not cleared here, so with an empty room id it keeps any earlier value.
            if (this.liveRoomID != "")
            {
                this.picId3 = this.liveRoomID;
            }

            //初始化直播
            if (libInterfaceLive.InitLive(liveCtrlA.GetPreviewVideoCtrlHandle(), liveCtrlA.GetOutVideoCtrlHandle(),
                liveCtrlB.GetPreviewVideoCtrlHandle(), liveCtrlB.GetOutVideoCtrlHandle(), "rtsp://10.1.0.10/stream1", "rtsp://10.1.0.11/stream1", "rtmp://live.example", UserInfo.userId, picId1, picId2, picId3) != 0)
            {
                // InitLive receives panel A's preview and output handles, then panel B's, followed
                // by three source URLs, the user id and the three stream ids. Any non-zero result
                // counts as failure.
                CommMessageBox.Show("直播初始化失败，请检查音视频设备是否正常开启！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return false;
            }

            //开始直播
            if (libInterfaceLive.StartLive() != 0)
            {
                CommMessageBox.Show("直播初始化失败，请检查音视频设备是否正常开启！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                return false;
            }

            // Previews start only after StartLive succeeds. Panel B and the document panel are
            // wired up only when their ids are non-empty.
            liveCtrlA.SetRtspUrl("rtsp://10.1.0.10/stream1", "rtsp://10.1.0.11/stream1", "rtmp://live.example:1936/phonelive/");
            libInterfaceLive.PreviewVideo(liveCtrlA.GetPreviewVideoCtrlHandle(), liveCtrlA.GetCurRtspUrl());
            liveCtrlA.SetLiveId(picId1);
            liveCtrlA.SetRoomId(liveRoomID);
            this.livePush.setLiveId1(picId1);
            if ("" != picId2)
            {
                liveCtrlB.SetRtspUrl("rtsp://10.1.0.10/stream1", "rtsp://10.1.0.11/stream1", "rtmp://live.example:1936/phonelive/");
                libInterfaceLive.PreviewVideo(liveCtrlB.GetPreviewVideoCtrlHandle(), liveCtrlB.GetCurRtspUrl());
                liveCtrlB.SetLiveId(picId2);
                liveCtrlB.SetRoomId(liveRoomID);
                this.livePush.setLiveId2(picId2);
            }

            if ("" != picId3)
            {
                liveDocument.setLiveID(picId3);
                liveDocument.SetRoomId(liveRoomID);
                this.livePush.setLiveId3(picId3);
            }

            return true;
        }

        //停止预览
        public void StopPreview()
        {
            // Stops before UnInitLive, mirroring the InitLive-then-StartLive order.
            libInterfaceLive.StopLive();
            libInterfaceLive.UnInitLive();
        }
    }
}
