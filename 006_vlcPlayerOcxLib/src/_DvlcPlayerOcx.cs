/*
 * Declares the managed view of the player control's dispatch interface, used to show the about box
 * and to start and stop playback of a URL. Calls go through IDispatch by dispatch id, so the ids
 * must match the control's type library, not the method order.
 */
namespace vlcPlayerOcxLib {
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    
    
    /// <summary>
    ///The _DvlcPlayerOcx interface.
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D550F006-20D2-4E54-AA6E-6CA442FA5649")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DvlcPlayerOcx {
        /// <summary>
        /// Dispatch id -552 is the standard OLE id for an about box, so hosts that look up that id
        /// reach this method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        void AboutBox();
        
        /// <summary>
        /// The URL is marshalled as a COM BSTR, and the int result comes back as is; nothing here
        /// gives its values a meaning.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        int StartPlayBack([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szPlayUrl);
        
        /// <summary>
        /// Id 2 must stay distinct from id 1 in this interface, since Invoke picks the method by id
        /// alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        int StopPlayBack();
    }
}
