/*
 * Base window that gives derived dialogs a shared look from a XAML resource dictionary, plus a
 * templated title bar with a close button. The constructor merges the dictionary and applies the
 * style. Once the window is loaded, the handler finds the title border and the close button inside
 * the template, enabling drag-to-move and routing close clicks through ConfirmClose. Subclasses
 * override ConfirmClose to refuse closing.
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
    public class CommWnd : Window
    {
        /// <summary>
        /// Holds null until the Loaded handler looks the button up, unless it was set earlier; the
        /// handler then overwrites it.
        /// </summary>
        public Button CloseButton
        {
            get { return _closeButton; }
            set { _closeButton = value; }
        }

        #region 初始化
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public CommWnd()
        {
            // The dictionary is merged before the style lookup, which reads from the same
            // application resources.
            this.InitializeTheme();
            this.InitializeStyle();

            this.Loaded += new RoutedEventHandler(CommWnd_Loaded);
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommWnd_Loaded(object sender, RoutedEventArgs e)
        {
            // FindName against the template with this window as templated parent works only once
            // the template has been applied, which is why this runs on Loaded and not in the
            // constructor.
            ControlTemplate templt = (ControlTemplate)Application.Current.Resources["CommWndTmp"];
            Border borderTitle = (Border)templt.FindName("borderTitle", this);
            _closeButton = (Button)templt.FindName("btnClose", this);
            _closeButton.Click += new RoutedEventHandler(closeBtn_Click);
            borderTitle.MouseMove += new MouseEventHandler(borderTitle_MouseMove);
        }

        /// <summary>
        /// 窗体标题栏按下鼠标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void borderTitle_MouseMove(object sender, MouseEventArgs e)
        {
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
            this.Style = (System.Windows.Style)Application.Current.Resources["CommWndStyle"];
        }

        /// <summary>
        /// 初始化窗体使用的模板
        /// </summary>
        private void InitializeTheme()
        {
            Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(new Uri("../style/CommWnd.xaml", UriKind.Relative)) as ResourceDictionary);
        }

        /// <summary>
        /// 确认是否关闭
        /// </summary>
        /// <returns></returns>
        protected virtual bool ConfirmClose()
        {
            return true;
        }

        /// <summary>
        /// 窗体关闭按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmClose())
            {
                // A window not shown with ShowDialog has no DialogResult, so the assignment is
                // skipped and only Close runs.
                if (this.DialogResult.HasValue)
                {
                    this.DialogResult = false;
                }
                this.Close();
            }
        }

        /// <summary>
        /// Backing field for CloseButton, filled by the Loaded handler.
        /// </summary>
        private Button _closeButton;
        #endregion       
    }
}
