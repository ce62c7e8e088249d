/*
 * Runs the head-camera step. On load it starts the library's head camera adjustment, drawing into
 * the preview control's window handle, and closing stops it. Next closes this window and opens the
 * board camera step.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// AdjustChildCamera.xaml 的交互逻辑
    /// </summary>
    public partial class AdjustChildCamera : DevAdjustWnd
    {
        public AdjustChildCamera()
        {
            InitializeComponent();
            playCtrl.Visibility = Visibility.Hidden;
        }

        private void btnNextStep_Click(object sender, RoutedEventArgs e)
        {
            Close();
            AdjustBoardCamera wnd = new AdjustBoardCamera();
            wnd.ShowDialog();
        }

        private void DevAdjustWnd_Loaded(object sender, RoutedEventArgs e)
        {
            // The preview is kept hidden while its handle is passed and the adjustment starts,
            // then shown.
            playCtrl.Visibility = Visibility.Hidden;
            libInterfaceClass.StartHeadCameraAdjust(playCtrl.GetPlayWndHandle());
            playCtrl.Visibility = Visibility.Visible;
        }

        private void DevAdjustWnd_Closed(object sender, EventArgs e)
        {
        }

        private void DevAdjustWnd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping in Closing, before the window is gone, releases the camera ahead of the
            // next step starting the board camera.
            libInterfaceClass.StopHeadCameraAdjust();
        }
    }
}
