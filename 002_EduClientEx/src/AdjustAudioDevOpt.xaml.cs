/*
 * Lets the user set speaker volume, microphone volume and microphone boost through the audio
 * library. Loading reads the current values into the sliders, and each slider change writes its
 * value straight back. The user can then return to the timed audio check or go on to the child
 * camera step.
 */
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// AdjustAudioDevOpt.xaml 的交互逻辑
    /// </summary>
    public partial class AdjustAudioDevOpt : DevAdjustWnd
    {

        public AdjustAudioDevOpt()
        {
            InitializeComponent();
        }

        private void DevAdjustWnd_Loaded(object sender, RoutedEventArgs e)
        {
            sliderOut.Value = libInterfaceClass.GetAudioRenderVol("");
            sliderMic.Value = libInterfaceClass.GetAudioCaptorrVol("");
            int nMinLevel = 0;
            int nMaxLevel = 0;
            int nCurLevel = 0;
            // A nonzero return means the range query failed; the slider is disabled, and its
            // bounds are then set from the untouched defaults of 0 and 0.
            if(libInterfaceClass.GetAudioCaptorBoostLevelRange("",ref nMinLevel, ref nMaxLevel) != 0)
            {
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "获取麦克风加强失败");
                sliderMicBoost.IsEnabled = false;
            }
            sliderMicBoost.Minimum = nMinLevel;
            sliderMicBoost.Maximum = nMaxLevel;
            // Minimum and Maximum are set first so the current level is not clamped to an older
            // range; the level is applied only on a zero (success) return.
            if(libInterfaceClass.GetAudioCaptorBoostLevel("",ref nCurLevel) == 0)
            {
                sliderMicBoost.Value = nCurLevel;
            }
        }

        private void sliderMic_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Slider values are doubles and the cast truncates, so 37.8 is sent as 37.
            libInterfaceClass.SetAudioCaptorVol("",(int)sliderMic.Value);
        }

        private void sliderOut_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            libInterfaceClass.SetAudioRenderVol("",(int)sliderOut.Value);
        }

        private void sliderMicBoost_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            libInterfaceClass.SetAudioCaptorBoostLevel("", (int)sliderMicBoost.Value);
        }

        private void btnRetry_Click(object sender, RoutedEventArgs e)
        {
            // Retry reopens the ten-second audio check, which comes back to this dialog when its
            // countdown ends.
            Close();
            AdjustAudioDev wnd = new AdjustAudioDev();
            wnd.ShowDialog();
        }

        private void btnNextStep_Click(object sender, RoutedEventArgs e)
        {
            // Closing here before ShowDialog leaves only one step window open at a time.
            Close();
            AdjustChildCamera wnd = new AdjustChildCamera();
            wnd.ShowDialog();
        }
    }
}
