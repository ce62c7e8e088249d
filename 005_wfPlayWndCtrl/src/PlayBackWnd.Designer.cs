using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AxvlcPlayerOcxLib;

namespace wfPlayWndCtrl
{
	public partial class PlayBackWnd : UserControl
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PlayBackWnd));
			this.axvlcPlayerOcx1 = new AxvlcPlayerOcx();
			((ISupportInitialize)this.axvlcPlayerOcx1).BeginInit();
			base.SuspendLayout();
			this.axvlcPlayerOcx1.Dock = DockStyle.Fill;
			this.axvlcPlayerOcx1.Enabled = true;
			this.axvlcPlayerOcx1.Location = new Point(0, 0);
			this.axvlcPlayerOcx1.Name = "axvlcPlayerOcx1";
			this.axvlcPlayerOcx1.OcxState = (AxHost.State)componentResourceManager.GetObject("axvlcPlayerOcx1.OcxState");
			this.axvlcPlayerOcx1.Size = new Size(415, 278);
			this.axvlcPlayerOcx1.TabIndex = 0;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.axvlcPlayerOcx1);
			base.Name = "PlayBackWnd";
			base.Size = new Size(415, 278);
			((ISupportInitialize)this.axvlcPlayerOcx1).EndInit();
			base.ResumeLayout(false);
		}

		private IContainer components;

		private AxvlcPlayerOcx axvlcPlayerOcx1;
	}
}
