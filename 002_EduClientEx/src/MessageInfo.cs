namespace EduClientEx
{
    /// <summary>
    /// One chat message.
    /// </summary>
    public class MessageInfo
    {
        public string toname;
        public string msg;
        public string time;
        public string myname;
    }
}
