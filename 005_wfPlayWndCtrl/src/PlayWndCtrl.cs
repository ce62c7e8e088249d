/*
 * Shows one of four hover button panels along the bottom edge of a playback area and passes clicks
 * to the host through three delegates. A single click waits on a 300 ms timer so that a double
 * click can cancel it. The field pannel holds the panel last shown, and each show path hides it
 * first, so at most one panel is visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace wfPlayWndCtrl
{
	public partial class PlayWndCtrl : UserControl
	{
		/// <summary>
		/// All panels start hidden and send their button clicks and mouse-leave events to the same
		/// two handlers.
		/// </summary>
		public PlayWndCtrl()
		{
			this.InitializeComponent();
			this.pannelType = enumCtrlPannelType.NonePannel;
			this.hoverPannelCenterLeft.Visible = false;
			this.hoverPannelCenterRight.Visible = false;
			this.hoverPannelLeft.Visible = false;
			this.hoverPannelRight.Visible = false;
			this.hoverPannelCenterLeft.EventBtnClick = new DelegatePannelBtnClick(this.OnPannelBtnClick);
			this.hoverPannelCenterRight.EventBtnClick = new DelegatePannelBtnClick(this.OnPannelBtnClick);
			this.hoverPannelLeft.EventBtnClick = new DelegatePannelBtnClick(this.OnPannelBtnClick);
			this.hoverPannelRight.EventBtnClick = new DelegatePannelBtnClick(this.OnPannelBtnClick);
			this.hoverPannelCenterLeft.EventMouseLeave = new PictureButton.DelegateBtnMouseLeave(this.OnMouseLeavePannelButton);
			this.hoverPannelCenterRight.EventMouseLeave = new PictureButton.DelegateBtnMouseLeave(this.OnMouseLeavePannelButton);
			this.hoverPannelRight.EventMouseLeave = new PictureButton.DelegateBtnMouseLeave(this.OnMouseLeavePannelButton);
			this.hoverPannelLeft.EventMouseLeave = new PictureButton.DelegateBtnMouseLeave(this.OnMouseLeavePannelButton);
		}

		/// <summary>
		/// Only stores the flag; while it is true no panel is shown and a single click is ignored.
		/// </summary>
		public bool IsFullScreen
		{
			get
			{
				return this.bFullScreen;
			}
			set
			{
				this.bFullScreen = value;
			}
		}

		public DelegateLeftBtnClick DlgtLeftBtnClick { get; set; }

		public DelegateLeftBtnDbClick DlgtLeftBtnDbClick { get; set; }

		public DelegateLeftBtnOC DlgtLeftBtnOC { get; set; }

		public enumCtrlPannelType PannelType
		{
			get
			{
				return this.pannelType;
			}
			set
			{
				this.pannelType = value;
			}
		}

		/// <summary>
		/// The full-screen and left/right buttons act only when their delegate is set, and a null
		/// double-click delegate leaves the full-screen flag unchanged.
		/// </summary>
		public void OnPannelBtnClick(enumButtonType btn, bool bOpen)
		{
			if (this.pannel != null)
			{
				this.pannel.Visible = false;
			}
			if (btn == enumButtonType.FullButton)
			{
				if (this.DlgtLeftBtnDbClick != null)
				{
					this.bFullScreen = !this.bFullScreen;
					this.DlgtLeftBtnDbClick();
					return;
				}
			}
			else if (btn == enumButtonType.LeftButton || btn == enumButtonType.RightButton)
			{
				if (this.DlgtLeftBtnClick != null)
				{
					this.DlgtLeftBtnClick();
					return;
				}
			}
			else if (btn == enumButtonType.PlayOCButton)
			{
				this.UpdateOCImage(bOpen);
				if (this.DlgtLeftBtnOC != null)
				{
					this.DlgtLeftBtnOC(bOpen);
				}
			}
		}

		public IntPtr GetPlayWndHandle()
		{
			return this.Handle;
		}

		public void UpdateOCImage(bool bOpen)
		{
			// Invoke runs the body synchronously on the control's own thread, so a worker thread
			// may call this; it then shows the panel again.
			base.Invoke(new MethodInvoker(delegate()
			{
				if (this.pannel != null)
				{
					this.pannel.Visible = false;
				}
				this.hoverPannelCenterLeft.update_img(bOpen);
				this.hoverPannelCenterRight.update_img(bOpen);
				this.hoverPannelLeft.update_img(bOpen);
				this.hoverPannelRight.update_img(bOpen);
				this.ShowCtrlButton();
			}));
		}

		private void OnMouseLeavePannelButton()
		{
			this.HideCtrlButton();
		}

		/// <summary>
		/// Each click replaces the timer, so a second click restarts the 300 ms wait instead of
		/// queuing another tick.
		/// </summary>
		private void PlayWndCtrl_Click(object sender, EventArgs e)
		{
			if (this.timer1 != null)
			{
				this.timer1.Stop();
				this.timer1.Dispose();
			}
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			this.timer1.Interval = 300;
			this.timer1.Start();
		}

		private void PlayWndCtrl_DoubleClick(object sender, EventArgs e)
		{
			if (this.pannel != null)
			{
				this.pannel.Visible = false;
			}
			// Stopping the pending timer keeps the first click of the pair from also firing the
			// single-click delegate.
			this.timer1.Stop();
			if (this.DlgtLeftBtnDbClick != null)
			{
				this.bFullScreen = !this.bFullScreen;
				this.DlgtLeftBtnDbClick();
			}
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Stopping on the first tick makes the timer one-shot.
			this.timer1.Stop();
			if (this.bFullScreen)
			{
				return;
			}
			if (this.DlgtLeftBtnClick != null)
			{
				this.DlgtLeftBtnClick();
			}
		}

		private void PlayWndCtrl_MouseEnter(object sender, EventArgs e)
		{
			this.ShowCtrlButton();
		}

		private void PlayWndCtrl_MouseLeave(object sender, EventArgs e)
		{
			this.HideCtrlButton();
		}

		private void HideCtrlButton()
		{
			if (this.pannel != null)
			{
				// MouseLeave also fires when the pointer moves onto a child panel, so the panel is
				// hidden only when the pointer is really outside; edge points such as X = 0 count
				// as outside.
				Point point = base.PointToClient(Control.MousePosition);
				if (point.X <= 0 || point.X >= base.Width || point.Y <= 0 || point.Y >= base.Height)
				{
					this.pannel.Visible = false;
				}
			}
		}

		private void ShowCtrlButton()
		{
			if (this.pannel != null)
			{
				this.pannel.Visible = false;
			}
			if (this.bFullScreen)
			{
				return;
			}
			switch (this.pannelType)
			{
			// With the default 559 x 354 size, a left panel gets Left = 559 - 111 = 448 and Top =
			// 354 - 37 = 317; right variants sit at X = 0.
			case enumCtrlPannelType.LeftPannel:
				this.pannel = this.hoverPannelLeft;
				this.pannel.Width = 111;
				this.pannel.Height = btnSideLen;
				this.pannel.Left = base.Width - 111;
				this.pannel.Top = base.Height - btnSideLen;
				this.pannel.Visible = true;
				return;
			case enumCtrlPannelType.RightPannel:
				this.pannel = this.hoverPannelRight;
				this.pannel.Width = 111;
				this.pannel.Height = btnSideLen;
				this.pannel.Left = 0;
				this.pannel.Top = base.Height - btnSideLen;
				this.pannel.Visible = true;
				return;
			case enumCtrlPannelType.CenterPannel:
				this.pannel = this.hoverPannelCenterLeft;
				this.pannel.Width = 74;
				this.pannel.Height = btnSideLen;
				this.pannel.Left = base.Width - 74;
				this.pannel.Top = base.Height - btnSideLen;
				this.pannel.Visible = true;
				return;
			case enumCtrlPannelType.RCenterPannel:
				this.pannel = this.hoverPannelCenterRight;
				this.pannel.Width = 74;
				this.pannel.Height = btnSideLen;
				this.pannel.Left = 0;
				this.pannel.Top = base.Height - btnSideLen;
				this.pannel.Visible = true;
				return;
			// NonePannel leaves no panel shown.
			default:
				return;
			}
		}

		private void PlayWndCtrl_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Escape only leaves full screen; it never enters it.
			if (e.KeyChar == (char)Keys.Escape && this.DlgtLeftBtnDbClick != null && this.bFullScreen)
			{
				this.bFullScreen = false;
				this.DlgtLeftBtnDbClick();
			}
		}

		private bool bFullScreen;

		private enumCtrlPannelType pannelType;

		private System.Windows.Forms.UserControl pannel;

		/// <summary>
		/// Height given to every panel, which also sets how far above the bottom edge it sits.
		/// </summary>
		private const int btnSideLen = 37;
	}
}
