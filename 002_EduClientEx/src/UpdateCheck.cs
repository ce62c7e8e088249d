/*
 * Decides whether to update by comparing the server's version string with ConfigData.Version as
 * System.Version values. If either string fails to parse, or the server version is not newer, no
 * update is needed. Otherwise, whether the package file exists picks a local install or a
 * download.
 */
using System;
using System.IO;

namespace EduClientEx
{
    /// <summary>
    /// 客户端更新检查: 服务器版本比本机版本(ConfigData.Version)新时需要更新.
    /// 安装包为程序目录下 update\EduClientEx_版本.exe; 已下载过则本地安装, 否则下载.
    /// </summary>
    public static class UpdateCheck
    {
        public enum UpdateState
        {
            enumUpdateNone,
            enumUpdateDownload,
            enumUpdateLocal,
        }

        public static UpdateState CheckUpdate(string updateVersion, out string updateFilePackage)
        {
            // Set before the comparison, so it is filled even when the result is no update.
            updateFilePackage = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update", "EduClientEx_" + updateVersion + ".exe");

            Version svrVersion;
            Version curVersion;
            // Compared field by field as numbers, so "1.2.10" is newer than "1.2.9".
            if (!Version.TryParse(updateVersion, out svrVersion) || !Version.TryParse(ConfigData.Version, out curVersion)
                || svrVersion <= curVersion)
            {
                return UpdateState.enumUpdateNone;
            }

            return File.Exists(updateFilePackage) ? UpdateState.enumUpdateLocal : UpdateState.enumUpdateDownload;
        }
    }
}
