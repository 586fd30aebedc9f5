using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ActiveReports_Common
{
    /// <summary>
    /// Provides ways to display the default system explorer with the requested top help topic page on latest Dorriria html5 help.
    /// </summary>
    internal static class HelpBrowser
    {
        /// <summary>
        /// The reports help file name
        /// </summary>
        private const string DorririaHtml5HelpFileName = "default.htm";

        /// <summary>
        /// The default system browser path
        /// </summary>
        private static readonly string DefaultBrowserPath;

        /// <summary>
        /// Dorriria's help file path
        /// </summary>
        private static readonly string HelpFilePath;

        /// <summary>
        /// Initializes a new read-only instance of the <see cref="HelpBrowser"/> class
        /// </summary>
        static HelpBrowser()
        {
            HelpFilePath = DorririaFolders.HelpFolder;

            var length = default(uint);
            // The first call passes no buffer and only fills length with the size needed,
            // terminator included.
            NativeMethods.AssocQueryString(NativeMethods.AssocFlags.Verify, NativeMethods.AssocString.Executable, ".htm", null, null, ref length);

            // Sized from the first call; if that call failed, length stays 0 and the path read
            // back is empty.
            var pathToDefaultBrowser = new StringBuilder((int)length);
            NativeMethods.AssocQueryString(NativeMethods.AssocFlags.Verify, NativeMethods.AssocString.Executable, ".htm", "open", pathToDefaultBrowser, ref length);

            DefaultBrowserPath = pathToDefaultBrowser.ToString();
            // This launcher cannot take a file URL directly, so the Edge app shell path is used
            // instead.
            if (DefaultBrowserPath.Contains("LaunchWinApp.exe"))
                DefaultBrowserPath = @"shell:AppsFolder\Microsoft.MicrosoftEdge_8wekyb3d8bbwe!MicrosoftEdge";
        }

        /// <summary>
        /// Shows a help page of the given content folder and file name.
        /// </summary>
        /// <param name="content">The folder structure and a target html file name</param>
        /// <returns>Boolean value showing the success.</returns>
        public static bool Show(string content)
        {
            // Walkthough: The .html page URL opened is subject to security restrictions.
            // For example, loading the URL in an <iframe> is not allowed by default in browsers; you get ‘Refused to display in a frame because it set ‘X-Frame-Options' to ‘DENY”.
            // https://msdn.microsoft.com/en-us/library/ms537505(v=vs.85).aspx
            var viewerHelpPath = Path.Combine(HelpFilePath, DorririaHtml5HelpFileName);
            try
            {
                // An empty browser path or a missing default.htm returns false without starting
                // any process.
                if (string.IsNullOrEmpty(DefaultBrowserPath) || !File.Exists(viewerHelpPath))
                    return false;

                // The content page, if any, is opened through default.htm as its fragment.
                var fragment = !string.IsNullOrEmpty(content) ? "#Content/" + content : string.Empty;
                // The URI is built from the checked default.htm, and a malformed path throws
                // UriFormatException, which is handled as an ArgumentException. A rooted Unix path
                // gives up its leading '/' to the "file:///" prefix.
                var executePath = new Uri("file:///" + viewerHelpPath.TrimStart('/') + fragment);
                Process.Start(new ProcessStartInfo(DefaultBrowserPath, executePath.AbsoluteUri));
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (InvalidOperationException exc)
            {
                // Exceptions are rethrown with other types, so callers catch ArgumentException and
                // SystemException, not the originals.
                throw new ArgumentException(exc.Message, exc);
            }
            catch (System.ComponentModel.Win32Exception exc)
            {
                throw new SystemException(exc.Message, exc);
            }

            return true;
        }

        /// <summary>
        /// Native methods hidden class
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// Operation is completed successfully
            /// </summary>
            internal const uint S_OK = 0x00000000;

            /// <summary>
            /// Operation is completed unsuccessfully
            /// </summary>
            internal const uint S_FALSE = 0x00000001;

            /// <summary>
            /// WINAPI AssocQueryString method
            /// </summary>
            /// <param name="flags">AssocF enumeration flags</param>
            /// <param name="str">AssocStr enumeration flags</param>
            /// <param name="pszAssoc">file extension to look up, in this case it is .htm</param>
            /// <param name="pszExtra">if you specify this, it must be "open" or "print" even if you're looking for AssocStr.CommandFriendlyName</param>
            /// <param name="pszOut">[Optional] output buffer</param>
            /// <param name="pcchOut">[Optional] output buffer size</param>
            /// <returns>S_OK if success, S_FALSE if failure</returns>
            [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern uint AssocQueryString(AssocFlags flags, AssocString str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In, Out] ref uint pcchOut);

            /// <summary>
            /// Enumeration of Windows Flags
            /// </summary>
            [Flags]
            internal enum AssocFlags
            {
                /// <summary>
                /// Verify that the associated object exists during the call.
                /// </summary>
                Verify = 0x40
            }

            /// <summary>
            /// Enumeration of Windows String Types
            /// </summary>
            internal enum AssocString
            {
                /// <summary>
                /// command to execute
                /// </summary>
                Command = 1,

                /// <summary>
                /// path to the executable
                /// </summary>
                Executable = 2
            }
        }
    }
}
