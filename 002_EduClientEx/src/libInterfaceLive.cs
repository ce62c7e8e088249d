/*
 * Declares the managed entry points into the native live-streaming DLL: the enums and callback
 * delegate types shared with it, plus DllImport bindings for recording, live session set-up,
 * preview, RTMP pushing and picture switching. Every binding uses the cdecl calling convention and
 * marshals strings as ANSI char pointers, so the native signatures have to match exactly. A caller
 * registers callbacks, calls InitLive and then StartLive, and tears down with StopLive and
 * UnInitLive, as LiveCastNew does. The bindings are internal, so only this assembly can call them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace EduClientEx
{
    public class libInterfaceLive
    {
        /// <summary>
        /// The DLL is located by the normal Windows search when a binding is first called, not when
        /// the class loads. A missing DLL surfaces as DllNotFoundException at that call.
        /// </summary>
        private const string cstLibInterfaceLiveDLL = "libInterfaceLive.dll";

        //----------------------------------------------------------------------------------
        //                                     type defines
        //----------------------------------------------------------------------------------
        public enum enuResolution
        {
            /// <summary>
            /// Values are set explicitly because they cross to and from native code as 32-bit
            /// integers. The declaration order does not follow the numbers.
            /// </summary>
            FP_ENC_CIF = 2,
            FP_ENC_4CIF	= 20,
            FP_ENC_720P	= 12,
            FP_ENC_1080P	= 15,

            FP_ENC_CIF_NTSC		= 21,
            FP_ENC_4CIF_NTSC	= 22,

            /// <summary>
            /// FP_ENC_MAX takes the previous member's value plus one, so it is 23. FP_ENC_D1,
            /// declared after it, is set explicitly to 4.
            /// </summary>
            FP_ENC_MAX,

            FP_ENC_D1 = 4,
        };

        /// <summary>
        /// Numbered 0, 1 and 2 in declaration order; reordering the members changes the numbers
        /// exchanged with native code.
        /// </summary>
        public enum enuNetState
        {
            enuNetStateConnecting,
            enuNetStateConnected,
            enuNetStateDisconnect
        }

        //----------------------------------------------------------------------------------
        //                                     callback type defines
        //----------------------------------------------------------------------------------
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackNetState(enuNetState state);

        /// <summary>
        /// The non-Ex callbacks carry no stream id. The Ex variants add the live id as their first
        /// argument, so one handler can tell streams apart.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackStreamFlow( [In] UInt32 nFlow);

        /// <summary>
        /// MarshalAs I4 makes the enum travel as a 4-byte integer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackStreamResolution([MarshalAs(UnmanagedType.I4)] enuResolution resolution);

        /// <summary>
        /// The id arrives as a native char pointer, and the marshaller copies it into a new managed
        /// string on each call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackNetStateEx([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId, enuNetState state);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackStreamFlowEx([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId, [In] UInt32 nFlow);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackFrameRate([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId, [In] UInt32 nFrameRate);

        //----------------------------------------------------------------------------------
        //
        //                          FreePlayer Interface for Visual C#
        //
        //----------------------------------------------------------------------------------

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_Init", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int Init();

        /// <summary>
        /// Init and UnInit are separate from InitLive and UnInitLive; LiveCastNew uses only the
        /// latter pair.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_UnInit", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void UnInit();

        /// <summary>
        /// Each SetCallback function hands native code a function pointer to the delegate. The
        /// caller must keep that delegate referenced for as long as native code may call it.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SetCallbackNetState", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCallbackNetState([MarshalAs(UnmanagedType.FunctionPtr)] CallbackNetState callback);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SetCallbackStreamResolution", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCallbackStreamResolution([MarshalAs(UnmanagedType.FunctionPtr)] CallbackStreamResolution callback);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SetCallbackStreamFlow", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCallbackStreamFlow([MarshalAs(UnmanagedType.FunctionPtr)] CallbackStreamFlow callback);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SetCallbackNetStateEx", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCallbackNetStateEx([MarshalAs(UnmanagedType.FunctionPtr)] CallbackNetStateEx callback);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SetCallbackStreamFlowEx", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCallbackStreamFlowEx([MarshalAs(UnmanagedType.FunctionPtr)] CallbackStreamFlowEx callback);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SetCallbackFrameRate", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetCallbackFrameRate([MarshalAs(UnmanagedType.FunctionPtr)] CallbackFrameRate callback);

        /// <summary>
        /// begintm and endtm are 32-bit integers, the same width as the int timestamps LiveCastNew
        /// keeps.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StartRecord", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int StartRecord(IntPtr hPlayWnd, [In][MarshalAs(UnmanagedType.LPStr)] string szUserId, [In][MarshalAs(UnmanagedType.LPStr)] string szLiveId, Int32 begintm, Int32 endtm);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_PauseRecord", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PauseRecord();

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_ContinueRecord", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ContinueRecord();

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StopRecord", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void StopRecord(Int32 realBeginTM, Int32 currentTM);


        //----------------------------------------------------------------------------------
        //
        //                          Interface Live for Visual C#
        //
        //----------------------------------------------------------------------------------
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_InitLive", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int InitLive(
            IntPtr hA1,
            IntPtr hA2,
            IntPtr hB1,
            IntPtr hB2, 
            [In][MarshalAs(UnmanagedType.LPStr)] string strUrl1, 
            [In][MarshalAs(UnmanagedType.LPStr)] string strUrl2, 
            [In][MarshalAs(UnmanagedType.LPStr)] string strUrl3, 
            [In][MarshalAs(UnmanagedType.LPStr)] string userID, 
            [In][MarshalAs(UnmanagedType.LPStr)] string strLiveIdA, 
            [In][MarshalAs(UnmanagedType.LPStr)] string strLiveIdB, 
            [In][MarshalAs(UnmanagedType.LPStr)] string strLiveIdC);

        /// <summary>
        /// Encoder size, crop rectangle and bitrate are plain 32-bit integers;
        /// libScreenPicture.Init takes the same parameter list.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_VideoEncoderInit", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void VideoEncoderInit(Int32 encoderWidth, Int32 encoderHeight, Int32 cropX, Int32 cropY, Int32 cropWidth, Int32 cropHeight, Int32 screenBitrate);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_UnInitLive", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void UnInitLive();

        /// <summary>
        /// Returns 0 on success, which is what LiveCastNew checks. StopLive returns nothing, so a
        /// failed teardown is not visible here.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StartLive", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int StartLive();

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StopLive", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void StopLive();

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_PreviewVideo", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PreviewVideo(IntPtr hWnd, [In][MarshalAs(UnmanagedType.LPStr)] string strUrl);

        /// <summary>
        /// By default bool is marshalled as a 4-byte Win32 BOOL, so the native side takes an
        /// int-sized flag.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SwitchToLive", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SwitchToLive([In][MarshalAs(UnmanagedType.LPStr)] string strUrl, IntPtr hWnd, [In][MarshalAs(UnmanagedType.LPStr)] string strLiveId, bool isSwitch);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StartRtmp", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int StartRtmp([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId, [In][MarshalAs(UnmanagedType.LPStr)] string thirdUrl, IntPtr hwnd);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StopRtmp", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void StopRtmp([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId, IntPtr hwnd);

        /// <summary>
        /// The array is passed as a pointer to ANSI string pointers with no length attached. count
        /// is the only length native code gets, so it has to equal stringArray.Length.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StartThirdRtmp", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int StartThirdRtmp([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId, int count, [In][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] stringArray);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_StopThirdRtmp", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void StopThirdRtmp([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId);

        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_SwitchPic", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SwitchPic([In][MarshalAs(UnmanagedType.LPStr)] string strLiveId);

        /// <summary>
        /// Returns a 64-bit size, so files larger than 2 GB are reported without overflow.
        /// </summary>
        [DllImport(cstLibInterfaceLiveDLL, EntryPoint = "InterfaceLive_GetFileSize", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int64 GetFileSize([In][MarshalAs(UnmanagedType.LPStr)] string strUrl);
    }
}
