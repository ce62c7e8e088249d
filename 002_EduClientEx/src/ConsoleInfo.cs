/*
 * Keeps a rolling buffer of console lines sent by the native library and pushes the whole buffer
 * into a ConsoleWnd. Init must run first: it creates the mutex, fills the ring with empty strings
 * and builds the callback delegate. ConsoleWndShowSwitch registers that callback with the library
 * once, then opens or closes the window. Each OnConsoleMsg stores a line, advances contentTop and
 * redraws newest first. All static state shares one Mutex, which the window's Closing handler
 * takes and its Closed handler releases.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Forms.Integration;
using System.Runtime.InteropServices;

namespace EduClientEx
{
    public class ConsoleInfo
    {
        public static Mutex control;
        public static ConsoleWnd wnd;
        public static bool libInit;
        public static String[] contentList;
        public static int contentTop;
        /// <summary>
        /// Holding the delegate in a static field keeps it reachable for as long as the native
        /// library may call it.
        /// </summary>
        public static libInterfaceClass.CallbackConsole delegateConsole;
        public static int contentMaxNum = 200;
        public static StringBuilder textContent = new StringBuilder(1000000);

        public static int SetConsoleWhole()
        {
            control.WaitOne();

            textContent.Clear();
            for (int i = 0; i < contentMaxNum; i++)
            {
                // Walks backwards from the newest line. With contentTop 5, i = 0 gives slot 4, i =
                // 5 gives slot 199 and i = 199 gives slot 5, the oldest.
                int index = (contentTop - i - 1 + contentMaxNum) % contentMaxNum;
                textContent.Append(contentList[index]);
                textContent.Append("\r\n");
            }

            if (wnd != null)
            {
                wnd.addConsole(textContent.ToString());
            }

            control.ReleaseMutex();
            return 0;
        }

        public static int OnConsoleMsg(IntPtr content, Int64 askSeq)
        {
            String line = Marshal.PtrToStringAnsi(content);

            control.WaitOne();
            contentList[contentTop] = line;
            // After slot 199 the index wraps to 0, so the 201st line overwrites the oldest one.
            contentTop = (contentTop + 1) % contentMaxNum;
            control.ReleaseMutex();

            // The mutex is released first; SetConsoleWhole then takes it again for the redraw.
            SetConsoleWhole();
            return 0;
        }

        public static int Init()
        {
            control = new Mutex();
            contentList = new String[contentMaxNum];
            for (int i = 0; i < contentMaxNum; i++)
            {
                contentList[i] = "";
            }
            contentTop = 0;
            wnd = null;
            delegateConsole = new libInterfaceClass.CallbackConsole(OnConsoleMsg);
            libInit = false;
            return 0;
        }

        private static void OnConsoleClosed(object sender, EventArgs e)
        {
            UInt64 buffer = 0;

            wnd = null;
            // Releases the hold taken in OnConsoleCloseing. A Mutex is re-entrant on its owning
            // thread, so the Close call inside ConsoleWndShowSwitch does not block there.
            control.ReleaseMutex();

            libInterfaceClass.ConsoleCommand("console close", ref buffer);
        }

        private static void OnConsoleCloseing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            control.WaitOne();
        }

        public static int ConsoleWndShowSwitch()
        {
            UInt64 buffer = 0;
            bool opened = false;

            control.WaitOne();

            if (!libInit)
            {
                libInterfaceClass.ConsoleInit(delegateConsole);
                libInit = true;
            }

            if (wnd == null)
            {
                opened = true;
                wnd = new ConsoleWnd();
                wnd.Closed += new EventHandler(OnConsoleClosed);
                wnd.Closing += new System.ComponentModel.CancelEventHandler(OnConsoleCloseing);
                wnd.Show();
                // Runs while this thread still owns the mutex; its own WaitOne succeeds because
                // Mutex ownership is re-entrant.
                SetConsoleWhole();
            }
            else
            {
                wnd.Close();
            }

            control.ReleaseMutex();

            if (opened)
            {
                // The open command is sent only after the mutex has been released, and only when
                // this call created the window.
                libInterfaceClass.ConsoleCommand("console open", ref buffer);
            }

            return 0;
        }
    }
}
