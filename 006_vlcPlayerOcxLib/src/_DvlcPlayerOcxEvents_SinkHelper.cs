/*
 * Receives the control's DBClick event calls and forwards each one to a stored managed delegate,
 * doing nothing when none is set.
 */
namespace vlcPlayerOcxLib {
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    
    
    /// <summary>
    ///The _DvlcPlayerOcxEvents_SinkHelper class.
    ///</summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DvlcPlayerOcxEvents_SinkHelper : _DvlcPlayerOcxEvents {
        
        public _DvlcPlayerOcxEvents_DBClickEventHandler m_DBClickDelegate;
        
        public int m_dwCookie;
        
        public void DBClick() {
            // Without this check, an event raised before a handler is attached would throw a
            // NullReferenceException.
            if ((m_DBClickDelegate != null)) {
                m_DBClickDelegate();
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create a sink; it starts with no delegate
        /// and a zero cookie.
        /// </summary>
        internal _DvlcPlayerOcxEvents_SinkHelper() {
            m_dwCookie = 0;
            m_DBClickDelegate = null;
        }
    }
}
