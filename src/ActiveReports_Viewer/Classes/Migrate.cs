using Microsoft.Win32;

namespace ActiveReports_Viewer.Classes
{
    /// <summary>
    /// Copies the older version's report settings in the current user's hive, the reports key and
    /// its NESTING and ATP subkeys, to the current version's key. Values the current key already
    /// holds are kept.
    /// </summary>
    public class Migrate
    {
        public Migrate()
        {
            string from = ActiveReports_Viewer.DorririaFolders.DorririaRegistryKey + @"\Reports";
            string to = ActiveReports_Common.DorririaFolders.DorririaReportRegistryKey;
            foreach (string subKey in new[] { string.Empty, @"\NESTING", @"\ATP" })
            {
                CopyValues(from + subKey, to + subKey);
            }
        }

        private static void CopyValues(string from, string to)
        {
            using (RegistryKey source = Registry.CurrentUser.OpenSubKey(from))
            {
                if (source == null)
                    return;

                using (RegistryKey target = Registry.CurrentUser.CreateSubKey(to))
                {
                    foreach (string name in source.GetValueNames())
                    {
                        if (target.GetValue(name) == null)
                            target.SetValue(name, source.GetValue(name));
                    }
                }
            }
        }
    }
}
