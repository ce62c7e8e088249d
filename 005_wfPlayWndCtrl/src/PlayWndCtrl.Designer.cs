using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace wfPlayWndCtrl
{
	public partial class PlayWndCtrl : UserControl
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.hoverPannelRight = new HoverPannelRight();
			this.hoverPannelLeft = new HoverPannelLeft();
			this.hoverPannelCenterLeft = new HoverPannelCenterLeft();
			this.hoverPannelCenterRight = new HoverPannelCenterRight();
			base.SuspendLayout();
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			this.hoverPannelRight.Anchor = AnchorStyles.None;
			this.hoverPannelRight.Location = new Point(245, 257);
			this.hoverPannelRight.Margin = new Padding(0);
			this.hoverPannelRight.Name = "hoverPannelRight";
			this.hoverPannelRight.Size = new Size(112, 46);
			this.hoverPannelRight.TabIndex = 1;
			this.hoverPannelLeft.Anchor = AnchorStyles.None;
			this.hoverPannelLeft.Location = new Point(63, 257);
			this.hoverPannelLeft.Margin = new Padding(0);
			this.hoverPannelLeft.Name = "hoverPannelLeft";
			this.hoverPannelLeft.Size = new Size(110, 46);
			this.hoverPannelLeft.TabIndex = 0;
			this.hoverPannelCenterLeft.Location = new Point(99, 160);
			this.hoverPannelCenterLeft.Name = "hoverPannelCenterLeft";
			this.hoverPannelCenterLeft.Size = new Size(98, 46);
			this.hoverPannelCenterLeft.TabIndex = 2;
			this.hoverPannelCenterRight.Location = new Point(259, 160);
			this.hoverPannelCenterRight.Name = "hoverPannelCenterRight";
			this.hoverPannelCenterRight.Size = new Size(98, 46);
			this.hoverPannelCenterRight.TabIndex = 3;
			base.AutoScaleDimensions = new SizeF(8f, 15f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			base.Controls.Add(this.hoverPannelCenterRight);
			base.Controls.Add(this.hoverPannelCenterLeft);
			base.Controls.Add(this.hoverPannelRight);
			base.Controls.Add(this.hoverPannelLeft);
			this.ForeColor = SystemColors.Control;
			this.Margin = new Padding(0);
			base.Name = "PlayWndCtrl";
			base.Padding = new Padding(3, 2, 3, 2);
			base.Size = new Size(559, 354);
			base.Click += new EventHandler(this.PlayWndCtrl_Click);
			base.DoubleClick += new EventHandler(this.PlayWndCtrl_DoubleClick);
			base.KeyPress += new KeyPressEventHandler(this.PlayWndCtrl_KeyPress);
			base.MouseEnter += new EventHandler(this.PlayWndCtrl_MouseEnter);
			base.MouseLeave += new EventHandler(this.PlayWndCtrl_MouseLeave);
			base.ResumeLayout(false);
		}

		private IContainer components;

		private System.Windows.Forms.Timer timer1;

		private HoverPannelLeft hoverPannelLeft;

		private HoverPannelRight hoverPannelRight;

		private HoverPannelCenterLeft hoverPannelCenterLeft;

		private HoverPannelCenterRight hoverPannelCenterRight;
	}
}
