/*
 * Runs the client's web commands against a local HTTP server that serves data from
 * webapi-data.json. xUnit builds a new instance for each test, so the constructor starts a fresh
 * server on a free port and points ConfigData's three host settings and UserInfo at it, and
 * Dispose shuts that server down. Each test calls a command's ExeCmd, which returns 0 on success,
 * and then reads the static stores the command fills: CourseList, DocumentManager, MediaManager or
 * UserInfo. Those stores keep their contents between tests, which is why some tests clear or seed
 * them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using EduClientEx;
using EduClientEx.model;
using Newtonsoft.Json.Linq;
using WebApiStub;
using Xunit;

// EduClientEx's web client layer against the stand-in web API (stubs/WebApi), started per test on a free port.
public class WebApiTests : IDisposable
{
    /// <summary>
    /// Owned by this instance and disposed after each test; the log test also reads its Data to see
    /// what the client posted.
    /// </summary>
    private readonly WebApiServer server;
    private readonly string host;
    private static readonly DateTime weekBegin = new DateTime(2026, 12, 14);

    public WebApiTests()
    {
        int port;
        server = Start(out port);
        host = "127.0.0.1:" + port;
        ConfigData.WebAddr = host;
        ConfigData.WebHost = host;
        ConfigData.UploadHost = host;
        // Local boot type by default; the net-boot test switches it itself.
        GlobalData.gblBootType = enuBootType.Local;
        UserInfo.userId = "1001";
        UserInfo.agentId = "A1";
        UserInfo.RoomId = "R1";
    }

    public void Dispose()
    {
        server.Dispose();
    }

    // The stand-in on a free port, as every test of the program's web calls starts it.
    internal static WebApiServer Start(out int port)
    {
        port = FreePort();
        return new WebApiServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "webapi-data.json"), port);
    }

    /// <summary>
    /// Binding to port 0 lets the system choose an unused loopback port, which is read and released
    /// at once, either for the server or, in the error test, for an address with nothing listening.
    /// </summary>
    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static LoginMsg.Resp Login(string userName, string password)
    {
        string url = "", response = "";
        LoginMsg.Resp resp = null;
        MsgBodyPackAndParse.PackLoginReqUrl(new LoginMsg.Req { UserName = userName, Password = password }, ref url);
        // GetResponse returns 0 when a response arrived; the body is then parsed whatever its
        // status.
        Assert.Equal(0, HttpProtocol.GetResponse(url, ref response, 10000));
        MsgBodyPackAndParse.ParseLoginResp(response, ref resp);
        return resp;
    }

    [Fact]
    public void LoginGivesTheUserAndRefusesAWrongPassword()
    {
        // A correct password gives status 200 with the user, agent and room, and a logo path built
        // from the agent id.
        LoginMsg.Resp resp = Login("teacher1", "teach123");
        Assert.Equal(200, resp.status);
        Assert.Equal("1001", resp.data.UserId);
        Assert.Equal(1, resp.data.Status);
        Assert.Equal("A1", resp.data.AgentID);
        Assert.Equal("R1", resp.data.RoomId);
        Assert.Equal("/Public/logo/A1.png", resp.data.Logo);

        // A wrong password gives 401 and no data; GetErrorMsg maps that status to the message
        // shown to the user.
        resp = Login("teacher1", "wrong");
        Assert.Equal(401, resp.status);
        Assert.Null(resp.data);
        string msg = "";
        HttpProtocol.GetErrorMsg(resp.status, ref msg);
        Assert.Equal("用户名和密码不匹配！", msg);
    }

    [Fact]
    public void TeacherWeekCourseListGroupsStudentsByCourse()
    {
        // For the teacher's week, rows from the server are grouped by course id, and each course
        // collects its students in order.
        Assert.Equal(0, new CmdGetCourseList("1001", enuClientType.Teacher, weekBegin, weekBegin.AddDays(7)).ExeCmd());

        Assert.Equal(new[] { "C1", "C2" }, CourseList.Course.Keys.OrderBy(k => k));
        CourseInfo c1 = CourseList.Course["C1"];
        Assert.True(c1.IsTeacher);
        Assert.Equal(new[] { "2001", "2002" }, c1.ListStudentInfo.Select(s => s.userId));
        Assert.Equal("赵同学", c1.ListStudentInfo[1].userName);
        Assert.Equal(PubMethod.ConvertToDateTime(1797303600 + 600), c1.EndTime);
        Assert.Equal(enuCourseType.courseSmallClass, c1.courseRealType);
        CourseInfo c2 = CourseList.Course["C2"];
        Assert.Equal(enuCourseType.courseOne2One, c2.courseRealType);
        // C2 is one-to-one and live, with a delay length of 1800, all taken from its row.
        Assert.Equal(1800, c2.DelayLength);
        Assert.Equal(1, c2.IsLive);
    }

    [Fact]
    public void StudentWeekCourseListHoldsOnlyTheStudentsCourses()
    {
        Assert.Equal(0, new CmdGetCourseList("2002", enuClientType.Student, weekBegin, weekBegin.AddDays(7)).ExeCmd());

        // Only C1 lists this student, so the dictionary holds a single course, seen from the
        // student side together with its teacher.
        CourseInfo course = Assert.Single(CourseList.Course.Values);
        Assert.Equal("C1", course.CourseId);
        Assert.False(course.IsTeacher);
        Assert.Equal("王老师", course.TeacherName);
        Assert.Equal("1001", course.TeacherId);
        Assert.Equal(PubMethod.ConvertToDateTime(1797300000), course.BeginTime);
    }

    [Fact]
    public void CourseListErrorPaths()
    {
        // 201: no course in the range is a success with an empty list.
        CourseList.InputCourse(new CourseInfo { CourseId = "old" });
        Assert.Equal(0, new CmdGetCourseList("1002", enuClientType.Teacher, weekBegin, weekBegin.AddDays(7)).ExeCmd());
        Assert.Empty(CourseList.Course);

        // Another status: its message.
        CmdGetCourseList unknownUser = new CmdGetCourseList("9999", enuClientType.Student, weekBegin, weekBegin.AddDays(7));
        // An unknown user gives another status: ExeCmd returns -1, and ErrorMsg carries the
        // server's message for that status.
        Assert.Equal(-1, unknownUser.ExeCmd());
        Assert.Equal("请求的数据不存在！", unknownUser.ErrorMsg);

        // No server: -2.
        ConfigData.WebAddr = "127.0.0.1:" + FreePort();
        CmdGetCourseList noServer = new CmdGetCourseList("1001", enuClientType.Teacher, weekBegin, weekBegin.AddDays(7));
        Assert.Equal(-1, noServer.ExeCmd());
        Assert.Equal("获取课程表超时！", noServer.ErrorMsg);
    }

    [Fact]
    public void RoomStatusGoesIntoUserInfo()
    {
        // Cleared first, so the value seen after the command must come from the response.
        UserInfo.RoomStatus = null;
        Assert.Equal(0, new CmdGetRoomStatus("R2", "2002").ExeCmd());
        Assert.Equal("2", UserInfo.RoomStatus);
    }

    [Fact]
    public void DocumentListFillsDocumentManager()
    {
        // A stale media entry is inserted to show that the document-list command also empties
        // MediaManager.
        MediaManager.Instance().Insert(new MediaManager.MediaInfo { id = "stale" });
        Assert.Equal(0, new CCmdGetFileInfo().ExeCmd());

        Dictionary<string, DocumentManager.DocInfo> docs = DocumentManager.Instance().ListDocs.ToDictionary(d => d.docID);
        Assert.Equal(new[] { "D1", "D2", "D3", "D4", "D5", "D6" }, docs.Keys);
        Assert.Equal(DocumentManager.DocType.PDF, docs["D1"].docType);
        Assert.Equal(DocumentManager.DocType.PPT, docs["D2"].docType);
        Assert.Equal(DocumentManager.DocType.HTML5, docs["D3"].docType);
        Assert.Equal(DocumentManager.DocType.WORD, docs["D4"].docType);
        // D4 carries a yzUrl and no HtmlType, D5 has HtmlType set, and D6's type is a plain string
        // that FilterAllFiles later drops.
        Assert.Equal("/yz/4.html", docs["D4"].yzUrl);
        Assert.Null(docs["D4"].HtmlType);
        Assert.Equal(DocumentManager.DocType.HTML, docs["D5"].HtmlType);
        Assert.Equal("excel", docs["D6"].docType);
        Assert.Empty(MediaManager.Instance().ListMedia);

        DocumentManager.FilterAllFiles();
        Assert.Null(DocumentManager.Instance().Find("D6"));
    }

    [Fact]
    public void MediaListKeepsMp3AndMp4()
    {
        // The expected list is exactly these two entries, in this order, each with its id, type
        // and name.
        Assert.Equal(0, new CCmdGetMediaFileInfo().ExeCmd());
        Assert.Equal(new[] { "M1:mp3:朗读.mp3", "M2:mp4:实验.mp4" }, MediaManager.Instance().ListMedia.Select(m => m.id + ":" + m.type + ":" + m.name));
    }

    /// <summary>
    /// Writes to a fixed name in the temp folder, replacing any earlier file of that name.
    /// </summary>
    private static string TempFile(string name, string text)
    {
        string path = Path.Combine(Path.GetTempPath(), name);
        File.WriteAllText(path, text);
        return path;
    }

    // An uploaded document is listed in the room, and before the room is entered DownloadDoc's
    // command fetches its file and its page images.
    [Fact]
    public void UploadedDocumentIsListedAndDownloadsWithItsPages()
    {
        // Cleared so that the upload is the only document and Single succeeds.
        DocumentManager.Instance().Clear();
        Assert.Equal(0, new CCmdUploadFile(TempFile("lesson.pdf", "%PDF-1.4 lesson")).ExeCmd());
        DocumentManager.DocInfo uploaded = DocumentManager.Instance().ListDocs.Single();
        Assert.Equal("lesson.pdf", uploaded.docName);
        Assert.Equal("pdf", uploaded.docType);

        Assert.Equal(0, new CCmdGetFileInfo().ExeCmd());
        DocumentManager.DocInfo listed = DocumentManager.Instance().Find(uploaded.docID);
        Assert.Equal("lesson.pdf", listed.docName);

        // DownloadPath must end with a separator, since paths are built by appending the document
        // id straight onto it.
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        ConfigData.DownloadPath = dir;
        Assert.Equal(0, new CmdDownLoadDoc(listed).ExeCmd());
        Assert.Equal("%PDF-1.4 lesson", File.ReadAllText(DocumentManager.Instance().GetLocalDLUrlByDocId(listed.docID)));
        // Exactly one page image arrives for this document: 1.png exists, 2.png doesn't.
        Assert.True(File.Exists(ConfigData.DownloadPath + listed.docID + "\\1.png"));
        Assert.False(File.Exists(ConfigData.DownloadPath + listed.docID + "\\2.png"));
        Directory.Delete(dir, true);
    }

    // A binary Word file arrives whole, and the upload lets go of the file.
    [Fact]
    public void DocumentUploadedInNetBootIsListedInTheRoom()
    {
        DocumentManager.Instance().Clear();
        GlobalData.gblBootType = enuBootType.Net;
        RoomInfo.AgentID = "A1";
        RoomInfo.RoomID = "R2";
        // UserInfo.RoomId is moved away from R2, so finding the upload in the listing below shows
        // that net boot takes its agent and room from RoomInfo.
        UserInfo.RoomId = "none";
        string path = Path.Combine(Path.GetTempPath(), "notes.docx");
        byte[] bytes = { (byte)'P', (byte)'K', 3, 4, 0xFF, 0xC3, 0x28, 0 };
        File.WriteAllBytes(path, bytes);
        Assert.Equal(0, new CCmdUploadFileNet(path).ExeCmd());
        // Rewriting the same file succeeds only if the upload has closed it.
        File.WriteAllBytes(path, bytes);
        DocumentManager.DocInfo uploaded = DocumentManager.Instance().ListDocs.Single();
        Assert.Equal("word", uploaded.docType);
        // The server keeps the upload under the agent id, named by document id with the original
        // extension, and its bytes are unchanged.
        Assert.Equal(bytes, new WebClient().DownloadData("http://" + host + "/ApiUploads/A1/" + uploaded.docID + ".docx"));

        Assert.Equal(0, new CCmdGetFileInfo().ExeCmd());
        // The room's listing keeps the server's order, with the earlier document first and the
        // upload second.
        Assert.Equal(new[] { "单词.pdf", "notes.docx" }, DocumentManager.Instance().ListDocs.Select(d => d.docName));
        Assert.Equal(uploaded.docID, DocumentManager.Instance().ListDocs[1].docID);
    }

    [Fact]
    public void HeadImagesAreDownloadedFromWebHost()
    {
        string file = AppDomain.CurrentDomain.BaseDirectory + "imgs\\head\\1001.png";
        // Deleted first, so a file found afterwards must have been written by the command.
        File.Delete(file);
        CDictionaryHeadFiles heads = new CDictionaryHeadFiles();
        Dictionary<string, string> urls = new Dictionary<string, string> { { "1001", "/Public/head/1001.png" }, { "9", "/Public/head/9.png" } };

        Assert.Equal(0, new CCmdLoadHead(urls, ref heads).ExeCmd());

        // The id whose image the server lacks is left out of the dictionary, yet ExeCmd still
        // returns 0.
        Assert.Equal(new[] { "1001" }, heads.dic.Keys);
        Assert.Equal(file, heads.dic["1001"]);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www/Public/head/1001.png")), File.ReadAllBytes(file));
    }

    [Fact]
    public void LoadConfigFileWritesItsDefaultsAndReadsTheUploadHost()
    {
        string path = AppDomain.CurrentDomain.BaseDirectory + "config";
        // With no config file, LoadConfigFile writes one with defaults; editing UploadHost and
        // loading again shows that the value is read back.
        File.Delete(path);
        ConfigData.LoadConfigFile();
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        doc.SelectSingleNode("Config/UploadHost").InnerText = host;
        doc.Save(path);
        ConfigData.LoadConfigFile();
        File.Delete(path);
        Assert.Equal(host, ConfigData.UploadHost);
    }

    [Fact]
    public void OperationLogReportsActions()
    {
        OperationLog.GetInstance().StartServer();
        OperationLog.GetInstance().AddMsg(OperationLogMsg.enuAction.EnterClassRoom, "C1", "1001");
        OperationLog.GetInstance().StopServer();
        JArray logs = (JArray)server.Data["logs"];
        // Logs are sent asynchronously, so the server's list is polled for up to five seconds (50
        // × 100 ms).
        for (int i = 0; i < 50 && logs.Count == 0; i++)
        {
            Thread.Sleep(100);
        }
        JToken log = Assert.Single(logs);
        Assert.Equal("10101", (string)log["Action"]);
        Assert.Equal("C1", (string)log["CourseId"]);
    }
}
