namespace Microsoft.Office.Interop.PowerPoint
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// A slide in a presentation.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("9149346A-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Slide
    {
        /// <summary>
        /// Returns the 1-based position of the slide within the Slides collection. Read-only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2018)]
        int SlideIndex
        {
            [System.Runtime.InteropServices.DispIdAttribute(2018)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
