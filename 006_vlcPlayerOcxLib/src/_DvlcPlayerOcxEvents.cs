/*
 * Declares the dispatch event interface that the control calls to raise its double-click
 * notification; a sink object implementing it receives DBClick through IDispatch with id 1.
 */
namespace vlcPlayerOcxLib {
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    
    
    /// <summary>
    ///The _DvlcPlayerOcxEvents interface.
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("AC6A722F-8543-454C-881B-1692B6C28CC2")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DvlcPlayerOcxEvents {
        
        /// <summary>
        /// This id 1 belongs to the event interface only, so it does not clash with StartPlayBack's
        /// id 1 on the control's own interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void DBClick();
    }
}
