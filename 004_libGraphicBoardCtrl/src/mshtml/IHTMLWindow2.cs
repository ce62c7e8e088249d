/*
 * COM import of the HTML window, with the inherited frame lookup plus execScript, which runs a
 * script string inside the page.
 */
namespace mshtml
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.Expando;
    
    
    [System.Reflection.DefaultMemberAttribute("item")]
    [System.Runtime.InteropServices.GuidAttribute("332C4427-26CB-11D0-B483-00C04FD90119")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLWindow2 : IHTMLFramesCollection2
    {
        /// <summary>
        /// Redeclared with new and the same DispId 0, so calls through an IHTMLWindow2 reference
        /// reach this member and still invoke the default item.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new object item([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object pvarIndex);

        /// <summary>
        /// The code and language are sent as BSTRs, and the script's result comes back as a
        /// VARIANT. If language is omitted, the caller passes "JScript" through
        /// DefaultParameterValue, and the call is made by DispId 1165.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1165)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        object execScript(
            [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string code, 
            [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.OptionalAttribute()] [DefaultParameterValue("JScript")] string language);
    }
}
