using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Linq;

namespace ActiveReports_Viewer.Classes
{
    public class RegistryUtilities : System.Windows.Forms.Form
    {
        private static readonly string AR_REGISTRY_KEY = ActiveReports_Common.DorririaFolders.DorririaReportRegistryKey;
        private string m_dorriria_reports_folder = ActiveReports_Common.DorririaSettings.SharedFolder is string shared ? Path.Combine(shared, @"Common\Reports") : null;
        private string m_shared_folder = ActiveReports_Common.DorririaSettings.SharedFolder;
        private string m_reports_folder;
        private string m_last_path;

        /// <summary>
        /// Returns null when the value is missing or cannot be read, because calling ToString on a
        /// missing value throws and the catch swallows it. CreateSubKey makes the key if absent.
        /// </summary>
        private string GetRegStr(string vkey)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(AR_REGISTRY_KEY);
            string value = null;
            try
            {
                // Look for a string value for the key.
                value = rk.GetValue(vkey).ToString();
            }
            catch (Exception)
            {
                ;
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
            return value;
        }

        private string GetDorririaReportsFolder()
        {
            // The field is set from SharedFolder at construction, so the registry "Folder" value
            // is read only if that expression gave null.
            string folder = m_dorriria_reports_folder;
            if (folder == null)
                folder = GetRegStr("Folder");
            // Cache this now.
            m_dorriria_reports_folder = folder;
            return folder;
        }

        private string GetSharedDirectory()
        {
            string folder = m_shared_folder;
            if (folder == null)
                folder = GetRegStr("SharedDir");
            // Cache this now.
            m_shared_folder = folder;
            return folder;
        }

        public string GetReportsDirectory()
        {
            string folder = m_reports_folder;
            if (folder == null)
            {
                // Use the Microcam path if set.
                folder = GetDorririaReportsFolder();
                if (folder != null)
                {
                    // Remove any trailing '\';
                    int i = folder.Length - 1;
                    // i >= 1 keeps a one-character folder such as "\" from becoming empty. Only
                    // one trailing backslash is removed, so "C:\Reports\\" becomes "C:\Reports\".
                    if (i >= 1)
                        if (folder[i] == '\\')
                            folder = folder.Remove(i);
                }
                else
                {
                    // Look at SharedDir.
                    folder = GetSharedDirectory();
                    if (folder != null)
                    {
                        // Remove any trailing '\';
                        int i = folder.Length - 1;
                        if (i >= 1)
                            if (folder[i] == '\\')
                                folder = folder.Remove(i);
                    }
                    // The sub-folder is appended only on the SharedDir branch. A path taken from
                    // GetDorririaReportsFolder is used as it stands.
                    if (folder != null)
                        // Get reports sub-folder.
                        folder = folder + @"\COMMON\REPORTS";
                }
            }
            // This fallback is reached only when both the reports folder and the shared folder are
            // null. For example, an EXE in C:\App gives C:\App\COMMON\REPORTS.
            if (folder == null)
            {
                // Use the folder where this EXE resides.
                folder = Path.GetDirectoryName(Application.ExecutablePath);
                if (folder != null)
                    folder = folder + @"\COMMON\REPORTS";
            }
            // Cache this now.
            m_reports_folder = folder;
            return folder;
        }

        public string GetLastPath()
        {
            // We only want to read LastPath from registry once this session.
            string value = m_last_path;
            // An empty string counts as a set value. Only a missing or unreadable value falls
            // through to the reports directory.
            if (value == null)
                value = GetRegStr("LastPath");
            if (value == null)
                value = GetReportsDirectory();
            // Cache this now.
            m_last_path = value;
            return value;
        }

        /// <summary>
        /// Returns false if the write throws, leaving the cached m_last_path unchanged; after a
        /// successful write GetLastPath returns the new value.
        /// </summary>
        public bool SetLastPath(string value)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(AR_REGISTRY_KEY);
            bool ok = true;
            try
            {
                rk.SetValue("LastPath", value);
                m_last_path = value;
            }
            catch (Exception)
            {
                ok = false;
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
            return ok;
        }

        public string GetXmlDirectory()
        {
            return GetSubDirectory(@"\XML");
        }

        public string GetTmpDirectory()
        {
            return GetSubDirectory(@"\TMP");
        }

        public string GetNstDirectory()
        {
            return GetSubDirectory(@"\NST");
        }

        public string GetNplDirectory()
        {
            return GetSubDirectory(@"\NPL");
        }

        public string GetSstDirectory()
        {
            return GetSubDirectory(@"\SST");
        }

        public string GetMscDirectory()
        {
            return GetSubDirectory(@"\MSC");
        }

        /// <summary>
        /// Falls back to the reports directory itself when the subfolder still does not exist after
        /// the create attempt.
        /// </summary>
        private string GetSubDirectory(string name)
        {
            string value = GetReportsDirectory() + name;
            if (!Directory.Exists(value))
            {
                Directory.CreateDirectory(value);
            }
            if (!Directory.Exists(value))
            {
                value = GetReportsDirectory();
            }
            return value;
        }

        /// <summary>
        /// A file of that name and extension in the TMP folder.
        /// </summary>
        public string TempName(string name, string extension)
        {
            return GetTmpDirectory() + "\\" + name + extension;
        }

        /// <summary>
        /// The file itself when it exists, else the first file of its name in the folder or below
        /// it; "" when there is none.
        /// </summary>
        public string ReportFileExists(string file, string folder)
        {
            if (File.Exists(file))
                return file;
            if (!Directory.Exists(folder))
                return string.Empty;
            return Directory.GetFiles(folder, Path.GetFileName(file), SearchOption.AllDirectories).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// The full path of the first file of that name anywhere under the reports folder, or null.
        /// </summary>
        public string FindInReportsFolder(string file)
        {
            string found = ReportFileExists(Path.GetFileName(file), GetReportsDirectory());
            return found.Length > 0 ? Path.GetFullPath(found) : null;
        }

        /// <summary>
        /// True when a value of that name is stored under the report key's NESTING or ATP subkey.
        /// </summary>
        public static bool ValidateRunDialogRegistry(string name)
        {
            foreach (string subKey in new[] { @"\NESTING", @"\ATP" })
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(AR_REGISTRY_KEY + subKey))
                {
                    if (rk?.GetValue(name) != null)
                        return true;
                }
            }
            return false;
        }
    }
}
