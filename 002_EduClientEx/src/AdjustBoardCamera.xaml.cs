/*
 * Shows the board camera preview and lets the user choose the stream type saved in
 * ConfigData.StreamType: 0 for the high-definition button, 1 for the standard one. The constructor
 * pre-selects the button that matches the saved type. Each selection saves the type, then stops
 * and restarts the adjustment on the preview window's handle. Closing stops the adjustment, and
 * Next opens the finish dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// AdjustBoardCamera.xaml 的交互逻辑
    /// </summary>
    public partial class AdjustBoardCamera : DevAdjustWnd
    {
        System.Windows.Threading.DispatcherTimer timer;
        public AdjustBoardCamera()
        {
            InitializeComponent();
            // The preview stays hidden until Loaded makes it visible.
            playCtrl.Visibility = Visibility.Hidden;
            if (ConfigData.StreamType == 0)
            {
                radioButtonH.IsChecked = true;
            }
            else
            {
                radioButtonL.IsChecked = true;
            }
        }

        private void btnNextStep_Click(object sender, RoutedEventArgs e)
        {
            Close();
            AdjustDevFinish wnd = new AdjustDevFinish();
            wnd.ShowDialog();
        }

        private void DevAdjustWnd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping in Closing ends the adjustment while the preview window handle still
            // exists.
            libInterfaceClass.StopBoardCameraAdjust();
        }

        private void DevAdjustWnd_Loaded(object sender, RoutedEventArgs e)
        {
            playCtrl.Visibility = Visibility.Visible;
 
        }

        private void uiTimer(object sender, EventArgs e)
        {
            timer.Stop();
            libInterfaceClass.StartBoardCameraAdjust(ConfigData.StreamType, playCtrl.GetPlayWndHandle());

        }

        private void radioButtonH_Checked(object sender, RoutedEventArgs e)
        {
            // The type is written before Start, which reads it back from ConfigData.StreamType;
            // Stop comes first so the running adjustment is replaced, not doubled.
            ConfigData.WriteStreamType(0);//高清
            libInterfaceClass.StopBoardCameraAdjust();
            libInterfaceClass.StartBoardCameraAdjust(ConfigData.StreamType, playCtrl.GetPlayWndHandle());
        }

        private void radioButtonL_Checked(object sender, RoutedEventArgs e)
        {
            // Same order as the high-definition case, with type 1.
            ConfigData.WriteStreamType(1);//标清
            libInterfaceClass.StopBoardCameraAdjust();
            libInterfaceClass.StartBoardCameraAdjust(ConfigData.StreamType, playCtrl.GetPlayWndHandle());

        }      
    }
}
