using System;
using System.IO;
using EduClientEx;
using Xunit;

// Part 002, the classroom: its rules that run without its windows: the room type the SDK gets, the
// documents and pages of a room entry, the class extension as ConsultRoom sends it.
public class ClassroomTests
{
    // OpenMediaChannel hands the SDK (int)courseType as the room type: 1 one-to-one, 2 small class.
    [Fact]
    public void TheSdkGetsTheRoomTypeOfTheCourse()
    {
        UserInfo.userType = enuClientType.Student;
        CourseInfo course = new CourseInfo();
        new TestUserCourseSamllClass(DateTime.Now).GetCourseInfo("demo", ref course);
        Assert.Equal(2, (int)course.courseType);
        new TestUserCourseOne2One(DateTime.Now).GetCourseInfo("demo", ref course);
        Assert.Equal(1, (int)course.courseType);
    }

    // Entering a room lists its documents afresh (CCmdGetFileInfo), and no document of before stays
    // the current one, so the 文档 tab starts no play until one is chosen.
    [Fact]
    public void EnteringARoomLeavesNoCurrentDocument()
    {
        int port;
        using (WebApiTests.Start(out port))
        {
            ConfigData.WebAddr = "127.0.0.1:" + port;
            GlobalData.gblBootType = enuBootType.Local;
            UserInfo.agentId = "A1";
            UserInfo.RoomId = "R1";
            DocumentManager.Instance().CurDocId = "D7";
            Assert.Equal(0, new CCmdGetFileInfo().ExeCmd());
            Assert.Equal("", DocumentManager.Instance().CurDocId);
        }
    }

    // A document's download fetches its page images from the upload host until one is missing, and
    // the document keeps how many it got: DocPlayStart sends that count to the students.
    [Fact]
    public void DownloadedDocumentKnowsItsPageCount()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        int port;
        try
        {
            using (WebApiTests.Start(out port))
            {
                ConfigData.UploadHost = "127.0.0.1:" + port;
                ConfigData.DownloadPath = dir + Path.DirectorySeparatorChar;
                GlobalData.gblBootType = enuBootType.Local;
                UserInfo.agentId = "A1";
                DocumentManager.DocInfo doc = new DocumentManager.DocInfo { docID = "D1", docName = "第一课.PDF" };
                Assert.Equal(0, new CmdDownLoadDoc(doc).ExeCmd());
                Assert.Equal(2, doc.pageCount);
            }
        }
        finally
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
    }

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
