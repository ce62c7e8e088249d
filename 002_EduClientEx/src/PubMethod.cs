/*
 * Static helpers used across the client for ID encoding, time conversion, network fetches, WPF
 * visual-tree search and unmanaged marshalling. Apart from the fixed UNIX epoch they share no
 * state. Several of them catch failures and return a fallback (the input, an empty string or null)
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EduClientEx
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public class PubMethod
    {
        /// <summary>
        /// Held in UTC so both conversions pass through UTC, and the local time zone enters only
        /// through ToUniversalTime and ToLocalTime.
        /// </summary>
        private static readonly DateTime unixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// ID编码: UTF-8的Base64, '+'、'/'换成'-'、'_', 可放在URL中
        /// </summary>
        public static string BASE64IDEncode(string id)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(id)).Replace('+', '-').Replace('/', '_');
        }

        //无效的编码返回""
        public static string BASE64IDDecode(string code)
        {
            try
            {
                string base64 = code.Replace('-', '+').Replace('_', '/');
                // Base64 needs a length that is a multiple of 4, and (len+3)/4*4 rounds up: a
                // 6-character code becomes 8 with "==" added, so codes without padding still
                // decode. A null or malformed code throws inside the try and gives "".
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64.PadRight((base64.Length + 3) / 4 * 4, '=')));
            }
            catch (Exception)
            {
                return "";
            }
        }

        //本地时间转UNIX时间戳(秒)
        public static int ConvertDateTimeInt(DateTime time)
        {
            return ToUnixTimeStamp(time);
        }

        public static DateTime ConvertToDateTime(int timeStamp)
        {
            return FromUnixTimeStamp(timeStamp);
        }

        public static int ToUnixTimeStamp(DateTime time)
        {
            // A DateTime of Unspecified kind is treated as local by ToUniversalTime. The int cast
            // drops fractional seconds and only fits values up to 2^31-1 seconds after the epoch.
            return (int)(time.ToUniversalTime() - unixStart).TotalSeconds;
        }

        public static DateTime FromUnixTimeStamp(long timeStamp)
        {
            // Takes a long, so ConvertToDateTime's int widens without loss. The result is
            // converted to local time.
            return unixStart.AddSeconds(timeStamp).ToLocalTime();
        }

        //时长显示为 时:分:秒
        public static string GetShowTimeBySpan(TimeSpan span)
        {
            // Hours come from TotalHours, so spans of a day or more keep counting instead of
            // wrapping: 26h 5m 3s gives "26:05:03". D2 pads to two digits but does not cut longer
            // values.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        //域名解析为IPv4地址, 解析失败返回原值
        public static string GetIPByHostName(string hostName)
        {
            try
            {
                // Returns the first IPv4 address in the order DNS gives them, and an IP literal
                // resolves to itself. If only IPv6 addresses come back, or the lookup throws, the
                // original hostName is returned.
                foreach (IPAddress address in Dns.GetHostAddresses(hostName))
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return address.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return hostName;
        }

        //UTF-8文本转为GB2312能表示的文本
        public static string UTF8_GB2312(string text)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            // Characters GB2312 cannot represent are replaced by the encoding's fallback
            // character, so the result is the text as GB2312 would keep it.
            return gb2312.GetString(Encoding.Convert(Encoding.UTF8, gb2312, Encoding.UTF8.GetBytes(text)));
        }

        //下载网络图片, 失败返回null
        public static ImageSource GetImageFromNet(string url)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the image stays usable after
                // return. The download is synchronous and blocks the calling thread, and any
                // download or decode error yields null.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = new MemoryStream(new WebClient().DownloadData(url));
                image.EndInit();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //向上查找类型为T的父元素, name为空时不比较名字
        public static T GetParentObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            // The search starts at the parent, so obj itself never matches. It returns the nearest
            // ancestor that is a T, with a matching Name when name is given, or null once the root
            // is passed.
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                T element = parent as T;
                if (element != null && (string.IsNullOrEmpty(name) || element.Name == name))
                {
                    return element;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        public static void OpenWebPage(string url)
        {
            Process.Start(url);
        }

        public static List<T> MarshalPtrToStructArray<T>(IntPtr ptr, int count)
        {
            List<T> list = new List<T>();
            // The unmanaged size of T is the stride between elements, which are read as one
            // contiguous block. A 12-byte struct with count 3 is read at offsets 0, 12 and 24;
            // count 0 returns an empty list.
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < count; i++)
            {
                list.Add((T)Marshal.PtrToStructure(new IntPtr(ptr.ToInt64() + i * size), typeof(T)));
            }
            return list;
        }

        //调用者用Marshal.FreeHGlobal释放
        public static IntPtr MarshalStructArrayToPtr<T>(List<T> list)
        {
            int size = Marshal.SizeOf(typeof(T));
            // Allocates size times count bytes in one block. fDeleteOld is false because freshly
            // allocated memory holds no earlier structures to free.
            IntPtr ptr = Marshal.AllocHGlobal(size * list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                Marshal.StructureToPtr(list[i], new IntPtr(ptr.ToInt64() + i * size), false);
            }
            return ptr;
        }
    }
}
