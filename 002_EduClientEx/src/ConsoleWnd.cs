/*
 * Debug console window. It shows the rolling text pushed in by ConsoleInfo and sends query
 * commands to the native library, displaying any text the library returns. It also triggers dump
 * files and toggles individual media data flows. Each checkbox click records the new state in a
 * matching static flag, then sends a "dataFlowSwitch …Open" or "…Close" command; the
 * connection-change box sends "reportSwitch" instead. The static flags start true and belong to
 * the class rather than to any one window instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Runtime.InteropServices;

namespace EduClientEx
{
    /// <summary>
    /// ConsoleWnd.xaml 的交互逻辑
    /// </summary>
    public partial class ConsoleWnd : Window
    {

        /// <summary>
        /// Does no setup and always returns 0. The constructor calls it after InitializeComponent,
        /// so any setup placed here can use the named controls already created from the XAML.
        /// </summary>
        public int dataFlowInit()
        {
            return 0;
        }

        public ConsoleWnd()
        {
            InitializeComponent();

            this.dataFlowInit();
        }

        /// <summary>
        /// BeginInvoke queues the update on this window's UI thread and returns at once, so the
        /// caller never waits for the UI thread. Each call replaces the whole text with the full
        /// buffer rather than appending to it.
        /// </summary>
        public int addConsole(String content)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                this.consoleContent.Text = content;
            }));

            return 0;
        }

        /// <summary>
        /// Passes 4 to the library's SaveDumpFile; the next button passes 6. Both run on the UI
        /// thread, and any result is not used.
        /// </summary>
        private void btnSaveDump_Click(object sender, RoutedEventArgs e)
        {
            libInterfaceClass.SaveDumpFile(4);
        }

        private void btnSaveDumpMem_Click(object sender, RoutedEventArgs e)
        {
            libInterfaceClass.SaveDumpFile(6);
        }

        /// <summary>
        /// Sends one command string to the library through ConsoleCommand, which can set buffer to
        /// the address of a reply. A non-zero value is read as an ANSI, null-terminated string and
        /// freed with ConsoleFree. The text then replaces the command result box. The query buttons
        /// below use this for GetConStat, GetDataFlowCount and GetDataModuleStat.
        /// </summary>
        void dealSingleOpt(String command)
        {
            UInt64 buffer = 0;
            String info;

            libInterfaceClass.ConsoleCommand(command, ref buffer);

            // Zero means the library returned no text, and the result box keeps its previous
            // content.
            if (buffer != 0)
            {
                IntPtr queryBuffer;
                queryBuffer = (IntPtr)buffer;
                // The text is copied into a managed string here, before ConsoleFree releases the
                // native buffer. Swapping these two steps would read memory that has already been
                // freed.
                info = Marshal.PtrToStringAnsi(queryBuffer);
                libInterfaceClass.ConsoleFree(buffer);
                buffer = 0;
                this.consoleContentCmd.Text = info;
            }
        }

        private void btnGetConStat_Click(object sender, RoutedEventArgs e)
        {
            dealSingleOpt("GetConStat");
        }

        private void btnGetDataFlowCount_Click(object sender, RoutedEventArgs e)
        {
            this.dealSingleOpt("GetDataFlowCount");
        }

        private void btnGetDataModuleStat_Click(object sender, RoutedEventArgs e)
        {
            this.dealSingleOpt("GetDataModuleStat");
        }

        /// <summary>
        /// Unlike the other query buttons, this one does not go through the library; the text comes
        /// from GlobalData.GetRoomScreenStat.
        /// </summary>
        private void btnGetScreenStat_Click(object sender, RoutedEventArgs e)
        {
            this.consoleContentCmd.Text = GlobalData.GetRoomScreenStat();
        }

        /// <summary>
        /// One flag per checkbox, each starting true and overwritten by Checkbox_Click with the
        /// box's latest state. Being static, the values remain after this window is closed and are
        /// visible to other code without a window instance.
        /// </summary>
        public static bool CheckBoxHeadCapSwitch = true;
        public static bool CheckBoxBoardCapSwitch = true;
        public static bool CheckBoxWidCapSwitch = true;
        public static bool CheckBoxAudioCapSwitch = true;
        public static bool CheckBoxRHeadRecvSwitch = true;
        public static bool CheckBoxRBoardRecvSwitch = true;
        public static bool CheckBoxRWidRecvSwitch = true;
        public static bool CheckBoxRAudioRecvSwitch = true;
        public static bool CheckBoxHeadDecSwitch = true;
        public static bool CheckBoxBoardDecSwitch = true;
        public static bool CheckBoxWideDecSwitch = true;
        public static bool CheckBoxAudioDecSwitch = true;
        public static bool CheckBoxHeadPlaySwitch = true;
        public static bool CheckBoxBoardPlaySwitch = true;
        public static bool CheckBoxWidePlaySwitch = true;
        public static bool CheckBoxAudioPlaySwitch = true;
        public static bool CheckBoxHeadSendSwitch = true;
        public static bool CheckBoxBoardSendSwitch = true;
        public static bool CheckBoxWideSendSwitch = true;
        public static bool CheckBoxAudioSendSwitch = true;
        public static bool CheckBoxRHeadDecSwitch = true;
        public static bool CheckBoxRBoardDecSwitch = true;
        public static bool CheckBoxRWideDecSwitch = true;
        public static bool CheckBoxRAudioDecSwitch = true;
        public static bool CheckBoxRHeadPlaySwitch = true;
        public static bool CheckBoxRBoardPlaySwitch = true;
        public static bool CheckBoxRWidePlaySwitch = true;
        public static bool CheckBoxRAudioPlaySwitch = true;
        /// <summary>
        /// This is the only flag paired with a reportSwitch command; every other flag is paired
        /// with a dataFlowSwitch command.
        /// </summary>
        public static bool CheckBoxConChangeSwitch = true;


        /// <summary>
        /// Shared click handler for every toggle checkbox, dispatching on the sender's Name. A name
        /// that matches no branch does nothing. Each branch copies IsChecked into its static flag,
        /// then sends the matching Open or Close command. The buffer is handed to ConsoleCommand
        /// but its contents are never read here.
        /// </summary>
        private void Checkbox_Click(object sender, RoutedEventArgs e)
        {
            UInt64 buffer = 0;

            CheckBox curCheckbox = sender as CheckBox;
            // Clicks from anything that is not a CheckBox are ignored.
            if (curCheckbox == null)
                return;

            // For example, unchecking CheckBoxHeadCap sets CheckBoxHeadCapSwitch to false and
            // sends "dataFlowSwitch HeadCapClose"; checking it again sends "dataFlowSwitch
            // HeadCapOpen".
            if (curCheckbox.Name == "CheckBoxHeadCap")
            {
                // The flag is written before the command is sent, and the command's outcome is not
                // checked. The flag therefore records the box's state, not whether the library
                // accepted the change.
                CheckBoxHeadCapSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadCapOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadCapClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxBoardCap")
            {
                CheckBoxBoardCapSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardCapOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardCapClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxWidCap")
            {
                // The checkbox name uses "Wid" while the command text uses "Wide", so command
                // strings cannot be built from the control names by trimming a prefix.
                CheckBoxWidCapSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WideCapOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WideCapClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxAudioCap")
            {
                CheckBoxAudioCapSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioCapOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioCapClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRHeadRecv")
            {
                // The four remote-receive branches spell out "Remote" in the command, e.g.
                // RemoteHeadRecvOpen, although the checkbox and flag names use only "R".
                CheckBoxRHeadRecvSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteHeadRecvOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteHeadRecvClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRBoardRecv")
            {
                CheckBoxRBoardRecvSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteBoardRecvOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteBoardRecvClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRWidRecv")
            {
                CheckBoxRWidRecvSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteWideRecvOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteWideRecvClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRAudioRecv")
            {
                CheckBoxRAudioRecvSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteAudioRecvOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RemoteAudioRecvClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxHeadDec")
            {
                // Local decode toggles. The commands follow the plain pattern of source (Head,
                // Board, Wide, Audio) followed by Dec, then Open or Close.
                CheckBoxHeadDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxBoardDec")
            {
                CheckBoxBoardDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxWideDec")
            {
                CheckBoxWideDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WideDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WideDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxAudioDec")
            {
                CheckBoxAudioDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxHeadPlay")
            {
                // Local play toggles, with commands such as HeadPlayOpen and HeadPlayClose.
                CheckBoxHeadPlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadPlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadPlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxBoardPlay")
            {
                CheckBoxBoardPlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardPlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardPlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxWidePlay")
            {
                CheckBoxWidePlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WidePlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WidePlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxAudioPlay")
            {
                CheckBoxAudioPlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioPlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioPlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxHeadSend")
            {
                // Local send toggles. Like the other local groups, these commands carry no R or
                // Remote prefix.
                CheckBoxHeadSendSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadSendOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch HeadSendClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxBoardSend")
            {
                CheckBoxBoardSendSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardSendOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch BoardSendClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxWideSend")
            {
                CheckBoxWideSendSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WideSendOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch WideSendClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxAudioSend")
            {
                CheckBoxAudioSendSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioSendOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch AudioSendClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRHeadDec")
            {
                // The remote decode and play branches keep the short "R" prefix in the command,
                // e.g. RHeadDecOpen, unlike the receive branches which use "Remote".
                CheckBoxRHeadDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RHeadDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RHeadDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRBoardDec")
            {
                CheckBoxRBoardDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RBoardDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RBoardDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRWideDec")
            {
                CheckBoxRWideDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RWideDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RWideDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRAudioDec")
            {
                CheckBoxRAudioDecSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RAudioDecOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RAudioDecClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRHeadPlay")
            {
                // Remote play toggles, with commands such as RHeadPlayOpen and RHeadPlayClose.
                CheckBoxRHeadPlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RHeadPlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RHeadPlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRBoardPlay")
            {
                CheckBoxRBoardPlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RBoardPlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RBoardPlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRWidePlay")
            {
                CheckBoxRWidePlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RWidePlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RWidePlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxRAudioPlay")
            {
                CheckBoxRAudioPlaySwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RAudioPlayOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("dataFlowSwitch RAudioPlayClose", ref buffer);
                }
            }
            else if (curCheckbox.Name == "CheckBoxConChange")
            {
                // The only branch that sends a reportSwitch command rather than a dataFlowSwitch
                // one.
                CheckBoxConChangeSwitch = (bool)curCheckbox.IsChecked;
                if (curCheckbox.IsChecked.Value)
                {
                    libInterfaceClass.ConsoleCommand("reportSwitch ConChangeOpen", ref buffer);
                }
                else
                {
                    libInterfaceClass.ConsoleCommand("reportSwitch ConChangeClose", ref buffer);
                }
            }
        }
    }
}
