namespace vlcPlayerOcxLib {
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    
    
    /// <summary>
    ///The _DvlcPlayerOcxEvents_DBClickEventHandler delegate.
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DvlcPlayerOcxEvents_DBClickEventHandler();
}
