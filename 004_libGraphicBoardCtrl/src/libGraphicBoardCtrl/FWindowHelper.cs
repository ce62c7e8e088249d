using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace libGraphicBoardCtrl
{
    /// <summary>
    /// The user32 wrappers share the static FoundChildHandle and WinText, so only one child-window
    /// search may run at a time.
    /// </summary>
    public class FWindowHelper
    {
        /// <summary>
        /// Holds the result of the last FindChildWindow call; it is IntPtr.Zero when no child
        /// matched.
        /// </summary>
        public static IntPtr FoundChildHandle { get; set; }

        /// <summary>
        /// 发送按键事件
        /// </summary>
        /// <param name="key"></param>
        public static void SendKey(IntPtr ip, Keys key)
        {
            // keybd_event injects into the system input stream, so the keys go to whichever window
            // holds keyboard focus after this call.
            SetFocus(ip);
            // The byte cast keeps only the virtual-key code, so modifier bits such as Keys.Shift
            // are dropped. Flag 0 presses the key.
            Keybd_Event((byte)key, 0, 0, 0);
            // Flag 2 is KEYEVENTF_KEYUP, which releases the key pressed above.
            Keybd_Event((byte)key, 0, 2, 0);
        }

        /// <summary>
        /// 找到顶层窗口
        /// </summary>
        /// <param name="WindowName"></param>
        /// <param name="WindowClass"></param>
        /// <returns></returns>
        public static IntPtr FindTopWindow(string WindowName, string WindowClass)
        {
            // Win32 FindWindow takes the class first and the title second. Null for either matches
            // any value, and the result is IntPtr.Zero when nothing matches.
            return FindWindow(WindowClass, WindowName);
        }

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);


        /// <summary>
        /// 找到顶层窗口
        /// </summary>
        /// <param name="hwndParent"></param>
        /// <param name="hwndChildAfter"></param>
        /// <param name="lpClassName"></param>
        /// <param name="lpWindowName"></param>
        /// <returns></returns>
        public static IntPtr FindTopWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName)
        {
            // A zero hwndChildAfter starts at the first child; passing the previous result
            // continues the search from there.
            return FindWindowEx(hwndParent, hwndChildAfter, lpClassName, lpWindowName);
        }
        [DllImport("User32.dll", EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName);


        private static string WinText { get; set; }


        /// <summary>
        /// 找到特定名称子窗口，并且存在FoundChildHandle中
        /// </summary>
        /// <param name="hwndParent"></param>
        /// <param name="winText"></param>
        public static void FindChildWindow(IntPtr hwndParent, string winText)
        {
            // Reset first, so a search with no match leaves Zero rather than an earlier handle.
            FoundChildHandle = IntPtr.Zero;
            WinText = winText;
            CallBack cb = EnumChildWindowsProc;
            EnumChildWindows(hwndParent, cb, 0);
        }
        [DllImport("user32.dll")]
        public static extern int EnumChildWindows(IntPtr hWndParent, CallBack lpEnumFunc, int lParam);

        /// <summary>
        /// 发送顶层窗体消息
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="wMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        public static void SendTopMessage(IntPtr hwnd, Int32 wMsg, Int32 wParam, Int32 lParam)
        {
            // SendMessage blocks until the target window has processed the message. Its return
            // value is discarded.
            SendMessage(hwnd, wMsg, wParam, lParam);
        }

        /// <summary>
        /// Win32 button click message, for use with SendTopMessage.
        /// </summary>
        public const int BM_CLICK = 0x00F5;

        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hwnd, Int32 wMsg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// Returning false stops EnumChildWindows, so the first child in enumeration order whose
        /// title starts with WinText wins. An empty WinText matches the first child.
        /// </summary>
        private static bool EnumChildWindowsProc(IntPtr hWnd, int lparam)
        {
            var stringBuilder = new StringBuilder(256);
            // Titles longer than 255 characters are truncated, so only that prefix is compared.
            GetWindowText(hWnd, stringBuilder, 256);
            if (stringBuilder.ToString().StartsWith(WinText))
            {
                FoundChildHandle = hWnd;
                return false;
            }
            return true;
        }
        public delegate bool CallBack(IntPtr hwnd, int lParam);

        [DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder title, int size);



        /// <summary>
        /// 设置焦点
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);


        /// <summary>
        /// 设置窗口的大小和位置
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="hWndInsertAfter">在窗口层叠排列顺序中的先后位置（在此窗口后置放的窗口句柄）。</param>
        /// <param name="x">窗口新位置的左边界</param>
        /// <param name="y">窗口新位置的上边界</param>
        /// <param name="Width">窗体新的宽度</param>
        /// <param name="Height">窗体新的高度</param>

        /// <param name="flags">窗口定位的标志</param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowPos(
           IntPtr hWnd,
           int hWndInsertAfter,
           int x,
           int y,
           int Width,
           int Height,
           int flags);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern void ShowCursor(int status);

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void Keybd_Event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// 结束进程: ends the process behind the handle at once, with the given exit code.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool TerminateProcess(IntPtr hProcess, uint uExitCode);
    }
}
