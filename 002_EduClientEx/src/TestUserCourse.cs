/*
 * Builds one demonstration course for test accounts, with times taken from a clock value fixed at
 * construction. TestUserCourseBase holds that value, and each subclass fills a caller-supplied
 * CourseInfo for one-to-one or small-class teaching. Teacher and student fields depend on whether
 * UserInfo marks the current user as a teacher. TESchedule reads the result through
 * GlobalData.testUserCourse.GetCourseInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using static EduClientEx.libInterfaceClass;

namespace EduClientEx
{
    public abstract class TestUserCourseBase
    {
        /// <summary>
        /// Set once in the constructor, so every GetCourseInfo call returns the same begin and end
        /// times, however much later it is called.
        /// </summary>
        protected DateTime svrTime { get; set; }
        public TestUserCourseBase(DateTime nowtime)
        {
            svrTime = nowtime;            
        }
        public abstract void GetCourseInfo(string userAccount, ref CourseInfo courseinfo);
    }

    public class TestUserCourseOne2One : TestUserCourseBase
    {
        public TestUserCourseOne2One(DateTime nowtime)
            : base(nowtime)
        {
            
        }

        public override void GetCourseInfo(string userAccount, ref CourseInfo courseinfo)
        {
            // The course id is the room id, and UpdateCourseAfterClassOver in TESchedule compares
            // this id against the listed courses.
            courseinfo.CourseId = UserInfo.RoomId;
            courseinfo.CourseName = "一对一演示教学";
            // The lesson starts 5 minutes after svrTime and lasts 30 minutes, so it always falls
            // in the current week and in ShowCourse spans one row.
            courseinfo.BeginTime = svrTime + new TimeSpan(0,5,0);
            courseinfo.EndTime = svrTime + new TimeSpan(0,35,0);
            courseinfo.Status = 2;
            courseinfo.CurIndex = 1;
            courseinfo.TotalNum = 1;
            courseinfo.Record = "";
            courseinfo.TeacherName = "老师";
            courseinfo.courseType = enuCourseType.courseOne2One;
            courseinfo.courseRealType = enuCourseType.courseOne2One;
            if (UserInfo.userType == enuClientType.Teacher)
            {
                courseinfo.TeacherId = UserInfo.userId;
                courseinfo.IsTeacher = true;
                courseinfo.ListStudentInfo = new List<stUserInfo>();
                // Both branches give a one-entry student list, so the teacher side and the student
                // side see the same pair of ids, one apart.
                stUserInfo stuInfo = default;
                // The student id is the teacher id plus one; Convert.ToInt64 throws if userId is
                // not numeric.
                stuInfo.userId = Convert.ToInt64(courseinfo.TeacherId) + 1 + "";
                stuInfo.userName = "学生";
                courseinfo.ListStudentInfo.Add(stuInfo);
            }
            else
            {
                // The teacher id is the student id minus one, the other way round from above.
                courseinfo.TeacherId = Convert.ToInt64(UserInfo.userId) - 1 + "";
                courseinfo.IsTeacher = false;
                courseinfo.ListStudentInfo = new List<stUserInfo>();
                stUserInfo stuInfo = default;                
                stuInfo.userId = UserInfo.userId;
                stuInfo.userName = "学生";
                courseinfo.ListStudentInfo.Add(stuInfo);
            }            
        }
    }

    public class TestUserCourseSamllClass : TestUserCourseBase
    {
        public TestUserCourseSamllClass(DateTime nowtime) : base(nowtime)
        {

        }
        public override void GetCourseInfo(string userAccount, ref CourseInfo courseinfo)
        {
            courseinfo.CourseId = UserInfo.RoomId;
            courseinfo.CourseName = "小班演示教学";
            // Same window as the one-to-one course, 5 to 35 minutes after svrTime.
            courseinfo.BeginTime = svrTime + new TimeSpan(0, 5, 0);
            courseinfo.EndTime = svrTime + new TimeSpan(0, 35, 0);
            courseinfo.Status = 2;
            courseinfo.CurIndex = 1;
            courseinfo.TotalNum = 1;
            courseinfo.Record = "";
            courseinfo.TeacherName = "演示老师";
            courseinfo.courseType = enuCourseType.courseSmallClass;
            courseinfo.courseRealType = enuCourseType.courseSmallClass;
            if (UserInfo.userType == enuClientType.Teacher)
            {
                courseinfo.TeacherId = UserInfo.userId;
                courseinfo.IsTeacher = true;
                // A teacher gets an empty student list here, unlike the one-to-one course.
                courseinfo.ListStudentInfo = new List<stUserInfo>();
            }
            else
            {
                // A student gets a fixed teacher id instead of one worked out from their own id.
                courseinfo.TeacherId = "1000000122100003";
                courseinfo.IsTeacher = false;
                courseinfo.ListStudentInfo = new List<stUserInfo>();
            }
        }
    }
}
