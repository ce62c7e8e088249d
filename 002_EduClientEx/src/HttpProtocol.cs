/*
 * Handles HTTP traffic with the business server. A request is built by GenerateUrl as a query
 * string or by GeneratePostUrl as a multipart body, then sent by GetResponse or GetPostResponse.
 * Any failure becomes a small negative code, and GetErrorMsg turns these codes, like server status
 * codes, into a message. CreateRequest checks the URL and sets both timeouts, and ReadResponse
 * reads the whole reply as UTF-8. File download and lowercase MD5 and SHA1 hex digests are also
 * here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace EduClientEx
{
    /// <summary>
    /// 业务服务器HTTP访问. GetResponse/GetPostResponse返回: 0成功, -1 URL为空或无效, -2 超时或网络不可用, -3 服务器拒绝请求(HTTP错误)
    /// </summary>
    public class HttpProtocol
    {
        //默认超时(毫秒)
        public static int Timeout = 10000;

        //错误码说明
        public static Dictionary<int, string> ErrMsg = new Dictionary<int, string>
        {
            { -1, "URL为空！" },
            { -2, "网络超时,当前网络不可用！" },
            { -3, "服务器拒绝请求！" },
            { 201, "没有数据！" },
            { 400, "请求参数错误！" },
            { 401, "用户名和密码不匹配！" },
            { 404, "请求的数据不存在！" },
            { 900009, "服务器已结束直播！" },
        };

        public static void GetErrorMsg(int status, ref string msg)
        {
            // On a miss TryGetValue sets msg to null, so it is replaced; status 500 gives
            // "未知错误:500".
            if (!ErrMsg.TryGetValue(status, out msg))
            {
                msg = "未知错误:" + status;
            }
        }

        //参数依次加在URL后面, 值不做编码
        public static void GenerateUrl(string raw, ref Dictionary<string, object> dic, ref string url)
        {
            StringBuilder sb = new StringBuilder(raw);
            foreach (KeyValuePair<string, object> item in dic)
            {
                // Append(object) writes ToString, and a null value gives just "Key=".
                sb.Append("&").Append(item.Key).Append("=").Append(item.Value);
            }
            url = sb.ToString();
        }

        //参数放在multipart/form-data消息体中, 消息体第一行为分隔线
        public static void GeneratePostUrl(string raw, ref Dictionary<string, object> dic, ref string url, ref string body)
        {
            // The boundary is four dashes followed by the current ticks in hex; each part line
            // adds two more dashes in front.
            string boundary = "----" + DateTime.Now.Ticks.ToString("x");
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> item in dic)
            {
                sb.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + item.Key + "\"\r\n\r\n");
                sb.Append(item.Value).Append("\r\n");
            }
            // The closing delimiter is the boundary followed by two dashes.
            sb.Append("--" + boundary + "--\r\n");
            // The URL is left unchanged; all parameters travel in the body.
            url = raw;
            body = sb.ToString();
        }

        public static int GetResponse(string url, ref string resp, int timeout)
        {
            HttpWebRequest request = CreateRequest(url, timeout);
            return request == null ? -1 : ReadResponse(request, ref resp);
        }

        public static int GetPostResponse(string url, string body, ref string resp, int timeout)
        {
            HttpWebRequest request = CreateRequest(url, timeout);
            if (request == null)
            {
                return -1;
            }
            byte[] data = Encoding.UTF8.GetBytes(body);
            request.Method = "POST";
            // The boundary is read back from the body's first line with its leading "--" dropped,
            // so "------8d9" gives "----8d9". The body must start with a boundary line ending in
            // CRLF, as GeneratePostUrl writes it.
            request.ContentType = "multipart/form-data; boundary=" + body.Substring(2, body.IndexOf("\r\n") - 2);
            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            catch (WebException)
            {
                // Failing to connect or to write the body counts as a network failure.
                return -2;
            }
            return ReadResponse(request, ref resp);
        }

        private static HttpWebRequest CreateRequest(string url, int timeout)
        {
            Uri uri;
            // Relative or malformed URLs give null, which callers report as -1.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return null;
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            // Timeout limits getting the request stream and the response; ReadWriteTimeout limits
            // each read or write, so a stalled body also fails.
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            return request;
        }

        private static int ReadResponse(HttpWebRequest request, ref string resp)
        {
            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    resp = reader.ReadToEnd();
                }
                return 0;
            }
            catch (WebException e)
            {
                // A WebException that carries a response means the server answered with an HTTP
                // error, giving -3. Without a response it was a timeout or connection failure,
                // giving -2. Exceptions of other types pass through.
                return e.Response == null ? -2 : -3;
            }
        }

        /// <summary>
        /// 下载文件, 0成功, -1失败
        /// </summary>
        public static int HttpDownloadFile(string url, string localPath)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The whole file is held in memory first, and the folder is created only after
                    // the download succeeds.
                    byte[] data = client.DownloadData(url);
                    Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                    File.WriteAllBytes(localPath, data);
                }
                return 0;
            }
            catch (Exception)
            {
                // Any exception, from the network or the disk, gives -1.
                return -1;
            }
        }

        public static string Md5_32(string text)
        {
            return ToHex(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        public static string HashCodeSHA1(string text)
        {
            return ToHex(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        private static string ToHex(byte[] hash)
        {
            // BitConverter gives "AB-CD"; dropping the dashes and lowering gives "abcd", so an MD5
            // result is 32 characters and a SHA1 result is 40.
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }
    }
}
