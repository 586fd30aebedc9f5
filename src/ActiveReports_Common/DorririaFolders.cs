using System.IO;

namespace ActiveReports_Common
{
    /// <summary>
    /// Provides helper methods for locating various folders on the installed configuration of Dorriria application.
    /// </summary>
    public static class DorririaFolders
    {
        /// <summary>
        /// Gets the Help folder based on the <see cref="DorririaSettings.DorririaInstallationFolder"/> and <see cref="DorririaSettings.ApplicationLocaleName"/>. If Help folder in the current culture supported is not found, it defaults to the "help/en".
        /// </summary>
        public static string HelpFolder
        {
            get
            {
                var helpRootDir = Path.Combine(Path.Combine(DorririaSettings.DorririaInstallationFolder, @"help"), DorririaSettings.ApplicationLocaleName);
                // The fallback is built from the install folder, not from helpRootDir, which
                // already holds the locale; for locale "ja-JP" with no help\ja-JP folder, the
                // result is help\en.
                return !Directory.Exists(helpRootDir) ? Path.Combine(DorririaSettings.DorririaInstallationFolder, @"help\en") : helpRootDir;
            }
        }

        /// <summary>
        /// Reports registry key
        /// </summary>
        public static string DorririaReportRegistryKey => DorririaSettings.DorririaRegistryKey + @"\Reports";
    }
}
