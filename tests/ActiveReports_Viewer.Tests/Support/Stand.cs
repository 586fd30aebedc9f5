using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActiveReports_Viewer.Tests.Support
{
    /// <summary>
    /// The Dorriria stand-in, set up once in $HOME/dorriria (run-tests.sh gives the tests a HOME and
    /// a machine hive of their own), and the viewer's process.
    /// </summary>
    public static class Stand
    {
        public const string DorririaKey = @"Software\CNC Software\Dorriria 2024";

        public const string ReportsKey = DorririaKey + @"\Reports";

        public const string OlderReportsKey = @"Software\CNC Software, Inc.\Dorriria 2023\Reports";

        public static readonly string RepoRoot = FindRepoRoot();

        public static readonly string Root = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "dorriria");

        public static readonly string Reports = Path.Combine(Root, "shared", "common", "reports");

        public static readonly string Xml = Path.Combine(Reports, "xml");

        /// <summary>
        /// The browser that the Shlwapi stand-in names: it writes the address it is given here.
        /// </summary>
        public static readonly string BrowserLog = Path.Combine(Root, "browser.log");

        static Stand()
        {
            Assert.Equal(Root.ToLowerInvariant(), Root);
            Directory.CreateDirectory(Root);
            var browser = Path.Combine(Root, "browser.sh");
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" >> \"" + BrowserLog + "\"\n");
            Process.Start("chmod", "+x \"" + browser + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", browser);
            var setup = Path.Combine(RepoRoot, "stubs", "Dorriria", "bin", "Debug", "net48", "DorririaSetup.exe");
            using (var process = Process.Start(new ProcessStartInfo("mono", Quote(setup, Root)) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>
        /// Sets the stand-in up, if it is not yet, and forgets the report settings of earlier tests.
        /// </summary>
        public static void Reset()
        {
            Registry.CurrentUser.DeleteSubKeyTree(ReportsKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(OlderReportsKey, false);
            foreach (var file in Directory.GetFiles(Path.Combine(Reports, "tmp")))
                File.Delete(file);
        }

        public static string Value(string key, string name)
        {
            using (var registryKey = Registry.CurrentUser.OpenSubKey(key))
                return registryKey?.GetValue(name)?.ToString();
        }

        public static void SetValues(string key, params string[] namesAndValues)
        {
            using (var registryKey = Registry.CurrentUser.CreateSubKey(key))
            {
                for (var i = 0; i < namesAndValues.Length; i += 2)
                    registryKey.SetValue(namesAndValues[i], namesAndValues[i + 1]);
            }
        }

        /// <summary>
        /// A new lower-case folder for a test's own files.
        /// </summary>
        public static string NewFolder(string name)
        {
            var folder = Path.Combine(Root, "test-output", name);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A full path as the viewer takes it on its command line: with backslashes.
        /// </summary>
        public static string CommandLinePath(string path) => path.Replace('/', '\\');

        public static Process StartViewer(params string[] arguments)
        {
            var viewer = Path.Combine(RepoRoot, "src", "ActiveReports_Viewer", "bin", "Debug", "net48", "ActiveReports_Viewer.exe");
            return Process.Start(new ProcessStartInfo("mono", Quote(new[] { viewer }.Concat(arguments).ToArray())) { UseShellExecute = false });
        }

        /// <summary>
        /// Runs the viewer to its end and gives its exit code.
        /// </summary>
        public static int RunViewer(params string[] arguments)
        {
            using (var process = StartViewer(arguments))
            {
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    throw new TimeoutException("The viewer did not exit: " + string.Join(" ", arguments));
                }

                return process.ExitCode;
            }
        }

        /// <summary>
        /// Waits until the condition holds, then kills the viewer.
        /// </summary>
        public static void RunViewerUntil(Func<bool> condition, params string[] arguments)
        {
            using (var process = StartViewer(arguments))
            {
                var watch = Stopwatch.StartNew();
                while (!Holds(condition) && !process.HasExited && watch.Elapsed.TotalSeconds < 60)
                    System.Threading.Thread.Sleep(200);
                if (!process.HasExited)
                    process.Kill();
            }

            Assert.True(Holds(condition), "The viewer never did what was awaited: " + string.Join(" ", arguments));
        }

        /// <summary>
        /// Whether the condition holds; a file or registry value that the viewer is still writing
        /// may not be readable yet.
        /// </summary>
        private static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }

        public static object Call(object owner, string name, params object[] arguments)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, arguments);
        }

        private static string Quote(params string[] arguments) => string.Join(" ", arguments.Select(a => "\"" + a + "\""));

        private static string FindRepoRoot()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "ActiveReports_Viewer.slnx")))
                folder = Path.GetDirectoryName(folder.TrimEnd('/'));
            return folder;
        }
    }
}
