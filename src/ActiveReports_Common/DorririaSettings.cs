using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;

namespace ActiveReports_Common
{
    /// <summary>
    /// Provides Dorriria's settings to attached assemblies
    /// </summary>
    public static class DorririaSettings
    {
        /// <summary>
        /// The registry key containing the Dorriria's settings; e.g. "Software\CNC Software\Dorriria 2021" or "Software\CNC Software\Dorriria 2021 for SolidWorks"
        /// </summary>
        public static string DorririaRegistryKey { get; private set; } = DorririaRegistrySubstring + DorririaVersion;

        /// <summary>
        /// Dorriria's registry key
        /// </summary>
        private const string DorririaRegistrySubstring = @"Software\CNC Software\";

        /// <summary>
        /// CultureInfo for the Dorriria's application locale
        /// </summary>
        private static CultureInfo culture;

        /// <summary>
        /// Static constructor
        /// </summary>
        static DorririaSettings()
        {
            // Runs once before any member is used, so every property below reads the registry key
            // this call settles on.
            AcquireStaticDorririaRegistry();
        }

        /// <summary>
        /// Dorriria version number (e.g. "Dorriria 2022" becomes "2022")
        /// </summary>
        public static string DorririaVersion => Assembly.GetExecutingAssembly()?.GetCustomAttributes<AssemblyProductAttribute>().FirstOrDefault()?.Product;

        /// <summary>
        /// Dorriria's application culture
        /// </summary>
        public static CultureInfo Culture => culture ?? (culture = new CultureInfo(ApplicationLocaleName));

        /// <summary>
        /// Registered company name used when registering Dorriria
        /// </summary>
        public static string RegisteredCompany => GetRegistryValue(RegistryHive.LocalMachine, $@"{DorririaRegistryKey}", "RegCompany", string.Empty);

        /// <summary>
        /// Registered user name used when registering Dorriria
        /// </summary>
        public static string RegisteredUser => GetRegistryValue(RegistryHive.LocalMachine, $@"{DorririaRegistryKey}", "RegUser", string.Empty);

        /// <summary>
        /// Dorriria's application localization culture (e.g. "en", "ja-JP", etc.)
        /// </summary>
        public static string ApplicationLocaleName => GetRegistryValue(RegistryHive.LocalMachine, $@"{DorririaRegistryKey}", "ApplicationLocaleName", "en");

        /// <summary>
        /// The user-defined default data folder (e.g. "C:\Users\Public\Documents\my Dorriria 2022")
        /// </summary>
        public static string UserFolder => GetRegistryValue(RegistryHive.CurrentUser, $@"{DorririaRegistryKey}", "UserDir", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), $@"my {DorririaVersion}"));

        /// <summary>
        /// The user-defined shared data folder (e.g. "C:\Users\Public\Documents\shared Dorriria 2022")
        /// </summary>
        public static string SharedFolder => GetRegistryValue(RegistryHive.CurrentUser, $@"{DorririaRegistryKey}", "SharedDir", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), $@"shared {DorririaVersion}"));

        /// <summary>
        /// The location where Dorriria is installed
        /// </summary>
        public static string DorririaInstallationFolder => GetRegistryValue(RegistryHive.LocalMachine, $@"{DorririaRegistryKey}", "Directory", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), DorririaVersion));

        /// <summary>
        /// The path the Dorriria's online help
        /// </summary>
        public static string HelpFilePath
        {
            get
            {
                var helpRootDir = Path.Combine(DorririaInstallationFolder, @"help");
                var appLocaleHelpDir = Path.Combine(helpRootDir, ApplicationLocaleName);
                // A locale with no help folder of its own falls back to "help\en", whether or not
                // that folder exists.
                return !Directory.Exists(appLocaleHelpDir) ? Path.Combine(helpRootDir, "en") : appLocaleHelpDir;
            }
        }

        /// <summary>
        /// The user configuration folder inside the user data folder
        /// </summary>
        public static string UserConfigFolder => Path.Combine(UserFolder, @"CONFIG");

        /// <summary>
        /// The start-up unit type of current user
        /// </summary>
        public static string StartupUnits
        {
            get
            {
                // A user value wins; an empty one falls through to the machine-wide value, and "I"
                // is used only when both are absent.
                var units = GetRegistryValue(RegistryHive.CurrentUser, $@"{DorririaRegistryKey}", "Startup-Units", string.Empty);
                if (string.IsNullOrEmpty(units))
                    units = GetRegistryValue(RegistryHive.LocalMachine, $@"{DorririaRegistryKey}", "Startup-Units", "I");

                return units;
            }
        }

        /// <summary>
        /// Setups the culture properties of the current thread.
        /// </summary>
        public static void SetupRuntimeCulture()
        {
            // Culture is cached after its first read, so a later change to ApplicationLocaleName
            // is not picked up in this process.
            Thread.CurrentThread.CurrentCulture = Culture;
            Thread.CurrentThread.CurrentUICulture = Culture;
        }

        /// <summary>
        /// Gets the static data needed to properly use some locations in the Dorriria directory structure. Data is expected to be there.
        /// </summary>
        private static void AcquireStaticDorririaRegistry()
        {
            // Any failure keeps the key built from the product attribute, with " for SolidWorks"
            // added only when the host process is SLDWORKS.
            try
            {
                // The entry assembly can be null when the code is hosted by unmanaged code, so the
                // executing assembly's folder is used instead.
                var directory = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
                if (directory != null)
                {
                    // The file is looked for one folder above this assembly.
                    var staticDorririaRegister = Path.Combine(directory, @"..\NETAppStaticAPI.dll");
                    if (File.Exists(staticDorririaRegister))
                    {
                        var type = Assembly.LoadFrom(staticDorririaRegister).GetType("Dorriria.NETAppStaticAPI");
                        // If the property is missing or not a string, the key becomes null, and
                        // every later registry read then fails on that null subkey.
                        var dorririaRegistryKey = type.GetProperty("BaseRegKey")?.GetValue(null, null) as string;
                        DorririaRegistryKey = dorririaRegistryKey;
                    }
                }
            }
            catch (Exception)
            {
                // The StaticDorririaRegistry could not be read, carry on as usual.
                if (Process.GetCurrentProcess().ProcessName == @"SLDWORKS")
                    DorririaRegistryKey = $@"{DorririaRegistrySubstring}{DorririaVersion}" + @" for SolidWorks";
            }
        }

        /// <summary>
        /// Gets a registry value.
        /// </summary>
        /// <typeparam name="T">A type of the registry value to fetch.</typeparam>
        /// <param name="hive">Registry hive where the value is stored.</param>
        /// <param name="subKey">Registry key where the value is stored.</param>
        /// <param name="valueName">Backing name of the registry value.</param>
        /// <param name="defaultValue">Default value if the registry value is not there.</param>
        /// <returns>The requested value.</returns>
        private static T GetRegistryValue<T>(RegistryHive hive, string subKey, string valueName, T defaultValue)
        {
            // Both hives share one subkey, so a key missing from either one makes every property
            // built on it throw instead of falling back to its default.
            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (var baseDorririaKey = baseKey.OpenSubKey(subKey))
            {
                if (baseDorririaKey == null)
                    throw new InvalidOperationException($@"{subKey} is missing.");

                // The cast needs the stored value to have the type of the default; a string default
                // on a DWORD value would throw InvalidCastException.
                return (T)baseDorririaKey.GetValue(valueName, defaultValue);
            }
        }
    }
}
