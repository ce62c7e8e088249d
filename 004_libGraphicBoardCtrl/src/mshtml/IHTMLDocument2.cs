/*
 * COM import of the HTML document interface, exposing its title and the window that owns it;
 * parentWindow leads to IHTMLWindow2, whose execScript runs script in that page.
 */
namespace mshtml
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.Expando;
    
    
    /// <summary>
    /// The interface is IDispatch-based, so each call is dispatched by the DispId on the member
    /// rather than by its position, and those ids must match the COM interface.
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("title")]
    [System.Runtime.InteropServices.GuidAttribute("332C4425-26CB-11D0-B483-00C04FD90119")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2 : mshtml.IHTMLDocument
    {
        [System.Runtime.InteropServices.DispIdAttribute(1012)]
        string title
        {
            // The title travels as a BSTR in both directions.
            [System.Runtime.InteropServices.DispIdAttribute(1012)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1012)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1034)]
        mshtml.IHTMLWindow2 parentWindow
        {
            // The window is marshalled as an interface pointer and exposed as the typed window
            // wrapper.
            [System.Runtime.InteropServices.DispIdAttribute(1034)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }       
    }
}
