using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using EduClientEx;
using libGraphicBoardCtrl;
using WebApiStub;
using Xunit;

// Part 002, issue 9: the classroom's rules that run without its windows: the class extension as
// ConsultRoom sends it, the room states the SDK reports, the shapes the board sends to the peer, the
// documents the board may play, the room type the SDK gets, the documents and pages of a room entry.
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
        string served = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www", "ApiUploads", "A1");
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(served, "P1"));
        File.WriteAllText(Path.Combine(served, "P1.pdf"), "%PDF");
        File.WriteAllText(Path.Combine(served, "P1", "1.png"), "");
        File.WriteAllText(Path.Combine(served, "P1", "2.png"), "");
        int port;
        try
        {
            using (WebApiTests.Start(out port))
            {
                ConfigData.UploadHost = "127.0.0.1:" + port;
                ConfigData.DownloadPath = dir + Path.DirectorySeparatorChar;
                GlobalData.gblBootType = enuBootType.Local;
                UserInfo.agentId = "A1";
                DocumentManager.DocInfo doc = new DocumentManager.DocInfo { docID = "P1", docName = "课件.pdf" };
                Assert.Equal(0, new CmdDownLoadDoc(doc).ExeCmd());
                Assert.Equal(2, doc.pageCount);
            }
        }
        finally
        {
            File.Delete(Path.Combine(served, "P1.pdf"));
            Directory.Delete(Path.Combine(served, "P1"), true);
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

    // OnConnectStreamSuccess reports a running class as enuClassOpen and TsClassState compares the
    // reported state with enuClassState: open and rest must be the in-class and rest states, and the
    // SDK's course states the same numbers.
    [Fact]
    public void RoomLoginStatesAreTheStatesTheRoomSwitchesTo()
    {
        Assert.Equal((int)enuClassState.InClass, (int)libInterfaceClass.enumClassState.enuClassOpen);
        Assert.Equal((int)enuClassState.Rest, (int)libInterfaceClass.enumClassState.enuClassRest);
        Assert.Equal((int)enuClassState.BeforeClass, (int)libInterfaceClass.enuCourseState.enuCourseBefore);
        Assert.Equal((int)enuClassState.AfterClass, (int)libInterfaceClass.enuCourseState.enuCourseEnd);
    }

    // The board raises 004's shape types; PlayDocGraphBoard sends (int)type with a ShapeParamEx
    // (freehand, its points through PubMethod) or a ShapeTextParam, and the peer's DrawShape reads
    // them back by the same codes: 0 text, 1-3 two points, 8 freehand.
    [Fact]
    public void DrawnShapesReachThePeerBoardIntact()
    {
        Assert.Equal(0, (int)enumShapeType.enumShapeText);
        Assert.Equal(new[] { 1, 2, 3 }, new[] { (int)enumShapeType.enumShapeLine, (int)enumShapeType.enumShapeRectangle, (int)enumShapeType.enumShapeArrow });
        Assert.Equal(8, (int)enumShapeType.enumShapePoliyLine);

        List<libInterfaceClass.ShapePointF> points = new List<libInterfaceClass.ShapePointF>
        {
            new libInterfaceClass.ShapePointF { fX = 0.1f, fY = 0.2f },
            new libInterfaceClass.ShapePointF { fX = 0.5f, fY = 0.75f },
            new libInterfaceClass.ShapePointF { fX = 0.9f, fY = 0.3f },
        };
        libInterfaceClass.ShapeParamEx sent = new libInterfaceClass.ShapeParamEx { lineWidth = 6, countPoints = points.Count, pListPoints = PubMethod.MarshalStructArrayToPtr(points) };
        IntPtr param = Marshal.AllocHGlobal(Marshal.SizeOf(sent));
        Marshal.StructureToPtr(sent, param, false);
        libInterfaceClass.ShapeParamEx got = (libInterfaceClass.ShapeParamEx)Marshal.PtrToStructure(param, typeof(libInterfaceClass.ShapeParamEx));
        List<libInterfaceClass.ShapePointF> gotPoints = PubMethod.MarshalPtrToStructArray<libInterfaceClass.ShapePointF>(got.pListPoints, got.countPoints);
        Marshal.FreeHGlobal(sent.pListPoints);
        Marshal.FreeHGlobal(param);
        Assert.Equal(6, got.lineWidth);
        Assert.Equal(points, gotPoints);

        libInterfaceClass.ShapeTextParam text = new libInterfaceClass.ShapeTextParam { text = "答案: x=3", fBeginX = 0.25f, fEndY = 0.5f, fontSize = 16 };
        param = Marshal.AllocHGlobal(Marshal.SizeOf(text));
        Marshal.StructureToPtr(text, param, false);
        libInterfaceClass.ShapeTextParam gotText = (libInterfaceClass.ShapeTextParam)Marshal.PtrToStructure(param, typeof(libInterfaceClass.ShapeTextParam));
        Marshal.FreeHGlobal(param);
        Assert.Equal(16, gotText.fontSize);
        Assert.Equal(0.25f, gotText.fBeginX);
        Assert.Equal(0.5f, gotText.fEndY);
    }

    // PlayDocGraphBoard plays a document only from its downloaded file, and PlayDocBrowserWnd lists a
    // Word or PDF document once its page images are there; a document the teacher starts is
    // registered without replacing the downloaded one's record.
    [Fact]
    public void TheBoardPlaysOnlyDownloadedDocuments()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(dir);
        try
        {
            ConfigData.DownloadPath = dir;
            DocumentManager docs = DocumentManager.Instance();
            docs.Clear();
            docs.Insert(new DocumentManager.DocInfo { docID = "D1", docName = "课件.pdf", docType = DocumentManager.DocType.PDF, pageCount = 2 });
            Assert.Null(docs.GetLocalDLUrlByDocId("D1"));
            Assert.False(docs.checkFileExist("D1", true));

            File.WriteAllText(ConfigData.DownloadPath + "D1.pdf", "%PDF");
            Directory.CreateDirectory(docs.GetThumbUrl("D1", DocumentManager.DocType.PDF));
            Assert.Equal(ConfigData.DownloadPath + "D1.pdf", docs.GetLocalDLUrlByDocId("D1"));
            Assert.True(docs.checkFileExist("D1", true));

            docs.Insert(new DocumentManager.DocInfo { docID = "D1", docName = "课件.pdf", pageCount = 2 });
            Assert.Equal(DocumentManager.DocType.PDF, docs.Find("D1").docType);
            Assert.Null(docs.GetLocalDLUrlByDocId("D2"));
        }
        finally
        {
            DocumentManager.Instance().Clear();
            Directory.Delete(dir, true);
        }
    }
}
