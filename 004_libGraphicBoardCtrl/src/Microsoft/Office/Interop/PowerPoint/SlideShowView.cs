namespace Microsoft.Office.Interop.PowerPoint
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.Expando;
    
    
    /// <summary>
    /// Exposes the properties and methods of a PowerPoint slide show.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("91493459-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface SlideShowView
    {
        
        /// <summary>
        /// Returns a Slide object that represents the currently active slide. Read-only Slide.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2004)]
        Microsoft.Office.Interop.PowerPoint.Slide Slide
        {
            // Slide returns the slide showing at the moment, so calling it again after a move
            // gives a different object.
            [System.Runtime.InteropServices.DispIdAttribute(2004)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// Jumps to the first slide of the presentation. 
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2017)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void First();
        
        /// <summary>
        /// Jumps to the last slide of the presentation.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2018)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Last();
        
        /// <summary>
        /// Advances the slide show to the next slide.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2019)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Next();
        
        /// <summary>
        /// Changes the slide show to the previous slide.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2020)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Previous();
        
        /// <summary>
        /// Jumps to the specified slide.
        /// </summary>
        /// <param name="Index">Required</param>
        /// <param name="ResetSlide">Specifies whether the slide should be reset to its initial state when redisplayed. Use msoTrue to reset the slide, or msoFalse to display the slide without resetting. If omitted, msoTrue is used.</param>
        [System.Runtime.InteropServices.DispIdAttribute(2021)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GotoSlide([System.Runtime.InteropServices.InAttribute()] int Index, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("Microsoft.Office.Core.MsoTriState")] Microsoft.Office.Core.MsoTriState ResetSlide = Microsoft.Office.Core.MsoTriState.msoTrue);
        
        /// <summary>
        /// Advances through animations and media files according to where you are in the presentation.
        /// </summary>
        /// <param name="Index">Required</param>
        [System.Runtime.InteropServices.DispIdAttribute(2028)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GotoClick([System.Runtime.InteropServices.InAttribute()] int Index);
        
        /// <summary>
        /// Returns the current animation step.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2029)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetClickIndex();
        
        /// <summary>
        /// Returns the total number of animation time steps on the current slide.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2030)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetClickCount();
    }
}
