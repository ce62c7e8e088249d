/*
 * Base window built like CommWnd but with its own XAML dictionary, style and template keys. The
 * constructor merges the dictionary and applies the style. On Loaded the title border and close
 * button are found in the template; dragging on the border moves the window. The close button
 * closes the window at once, with no confirmation step and no DialogResult change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EduClientEx
{
    /// <summary>
    /// 统一窗体的样式
    /// </summary>
    public class DevAdjustWnd : Window
    {
        #region 初始化
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public DevAdjustWnd()
        {
            this.InitializeTheme();
            this.InitializeStyle();
            this.Loaded += new RoutedEventHandler(DevAdjustWnd_Loaded);
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevAdjustWnd_Loaded(object sender, RoutedEventArgs e)
        {
            // Template parts can be found only after the template is applied, so the lookup
            // happens in Loaded rather than in the constructor.
            ControlTemplate templt = (ControlTemplate)Application.Current.Resources["DevAdjustWndTmp"];
            Border borderTitle = (Border)templt.FindName("borderTitle", this);
            Button closeBtn = (Button)templt.FindName("btnClose", this);
            closeBtn.Click += new RoutedEventHandler(closeBtn_Click);
            borderTitle.MouseMove += new MouseEventHandler(borderTitle_MouseMove);
        }

        /// <summary>
        /// 窗体标题栏按下鼠标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void borderTitle_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove runs only while the left button is held, so plain mouse movement over the
            // title does nothing.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 初始化窗体样式
        /// </summary>
        private void InitializeStyle()
        {
            this.Style = (System.Windows.Style)Application.Current.Resources["DevAdjustWndStyle"];
        }

        /// <summary>
        /// 初始化窗体使用的模板
        /// </summary>
        private void InitializeTheme()
        {
            Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("../style/DevAdjustWnd.xaml", UriKind.Relative)) as ResourceDictionary);
        }

        /// <summary>
        /// 窗体关闭按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Close runs directly; there is no override point here that could cancel it.
            this.Close();
        }

        #endregion
        
    }


}
