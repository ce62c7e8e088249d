/*
 * Binds three cdecl functions of a second native DLL. Init takes an encoder size, crop rectangle
 * and bitrate, StartPic takes a path, and UnInit is the matching teardown.
 */
using System;
using System.Runtime.InteropServices;

namespace EduClientEx
{
    class libScreenPicture
    {
        private const string cstLibScreenPictureDLL = "libscreenpic.dll";

        [DllImport(cstLibScreenPictureDLL, EntryPoint = "ScreenPic_Init", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Init(Int32 encoderWidth, Int32 encoderHeight, Int32 cropX, Int32 cropY, Int32 cropWidth, Int32 cropHeight, Int32 screenBitrate);

        [DllImport(cstLibScreenPictureDLL, EntryPoint = "ScreenPic_UnInit", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void UnInit();

        /// <summary>
        /// The path is marshalled as a null-terminated ANSI string.
        /// </summary>
        [DllImport(cstLibScreenPictureDLL, EntryPoint = "ScreenPic_StartPic", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void StartPic([In][MarshalAs(UnmanagedType.LPStr)] string path);
    }
}
