/*
 * The window closes itself about a second after it is created. The timer fires on a pool thread
 * and stops so it cannot fire again. It then posts Close to the dispatcher, because the window
 * must close on its UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Timers;

namespace EduClientEx
{
    /// <summary>
    /// Interaction logic for PopupWindow.xaml
    /// </summary>
    public partial class PopupWindow : Window
    {
        Timer timer = new Timer(1000);
        public PopupWindow()
        {
            InitializeComponent();
            timer.Elapsed += timer_Elapsed;
            timer.Start();
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Close();
            }));
        }
    }
}
