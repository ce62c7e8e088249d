/*
 * Drives the video tile and the playback window through their protected event handlers, calling
 * them by reflection on controls hosted in a shown Form, so that window handles and a message loop
 * exist. Clicks come back through the tile's delegates; a single click arrives only after a delay
 * and needs Application.DoEvents to be pumped. The playback window is checked against the player
 * object that VlcPlayerStandIn.Attach returns for it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using vlcPlayerOcxLib.StandIn;
using wfPlayWndCtrl;
using Xunit;

// Parts 005, 001 and 006: the video tile's hover panel and clicks, and the playback window's player.
public class PlayWndTests
{
    /// <summary>
    /// Searches all descendants; indexing [0] throws when no control has that name.
    /// </summary>
    private static Control Find(Control root, string name)
    {
        return root.Controls.Find(name, true)[0];
    }

    private static void Raise(Control control, string method, EventArgs e)
    {
        // The handler is looked up by the exact argument type, so a MouseEventArgs call finds
        // OnMouseDown(MouseEventArgs) and not an overload taking EventArgs.
        control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
    }

    // A press and release of the mouse on a PictureButton, as the user clicks it.
    private static void Press(Control pictureButton)
    {
        // The button's first child receives the mouse; a down and an up at the same point make the
        // click.
        Control picBox = pictureButton.Controls[0];
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
        Raise(picBox, "OnMouseDown", e);
        Raise(picBox, "OnMouseUp", e);
    }

    [Fact]
    public void HoverPanelButtonsReachTheTileDelegates()
    {
        using (Form form = new Form())
        {
            PlayWndCtrl tile = new PlayWndCtrl();
            form.Controls.Add(tile);
            form.Show();
            int clicks = 0, fullScreens = 0;
            bool? oc = null;
            tile.DlgtLeftBtnClick = () => clicks++;
            tile.DlgtLeftBtnDbClick = () => fullScreens++;
            tile.DlgtLeftBtnOC = flag => oc = flag;
            tile.PannelType = enumCtrlPannelType.LeftPannel;

            // The right-hand button reports a plain click; the full-screen button reports a
            // double-click and also sets IsFullScreen.
            Press(Find(Find(tile, "hoverPannelLeft"), "pictureButtonRight"));
            Assert.Equal(1, clicks);

            Press(Find(Find(tile, "hoverPannelLeft"), "pictureButtonFull"));
            Assert.Equal(1, fullScreens);
            Assert.True(tile.IsFullScreen);

            // Open/close: the first press closes the video; every panel takes the new state, so the
            // next press, on another panel, opens it again.
            Press(Find(Find(tile, "hoverPannelLeft"), "pictureButtonOC"));
            Assert.Equal(false, oc);
            Press(Find(Find(tile, "hoverPannelCenterRight"), "pictureButtonOC"));
            Assert.Equal(true, oc);
        }
    }

    [Fact]
    public void TileClickIsReportedAfterItsDelayAndDoubleClickTogglesFullScreen()
    {
        using (Form form = new Form())
        {
            PlayWndCtrl tile = new PlayWndCtrl();
            form.Controls.Add(tile);
            form.Show();
            int clicks = 0, fullScreens = 0;
            tile.DlgtLeftBtnClick = () => clicks++;
            tile.DlgtLeftBtnDbClick = () => fullScreens++;

            // The click is reported from the message loop after a delay, so messages are pumped
            // for up to two seconds until the delegate runs.
            Raise(tile, "OnClick", EventArgs.Empty);
            DateTime end = DateTime.Now.AddSeconds(2);
            while (clicks == 0 && DateTime.Now < end)
            {
                Application.DoEvents();
            }
            Assert.Equal(1, clicks);

            // A click followed by a double-click is reported as the double-click alone.
            Raise(tile, "OnClick", EventArgs.Empty);
            Raise(tile, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal(1, fullScreens);
            Assert.True(tile.IsFullScreen);
            // Pumping for 600 ms gives a pending single click time to fire; the count staying at 1
            // shows that the double-click cancelled it.
            end = DateTime.Now.AddMilliseconds(600);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
            }
            Assert.Equal(1, clicks);

            // Escape leaves full screen.
            Raise(tile, "OnKeyPress", new KeyPressEventArgs('\u001b'));
            // Leaving full screen calls the double-click delegate again, so the count reaches 2.
            Assert.Equal(2, fullScreens);
            Assert.False(tile.IsFullScreen);
        }
    }

    [Fact]
    public void PlayBackWindowPlaysAndStopsTheUrlAndReportsDoubleClick()
    {
        PlayBackWnd playBack = new PlayBackWnd();
        // Attach is called before the window joins the form and returns the player bound to it;
        // Detach at the end undoes the binding.
        VlcPlayerStandIn player = VlcPlayerStandIn.Attach(playBack)[0];
        using (Form form = new Form())
        {
            form.Controls.Add(playBack);
            form.Show();
            AxvlcPlayerOcxLib.AxvlcPlayerOcx ax = (AxvlcPlayerOcxLib.AxvlcPlayerOcx)Find(playBack, "axvlcPlayerOcx1");
            object sender = null;
            ax.DBClick += (s, e) => sender = s;

            playBack.StartPlay("rtmp://127.0.0.1/edurecord/lesson.mp4");
            Assert.Equal("rtmp://127.0.0.1/edurecord/lesson.mp4", player.Url);
            Assert.True(player.Playing);
            playBack.StopPlay();
            Assert.False(player.Playing);

            // A double-click from the player surfaces as the control's DBClick event, with the
            // control itself as sender.
            player.DBClick();
            Assert.Same(ax, sender);
            VlcPlayerStandIn.Detach(playBack);
        }
    }
}
