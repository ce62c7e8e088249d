using System;
using System.Diagnostics;
using Microsoft.Win32;
using dw = System.Diagnostics.Debug;

namespace libGraphicBoardCtrl
{
    /// <summary>
    /// The WebBrowser control renders as IE7 unless the program is listed under
    /// FEATURE_BROWSER_EMULATION; this lists it with the version of the installed Internet
    /// Explorer.
    /// </summary>
    public class IEVersion
    {
        private const string EmulationKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        /// <summary>
        /// Sets the emulation mode for this program to the installed IE's major version times
        /// 1000 (11000 for IE11). Does nothing when no Internet Explorer is installed.
        /// </summary>
        public static void BrowserEmulationSet()
        {
            try
            {
                int major = GetMajorVersion();
                if (major <= 0)
                    return;
                string exeName = Process.GetCurrentProcess().ProcessName + ".exe";
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(EmulationKey))
                {
                    key.SetValue(exeName, major * 1000, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
        }

        /// <summary>
        /// IE10 and later keep their version in svcVersion; older ones in Version. Returns 0 when
        /// neither is there.
        /// </summary>
        private static int GetMajorVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer"))
            {
                if (key == null)
                    return 0;
                string version = (key.GetValue("svcVersion") ?? key.GetValue("Version") ?? "").ToString();
                int major;
                return int.TryParse(version.Split('.')[0], out major) ? major : 0;
            }
        }
    }
}
