// Stand-in for the VLC ActiveX player control (CLSID bbafcae3-...), which can't be had here, and which
// Mono's AxHost can't create anyway. It keeps the URL it is told to play and raises the control's
// double-click through the project's own AxvlcPlayerOcxEventMulticaster when DBClick() is called (it
// plays nothing, and under Mono the AxHost's window gets no mouse input to be double-clicked).
// Attach() hands it to every AxvlcPlayerOcx under a control the way AxHost would hand over the real
// control, so that the wrapper's own AttachInterfaces, StartPlayBack and StopPlayBack run; Detach()
// takes it out before the controls are disposed (AxHost.Dispose would release it as a COM object).
// Nothing calls CreateSink.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using AxvlcPlayerOcxLib;

namespace vlcPlayerOcxLib.StandIn
{
    public class VlcPlayerStandIn : _DvlcPlayerOcx
    {
        private static readonly FieldInfo instanceField = typeof(AxHost).GetField("instance", BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly AxvlcPlayerOcxEventMulticaster eventMulticaster;

        public VlcPlayerStandIn(AxvlcPlayerOcx host)
        {
            this.eventMulticaster = new AxvlcPlayerOcxEventMulticaster(host);
        }

        /// <summary>The URL last told to play.</summary>
        public string Url { get; private set; }

        public bool Playing { get; private set; }

        public void AboutBox()
        {
        }

        public int StartPlayBack(string szPlayUrl)
        {
            this.Url = szPlayUrl;
            this.Playing = true;
            return 0;
        }

        public int StopPlayBack()
        {
            this.Playing = false;
            return 0;
        }

        /// <summary>Raises the control's double-click event.</summary>
        public void DBClick()
        {
            this.eventMulticaster.DBClick();
        }

        /// <summary>
        /// Gives each AxvlcPlayerOcx under root a stand-in; call it once the controls are constructed
        /// (every AxHost constructor resets the platform flag set here) and before their handles exist.
        /// </summary>
        public static List<VlcPlayerStandIn> Attach(Control root)
        {
            typeof(AxHost).GetField("runningOnWindows", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            List<VlcPlayerStandIn> players = new List<VlcPlayerStandIn>();
            foreach (AxvlcPlayerOcx host in FindHosts(root))
            {
                VlcPlayerStandIn player = new VlcPlayerStandIn(host);
                instanceField.SetValue(host, player);
                players.Add(player);
            }
            return players;
        }

        /// <summary>Takes the stand-ins out before the controls under root are disposed.</summary>
        public static void Detach(Control root)
        {
            foreach (AxvlcPlayerOcx host in FindHosts(root))
            {
                instanceField.SetValue(host, null);
            }
        }

        private static IEnumerable<AxvlcPlayerOcx> FindHosts(Control root)
        {
            if (root is AxvlcPlayerOcx)
            {
                yield return (AxvlcPlayerOcx)root;
            }
            foreach (Control child in root.Controls)
            {
                foreach (AxvlcPlayerOcx host in FindHosts(child))
                {
                    yield return host;
                }
            }
        }
    }
}
