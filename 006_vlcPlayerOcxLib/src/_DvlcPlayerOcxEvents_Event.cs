/*
 * Exposes the player control's COM double-click as a .NET DBClick event; ComEventInterface names
 * its source interface and the provider that connects handlers.
 */
namespace vlcPlayerOcxLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///The _DvlcPlayerOcxEvents_Event interface.
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_DvlcPlayerOcxEvents), typeof(_DvlcPlayerOcxEvents_EventProvider))]
    public interface _DvlcPlayerOcxEvents_Event {
        
        event _DvlcPlayerOcxEvents_DBClickEventHandler DBClick;
    }
}
