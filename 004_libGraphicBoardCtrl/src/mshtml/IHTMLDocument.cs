namespace mshtml
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The base HTML document interface; the code calls none of its own members.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("626FC520-A41E-11CF-A731-00A0C9082637")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument
    {
    }
}
