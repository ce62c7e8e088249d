/*
 * Command that opens the consult room's media channel for that room's course ID, and always
 * returns 0.
 */
namespace EduClientEx
{
    public class CEnterConsultRoom : ICmd
    {
        private ConsultRoom consultRoom;

        public CEnterConsultRoom(ConsultRoom consultRoom)
        {
            this.consultRoom = consultRoom;
        }

        public override int ExeCmd()
        {
            consultRoom.OpenMediaChannel(consultRoom.ConRoomInfo.CourseId);

            return 0;
        }
    }
}
