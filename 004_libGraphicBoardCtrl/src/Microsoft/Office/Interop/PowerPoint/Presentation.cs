namespace Microsoft.Office.Interop.PowerPoint
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// An open PowerPoint presentation.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("9149349D-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Presentation
    {
        /// <summary>
        /// Returns the Slides collection of all the slides in the presentation. Read-only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2011)]
        Microsoft.Office.Interop.PowerPoint.Slides Slides
        {
            [System.Runtime.InteropServices.DispIdAttribute(2011)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Returns the window of the running slide show of this presentation; it throws when no
        /// slide show is running. Read-only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2047)]
        Microsoft.Office.Interop.PowerPoint.SlideShowWindow SlideShowWindow
        {
            [System.Runtime.InteropServices.DispIdAttribute(2047)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
