namespace Microsoft.Office.Interop.PowerPoint
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.Expando;
    
    
    /// <summary>
    /// The SlideShowWindow object represents an open presentation slide show window.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("91493453-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface SlideShowWindow
    {
        
        /// <summary>
        /// Returns a SlideShowView object that represents the slide show view. Read-only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2003)]
        Microsoft.Office.Interop.PowerPoint.SlideShowView View
        {
            // The view is where navigation calls such as Next and GotoSlide are made; the window
            // itself exposes nothing else here.
            [System.Runtime.InteropServices.DispIdAttribute(2003)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
