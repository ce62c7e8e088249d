/*
 * Keeps a shared list of the room's media files and the id of the one in use, reached through
 * Instance.
 */
using System.Collections.Generic;

namespace EduClientEx.model
{
    /// <summary>
    /// 房间媒体列表
    /// </summary>
    public class MediaManager
    {
        public class MediaType
        {
            public const string MP3 = "mp3";
            public const string MP4 = "mp4";
        }

        public class MediaInfo
        {
            public string id;
            public string name;
            public string createtime;
            public string type;
        }

        private static MediaManager instance = new MediaManager();

        public List<MediaInfo> ListMedia = new List<MediaInfo>();
        public string CurMediaId;

        public static MediaManager Instance()
        {
            return instance;
        }

        public void Clear()
        {
            // CurMediaId is left unchanged.
            ListMedia.Clear();
        }

        public void Insert(MediaInfo mediaInfo)
        {
            // Unlike DocumentManager.Insert, entries are added with no duplicate check.
            ListMedia.Add(mediaInfo);
        }
    }
}
