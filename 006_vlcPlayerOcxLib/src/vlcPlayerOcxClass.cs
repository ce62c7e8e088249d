/*
 * Binds a managed class to the player control's COM class id, so constructing it creates the COM
 * object, and its extern members forward each call to that object. It exposes playback start and
 * stop and the about box, and links the DBClick event to the dispatch event interface named in
 * ComSourceInterfaces.
 */
namespace vlcPlayerOcxLib {
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    
    
    /// <summary>
    ///The vlcPlayerOcxClass class.
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("BBAFCAE3-0733-41A2-A67E-6EFE561EEBE9")]
    [System.Runtime.InteropServices.ComSourceInterfaces(("vlcPlayerOcxLib._DvlcPlayerOcxEvents\0\0"))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class vlcPlayerOcxClass : _DvlcPlayerOcx, vlcPlayerOcx, _DvlcPlayerOcxEvents_Event {
        
        /// <summary>
        /// These dispatch ids must equal those on _DvlcPlayerOcx, because both declarations reach
        /// the same object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        public virtual extern void AboutBox();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern int StartPlayBack([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szPlayUrl);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern int StopPlayBack();
        
        /// <summary>
        /// The handler takes no arguments, so a double click passes no position or state to
        /// subscribers.
        /// </summary>
        public virtual extern event _DvlcPlayerOcxEvents_DBClickEventHandler DBClick;
    }
}
