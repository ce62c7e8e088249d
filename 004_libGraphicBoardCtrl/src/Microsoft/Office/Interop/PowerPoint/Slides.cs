namespace Microsoft.Office.Interop.PowerPoint
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.Expando;
    
    
    /// <summary>
    /// The Slides collection contains all the Slide objects in a presentation.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("91493469-5A91-11CF-8700-00AA0060263B")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Slides : Microsoft.Office.Interop.PowerPoint.Collection
    {
        /// <summary>
        /// Returns the number of objects in a collection.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        new int Count
        {
            // The new modifier hides Collection.Count, but both use dispatch id 11, so late-bound
            // calls reach the same member.
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
