/*
 * Exercises the login decisions that need no window or server: the built-in demo accounts' course
 * tables, the test accounts' generated lesson, and the version comparison behind updates. Each
 * test sets static state in GlobalData, UserInfo or ConfigData before the call it checks, so the
 * statements within a test depend on their order and on nothing else changing that state in
 * between.
 */
using System;
using System.IO;
using System.Linq;
using EduClientEx;
using Xunit;

// Part 002, the login: what it decides without a window: the demo and test accounts' course, the update check.
public class LoginTests
{
    /// <summary>
    /// A fixed server time from which every expected lesson time below is counted, so the
    /// assertions don't depend on the clock.
    /// </summary>
    private static readonly DateTime svrTime = new DateTime(2026, 12, 14, 9, 0, 0);

    // A demo account gets its course from the tables, as LoginWnd asks for it, with no server request.
    [Fact]
    public void DemoAccountsGetTheirCourse()
    {
        // The tables take the server time in their constructor; an id outside them, such as
        // teacher1, is not a super user.
        GlobalData.superUserData = new SuperUserDataTables(svrTime);
        Assert.False(GlobalData.superUserData.IsSuperUser("teacher1"));

        Assert.True(GlobalData.superUserData.IsSuperUser("20150820123"));
        CourseInfo course = new CourseInfo();
        Assert.True(GlobalData.superUserData.GetCouresInfo("20150820123", ref course));
        enuClientType type = enuClientType.InvalidClientType;
        Assert.True(GlobalData.superUserData.GetUserType("20150820123", ref type));
        Assert.Equal(enuClientType.Teacher, type);
        Assert.Equal("1508200", GlobalData.superUserData.GetUserID("20150820123"));
        Assert.Equal("钱老师", GlobalData.superUserData.GetUserName("20150820123"));
        Assert.Equal("melledex_course_1", course.CourseId);
        Assert.Equal(enuCourseType.courseOne2One, course.courseType);
        Assert.True(course.IsTeacher);
        Assert.Equal("1508200", course.TeacherId);
        Assert.Equal(new[] { "1508201" }, course.ListStudentInfo.Select(s => s.userId));
        // The one-to-one demo lesson begins five minutes after the server time and lasts two
        // hours, so it ends at server time plus 2 h 5 min.
        Assert.Equal(svrTime.AddMinutes(5), course.BeginTime);
        Assert.Equal(svrTime.AddHours(2).AddMinutes(5), course.EndTime);

        Assert.True(GlobalData.superUserData.IsSuperUser("20160606003"));
        course = new CourseInfo();
        Assert.True(GlobalData.superUserData.GetCouresInfo("20160606003", ref course));
        Assert.True(GlobalData.superUserData.GetUserType("20160606003", ref type));
        Assert.Equal(enuClientType.Student, type);
        Assert.Equal("16060603", GlobalData.superUserData.GetUserID("20160606003"));
        Assert.Equal("melledex_smallclass_0", course.CourseId);
        Assert.Equal(enuCourseType.courseSmallClass, course.courseType);
        Assert.False(course.IsTeacher);
        Assert.Equal("王老师", course.TeacherName);
        // The small-class demo lesson holds twenty students, the logged-in student among them.
        Assert.Equal(20, course.ListStudentInfo.Count);
        Assert.Contains(course.ListStudentInfo, s => s.userId == "16060603");
    }

    // A test agent's user gets one demo lesson in its own room, five minutes after the server time;
    // in one-to-one the teacher's and the student's ids (16 digits) are one apart.
    [Fact]
    public void TestAccountsGetADemoLessonInTheirRoom()
    {
        // GetCourseInfo reads the room, user id and user type from UserInfo, so these must be set
        // before the call; the room id then comes back as the course id.
        UserInfo.RoomId = "R9";
        UserInfo.userId = "1000000122100001";
        UserInfo.userType = enuClientType.Teacher;
        GlobalData.testUserCourse = new TestUserCourseOne2One(svrTime);
        CourseInfo course = new CourseInfo();
        GlobalData.testUserCourse.GetCourseInfo("demo", ref course);
        Assert.Equal("R9", course.CourseId);
        Assert.Equal(svrTime.AddMinutes(5), course.BeginTime);
        // A test lesson lasts thirty minutes: it begins at server time plus 5 minutes and ends at
        // plus 35.
        Assert.Equal(svrTime.AddMinutes(35), course.EndTime);
        Assert.Equal(enuCourseType.courseOne2One, course.courseType);
        Assert.True(course.IsTeacher);
        Assert.Equal("1000000122100001", course.TeacherId);
        // The teacher's id ends in 1 and the student's is one higher, ending in 2.
        Assert.Equal(new[] { "1000000122100002" }, course.ListStudentInfo.Select(s => s.userId));

        // The same room seen from the student side: the id ending in 2, as a student, gets the
        // teacher whose id ends in 1.
        UserInfo.userId = "1000000122100002";
        UserInfo.userType = enuClientType.Student;
        course = new CourseInfo();
        GlobalData.testUserCourse.GetCourseInfo("demo", ref course);
        Assert.False(course.IsTeacher);
        Assert.Equal("1000000122100001", course.TeacherId);
        Assert.Equal(new[] { "1000000122100002" }, course.ListStudentInfo.Select(s => s.userId));

        // UserInfo still holds the id ending in 2 as a student; in a small class that student's
        // teacher is the next id, ending in 3, while the same id as a teacher is its own teacher
        // with no students listed.
        GlobalData.testUserCourse = new TestUserCourseSamllClass(svrTime);
        course = new CourseInfo();
        GlobalData.testUserCourse.GetCourseInfo("demo", ref course);
        Assert.Equal(enuCourseType.courseSmallClass, course.courseType);
        Assert.False(course.IsTeacher);
        Assert.Equal("1000000122100003", course.TeacherId);
        UserInfo.userType = enuClientType.Teacher;
        course = new CourseInfo();
        GlobalData.testUserCourse.GetCourseInfo("demo", ref course);
        Assert.True(course.IsTeacher);
        Assert.Equal("1000000122100002", course.TeacherId);
        Assert.Empty(course.ListStudentInfo);
    }

    // A newer server version is downloaded, or installed when its package is already there; the same (or
    // an older) or an unreadable version asks for nothing.
    [Fact]
    public void UpdateCheckDecidesBetweenNothingDownloadAndLocalInstall()
    {
        ConfigData.Version = "2.0.0.0";
        string package;
        // Equal versions and an empty server version both ask for nothing.
        Assert.Equal(UpdateCheck.UpdateState.enumUpdateNone, UpdateCheck.CheckUpdate("2.0.0.0", out package));
        Assert.Equal(UpdateCheck.UpdateState.enumUpdateNone, UpdateCheck.CheckUpdate("", out package));

        // A higher server version gives Download and a package path where no file exists yet;
        // writing an empty file there turns the same check into Local, which returns that same
        // path.
        Assert.Equal(UpdateCheck.UpdateState.enumUpdateDownload, UpdateCheck.CheckUpdate("2.0.1.0", out package));
        Assert.False(File.Exists(package));
        Directory.CreateDirectory(Path.GetDirectoryName(package));
        File.WriteAllText(package, "");
        try
        {
            string local;
            Assert.Equal(UpdateCheck.UpdateState.enumUpdateLocal, UpdateCheck.CheckUpdate("2.0.1.0", out local));
            Assert.Equal(package, local);
        }
        finally
        {
            // The package is removed in finally so the next run starts from Download again.
            File.Delete(package);
        }
    }
}
