/*
 * Collects third-party push addresses typed into seven text boxes and forwards the selected
 * picture to all of them at once. The text boxes share three handlers: they show a prompt in an
 * empty box, clear the prompt on click, and rebuild `urls`, which holds one entry per destination.
 * The setters and radio buttons choose which live id is the source. `checkLive` then either starts
 * forwarding to every stored address with `StartThirdRtmp` or stops it for the id that was
 * recorded at start. Starting fails unless `SetWorkStart(true)` has been called, a picture is
 * selected and at least one address is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// LivePushThird.xaml 的交互逻辑
    /// </summary>
    public partial class LivePushThird : UserControl
    {

        private string PromptPush = "请输入推流地址";
        private string PromptMark = "请输入直播码";
        private string PromptName = "其他直播";
        /// <summary>
        /// Has at most five keys, one per destination, because the two address-plus-code pairs
        /// share one key each. Its values are handed to `StartThirdRtmp` in dictionary order.
        /// </summary>
        private Dictionary<string, string> urls = new Dictionary<string, string>();

        public LivePushThird()
        {
            InitializeComponent();

            // All seven boxes share the same handlers, which tell the boxes apart by comparing the
            // sender with each field.
            textbox_yk.TextChanged += TextChanged;
            textbox_hy.TextChanged += TextChanged;
            textbox_dy.TextChanged += TextChanged;
            textbox_dy_ma.TextChanged += TextChanged;
            textbox_xm.TextChanged += TextChanged;
            textbox_xm_ma.TextChanged += TextChanged;
            textbox_defined_url.TextChanged += TextChanged;
            textbox_yk.PreviewMouseDown += MouseButtonEvent;
            textbox_hy.PreviewMouseDown += MouseButtonEvent;
            textbox_dy.PreviewMouseDown += MouseButtonEvent;
            textbox_dy_ma.PreviewMouseDown += MouseButtonEvent;
            textbox_xm.PreviewMouseDown += MouseButtonEvent;
            textbox_xm_ma.PreviewMouseDown += MouseButtonEvent;
            textbox_defined_url.PreviewMouseDown += MouseButtonEvent;
            textbox_yk.LostFocus += LostFocusEvent;
            textbox_hy.LostFocus += LostFocusEvent;
            textbox_dy.LostFocus += LostFocusEvent;
            textbox_dy_ma.LostFocus += LostFocusEvent;
            textbox_xm.LostFocus += LostFocusEvent;
            textbox_xm_ma.LostFocus += LostFocusEvent;
            textbox_defined_url.LostFocus += LostFocusEvent;
        }

        string liveId1;
        string liveId2;
        string liveId3;
        /// <summary>
        /// Set only from outside through `SetWorkStart`; while it is false, `CheckLive` refuses to
        /// start.
        /// </summary>
        bool bWork;
        /// <summary>
        /// Stays null until a radio button is checked, and `CheckLive` refuses to start while it is
        /// null or empty.
        /// </summary>
        string liveID;
        /// <summary>
        /// The id forwarding was started with; stop is sent for it, whatever picture is selected
        /// since.
        /// </summary>
        string pushLiveID;
        public void setLiveId1(string id)
        {
            liveId1 = id;
        }
        public void setLiveId2(string id)
        {
            liveId2 = id;
        }
        public void setLiveId3(string id)
        {
            liveId3 = id;
        }
        public void SetWorkStart(bool work)
        {
            bWork = work;
        }

        /// <summary>
        /// Switches the picture at once but leaves forwarding that is already running alone,
        /// because stopping uses `pushLiveID`, not this id.
        /// </summary>
        private void radioButtonVideo1_Checked(object sender, RoutedEventArgs e)
        {
            liveID = liveId1;
            libInterfaceLive.SwitchPic(liveId1);
        }

        private void radioButtonVideo2_Checked(object sender, RoutedEventArgs e)
        {
            liveID = liveId2;
            libInterfaceLive.SwitchPic(liveId2);
        }

        private void radioButtonVideo3_Checked(object sender, RoutedEventArgs e)
        {
            liveID = liveId3;
            libInterfaceLive.SwitchPic(liveId3);
        }

        private void checkLive_Click(object sender, RoutedEventArgs e)
        {
            CheckLive();
        }

        public void StopLive()
        {
            // Returns when the box is not checked, so `StopThirdRtmp` is never sent for forwarding
            // that is not running. Otherwise it unchecks the box and runs the stop branch.
            if (!(bool)checkLive.IsChecked)
                return;
            checkLive.IsChecked = !(bool)checkLive.IsChecked;
            CheckLive();
        }

        /// <summary>
        /// Reads the check state that the click has already toggled. Each failure path flips it
        /// back, so the box stays checked only after `StartThirdRtmp` returned 0.
        /// </summary>
        private void CheckLive()
        {
            if ((bool)checkLive.IsChecked)//直播
            {
                if (!bWork)
                {
                    CommMessageBox.Show("未开始直播！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    checkLive.IsChecked = !(bool)checkLive.IsChecked;
                    return;
                }

                if (liveID == "" || liveID == null)
                {
                    CommMessageBox.Show("当前画面不可用！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    checkLive.IsChecked = !(bool)checkLive.IsChecked;
                    return;
                }
                if (urls.Count < 1)
                {
                    CommMessageBox.Show("请添加第三方地址！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    checkLive.IsChecked = !(bool)checkLive.IsChecked;
                    return;
                }

                // The count and the addresses are passed separately. For example, with two stored
                // entries the call gets 2 and an array of two strings.
                int ret = libInterfaceLive.StartThirdRtmp(liveID, urls.Count, urls.Values.ToArray());
                if (ret != 0)
                {
                    CommMessageBox.Show("所选的推流源没有开启！", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
                    checkLive.IsChecked = !(bool)checkLive.IsChecked;
                    return;
                }
                // Recorded only on success. Unchecking is possible only after a successful start,
                // so the stop branch always has this id.
                pushLiveID = liveID;
            }
            else
            {
                libInterfaceLive.StopThirdRtmp(pushLiveID);
            }
        }

        /// <summary>
        /// Refills an emptied box with its prompt: the two code boxes get `PromptMark` and the rest
        /// get `PromptPush`. Setting `Text` raises `TextChanged`, which removes that box's entry.
        /// </summary>
        private void LostFocusEvent(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            if (tb.Equals(textbox_yk) && tb.Text.Equals(""))
                tb.Text = this.PromptPush;
            if (tb.Equals(textbox_hy) && tb.Text.Equals(""))
                tb.Text = this.PromptPush;
            if (tb.Equals(textbox_dy) && tb.Text.Equals(""))
                tb.Text = this.PromptPush;
            if (tb.Equals(textbox_dy_ma) && tb.Text.Equals(""))
                tb.Text = this.PromptMark;
            if (tb.Equals(textbox_xm) && tb.Text.Equals(""))
                tb.Text = this.PromptPush;
            if (tb.Equals(textbox_xm_ma) && tb.Text.Equals(""))
                tb.Text = this.PromptMark;
            if (tb.Equals(textbox_defined_url) && tb.Text.Equals(""))
                tb.Text = this.PromptPush;
        }

        private void MouseButtonEvent(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Clicking clears only the prompt, so a typed address stays as it is.
            if (tb.Text.Equals(this.PromptPush) || tb.Text.Equals(this.PromptMark))
                tb.Text = "";
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // An address box stores its entry together with its code box.
            if (tb.Equals(textbox_dy) || tb.Equals(textbox_xm))
                tb = tb.Equals(textbox_dy) ? textbox_dy_ma : textbox_xm_ma;
            // Taken from the box after redirection, so for the two pairs the check below tests the
            // code box's text, not the address.
            string text = tb.Text;
            // The box's entry is dropped first, so an emptied box or its prompt leaves no stale
            // address.
            urls.Remove(tb.Equals(textbox_yk) ? "yingke" : tb.Equals(textbox_hy) ? "huya" : tb.Equals(textbox_dy_ma) ? "douyu" : tb.Equals(textbox_xm_ma) ? "xiongmao" : "define");
            if (!text.Contains("?") && !text.Contains("rtmp://"))
                return;

            if (tb.Equals(textbox_yk))
                urls["yingke"] = textbox_yk.Text;
            if (tb.Equals(textbox_hy))
                urls["huya"] = textbox_hy.Text;
            if (tb.Equals(textbox_dy_ma))
            {
                if (textbox_dy.Text.Contains("rtmp://"))
                    urls["douyu"] = textbox_dy.Text + "/" + textbox_dy_ma.Text;
            }
            if (tb.Equals(textbox_xm_ma))
            {
                if (textbox_xm.Text.Contains("rtmp://"))
                    urls["xiongmao"] = textbox_xm.Text + textbox_xm_ma.Text;
            }
            if (tb.Equals(textbox_defined_url))
                urls["define"] = textbox_defined_url.Text;
        }
    }

}
