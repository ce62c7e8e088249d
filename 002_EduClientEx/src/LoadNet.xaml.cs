/*
 * Window with a loading indicator that is resized to fill the window whenever the window's size
 * changes. Start passes the CBCloseDlg callback to the library's CloseLoadNet and clears Finish,
 * returning 1. It does this only while Finish is true, so a repeated call returns 0 without
 * calling the library. Within this class only the constructor sets Finish to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net;

namespace EduClientEx
{
    /// <summary>
    /// LoadNet.xaml 的交互逻辑
    /// </summary>
    public partial class LoadNet : Window
    {
        public libInterfaceClass.CallbackCloseDlg CBCloseDlg;

        public enum Result
        {
            success,
            failure,
        }

        public String ErrorMsg { set; get; }
        public Result ExeResult { set; get; }
        public Boolean Finish { set; get; }

        DispatcherTimer timerCheckFinish = new DispatcherTimer();
        public LoadNet()
        {
            InitializeComponent();

            this._loading.Visibility = Visibility.Visible;
            this.Finish = true;
        }

        public int Start()
        {
            if (!this.Finish)
                return 0;

            libInterfaceClass.CloseLoadNet(this.CBCloseDlg);
            this.Finish = false;

            return 1;
        }

        /// <summary>
        /// Keeps the grid and the loading indicator at the window's actual size, so the indicator
        /// covers the entire window after each resize.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.grid.Width = this.ActualWidth;
            this.grid.Height = this.ActualHeight;
            this._loading.Width = this.grid.Width;
            this._loading.Height = this.grid.Height;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

    }
}
