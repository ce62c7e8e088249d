// The WinForms parts as the program uses them: a video tile with its hover panel, the playback
// window with its player (the VLC control's stand-in from stubs/) and the drawing board (BoardDemo).
// Prints what they report.
//   xvfb-run -a mono examples/EduClient.Example/bin/Debug/net48/EduClient.Example.exe <url> [seconds]
// With a number of seconds the form closes by itself after that time.
using System;
using System.Drawing;
using System.Windows.Forms;
using AxvlcPlayerOcxLib;
using vlcPlayerOcxLib.StandIn;
using wfPlayWndCtrl;

namespace EduClient.Example
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "rtmp://127.0.0.1/edurecord/lesson.mp4";
            // Without a handler a form that holds an AxHost never finishes showing under Mono.
            Application.ThreadException += (sender, e) => Console.WriteLine("error: " + e.Exception.Message);
            Form form = new ExampleForm { Text = "EduClient example", ClientSize = new Size(1000, 640) };

            PlayWndCtrl tile = new PlayWndCtrl { Bounds = new Rectangle(0, 0, 480, 300), PannelType = enumCtrlPannelType.LeftPannel };
            tile.DlgtLeftBtnClick = () => Console.WriteLine("tile: click");
            tile.DlgtLeftBtnDbClick = () => Console.WriteLine("tile: full screen " + (tile.IsFullScreen ? "on" : "off"));
            tile.DlgtLeftBtnOC = flag => Console.WriteLine("tile: video " + (flag ? "open" : "closed"));
            // A click on the tile passes the focus on to its first hover panel that is a tab stop, and
            // keys then go to that panel; with none a tab stop the tile keeps it, and Escape leaves full screen.
            foreach (Control panel in tile.Controls)
                panel.TabStop = false;
            form.Controls.Add(tile);

            PlayBackWnd playBack = new PlayBackWnd { Bounds = new Rectangle(500, 0, 480, 300) };
            VlcPlayerStandIn player = VlcPlayerStandIn.Attach(playBack)[0];
            ((AxvlcPlayerOcx)playBack.Controls[0]).DBClick += (sender, e) => Console.WriteLine("player: double-click");
            form.Controls.Add(playBack);
            // The stand-in has no video to double-click: this button does what that double-click does.
            Button doubleClick = new Button { Bounds = new Rectangle(500, 305, 200, 25), Text = "Double-click the video" };
            doubleClick.Click += (sender, e) => player.DBClick();
            form.Controls.Add(doubleClick);
            BoardDemo.Add(form, new Rectangle(0, 340, 1000, 300));

            form.Shown += (sender, e) =>
            {
                playBack.StartPlay(url);
                Console.WriteLine("player: playing " + player.Url);
            };
            form.FormClosing += (sender, e) =>
            {
                playBack.StopPlay();
                Console.WriteLine("player: " + (player.Playing ? "still playing" : "stopped"));
                VlcPlayerStandIn.Detach(playBack);
            };
            if (args.Length > 1)
            {
                Timer timer = new Timer { Interval = int.Parse(args[1]) * 1000 };
                timer.Tick += (sender, e) => form.Close();
                timer.Start();
            }
            Application.Run(form);
        }

        /// <summary>
        /// Mono's AxHost throws when asked for a mnemonic, and the form asks every control for one
        /// when a character key or Escape is typed; this form asks none, so keys reach the controls.
        /// </summary>
        private sealed class ExampleForm : Form
        {
            protected override bool ProcessMnemonic(char charCode)
            {
                return false;
            }
        }
    }
}
