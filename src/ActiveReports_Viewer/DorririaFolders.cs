namespace ActiveReports_Viewer
{
    using Microsoft.Win32;
    using System;
    using System.IO;

    /// <summary>
    /// Finds well-known Dorriria folders.
    /// </summary>
    public static class DorririaFolders
    {
        /// <summary>
        /// The name of the current user registry hive.
        /// </summary>
        private const string HKeyCurrentUser = "HKEY_CURRENT_USER";


        /// <summary>
        /// Gets the help folder path.
        /// </summary>
        /// <value>The help folder.</value>
        public static string HelpFolder
        {
            get
            {
                // Based on the current Application locale name, use the appropriate help folder.
                var localHelpFolder = Path.Combine(Path.Combine(DorririaInstallationFolder, "help"), ApplicationLocaleName);
                // Only the folder's existence is checked, not its contents, so an empty locale
                // folder still wins over the en fallback.
                if (!Directory.Exists(localHelpFolder))
                {
                    // There is no help folder for this locale, use the en locale
                    localHelpFolder = Path.Combine(DorririaInstallationFolder, "help\\en");
                }

                return localHelpFolder;
            }
        }

        /// <summary>
        /// Gets the name of the application locale.
        /// </summary>
        /// <value>The name of the application locale.</value>
        public static string ApplicationLocaleName
        {
            get
            {
                return GetRegistryValue(RegistryHive.LocalMachine, DorririaRegistryKey, "ApplicationLocaleName", "en");
            }
        }

        /// <summary>
        /// Gets the Dorriria installation folder.
        /// </summary>
        /// <value>The Dorriria installation folder.</value>
        public static string DorririaInstallationFolder
        {
            get
            {
                // Used only when the key exists but has no Directory value; a missing key throws
                // instead of falling back to this path.
                var defaultFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Dorriria 2023\\Dorriria");
                return GetRegistryValue(RegistryHive.LocalMachine, DorririaRegistryKey, "Directory", defaultFolder);
            }
        }

        /// <summary>
        /// The Dorriria registry key
        /// </summary>
        private static readonly string dorririaRegistrykey = @"Software\CNC Software, Inc.\Dorriria 2023";

        /// <summary>
        /// Gets the Dorriria registry key.
        /// </summary>
        public static string DorririaRegistryKey => dorririaRegistrykey;

        /// <summary>
        /// Gets the registry value, with a default value in case it's not there.
        /// </summary>
        /// <remarks>This method will be a bit slow, because it has to create the RegistryKey objects.
        /// That should be fine here.</remarks>
        /// <param name="hive">The registry hive (such as HKLM or HKCU).</param>
        /// <param name="subKey">The subkey (such as Software\CNC Software, Inc.\Dorriria X6).</param>
        /// <param name="valueName">Name of the value (such as "Directory").</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when the registry key doesn't exist.</exception>
        private static T GetRegistryValue<T>(RegistryHive hive, string subKey, string valueName, T defaultValue)
        {
            // RegistryView.Default follows the bitness of this process, so a 32-bit build reads
            // the WOW6432Node view and may not see keys written by a 64-bit installer.
            var registryKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default);
            var subKeyResult = registryKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadSubTree);
            // A missing Dorriria key is retried once under the same name with " for SolidWorks"
            // appended, so either product variant supplies the folder and locale.
            if (subKeyResult is null)
            {
                // The subkey is missing - try the SolidWorks variant of the key.
                subKey = $"{dorririaRegistrykey} for SolidWorks";
                subKeyResult = registryKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadSubTree);
            }

            if (subKeyResult is null)
            {
                // Reaching here means neither key exists; the default value is only used when the
                // key exists but the named value does not.
                throw new InvalidOperationException($@"{subKey} is missing.");
            }

            // The cast fails with InvalidCastException if the stored value is not of type T, for
            // example a DWORD read as a string.
            return (T)subKeyResult.GetValue(valueName, defaultValue);
        }
    }
}
