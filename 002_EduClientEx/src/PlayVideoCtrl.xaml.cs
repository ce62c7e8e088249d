/*
 * Wraps a hosted playback control and lets its owner move it between Grid containers. Clicks on
 * the inner control become events carrying this instance: a single click asks to be centered, a
 * double click toggles full screen, and the open/close button forwards its state. CurGrid,
 * LastGrid and OriginalGrid record where it sits; setting OriginalGrid also sets CurGrid, so it
 * must be set before any move.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using wfPlayWndCtrl;

namespace EduClientEx
{
    /// <summary>
    /// PlayVideoCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class PlayVideoCtrl : System.Windows.Controls.UserControl
    {
        public delegate void DelegateMoveToCent(PlayVideoCtrl ctrl);
        public delegate void DelegateFullScreen(PlayVideoCtrl ctrl, ref bool bFull);
        public delegate void DelegateOCVideo(PlayVideoCtrl ctrl, bool bOpen);

        bool bFullScreen;
        bool bMainPlay;
        /// <summary>
        /// The handle is taken once in the constructor, so GetPlayWndHandle returns it without
        /// asking the control again.
        /// </summary>
        IntPtr m_hWnd;
        Grid orginalGrid = null;

        public wfPlayWndCtrl.enumCtrlPannelType orginalPannel = wfPlayWndCtrl.enumCtrlPannelType.NonePannel;

        public bool IsFullScreen { get { return bFullScreen; } set { bFullScreen = value; } }
        public bool IsMainPlay { get { return bMainPlay; } set { bMainPlay = value; } }

        public Grid LastGrid { get; set; }
        public Grid CurGrid { get; set; }
        public Grid OriginalGrid { get { return orginalGrid; } set { orginalGrid = value; CurGrid = value; } }
        public wfPlayWndCtrl.enumCtrlPannelType OrginalPannel { get { return orginalPannel; } set { orginalPannel = value; } }

        public DelegateMoveToCent EvtMoveToCent { get; set; }
        public DelegateFullScreen EvtFullScreen { get; set; }
        //oc
        public DelegateOCVideo EvtOCVideo { get; set; }

        public PlayVideoCtrl()
        {
            InitializeComponent();
            m_hWnd = this.playCtrl.GetPlayWndHandle();
            playCtrl.DlgtLeftBtnClick = OnLeftBtnClick;
            playCtrl.DlgtLeftBtnDbClick = OnLeftBtnDbClick;
            playCtrl.DlgtLeftBtnOC = OnLeftBtnOC;
        }

        //设置焦点
        public void SetFocus()
        {
            //无需响应
        }

        //鼠标左键点击回调
        private void OnLeftBtnClick()
        {
            if (bFullScreen)
            {
                return;
            }
            if (EvtMoveToCent != null)
            {
                EvtMoveToCent(this);
            }
        }
        private void OnLeftBtnDbClick()
        {
            // The flag flips only when a handler exists, and it is passed by ref, so whatever
            // value the handler leaves is kept. For example, false becomes true before the call.
            if (EvtFullScreen != null)
            {
                bFullScreen = !bFullScreen;
                EvtFullScreen(this, ref bFullScreen);
            }
        }
        //mic oc
        private void OnLeftBtnOC(bool bOpen)
        {
            if(EvtOCVideo != null)
            {
                EvtOCVideo(this, bOpen);
            }
        }
        public void Reset()
        {
            IsMainPlay = false;
            ResetPannel();
            ReturnToOrginalPos();
        }
        public void ReturnToLastPos()
        {
            // This swaps CurGrid and LastGrid, so two calls in a row return to the starting grid;
            // LastGrid must be set before the first call. Clearing first is needed because a WPF
            // element can have only one parent, and Clear removes every child of that grid, not
            // only this control.
            Grid previousGrid = CurGrid;
            previousGrid.Children.Clear();
            CurGrid = LastGrid;
            CurGrid.Children.Add(this);
            LastGrid = previousGrid;
        }
        public void ReturnToOrginalPos()
        {
            // Unlike ReturnToLastPos, this leaves LastGrid unchanged.
            CurGrid.Children.Clear();
            CurGrid = OriginalGrid;
            CurGrid.Children.Add(this);
        }
        public void ResetPannel()
        {
            playCtrl.PannelType = OrginalPannel;
        }
        public void UpdatePannel(wfPlayWndCtrl.enumCtrlPannelType pannel)
        {
            playCtrl.PannelType = pannel;
        }
        public IntPtr GetPlayWndHandle()
        {
            return m_hWnd;
        }

        public void UpdateOCImage(bool bOpen)
        {
            this.playCtrl.UpdateOCImage(bOpen);
        }
    }
}
