namespace vlcPlayerOcxLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///The vlcPlayerOcx coclass interface.
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D550F006-20D2-4E54-AA6E-6CA442FA5649")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(vlcPlayerOcxClass))]
    public interface vlcPlayerOcx : _DvlcPlayerOcx, _DvlcPlayerOcxEvents_Event {
    }
}
