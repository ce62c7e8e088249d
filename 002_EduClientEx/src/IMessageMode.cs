namespace EduClientEx
{
    /// <summary>
    /// Raised for each chat message received from the other members of the room.
    /// </summary>
    public delegate void DelegateRecvMsg(ref MessageInfo info);

    /// <summary>
    /// A chat transport (MessageModeActiveMq).
    /// </summary>
    public interface IMessageMode
    {
        event DelegateRecvMsg EventRecvMsg;
        int InitConsumer();
        int InitProducer();
        int SendToMsg(MessageInfo msg);
        void ReleaseResource();
    }
}
