/*
 * Groups the message shapes for a room roster exchange: Req carries a user name, password and
 * room_id, and Resp carries Data holding one teacher record and a list of students.
 */
using System.Collections.Generic;

namespace EduClientEx
{
    public class RoomStudentMsg
    {
        public class Req : CMsgType
        {
              public string UserName;
              public string Password;
              public string room_id;
        }

        public class DtStudent
        {
            public string studentID;
            public string studentName;
        }

        public class DtTeacher
        {
            public string room_id;
            public string techerID;
            public string teacherName;
            public string course_log_id;
            public string courseName;
            public string startTime;
            public string endTime;
        }
        public class Data
        {
            public DtTeacher Teacher;
            /// <summary>
            /// Stays null unless assigned; no list is created here.
            /// </summary>
            public List<DtStudent> student;
        }
        public class Resp : CMsgType
        {
            public Data data;
        }
 
    }
}
