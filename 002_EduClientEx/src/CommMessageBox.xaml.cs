/*
 * Shows a message window in two ways. Show opens it modally with buttons and reports whether the
 * user confirmed. ShowWhile opens it without buttons and closes it after a countdown. Both build
 * the window through the constructor, which picks the title and icon image from MsgboxIcon and
 * hides buttons or layout rows according to MsgboxButton. The countdown path keeps its window,
 * timer and remaining seconds in static fields shared with the OnTimer callback, so only one
 * auto-closing window is tracked at a time and a new ShowWhile call replaces the earlier ones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Timers;

namespace EduClientEx
{
    /// <summary>
    /// CommMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class CommMessageBox : CommWnd
    {
        /// <summary>
        /// 自动消失窗口对象
        /// </summary>
        static public CommMessageBox _msgbox = null;

        /// <summary>
        /// 自动消失窗口的计时器
        /// </summary>
        static public System.Timers.Timer _dlgTimer = null;

        /// <summary>
        /// 自动消失窗口的存活时间
        /// </summary>
        static public int _dlgLiveTime = 0;

        /// <summary>
        /// 构造消息窗口
        /// </summary>
        /// <param name="msg">消息字符串</param>
        /// <param name="icon">消息图标</param>
        /// <param name="btn">消息按钮</param>
        public CommMessageBox(string msg, MsgboxIcon icon, MsgboxButton btn)
        {
            // InitializeComponent must run first, because every later step writes to controls it
            // creates, such as textBlockMsg, imageIcon and the grid row and column definitions.
            InitializeComponent();

            //设置显示文本内容
            this.textBlockMsg.Text = msg;
            // Icon images are read from an imgs folder under the application base directory, using
            // an absolute URI built by joining that directory and a relative file path.
            string path = System.AppDomain.CurrentDomain.BaseDirectory;
           
            //图标类型
            switch (icon)
            {
                case MsgboxIcon.IconHint:
                    {
                        this.Title = "提示";
                        this.imageIcon.Source = new BitmapImage(new Uri(path + "\\imgs\\icon_information.png", UriKind.Absolute));
                        break;
                    }
                case MsgboxIcon.IconWarning:
                    {
                        this.Title = "警告";
                        this.imageIcon.Source = new BitmapImage(new Uri(path + "\\imgs\\icon_warning.png", UriKind.Absolute));
                        break;
                    }
                case MsgboxIcon.IconError:
                    {
                        this.Title = "错误";
                        this.imageIcon.Source = new BitmapImage(new Uri(path + "\\imgs\\icon_error.png", UriKind.Absolute));
                        break;
                    }
                // IconNone and any unlisted value hide the image and shrink its grid column to
                // zero pixels, so the message text takes the full width.
                case MsgboxIcon.IconNone:
                default:
                    {
                        this.Title = "提示";
                        this.imageIcon.Visibility = Visibility.Collapsed;
                        this.girdMsg.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                        break;
                    }
            }

            //按钮类型
            switch (btn)
            {
                // Only ButtonOK and ButtonNone change the layout. ButtonYesNo, ButtonOKCancel and
                // ButtonAll fall through, which leaves both OK and Cancel as the markup lays them
                // out.
                case MsgboxButton.ButtonOK:
                    {
                        this.buttonCancel.Visibility = Visibility.Collapsed;
                        // With Cancel collapsed, OK is centred and its margin cleared so it does
                        // not sit off to one side.
                        this.buttonOK.HorizontalAlignment = HorizontalAlignment.Center;
                        this.buttonOK.Margin = new Thickness(0, 0, 0, 0);
                        break;
                    }
                case MsgboxButton.ButtonNone:
                    {
                        this.buttonCancel.Visibility = Visibility.Collapsed;
                        this.buttonOK.Visibility = Visibility.Collapsed;
                        // Zeroing the second row's height removes the empty button strip, so a
                        // ShowWhile window shows only the icon and the text.
                        this.gridView.RowDefinitions[1].Height = new GridLength(0);
                        break;
                    }
            }
        }

        /// <summary>
        /// 窗口模态显示
        /// </summary>
        /// <param name="msg">消息字符串</param>
        /// <param name="icon">消息图标</param>
        /// <param name="btn">消息按钮</param>
        public static bool Show(string msg, MsgboxIcon icon = MsgboxIcon.IconNone, MsgboxButton btn = MsgboxButton.ButtonAll)
        {
            // Only an explicit true DialogResult counts as confirmation. OK or the Return key give
            // true, while Cancel (false) or closing the window any other way (null) leave bRet
            // false. For example, pressing Return runs msgbox_KeyDown, ShowDialog returns true and
            // Show returns true.
            bool bRet = false;
            try
            {
                var dialog = new CommMessageBox(msg, icon, btn);
                dialog.Topmost = true;
                // The Return-key handler is attached only here, so the modal window can be
                // confirmed from the keyboard but a ShowWhile window cannot.
                dialog.KeyDown += new KeyEventHandler(msgbox_KeyDown);
                bool? rt = dialog.ShowDialog();

                if (true == rt)
                {
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                // Any exception while building or showing the window is reported through the
                // standard WPF MessageBox and treated as not confirmed.
                MessageBox.Show("弹出提示窗口异常1");
                bRet = false;
            }

            return bRet;
        }

        private static void msgbox_KeyDown(object sender, KeyEventArgs e)
        {
            // Sets DialogResult to true, which ShowDialog in Show then returns. Other keys are
            // ignored.
            if (e.Key == Key.Return)
            {
                (sender as CommMessageBox).DialogResult = true;
                (sender as CommMessageBox).Close();
            }
        }
        /// <summary>
        /// 窗口非模态显示
        /// </summary>
        /// <param name="msg">消息字符串</param>
        /// <param name="icon">消息图标</param>
        /// <param name="liveTime">存活时间，秒为单位</param>
        public static void ShowWhile(string msg, MsgboxIcon icon = MsgboxIcon.IconWarning, int liveTime = 3)
        {
            try
            {
                // The countdown is kept in a static field because OnTimer, which holds no
                // reference to this call, decrements it.
                _dlgLiveTime = liveTime;

                //用自定义构造函数创建对话框对象。只显示提示文本。无按钮
                _msgbox = new CommMessageBox(msg, icon, MsgboxButton.ButtonNone);

                //构造一个计时器来控制窗口的所有显示，定时器结束时，关闭窗口。

                _dlgTimer = new System.Timers.Timer();
                // The timer ticks once per second, and OnTimer counts _dlgLiveTime down by one on
                // each tick.
                _dlgTimer.Interval = 1000;//设置定时时间为1秒
                _dlgTimer.Start();
                //设置定时器中调用的函数
                _dlgTimer.Elapsed += OnTimer;
                // ShowDialog blocks the caller even though the window has no buttons, so the
                // calling code resumes only once the window is closed, by the timer or by hand;
                // the timer is then stopped so that it cannot count down a later message.
                _msgbox.ShowDialog();
                _dlgTimer.Stop();
            }
            catch (Exception e)
            {
                MessageBox.Show("弹出提示窗口异常2");
            }
        }

        /// <summary>
        /// 定时器函数。这里只做自动关闭窗口操作。从此函数离开后，本线程结束。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnTimer(Object sender, ElapsedEventArgs e)
        {
            // The post-decrement compares the old value. With liveTime 3 the ticks see 3, 2, 1 and
            // 0, so the window closes on the fourth tick, about four seconds after it opens. A
            // value of 0 or less closes it on the first tick.
            if (_dlgLiveTime-- <= 0)
            {
                _dlgTimer.Stop();
                // Elapsed runs on a thread-pool thread rather than the window's UI thread, so
                // Close is marshalled through the window's Dispatcher. Invoke waits until the
                // close has run.
                _msgbox.Dispatcher.Invoke(new System.Action(() =>
                {
                    _msgbox.Close();
                }));
            }
        }

        /// <summary>
        /// 确定按钮的Click事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // The DialogResult set here is what ShowDialog returns to Show, and true means the
            // user confirmed.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 取消按钮的Click事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // False makes Show return false, the same result as closing the window without using a
            // button.
            this.DialogResult = false;
            this.Close();
        }
    }

    /// <summary>
    /// 消息窗口图标
    /// </summary>
    public enum MsgboxIcon
    {
        IconNone,
        IconHint,
        IconWarning,
        IconError,
    }

    /// <summary>
    /// 消息窗口按钮
    /// </summary>
    public enum MsgboxButton
    {
        ButtonNone,
        ButtonOK,
        ButtonYesNo,
        ButtonOKCancel,
        ButtonAll,
    }
}
