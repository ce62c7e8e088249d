namespace Microsoft.Office.Interop.PowerPoint
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The base of PowerPoint's collections, such as Slides.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("91493450-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Collection
    {
        /// <summary>
        /// Returns the number of objects in a collection.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        int Count
        {
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
