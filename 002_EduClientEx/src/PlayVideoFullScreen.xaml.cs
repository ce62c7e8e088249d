/*
 * Full-screen window that exposes its inner grid so a video control can be placed in it; Topmost
 * keeps it above other windows.
 */
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// Interaction logic for PlayVideoFullScreen.xaml
    /// </summary>
    public partial class PlayVideoFullScreen : Window
    {
        public Grid GridPlayCtrl { get { return this.grid; } }

        public PlayVideoFullScreen()
        {
            InitializeComponent();
            Topmost = true;
        }
    }
}
