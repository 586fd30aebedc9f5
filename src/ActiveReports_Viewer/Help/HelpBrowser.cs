namespace ActiveReports_Viewer.Help
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;    
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;
    
    /// <summary>
    /// Provides static methods and properties for finding and invoking the default web browser, and a method to detect if a URL is a local help path.
    /// </summary>
    internal static class HelpBrowser
    {
        /// <summary>
        /// Provides a strongly-typed wrapper around methods from unmanaged libraries.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// The success return value from an invocation.
            /// </summary>
            internal const uint S_OK = 0;

            /// <summary>
            /// The false return value from an invocation.
            /// </summary>
            internal const uint S_FALSE = 1;

            /// <summary>
            /// Retrieves a Shell file type value.
            /// </summary>
            /// <param name="flags">Specify either the ASSOCF_VERIFY flag
            /// to cause this call to validate that 
            /// the friendly document type name specified exists and has a valid URL protocol assigned,
            /// or one of (or both of) the following flags to cause key picked 
            /// to be returned instead of information about this particular key.</param>
            /// <param name="str">Specify a member of ASSOCSTR describing the information to retrieve.</param>
            /// <param name="pszAssoc">A null-terminated string that contains the file type in question.</param>
            /// <param name="pszExtra">Optional. A null-terminated string that contains additional information needed.</param>
            /// <param name="pszOut">The output buffer.</param>
            /// <param name="pcchOut">The requested length.</param>
            /// <returns>Returns S_OK if successful, or an error code otherwise.</returns>
            [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern uint AssocQueryString(AssocFlags flags, AssocString str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In, Out] ref uint pcchOut);

            /// <summary>
            /// The AssocF Flags.
            /// </summary>
            [Flags]
            internal enum AssocFlags
            {
                /// <summary>
                /// Specify this to cause this call to validate that 
                /// the friendly document type name specified exists and has a valid URL protocol assigned.
                /// </summary>
                Verify = 0x40
            }

            /// <summary>
            /// AssocStr enumeration values to use when querying for string association data.
            /// </summary>
            internal enum AssocString
            {
                /// <summary>
                /// An Open command; the verb used to invoke a program to open the specified file type; for example, open.
                /// </summary>
                Command = 1,

                /// <summary>
                /// The full path and name of the exe, if the specified application being invoked.
                /// </summary>
                Executable
            }
        }

        #region String constant for HTML5 help file names
        /// <summary>
        /// The help file name for Dorriria HTML5 help.
        /// </summary>
        private const string DorririaHtml5HelpFileName = "default.htm";

        /// <summary>
        /// The path of the default browser
        /// </summary>
        private static readonly string DefaultBrowserPath;

        /// <summary>
        /// The help file path
        /// </summary>
        private static readonly string HelpFilePath;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes static members of the <see cref="HelpBrowser" /> class.
        /// </summary>
        static HelpBrowser()
        {
            // Find the Dorriria help path
            HelpFilePath = DorririaFolders.HelpFolder;

            // The first call passes a null buffer so that AssocQueryString only writes the
            // required length, including the terminator, into capacity.
            uint capacity = 0;
            NativeMethods.AssocQueryString(NativeMethods.AssocFlags.Verify, NativeMethods.AssocString.Executable, ".htm", null, null, ref capacity);
            StringBuilder value = new StringBuilder((int)capacity);
            // The second call fills a buffer of that size. Neither return code is checked, so on
            // failure value stays empty and Show later returns false.
            NativeMethods.AssocQueryString(NativeMethods.AssocFlags.Verify, NativeMethods.AssocString.Executable, ".htm", "open", value, ref capacity);

            // Find the default browser path
            DefaultBrowserPath = value.ToString();

            // workaround for Windows 10 users
            if (DefaultBrowserPath.Contains("LaunchWinApp.exe"))
            {
                // When the .htm association resolves to LaunchWinApp.exe, the Edge app is started
                // through its shell AppsFolder identity instead of that launcher.
                DefaultBrowserPath = @"shell:AppsFolder\Microsoft.MicrosoftEdge_8wekyb3d8bbwe!MicrosoftEdge";
            }
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Shows the specified help content in HTML5 format.
        /// </summary>
        /// <param name="content">The name of the help content.</param>
        /// <returns>Returns value specifying whether the help content is successfully opened.</returns>
        /// <exception cref="ArgumentException">
        /// Throws when the browser process could not be started because of an invalid operation.
        /// </exception>
        /// <exception cref="SystemException">
        /// Throws when there is an error in opening the associated file.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// Throws when in the currently running process is disposed.
        /// </exception>
        public static bool Show(string content)
        {
            // Get the help file name to open
            string htmlFileName = Path.Combine(HelpFilePath, DorririaHtml5HelpFileName);

            // Everything in this block, including the static constructor's registry and
            // association lookups on first use, feeds the exception mapping below.
            try
            {
                // Make sure the default browser and the file are valid
                if (string.IsNullOrEmpty(DefaultBrowserPath) || !File.Exists(htmlFileName))
                {
                    // A missing browser or a missing default.htm is reported as false rather than
                    // thrown, so callers can fall back quietly.
                    return false;
                }

                // Open a URL in a new browser window
                string path = !string.IsNullOrEmpty(content) ? ("#Content/" + content) : string.Empty;
                // The URI points at the checked default.htm, with the content page, if any, as its
                // fragment. A content name containing characters invalid in a URI makes the
                // constructor throw UriFormatException, which derives from ArgumentException and
                // returns false.
                Uri uri = new Uri("file:///" + htmlFileName + path);
                // The URL is passed as an argument to the browser executable rather than opened by
                // shell association, so the chosen browser is always the resolved default.
                Process.Start(new ProcessStartInfo(DefaultBrowserPath, uri.AbsoluteUri));
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (InvalidOperationException ioe)
            {
                // This is rethrown as ArgumentException to match the documented contract of Show.
                throw new ArgumentException(ioe.Message, ioe);
            }
            catch (Win32Exception w32e)
            {
                // Failing to start the browser, for example because of a bad executable path or
                // access denied, surfaces as SystemException with the Win32 error as its inner
                // exception.
                throw new SystemException(w32e.Message, w32e);
            }

            // Opened the help file successfully
            return true;
        }
        #endregion
    }
}
