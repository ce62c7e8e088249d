/*
 * Dialog that shows ListLiveInfo, which the caller fills before the window loads, and preselects
 * the first entry. OK with an item selected copies its id and status into the public fields, sets
 * IsSelected and closes the window. With nothing selected OK does nothing, and closing the window
 * any other way leaves IsSelected false.
 */
using System.Collections.Generic;
using System.Windows;

namespace EduClientEx
{
    /// <summary>
    /// 直播列表: 选中一个直播并确定后IsSelected为true, LiveId和status为所选直播的.
    /// </summary>
    public partial class WndLiveList : CommWnd
    {
        public bool IsSelected = false;
        public string LiveId = "";
        //所选直播的状态(IsOpen)
        public int status;
        public List<LiveInfo> ListLiveInfo = new List<LiveInfo>();

        public WndLiveList()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list is bound once as it stands, and List<T> sends no change notifications, so
            // items added later are not shown.
            listViewLive.ItemsSource = ListLiveInfo;
            if (ListLiveInfo.Count > 0)
                listViewLive.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            LiveInfo info = listViewLive.SelectedItem as LiveInfo;
            if (info == null)
                return;
            IsSelected = true;
            LiveId = info.LiveId;
            status = info.status;
            this.Close();
        }
    }

    /// <summary>
    /// 直播列表中的一项
    /// </summary>
    public class LiveInfo
    {
        public string LiveId { get; set; }
        public string LiveName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public int status { get; set; }
    }
}
