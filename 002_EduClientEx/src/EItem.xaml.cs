/*
 * One lesson row in the timetable. Setting Course fills in the texts, and setting Time, the server
 * clock, decides the button again. Until the lesson's end plus its overrun seconds the button
 * enters the room through the enterRoom callback. After that it plays the recording through
 * playBack, or shows finished and is disabled when there is no recording.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EduClientEx
{
    /// <summary>
    /// 课程表中的一节课: 课程结束(含拖堂时长)前可进入教室, 结束后有录像的可回放.
    /// </summary>
    public partial class EItem : UserControl
    {
        public delegate void DelegateEnterRoom(CourseInfo course);
        public delegate void DelegatePlayBack(string courseName, DateTime beginTime, DateTime endTime, string teacherName, string recordUrl);

        private DelegateEnterRoom enterRoom;
        private DelegatePlayBack playBack;
        private CourseInfo course;
        /// <summary>
        /// Stays DateTime.MinValue until Time is set, so a new row counts as not over.
        /// </summary>
        private DateTime time;

        public EItem(DelegateEnterRoom enterRoom, DelegatePlayBack playBack)
        {
            InitializeComponent();
            this.enterRoom = enterRoom;
            this.playBack = playBack;
        }

        public CourseInfo Course
        {
            get { return course; }
            set
            {
                course = value;
                textBlockName.Text = course.CourseName;
                textBlockTime.Text = course.BeginTime.ToString("HH:mm") + "-" + course.EndTime.ToString("HH:mm");
                textBlockTeacher.Text = course.TeacherName;
                UpdateState();
            }
        }

        //当前服务器时间
        public DateTime Time
        {
            get { return time; }
            set
            {
                time = value;
                UpdateState();
            }
        }

        private bool IsOver()
        {
            // The time must be strictly later: with EndTime 10:00 and DelayLength 600, 10:10:00
            // still allows entry and 10:10:01 does not.
            return time > course.EndTime.AddSeconds(course.DelayLength);
        }

        private void UpdateState()
        {
            // Time may be set before Course, so nothing is updated until a course exists.
            if (course == null)
                return;
            if (!IsOver())
            {
                btnOpt.Content = "进入教室";
                btnOpt.IsEnabled = true;
            }
            else
            {
                btnOpt.Content = string.IsNullOrEmpty(course.Record) ? "已结束" : "回放";
                btnOpt.IsEnabled = !string.IsNullOrEmpty(course.Record);
            }
        }

        private void btnOpt_Click(object sender, RoutedEventArgs e)
        {
            // Checks again with the stored time, so the click matches what UpdateState last
            // showed.
            if (!IsOver())
            {
                enterRoom(course);
            }
            else
            {
                // The recording path is appended to the prefixed web host to form a full URL.
                playBack(course.CourseName, course.BeginTime, course.EndTime, course.TeacherName,
                    GlobalData.HttpPrefix + ConfigData.WebHost + course.Record);
            }
        }
    }
}
