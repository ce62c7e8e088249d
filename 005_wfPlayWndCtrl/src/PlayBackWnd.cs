/*
 * Fills its area with an ActiveX player and passes start and stop playback calls for a video URL
 * straight to it.
 */
using System.Windows.Forms;

namespace wfPlayWndCtrl
{
	public partial class PlayBackWnd : UserControl
	{
		public PlayBackWnd()
		{
			this.InitializeComponent();
		}

		public void StartPlay(string videoUrl)
		{
			this.axvlcPlayerOcx1.StartPlayBack(videoUrl);
		}

		public void StopPlay()
		{
			this.axvlcPlayerOcx1.StopPlayBack();
		}
	}
}
