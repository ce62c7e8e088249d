/*
 * Builds fixed one-to-one demo data relative to a given time. InitSuperData adds three
 * teacher/student pairs to the base lists. It then creates one course per entry of
 * arrayCourseName, pairing the teacher and the student at the same index, and stores each course
 * in tableSuperCourse under its generated id.
 */
using System;
using System.Collections.Generic;

namespace EduClientEx
{
    /// <summary>
    /// 一对一教学超级用户
    /// </summary>
    public class SuperUserCourseOne2One : SuperUserBase
    {
        /// <summary>
        /// The length of this array sets how many courses are built; each index i also reads
        /// listSuperTeacher[i] and listSuperStudent[i], so both lists need at least this many
        /// entries.
        /// </summary>
        public string[] arrayCourseName = new string[] { "示例一对一教学1", "示例一对一教学2", "示例一对一教学3" };

        /// <summary>
        /// A course id is this prefix followed by the loop index, for example the prefix plus "0"
        /// for the first course.
        /// </summary>
        public static string PrefixOne2OneCouresId = "melledex_course_";

        public SuperUserCourseOne2One(DateTime nowtime)
            : base(nowtime)
        {
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitSuperData(DateTime timenow)
        {
            //教师
            listSuperTeacher.Add(new InnerUserInfo("20140622123", "1406220", "赵老师", enuClientType.Teacher));//教师
            // Teachers and students are added in matching order, so index 0 of each list forms the
            // first course's pair, index 1 the second, and so on.
            listSuperStudent.Add(new InnerUserInfo("20140622456", "1406221", "赵同学", enuClientType.Student));//学员
            listSuperTeacher.Add(new InnerUserInfo("20150820123", "1508200", "钱老师", enuClientType.Teacher));
            listSuperStudent.Add(new InnerUserInfo("20150820456", "1508201", "钱同学", enuClientType.Student));
            listSuperTeacher.Add(new InnerUserInfo("20151212123", "1512120", "孙老师", enuClientType.Teacher));
            listSuperStudent.Add(new InnerUserInfo("20151212456", "1512121", "孙同学", enuClientType.Student));

            //课堂
            for (int i = 0; i < arrayCourseName.Length; i++)
            {
                InnerCourseInfo course = new InnerCourseInfo();
                course.CurIndex = 1;
                course.TotalNum = 1;
                course.Record = "";
                course.Status = 2;
                // All courses begin 5 minutes after timenow. Course i ends i+1 hours after that
                // start: i=0 lasts 1 hour (ends at timenow+1:05), and i=2 lasts 3 hours (ends at
                // timenow+3:05).
                course.BeginTime = timenow + new TimeSpan(0, 5, 0);
                course.EndTime = timenow + new TimeSpan(i + 1, 5, 0);
                course.CourseName = arrayCourseName[i];
                course.CourseId = PrefixOne2OneCouresId + i;

                course.teacher = listSuperTeacher[i];
                course.listStudents = new List<InnerUserInfo>();
                course.listStudents.Add(listSuperStudent[i]);

                // Add throws if the key is already present; the ids differ by index within this
                // loop.
                tableSuperCourse.Add(course.CourseId, course);
            }
        }
    }
}
