// Stand-in for the web platform that EduClientEx talks to; not the real server. One listener on
// 127.0.0.1 plays the business API (http://{WebAddr}/index.php?m=App&c=..&a=..), the upload host
// (/index.php?c=UploadApiFile&a=uploadFile) and the portal (WebHost: files under www/ beside the
// data file). It answers only the requests the client makes, computed from one data file (agents,
// users, rooms, courses, documents, media, lives); uploads, logs and changes stay in memory. An
// uploaded file is served at /ApiUploads/<agent>/<id><ext> with one blank page image <id>/1.png
// (the platform's page rendering is not rebuilt); the data file's documents are under www/ApiUploads.
// Run alone: WebApiStub.exe <data file> <port>; with no console input it runs until it is stopped.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace WebApiStub
{
    public class WebApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string wwwDir;
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private int nextId;

        // The data file's content, changed by the requests.
        public JObject Data { get; private set; }

        public WebApiServer(string dataFile, int port)
        {
            Data = JObject.Parse(File.ReadAllText(dataFile));
            wwwDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "www");
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Main(string[] args)
        {
            using (new WebApiServer(args[0], int.Parse(args[1])))
            {
                Console.WriteLine("Listening on 127.0.0.1:" + args[1] + "; Enter stops.");
                if (Console.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    ctx.Response.StatusCode = 500;
                }
                ctx.Response.Close();
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            NameValueCollection query = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
            NameValueCollection form = ReadMultipart(ctx.Request);
            JObject reply = null;
            Encoding encoding = Encoding.UTF8;
            if (ctx.Request.Url.AbsolutePath == "/index.php" && query["m"] == "App")
            {
                query.Add(form);
                reply = Business((query["c"] + "/" + query["a"]).ToLower(), query);
            }
            else if (ctx.Request.Url.AbsolutePath == "/index.php" && query["c"] == "UploadApiFile" && query["a"] == "uploadFile")
            {
                reply = Upload(query["agent_id"], form);
                encoding = Encoding.GetEncoding("gb2312");
            }
            else
            {
                // An uploaded file, else a file under www/.
                string urlPath = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
                string path = Path.GetFullPath(Path.Combine(wwwDir, urlPath.TrimStart('/')));
                byte[] file;
                if (!files.TryGetValue(urlPath, out file) && path.StartsWith(wwwDir + Path.DirectorySeparatorChar) && File.Exists(path))
                {
                    file = File.ReadAllBytes(path);
                }
                if (file != null)
                {
                    ctx.Response.OutputStream.Write(file, 0, file.Length);
                    return;
                }
            }
            if (reply == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            byte[] body = encoding.GetBytes(reply.ToString());
            ctx.Response.ContentType = "application/json; charset=" + encoding.WebName;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        private JObject Business(string route, NameValueCollection p)
        {
            switch (route)
            {
                case "index/dologin":
                    return Login(p["UserName"], p["Password"]);
                case "course/getcourselist":
                    return CourseList(p["UserId"], long.Parse(p["BeginTime"]), long.Parse(p["EndTime"]), p["Status"] == "1");
                case "course/getroomstatus":
                    JObject room = Find("rooms", "RoomID", p["RoomID"]);
                    return room == null ? Status(404) : Ok(new JObject { { "Status", room["Status"] } });
                case "course/getcourseinfo":
                    return Members(Find("courses", "CourseId", p["CourseId"]));
                case "course/setextratime":
                    JObject course = Find("courses", "CourseId", p["RoomID"]);
                    if (course == null)
                    {
                        return Status(404);
                    }
                    course["ExtraTime"] = int.Parse(p["ExtraTime"]);
                    return Status(200);
                case "course/addlog":
                    Items("logs").Add(new JObject { { "UserId", p["UserId"] }, { "CourseId", p["CourseId"] }, { "Timestamp", p["Timestamp"] }, { "Action", p["Action"] } });
                    return Status(200);
                case "room/getroominfo":
                    return RoomInfo(Find("rooms", "RoomID", p["RoomID"]), p["AgentID"]);
                case "room/getdoclistbyroomid":
                    return FileList("documents", p["RoomID"]);
                case "room/getmedialistbyroomid":
                    return FileList("media", p["RoomID"]);
                case "room/add":
                    return AddUploadToRoom(p);
                case "room/uploaddocforroom":
                    return UploadDocForRoom(p);
                case "live/getlivelist":
                    JArray lives = new JArray(Items("lives").Where(l => (string)l["UserID"] == p["UserID"]));
                    return lives.Count == 0 ? Status(201) : Ok(lives);
                case "live/getliveconsoleinfo":
                    JObject live = Find("lives", "LiveID", p["LiveID"]);
                    return live == null ? Status(404) : Ok(live);
                case "live/updatelivestatus":
                    return UpdateLiveStatus(Find("lives", "LiveID", p["LiveRoomID"]), int.Parse(p["IsOpen"]));
                case "picture/updatepicturestatus":
                    JObject live2 = Find("lives", "LiveID", p["LiveID"]);
                    JToken picture = live2 == null ? null : live2["PictureList"].FirstOrDefault(pic => (string)pic["pic_id"] == p["PictureID"]);
                    if (picture == null)
                    {
                        return Status(404);
                    }
                    picture["PictureStatus"] = int.Parse(p["PictureStatus"]);
                    return Status(200);
            }
            return null;
        }

        // Password is the MD5 of the user's password, as the client sends it.
        private JObject Login(string userName, string password)
        {
            JObject user = Find("users", "UserName", userName);
            if (user == null || Md5((string)user["Password"]) != password)
            {
                return Status(401);
            }
            JObject data = (JObject)user.DeepClone();
            data.Remove("Password");
            data.Merge(Find("agents", "AgentID", (string)user["AgentID"]));
            data["SvrTime"] = Now();
            data["Version"] = Data["Version"];
            data["Url"] = Data["Url"];
            return Ok(data);
        }

        // The courses that begin in the range: a student gets one row per course in "Teacher", a
        // teacher one row per student and course in "Student".
        private JObject CourseList(string userId, long begin, long end, bool teacher)
        {
            if (Find("users", "UserId", userId) == null)
            {
                return Status(404);
            }
            JArray teacherRows = new JArray();
            JArray studentRows = new JArray();
            foreach (JObject course in Items("courses"))
            {
                long courseBegin = (long)course["BeginTime"];
                if (courseBegin < begin || courseBegin > end)
                {
                    continue;
                }
                JObject row = (JObject)course.DeepClone();
                row["TeacherName"] = Find("users", "UserId", (string)course["TeacherID"])["Name"];
                if (teacher && (string)course["TeacherID"] == userId)
                {
                    foreach (string studentId in course["Students"])
                    {
                        JObject studentRow = (JObject)row.DeepClone();
                        studentRow["StudentID"] = studentId;
                        studentRow["StudentName"] = Find("users", "UserId", studentId)["Name"];
                        studentRows.Add(studentRow);
                    }
                }
                else if (!teacher && course["Students"].Any(s => (string)s == userId))
                {
                    teacherRows.Add(row);
                }
            }
            if (teacherRows.Count + studentRows.Count == 0)
            {
                return Status(201);
            }
            return Ok(new JObject { { "Teacher", teacherRows }, { "Student", studentRows } });
        }

        private JObject Members(JObject course)
        {
            if (course == null)
            {
                return Status(404);
            }
            JArray students = new JArray(course["Students"].Select(id => new JObject { { "SID", id }, { "HEADIMG", Find("users", "UserId", (string)id)["HeaderUrl"] } }));
            JObject teacher = new JObject { { "HEADIMG", Find("users", "UserId", (string)course["TeacherID"])["HeaderUrl"] } };
            return Ok(new JObject { { "Teacher", teacher }, { "Student", students } });
        }

        private JObject RoomInfo(JObject room, string agentId)
        {
            if (room == null || (string)room["AgentID"] != agentId)
            {
                return Status(404);
            }
            JObject agent = Find("agents", "AgentID", agentId);
            return Ok(new JObject
            {
                { "AgentLOGO", agent["Logo"] }, { "AgentName", agent["AgentName"] }, { "AgentTel", agent["Tel"] },
                { "CourseType", room["CourseType"] }, { "TotalNum", room["TotalNum"] }, { "Version", Data["Version"] },
                { "Url", Data["Url"] }, { "SvrTime", Now() }, { "BeginTime", room["BeginTime"] }, { "Duration", room["Duration"] },
            });
        }

        private JObject FileList(string list, string roomId)
        {
            JArray files = new JArray(Items(list).Where(f => (string)f["RoomID"] == roomId));
            if (files.Count == 0)
            {
                return Status(201);
            }
            return Ok(new JObject { { "total", files.Count.ToString() }, { "pageRows", files.Count.ToString() }, { "nowPage", "1" }, { "list", files } });
        }

        // Upload host: keeps the file and tells its id and type (1 pdf, 2 word, 3 ppt, 4 excel).
        private JObject Upload(string agentId, NameValueCollection form)
        {
            string name = form["file.filename"];
            string ext = name == null ? "" : Path.GetExtension(name);
            int fileType = Array.FindIndex(new[] { ".pdf", ".doc", ".ppt", ".xls" }, t => ext.ToLower() == t || ext.ToLower() == t + "x") + 1;
            if (fileType == 0)
            {
                return new JObject { { "error", 1 } };
            }
            string fileId = "F" + Interlocked.Increment(ref nextId);
            int size = form["file"].Length;
            Items("uploads").Add(new JObject { { "fileId", fileId }, { "agent_id", agentId }, { "oldName", name }, { "size", size } });
            Keep(agentId, fileId, ext, Encoding.GetEncoding(28591).GetBytes(form["file"]));
            return new JObject
            {
                { "error", 0 }, { "url", "/ApiUploads/" + agentId + "/" + fileId + ext }, { "oldName", name },
                { "fileId", fileId }, { "fileType", fileType }, { "size", size },
            };
        }

        // Room/add: lists a file kept by the upload host in the room; ZoldName is Base64 of the name.
        private JObject AddUploadToRoom(NameValueCollection p)
        {
            JObject upload = Find("uploads", "fileId", p["DocID"]);
            if (upload == null || Find("rooms", "RoomID", p["RoomID"]) == null)
            {
                return Status(404);
            }
            string name = Encoding.UTF8.GetString(Convert.FromBase64String(p["ZoldName"]));
            AddDocument(p["DocID"], p["RoomID"], name);
            return new JObject { { "status", 200 }, { "DocumentID", p["DocID"] } };
        }

        // AgentID, RoomID and the returned DocumentID are BASE64ID-coded; DocExt 1 pdf, 2 doc, 3 ppt;
        // SendFile is the file in Base64.
        private JObject UploadDocForRoom(NameValueCollection p)
        {
            string roomId = Base64IdDecode(p["RoomID"]);
            int docExt;
            if (Find("rooms", "RoomID", roomId) == null || p["SendFile"] == null || !int.TryParse(p["DocExt"], out docExt) || docExt < 1 || docExt > 3)
            {
                return Status(400);
            }
            string docId = "N" + Interlocked.Increment(ref nextId);
            byte[] file = Convert.FromBase64String(p["SendFile"]);
            // A .docx or .pptx (a zip, "PK" at its start) keeps its own extension.
            string ext = new[] { ".pdf", ".doc", ".ppt" }[docExt - 1] + (docExt > 1 && Encoding.ASCII.GetString(file).StartsWith("PK") ? "x" : "");
            AddDocument(docId, roomId, p["DocName"] + ext);
            Keep(Base64IdDecode(p["AgentID"]), docId, ext, file);
            string coded = Convert.ToBase64String(Encoding.UTF8.GetBytes(docId)).Replace('+', '-').Replace('/', '_');
            return Ok(new JObject { { "DocumentID", coded } });
        }

        // Serves an uploaded file where the client downloads it, with one blank page image.
        private void Keep(string agentId, string docId, string ext, byte[] file)
        {
            string url = "/ApiUploads/" + agentId + "/" + docId;
            files[url + ext] = file;
            files[url + "/1.png"] = File.ReadAllBytes(Path.Combine(wwwDir, "ApiUploads", "page.png"));
        }

        private void AddDocument(string docId, string roomId, string name)
        {
            Items("documents").Add(new JObject
            {
                { "DocumentID", docId }, { "RoomID", roomId }, { "DocName", name }, { "CreateTime", Now().ToString() },
                { "DocumentType", Path.GetExtension(name).TrimStart('.') }, { "H5ID", "" }, { "IsCartoon", "0" }, { "YzUrl", "" },
            });
        }

        // A live past its end is over: 900009.
        private JObject UpdateLiveStatus(JObject live, int isOpen)
        {
            if (live == null)
            {
                return Status(404);
            }
            if ((long)live["EndTime"] < Now())
            {
                return Status(900009);
            }
            live["IsOpen"] = isOpen;
            return Status(200);
        }

        // Multipart form fields by name; a file's name is under "<field>.filename". Bytes are kept
        // one char each (Latin-1); text fields are decoded as UTF-8.
        private static NameValueCollection ReadMultipart(HttpListenerRequest request)
        {
            NameValueCollection form = new NameValueCollection();
            string type = request.ContentType ?? "";
            int at = type.IndexOf("boundary=");
            if (!type.StartsWith("multipart/form-data") || at < 0)
            {
                return form;
            }
            Encoding latin1 = Encoding.GetEncoding(28591);
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, latin1))
            {
                body = reader.ReadToEnd();
            }
            string[] parts = body.Split(new[] { "--" + type.Substring(at + 9).Trim('"') }, StringSplitOptions.None);
            foreach (string part in parts.Skip(1).Where(s => !s.StartsWith("--")))
            {
                int headerEnd = part.IndexOf("\r\n\r\n");
                string header = Encoding.UTF8.GetString(latin1.GetBytes(part.Substring(0, headerEnd)));
                string value = part.Substring(headerEnd + 4, part.Length - headerEnd - 6);
                string name = HeaderValue(header, "name");
                string fileName = HeaderValue(header, "filename");
                if (fileName != null)
                {
                    form[name + ".filename"] = fileName;
                }
                form[name] = fileName != null ? value : Encoding.UTF8.GetString(latin1.GetBytes(value));
            }
            return form;
        }

        private static string HeaderValue(string header, string key)
        {
            int at = header.IndexOf(" " + key + "=\"");
            return at < 0 ? null : header.Substring(at + key.Length + 3, header.IndexOf('"', at + key.Length + 3) - at - key.Length - 3);
        }

        private static string Base64IdDecode(string code)
        {
            string base64 = (code ?? "").Replace('-', '+').Replace('_', '/');
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64.PadRight((base64.Length + 3) / 4 * 4, '=')));
            }
            catch (FormatException)
            {
                return "";
            }
        }

        private JArray Items(string list)
        {
            return (JArray)Data[list];
        }

        private JObject Find(string list, string key, string value)
        {
            return (JObject)Items(list).FirstOrDefault(item => (string)item[key] == value);
        }

        private static JObject Status(int status)
        {
            return new JObject { { "status", status } };
        }

        private static JObject Ok(JToken data)
        {
            return new JObject { { "status", 200 }, { "data", data } };
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private static string Md5(string text)
        {
            return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
        }
    }
}
