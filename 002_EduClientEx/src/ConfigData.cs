/*
 * Holds the client's settings as static properties and fills them from an XML file named config in
 * the application base directory. LoadConfigFile reads each setting element under the Config root,
 * adds a default element for any that is missing, and saves the document back. As a result, the
 * first run creates a complete file and later runs fill in settings the file lacks.
 * WriteStreamType later rewrites only the StreamType element of that file. The three path
 * properties are not read from the file; they fall back to the base directory until a caller sets
 * them.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;


namespace EduClientEx
{
    public class ConfigData
    {
        /// <summary>
        /// This is the built-in default. LoadConfigFile replaces it with the file's Version
        /// attribute when that attribute is present, or writes it into the file when the attribute
        /// is missing.
        /// </summary>
        public static string Version = "2.0.0.0";

        /// <summary>
        /// 流媒体服务器ip
        /// </summary>
        public static string StreamerIp { get; set; }

        /// <summary>
        /// 业务服务器ip
        /// </summary>
        public static string WebAddr { get; set; }

        /// <summary>
        /// 业务服务器域名
        /// </summary>
        public static string WebHost { get; set; }

        /// <summary>
        /// 课件上传服务器域名
        /// </summary>
        public static string UploadHost { get; set; }

        /// <summary>
        /// 用户登录账户
        /// </summary>
        public static string UserName { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        public static string UserId { get; set; }

        /// <summary>
        /// 用户登录密码
        /// </summary>
        public static string Password { get; set; }

        /// <summary>
        /// 客户端类型
        /// </summary>
        public static enuClientType ClientType { get; set; }

        /// <summary>
        /// 文件下载路径
        /// </summary>
        private static string m_DownloadPath = String.Empty;

        /// <summary>
        /// Returns the stored folder once one has been set, otherwise the application base
        /// directory. The setter appends a trailing backslash so callers can add a file name
        /// directly; for example, C:\Temp is stored as C:\Temp\. Assigning null throws, because
        /// EndsWith is called on the value.
        /// </summary>
        public static string DownloadPath
        {
            get
            {
                if (m_DownloadPath.Length > 0)
                {
                    return m_DownloadPath;
                }
                return System.AppDomain.CurrentDomain.BaseDirectory;
            }
            set
            {
                if (!value.EndsWith("\\"))
                {
                    value += "\\";
                }
                m_DownloadPath = value;
            }
        }

        /// <summary>
        /// 截图保存路径
        /// </summary>
        private static string m_CaptureImagePath = String.Empty;

        /// <summary>
        /// Uses the same fallback and trailing-backslash rule as DownloadPath, here for captured
        /// images.
        /// </summary>
        public static string CaptureImagePath
        {
            get
            {
                if (m_CaptureImagePath.Length > 0)
                {
                    return m_CaptureImagePath;
                }
                return System.AppDomain.CurrentDomain.BaseDirectory;
            }
            set
            {
                if (!value.EndsWith("\\"))
                {
                    value += "\\";
                }
                m_CaptureImagePath = value;
            }
        }

        /// <summary>
        /// 录制视频保存路径
        /// </summary>
        private static string m_RecordPath = String.Empty;
        /// <summary>
        /// As with the other two paths, assigning an empty string stores a single backslash. That
        /// value is non-empty, so the getter no longer falls back to the base directory.
        /// </summary>
        public static string RecordPath
        {
            get
            {
                if (m_RecordPath.Length > 0)
                {
                    return m_RecordPath;
                }
                return System.AppDomain.CurrentDomain.BaseDirectory;
            }
            set
            {
                if (!value.EndsWith("\\"))
                {
                    value += "\\";
                }
                m_RecordPath = value;
            }
        }

        /// <summary>
        /// 数据流传送类型
        /// 0-activemq
        /// 1-直连流媒体服务器
        /// </summary>
        public static int StreamType { get; set; }

        /// <summary>
        /// 消息服务器地址 (课堂聊天, ActiveMQ)
        /// </summary>
        public static string BrokerUri { get; set; }

        /// <summary>
        /// 网络状态检测的Ping地址 (课堂网络指示)
        /// </summary>
        public static string PingHost { get; set; }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        public static void LoadConfigFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With a null XmlResolver, Load does not fetch external DTDs or entities that the file
            // refers to.
            xmlDoc.XmlResolver = null;
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "config";
            XmlNode xmlNodeConfig;
            // An existing file is loaded, and a missing Config root or Version attribute is added
            // in memory. Otherwise a new document is built from scratch, with an XML declaration
            // and a Config root.
            if (File.Exists(path))
            {
                xmlDoc.Load(path);

                xmlNodeConfig = xmlDoc.SelectSingleNode("Config");
                if (xmlNodeConfig == null)
                {
                    xmlNodeConfig = xmlDoc.CreateElement(null, "Config", null);
                    xmlDoc.AppendChild(xmlNodeConfig);
                }

                // The file's Version takes precedence over the built-in default. A missing
                // attribute is filled with the default, so the two agree after Save.
                XmlAttribute xmlAttVersion = xmlNodeConfig.Attributes["Version"];
                if (xmlAttVersion == null)
                {
                    xmlAttVersion = xmlDoc.CreateAttribute("Version");
                    xmlAttVersion.Value = Version;
                    xmlNodeConfig.Attributes.Append(xmlAttVersion);
                }
                Version = xmlAttVersion.Value;
            }
            else
            {
                //创建根节点Config
                XmlDeclaration xmlDe = xmlDoc.CreateXmlDeclaration("1.0", "gb2312", null);
                // The gb2312 encoding is declared only for newly created files; an existing file
                // keeps whatever declaration it already had.
                xmlDoc.AppendChild(xmlDe);
                xmlNodeConfig = xmlDoc.CreateElement(null, "Config", null);

                //创建版本号属性
                XmlAttribute xmlAttVersion = xmlDoc.CreateAttribute("Version");
                xmlAttVersion.Value = Version;
                xmlNodeConfig.Attributes.Append(xmlAttVersion);
                xmlDoc.AppendChild(xmlNodeConfig);
            }

            XmlNode xmlNodeStreamerIp = xmlNodeConfig.SelectSingleNode("StreamerIp");
            if (xmlNodeStreamerIp == null)
            {
                xmlNodeStreamerIp = xmlDoc.CreateElement("StreamerIp");
                StreamerIp = "video.school-video.example";
                xmlNodeStreamerIp.InnerText = StreamerIp;
                xmlNodeConfig.AppendChild(xmlNodeStreamerIp);

                // The element stores a host name, while StreamerIp holds what
                // PubMethod.GetIPByHostName returns for it. The file therefore keeps the name, and
                // the in-memory value is resolved again on every load.
                StreamerIp = PubMethod.GetIPByHostName(xmlNodeStreamerIp.InnerText);
            }
            else
            {
                StreamerIp = PubMethod.GetIPByHostName(xmlNodeStreamerIp.InnerText);
            }

            // The remaining string settings follow one pattern. A missing element is created with
            // a built-in default that also becomes the property value. A present element's text is
            // used as it stands, even when it is empty.
            XmlNode xmlNodeWebAddr = xmlNodeConfig.SelectSingleNode("WebAddr");
            if (xmlNodeWebAddr == null)
            {
                xmlNodeWebAddr = xmlDoc.CreateElement("WebAddr");
                WebAddr = "api.school-video.example";
                xmlNodeWebAddr.InnerText = WebAddr;
                xmlNodeConfig.AppendChild(xmlNodeWebAddr);
            }
            else
            {
                WebAddr = xmlNodeWebAddr.InnerText;
            }

            XmlNode xmlNodeWeb = xmlNodeConfig.SelectSingleNode("WebHost");
            if (xmlNodeWeb == null)
            {
                xmlNodeWeb = xmlDoc.CreateElement("WebHost");
                WebHost = "www.school-video.example";
                xmlNodeWeb.InnerText = WebHost;
                xmlNodeConfig.AppendChild(xmlNodeWeb);
            }
            else
            {
                WebHost = xmlNodeWeb.InnerText;
            }

            XmlNode xmlNodeUpload = xmlNodeConfig.SelectSingleNode("UploadHost");
            if (xmlNodeUpload == null)
            {
                xmlNodeUpload = xmlDoc.CreateElement("UploadHost");
                UploadHost = "www.upload-host.example";
                xmlNodeUpload.InnerText = UploadHost;
                xmlNodeConfig.AppendChild(xmlNodeUpload);
            }
            else
            {
                UploadHost = xmlNodeUpload.InnerText;
            }

            XmlNode xmlNodeStreamType = xmlNodeConfig.SelectSingleNode("StreamType");
            if (xmlNodeStreamType == null)
            {
                xmlNodeStreamType = xmlDoc.CreateElement("StreamType");
                StreamType = 0;//默认使用ActiveMQ中转
                xmlNodeStreamType.InnerText = StreamType.ToString();
                xmlNodeConfig.AppendChild(xmlNodeStreamType);
            }
            else
            {
                int streamType;
                // StreamType falls back to 0 when the text is not an integer or is anything other
                // than 0 or 1. For example, text 2 parses, fails the range check and becomes 0.
                // The element text itself is left as it was, so the file still says 2 after Save.
                if (!int.TryParse(xmlNodeStreamType.InnerText, out streamType))
                {
                    streamType = 0;
                }
                StreamType = streamType;
                if (StreamType != 0 && StreamType != 1)
                {
                    StreamType = 0;
                }
            }

            XmlNode xmlNodeBrokerUri = xmlNodeConfig.SelectSingleNode("BrokerUri");
            if (xmlNodeBrokerUri == null)
            {
                xmlNodeBrokerUri = xmlDoc.CreateElement("BrokerUri");
                BrokerUri = "tcp://mq.school-video.example:61616";
                xmlNodeBrokerUri.InnerText = BrokerUri;
                xmlNodeConfig.AppendChild(xmlNodeBrokerUri);
            }
            else
            {
                BrokerUri = xmlNodeBrokerUri.InnerText;
            }

            XmlNode xmlNodePingHost = xmlNodeConfig.SelectSingleNode("PingHost");
            if (xmlNodePingHost == null)
            {
                xmlNodePingHost = xmlDoc.CreateElement("PingHost");
                PingHost = "127.0.0.1";
                xmlNodePingHost.InnerText = PingHost;
                xmlNodeConfig.AppendChild(xmlNodePingHost);
            }
            else
            {
                PingHost = xmlNodePingHost.InnerText;
            }
            // Saving always rewrites the file, including any defaults created above. Nothing is
            // caught here, so an I/O failure, or a malformed file rejected earlier by Load,
            // propagates to the caller.
            xmlDoc.Save(path);
        }

        /// <summary>
        /// 写入数据流传送类型
        /// </summary>
        /// <param name="streamType">数据传输类型0-activemq；1-直连</param>
        public static void WriteStreamType(int streamType)
        {
            // Opens the same document as LoadConfigFile, or starts a new one if the file is
            // absent, but adds no default settings.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "config";
            XmlNode xmlNodeConfig;
            if (File.Exists(path))
            {
                xmlDoc.Load(path);

                xmlNodeConfig = xmlDoc.SelectSingleNode("Config");
                if (xmlNodeConfig == null)
                {
                    xmlNodeConfig = xmlDoc.CreateElement(null, "Config", null);
                    xmlDoc.AppendChild(xmlNodeConfig);
                }
            }
            else
            {
                XmlDeclaration xmlDe = xmlDoc.CreateXmlDeclaration("1.0", "gb2312", null);
                xmlDoc.AppendChild(xmlDe);

                xmlNodeConfig = xmlDoc.CreateElement(null, "Config", null);
                xmlDoc.AppendChild(xmlNodeConfig);
            }

            // The in-memory value is updated before the file check and without range validation,
            // so a value outside 0 and 1 is kept as given.
            StreamType = streamType;
            XmlNode xmlNodeStreamType = xmlNodeConfig.SelectSingleNode("StreamType");
            // When the file has no StreamType element, the method returns without saving, so only
            // the property changes. Calling LoadConfigFile first guarantees the element exists, so
            // the new value is then written to disk.
            if (xmlNodeStreamType == null)
            {
                return;
            }
            else
            {
                xmlNodeStreamType.InnerText = StreamType.ToString();
            }
            xmlDoc.Save(path);
        }
    }

}
