namespace Microsoft.Office.Interop.PowerPoint
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The running PowerPoint program, as Marshal.GetActiveObject("PowerPoint.Application") gives
    /// it.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("91493442-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Application
    {
        /// <summary>
        /// Returns the presentation in the active window; it throws when no presentation is open.
        /// Read-only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2005)]
        Microsoft.Office.Interop.PowerPoint.Presentation ActivePresentation
        {
            [System.Runtime.InteropServices.DispIdAttribute(2005)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
