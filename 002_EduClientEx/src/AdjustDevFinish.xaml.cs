/*
 * Last step of the device checks: it shows the shared logo, and Finish only closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// AdjustDevFinish.xaml 的交互逻辑
    /// </summary>
    public partial class AdjustDevFinish : DevAdjustWnd
    {
        public AdjustDevFinish()
        {
            InitializeComponent();
            imageAgent.Source = GlobalData.imgSrcLogo;
        }

        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
