/*
 * Drives one picture tile: radio buttons pick one of three sources to preview, the button switches
 * that source into the output window, and the check box starts or stops pushing it. Each start or
 * stop is reported to the server as a picture status over HTTP. The owner passes in the ids, the
 * URLs and the work flag through setters before the tile is used. The steps run in order: choosing
 * a source enables the button, and clicking the button enables `checkLive`. `resolutions`,
 * `resolution` and `itemName` are static, so all tiles share them, keyed by each tile's `Name`.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// LiveVideoItemCtrlNew.xaml 的交互逻辑
    /// </summary>
    public partial class LiveVideoItemCtrlNew : UserControl
    {
        private string roomId = "";
        /// <summary>
        /// An entry is added with 1080P the first time a tile's button is clicked, keyed by that
        /// tile's `Name`; nothing here replaces it later.
        /// </summary>
        public static Dictionary<string, libInterfaceLive.enuResolution> resolutions = new Dictionary<string, libInterfaceLive.enuResolution>();

        public LiveVideoItemCtrlNew()
        {
            InitializeComponent();
            // Makes the first source the default, which matches the default `index` of 0.
            radioButtonVideo1.IsChecked = true;
        }

        string liveId;

        string rtspUrl1;
        string rtspUrl2;
        string rtmpUrl;
        string rtmpBaseUrl;

        bool bWork;
        int index;
        public static libInterfaceLive.enuResolution resolution;
        public static string itemName;

        public string ItemName
        {
            get { return title.Text; }
            // Uses the title as the group name of the three radio buttons, so tiles with different
            // titles keep separate selections and do not uncheck each other.
            set { title.Text = value; radioButtonVideo1.GroupName = ItemName;
                radioButtonVideo2.GroupName = ItemName;radioButtonVideo3.GroupName = ItemName;
            }
        }
        
        public void SetLiveId(string strLiveId)
        {
            liveId = strLiveId;
        }
        
        public void SetRoomId(string id)
        {
            roomId = id;
        }

        /// <summary>
        /// The third URL is stored twice: `rtmpBaseUrl` keeps it as given, while `rtmpUrl` is
        /// rebuilt from it each time the third source is chosen.
        /// </summary>
        public void SetRtspUrl(string url1,string url2,string url3)
        {
            rtspUrl1 = url1;
            rtspUrl2 = url2;
            rtmpUrl = url3;
            rtmpBaseUrl = url3;
        }
        /// <summary>
        /// 设置是否开始互动直播
        /// </summary>
        /// <param name="bWork"></param>
        public void SetStartWork(bool bWork)
        {
            this.bWork = bWork;
        }
        
        //前一路地址 
        public string GetCurRtspUrl()
        {
            // Both index 1 and index 2 return `rtspUrl2`.
            if(index!=0)
                return rtspUrl2;
            return rtspUrl1;
        }
        public IntPtr GetPreviewVideoCtrlHandle()
        {
            return previewVideoCtrl.GetPlayWndHandle();
        }
        public IntPtr GetOutVideoCtrlHandle()
        {
            return outVideoCtrl.GetPlayWndHandle();
        }
        /// <summary>
        /// 外部关闭直播源时，关闭这里的直播源状态
        /// 这个函数会引起的问题是：关闭直播时会再激发UpdatePictureStats接口，
        /// 其实不是真正的关闭直播。
        /// </summary>
        public void StopLive()
        {
            if (!(bool)checkLive.IsChecked)
                return;
            checkLive.IsChecked = !(bool)checkLive.IsChecked;
            CheckLive();
        }
        //获取录制地址
        private string getURL()
        {
            string fileName = UserInfo.userId + "_" + liveId + "_" + System.DateTime.Now.ToString("yyyyMMdd") + "_rec.mp4";
            return "http://srcplayback.example/live/" + UserInfo.userId + "/" + System.DateTime.Now.ToString("yyyyMMdd") + "/" + liveId + "/" + fileName;
        }
        //打开或关闭直播 
        private void CheckLive()
        {
            // Built for both branches: `PictureID` is this tile's `liveId` and `LiveID` is the
            // room id. The status is 1 on start and 2 on stop.
            UpdatePictureStatus.Req updatePictureStatusReq = new UpdatePictureStatus.Req();
            updatePictureStatusReq.PictureID = liveId;
            updatePictureStatusReq.LiveID = roomId;
            string bodyString = "";
            string resultBody = "";
            if ((bool)checkLive.IsChecked)//直播
            {
                if (!bWork)
                {
                    CommMessageBox.Show("未开始直播！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    checkLive.IsChecked = !(bool)checkLive.IsChecked;
                    return;
                }

                if ("" == liveId || liveId == null)
                {
                    CommMessageBox.Show("当前播放地址不可用！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    checkLive.IsChecked = !(bool)checkLive.IsChecked;
                    return;
                }

                string localUrl = "";
                libInterfaceLive.StartRtmp(liveId, localUrl, outVideoCtrl.GetPlayWndHandle());
                updatePictureStatusReq.PictureStatus = 1;
            }
            else//停止直播
            {
                libInterfaceLive.StopRtmp(liveId, outVideoCtrl.GetPlayWndHandle());
                updatePictureStatusReq.PictureStatus = 2;
            }
            MsgBodyPackAndParse.PackUpdatePictureStatusReq(updatePictureStatusReq, ref bodyString);

            // Sent after every start or stop that gets this far. A nonzero result only shows a
            // message and leaves the check box as it is.
            int ret = HttpProtocol.GetResponse(bodyString, ref resultBody, HttpProtocol.Timeout);
            if (ret != 0)
            {
                CommMessageBox.Show("上报图像状态失败", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
            }

        }

        private void radioButtonVideo1_Checked(object sender, RoutedEventArgs e)
        {
            index = 0;
            button.IsEnabled = true;
            if (rtspUrl1 == null)
                return;
            libInterfaceLive.PreviewVideo(previewVideoCtrl.GetPlayWndHandle(), rtspUrl1);
        }

        private void radioButtonVideo2_Checked(object sender, RoutedEventArgs e)
        {
            index = 1;
            button.IsEnabled = true;
            if (rtspUrl2 == null)
                return;
            libInterfaceLive.PreviewVideo(previewVideoCtrl.GetPlayWndHandle(), rtspUrl2);
        }

        private void radioButtonVideo3_Checked(object sender, RoutedEventArgs e)
        {
            index = 2;
            button.IsEnabled = true;

            rtmpUrl = rtmpBaseUrl + UserInfo.userId + "_" + roomId;

            libInterfaceLive.PreviewVideo(previewVideoCtrl.GetPlayWndHandle(), rtmpUrl);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Walks up from the button through its parent Grid to the tile, so the button must sit
            // directly in a Grid that is the tile's content.
            LiveVideoItemCtrlNew itemCtrlNew = (LiveVideoItemCtrlNew)((Grid)((Button)sender).Parent).Parent;
            itemName = itemCtrlNew.Name;
            if (!resolutions.ContainsKey(itemCtrlNew.Name))
            {
                resolutions.Add(itemCtrlNew.Name, libInterfaceLive.enuResolution.FP_ENC_1080P);
            }
            checkLive.IsEnabled = true;

            // Picks the URL by `index`: 2 gives `rtmpUrl`, 0 gives `rtspUrl1`, and anything else
            // gives `rtspUrl2`.
            libInterfaceLive.SwitchToLive((2==index)?rtmpUrl: ((index==0)?rtspUrl1: rtspUrl2), outVideoCtrl.GetPlayWndHandle(), liveId, true);
        }

        private void checkLive_Click(object sender, RoutedEventArgs e)
        {
            CheckLive();
            // Runs after `CheckLive` and walks CheckBox, Grid, Grid, tile. The lookup finds an
            // entry once `button_Click` has run for this tile, and that click is also what enables
            // `checkLive`.
            LiveVideoItemCtrlNew itemCtrlNew = (LiveVideoItemCtrlNew)((Grid)((Grid)((CheckBox)sender).Parent).Parent).Parent;
            resolution = resolutions[itemCtrlNew.Name];
        }

    }
}
