/*
 * An image button whose background switches between two ImageBrushes: Image on load and when the
 * pointer leaves, and OverImage while the pointer is over the inner picButton. Clicks on that
 * inner button are re-raised as this control's own bubbling Click routed event, so handlers attach
 * to the control rather than to the inner button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EduClientEx
{
    public partial class PictureButtonCtrlEx : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Registered once for the type with Bubble routing, so ancestors of the control also
        /// receive it.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PictureButtonCtrlEx));

        public event RoutedEventHandler Click
        {
            add { this.AddHandler(PictureButtonCtrlEx.ClickEvent, value); }
            remove { this.RemoveHandler(PictureButtonCtrlEx.ClickEvent, value); }
        }


        //调用者设置ImageSource, 画刷一开始就有
        private ImageBrush image = new ImageBrush();

        /// <summary>
        /// Replacing the brush after Loaded does not repaint until the next mouse leave.
        /// </summary>
        public ImageBrush Image
        {
            get { return image; }
            set { image = value; }
        }

        private ImageBrush overImage = new ImageBrush();

        public ImageBrush OverImage
        {
            get { return overImage; }
            set { overImage = value; }
        }
		
        public PictureButtonCtrlEx()
        {
            InitializeComponent();
        }

        private void PictureButtonCtrlEx_Loaded(object sender, RoutedEventArgs e)
        {
            // A null Image leaves the background unchanged.
            if (image != null)
            {
                this.picButton.Background = image;
            }
        }

        private void picButton_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised with this control as its source instead of the inner button.
            RaiseEvent(new RoutedEventArgs(PictureButtonCtrlEx.ClickEvent, this));
        }

        private void picButton_MouseEnter(object sender, MouseEventArgs e)
        {
            if (overImage != null)
            {
                this.picButton.Background = overImage;
                
            }
        }

        private void picButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (image != null)
            {
                this.picButton.Background = image;
            }
        }
    }
}
