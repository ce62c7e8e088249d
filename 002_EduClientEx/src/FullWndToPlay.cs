/*
 * Command that moves a video playback control into a full-screen window, shows that window
 * modally, and puts the control back when it closes, all on the window's UI thread. After the
 * dialog closes, the main player returns to its last grid and any other player returns to its
 * original position.
 */
using System;

namespace EduClientEx
{
    public class FullWndToPlay : ICmd
    {
        private PlayVideoFullScreen fullScreenWnd;
        private PlayVideoCtrl ctrl;

        public FullWndToPlay(PlayVideoFullScreen fullScreenWnd, PlayVideoCtrl ctrl)
        {
            this.fullScreenWnd = fullScreenWnd;
            this.ctrl = ctrl;
        }

        public override int ExeCmd()
        {        
            fullScreenWnd.Dispatcher.Invoke(new Action(() =>{
                // The old grid is emptied and remembered in LastGrid before the control is
                // re-parented, since a WPF element can have only one parent.
                ctrl.CurGrid.Children.Clear();
                ctrl.LastGrid = ctrl.CurGrid;
                ctrl.CurGrid = fullScreenWnd.GridPlayCtrl;
                ctrl.CurGrid.Children.Add(ctrl);
                ctrl.SetFocus();
                                
                // ShowDialog blocks this Invoke until the full-screen window closes, so ExeCmd
                // returns only after that.
                fullScreenWnd.ShowDialog();

                //窗口点完后，返回原来窗口控件位置
                if (ctrl.IsMainPlay == true)
                {
                    ctrl.ReturnToLastPos();
                }
                else
                {
                    ctrl.ReturnToOrginalPos();
                }
                    
                fullScreenWnd = null;
            }));

            return 0;
        }
    }
}
