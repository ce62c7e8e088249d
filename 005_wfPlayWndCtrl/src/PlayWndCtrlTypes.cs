/*
 * Button and panel kinds, plus the callback signatures that the hover panels and the playback
 * window control use to report clicks and mouse leaves.
 */
namespace wfPlayWndCtrl
{
    /// <summary>   
    /// 枚举类LeftButton,RightButton,FullButton,PlayOCButton:Butoon的类型  
    /// </summary>   
    public enum enumButtonType
    {
        LeftButton,
        RightButton,
        FullButton,
        PlayOCButton
    }

    public enum enumCtrlPannelType
    {
        LeftPannel,
        RightPannel,
        CenterPannel,
        RCenterPannel,
        /// <summary>
        /// Selects no panel, so nothing is shown on hover.
        /// </summary>
        NonePannel
    }

    public delegate void DelegateLeftBtnClick();

    public delegate void DelegateLeftBtnDbClick();

    public delegate void DelegateLeftBtnOC(bool bOpen);

    /// <summary>
    /// bOpen is used only for PlayOCButton.
    /// </summary>
    public delegate void DelegatePannelBtnClick(enumButtonType btn, bool bOpen);

    public delegate void DelegatePannelMouseLeave();
}
