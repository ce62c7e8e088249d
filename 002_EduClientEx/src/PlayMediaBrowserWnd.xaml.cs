/*
 * Lets the teacher choose an MP3 or MP4 file from MediaManager's list and start cloud playback of
 * it on the TeacherPanel. On load, UpdateMediaList wraps each supported entry in a MediaInfoItem
 * and copies them into the collection bound to the list box. Starting records the chosen id as
 * current in MediaManager, builds a download URI from the item's creation time, agent id, id and
 * file extension, passes it to the panel and closes the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;

namespace EduClientEx
{
    /// <summary>
    /// Row model for the media list box; CreateTime holds the creation time as text and must parse
    /// as a long when the item is played.
    /// </summary>
    public class MediaInfoItem
    {
        private ImageSource iconSource;

        public ImageSource IconSource
        {
            get { return iconSource; }
            set { iconSource = value; }
        }
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string createtime;

        public string CreateTime
        {
            get { return createtime; }
            set { createtime = value; }
        }
        private string id;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

    }
    /// <summary>
    /// PlayMediaBrowserWnd.xaml 的交互逻辑
    /// </summary>
    public partial class PlayMediaBrowserWnd : CommWnd
    {
        private TeacherPanel teacherPannel;

        ObservableCollection<MediaInfoItem> listMedia = new ObservableCollection<MediaInfoItem>();
        public ObservableCollection<MediaInfoItem> ListMedia
        {
            get
            {
                return listMedia;
            }
            // Refills the bound collection in place so the list box binding stays intact; null
            // just empties it.
            set
            {
                
                listMedia.Clear();

                if (value != null)
                {
                    foreach (MediaInfoItem item in value)
                    {
                        listMedia.Add(item);
                    }
                }
            }
        }
        public PlayMediaBrowserWnd(TeacherPanel pannel)
        {
            InitializeComponent();
            this.teacherPannel = pannel;
            // Start stays disabled until something is selected.
            listBoxMedia.ItemsSource = listMedia;
            btnMediaStartPlay.IsEnabled = false;
            Topmost = true;
        }

        /// <summary>
        /// If there is no selection, or the confirmation before class is cancelled, the window
        /// stays open and nothing is changed.
        /// </summary>
        private void btnMediaStartPlay_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxMedia.SelectedIndex == -1)
            {
                CommMessageBox.Show("请选择要播放的媒体文件！", MsgboxIcon.IconHint, MsgboxButton.ButtonOK);
                return;
            }
            if (teacherPannel.GetClassState() == enuClassState.BeforeClass)
            {
                if(!CommMessageBox.Show("是否开始上课，并播放媒体文件?", MsgboxIcon.IconNone, MsgboxButton.ButtonOKCancel))
                {
                    return;
                }
            }


            MediaInfoItem info = (listBoxMedia.ItemsSource as ObservableCollection<MediaInfoItem>)[listBoxMedia.SelectedIndex];

            EduClientEx.model.MediaManager.Instance().CurMediaId = info.ID;

            string strUri = "http://v1.media-upload.example";
            // Items whose CreateTime is above the fixed threshold use the Video subfolder, and
            // older ones sit directly under ApiUploads. A non-numeric CreateTime makes long.Parse
            // throw.
            if(long.Parse(info.CreateTime) > 1519920000)
            {
                strUri += "/ApiUploads/Video/";
            }
            else
            {
                strUri += "/ApiUploads/";
            }
            // The agent id comes from RoomInfo for the Net boot type and from UserInfo otherwise.
            string agentId = (GlobalData.gblBootType == enuBootType.Net) ? RoomInfo.AgentID : UserInfo.agentId;
           
            strUri += agentId;
            strUri += "/" + info.ID;
            // The extension is taken from the name, checking .mp3 first, and a name with neither
            // gets none. For example, id abc, name lesson.mp4, agent 7 and a new upload give
            // …/ApiUploads/Video/7/abc.mp4.
            if(info.Name.Contains(".mp3"))
            {
                strUri += ".mp3";
            }
            else if(info.Name.Contains(".mp4"))
            {
                strUri += ".mp4";
            }

            this.Visibility = System.Windows.Visibility.Hidden;
            this.teacherPannel.OnInsertMediaPlayOpt(enumInsertMediaOperation.enuInsertMediaPlayCloudStart, strUri);

            Close();
        }

        /// <summary>
        /// Clears the bound list, then keeps only MP3 and MP4 entries and numbers the kept items
        /// consecutively.
        /// </summary>
        private void UpdateMediaList()
        {
            int nIndex = 0;
            ListMedia = null;
            
            ObservableCollection<MediaInfoItem> mediaItems = new ObservableCollection<MediaInfoItem>();

            foreach (EduClientEx.model.MediaManager.MediaInfo item in EduClientEx.model.MediaManager.Instance().ListMedia)
            {
                string strIconName = null;
                if (item.type == EduClientEx.model.MediaManager.MediaType.MP3)
                {
                    strIconName = "docicon_mp3.png";
                }
                else if (item.type == EduClientEx.model.MediaManager.MediaType.MP4)
                {
                    strIconName = "docicon_mp4.png";
                }
                else
                {
                    continue;
                }
                MediaInfoItem  info = new MediaInfoItem();

                info.IconSource = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "\\imgs\\" + strIconName, UriKind.Absolute));

                info.Name = item.name;
                info.ID = item.id;
                info.CreateTime = item.createtime;
                info.Index = nIndex;

                mediaItems.Add(info);

                nIndex++;
            }

            ListMedia = mediaItems;
        }

        private void Windows_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If this throws, the list stays cleared and one error box is shown.
                UpdateMediaList();
            }
            catch (System.Exception)
            {
                CommMessageBox.Show("加载媒体文件列表失败", MsgboxIcon.IconError, MsgboxButton.ButtonOK);
            }
        }

       

        /// <summary>
        /// Any selection enables start, and nothing here disables it again.
        /// </summary>
        private void listBoxMedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxMedia.SelectedIndex != -1)
            {
                btnMediaStartPlay.IsEnabled = true;
            }
        }

    }
}
