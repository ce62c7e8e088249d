using System;
using EduClientEx;
using Xunit;

// Part 002, the classroom: its rules that run without its windows, such as the class extension as
// ConsultRoom sends it.
public class ClassroomTests
{
    // The requests ConsultRoom.NotifyDelayCourseTime makes (course/setExtraTime), then the
    // schedule (course/getCourseList) shows the course ending later; an unknown course gets its
    // error message.
    [Fact]
    public void ExtendingAClassMovesItsEndInTheCourseList()
    {
        int port;
        using (WebApiTests.Start(out port))
        {
            ConfigData.WebAddr = "127.0.0.1:" + port;
            Func<string, int, MsgDelayCourseTime.Resp> extend = (courseId, seconds) =>
            {
                string url = "", response = "";
                MsgDelayCourseTime.Resp rsp = null;
                MsgBodyPackAndParse.PackExtendCourseTimeUrl(new MsgDelayCourseTime.Req { CouresId = courseId, ExtraTime = seconds }, ref url);
                Assert.Equal(0, HttpProtocol.GetResponse(url, ref response, 10000));
                MsgBodyPackAndParse.ParserOverTimeClassResp(response, ref rsp);
                return rsp;
            };

            // C2 is scheduled for 90 minutes: the extension brings it to 180.
            Assert.Equal((int)enuCourseStatus.result_OK, extend("C2", 90 * 60).status);
            DateTime week = new DateTime(2026, 12, 14);
            Assert.Equal(0, new CmdGetCourseList("1001", enuClientType.Teacher, week, week.AddDays(7)).ExeCmd());
            Assert.Equal(PubMethod.ConvertToDateTime(1797391800 + 90 * 60), CourseList.Course["C2"].EndTime);

            MsgDelayCourseTime.Resp unknown = extend("C9", 60);
            string msg = "";
            HttpProtocol.GetErrorMsg(unknown.status, ref msg);
            Assert.Equal("请求的数据不存在！", msg);
        }
    }
}
