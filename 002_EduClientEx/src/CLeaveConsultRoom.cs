/*
 * Command that closes a consult room's media on that room's UI thread through its Dispatcher. It
 * waits for the close to finish and always returns 0.
 */
namespace EduClientEx
{
    public class CLeaveConsultRoom : ICmd
    {
        private ConsultRoom consultRoom;

        public CLeaveConsultRoom(ConsultRoom consultRoom)
        {
            this.consultRoom = consultRoom;
        }

        public override int ExeCmd()
        {
            consultRoom.Dispatcher.Invoke(new System.Action(()=>{
                consultRoom.CloseMedia();
            }));

            return 0;
        }
    }
}
