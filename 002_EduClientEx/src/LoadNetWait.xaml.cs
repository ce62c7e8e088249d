/*
 * A waiting indicator shown inside the LoadNet dialog; it only loads its markup.
 */
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// LoadNet窗口中的等待提示
    /// </summary>
    public partial class LoadNetWait : UserControl
    {
        public LoadNetWait()
        {
            InitializeComponent();
        }
    }
}
