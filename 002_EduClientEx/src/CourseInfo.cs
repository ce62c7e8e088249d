/*
 * Holds one timetable lesson as plain public fields, plus a process-wide static table of lessons
 * keyed by CourseId. InputCourse stores or replaces an entry and RemoveAllCourse empties the
 * table, so the table never holds two lessons with one id.
 */
using System;
using System.Collections.Generic;

namespace EduClientEx
{
    /// <summary>
    /// 课程信息
    /// </summary>
    public class CourseInfo
    {
        public string CourseId;
        public string CourseName;
        public DateTime BeginTime;
        public DateTime EndTime;
        public int CurIndex;
        public int TotalNum;
        public int Status;
        public string Record;
        public string TeacherName;
        public string TeacherId;
        public long RealStartTime;
        public int ViewNum;
        public int IsLive;
        //拖堂时长(秒)
        public int DelayLength;
        public bool IsTeacher;
        public enuCourseType courseType;
        public enuCourseType courseRealType;
        public List<libInterfaceClass.stUserInfo> ListStudentInfo;
    }

    /// <summary>
    /// 课程表, 以CourseId为键
    /// </summary>
    public class CourseList
    {
        public static Dictionary<string, CourseInfo> Course = new Dictionary<string, CourseInfo>();

        public static void InputCourse(CourseInfo course)
        {
            // Indexer assignment, not Add, so a repeated CourseId overwrites the earlier lesson
            // instead of throwing; a null CourseId throws ArgumentNullException.
            Course[course.CourseId] = course;
        }

        public static void RemoveAllCourse()
        {
            Course.Clear();
        }
    }
}
