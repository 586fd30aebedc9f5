using System.Globalization;
using System.IO;
using System.Linq;

namespace ActiveReports_Common
{
    /// <summary>
    /// Helpers for report file names, margins and help shared by the viewer's windows.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The type tags a report's file name may start with, in any case, and the type each gives.
        /// </summary>
        private static readonly (string Tag, int Type)[] TypeTags = { ("SHT_", 1), ("PRT_", 2), ("SST_", -3), ("USE_", -2) };

        /// <summary>
        /// Adds the prefix directory only to a bare file name, and the suffix only when there is no
        /// extension. For example, ("Nesting", D, ".xml") gives D\Nesting.xml, while "C:\a\b.rpx" comes
        /// back unchanged.
        /// </summary>
        public static string AddPrefixSuffix(string filename, string prefix, string suffix)
        {
            string value;

            if (System.IO.Path.GetDirectoryName(filename).Length == 0 && prefix.Length > 0)
                value = prefix + "\\" + filename;
            else
                value = filename;

            if (!System.IO.Path.HasExtension(value))
                value = value + suffix;
            return value;
        }

        /// <summary>
        /// 1 for SHT_, 2 for PRT_, -3 for SST_ and -2 for USE_ names; -1 for a name with no tag.
        /// </summary>
        public static int ReportTypeOfName(string name)
        {
            var tag = TypeTags.FirstOrDefault(t => name.StartsWith(t.Tag, true, CultureInfo.InvariantCulture));
            return tag.Tag == null ? -1 : tag.Type;
        }

        /// <summary>
        /// ReportTypeOfName of the file's name; a name with no tag takes its folder's type: 11 in
        /// NST, 22 in NPL, 33 in SST, else -1.
        /// </summary>
        public static int ReportTypeOfPath(string path)
        {
            var type = ReportTypeOfName(Path.GetFileNameWithoutExtension(path));
            if (type != -1)
                return type;

            switch (Path.GetFileName(Path.GetDirectoryName(path)).ToUpperInvariant())
            {
                case "NST":
                    return 11;
                case "NPL":
                    return 22;
                case "SST":
                    return 33;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The name without its type tag.
        /// </summary>
        public static string ReportSubName(string name)
        {
            return ReportTypeOfName(name) == -1 ? name : name.Substring(4);
        }

        /// <summary>
        /// A margin as text with two decimals in the current culture.
        /// </summary>
        public static string MakeString(float value)
        {
            return value.ToString("F2", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The name with each character that a file name cannot hold replaced by '_'.
        /// </summary>
        public static string ReplaceBadChars(string name)
        {
            var bad = Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|").ToArray();
            return new string(name.Select(c => bad.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Shows the viewer's help page.
        /// </summary>
        public static void ViewerHelpClick()
        {
            HelpBrowser.Show(@"Machine/ActiveReports_Viewer.htm");
        }
    }
}
