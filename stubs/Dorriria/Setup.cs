// Stand-in for the Dorriria CAD/CAM installation, which the viewer reads at start. Run under Mono
// it writes the registry values of Software\CNC Software\Dorriria 2024 (HKEY_LOCAL_MACHINE:
// ApplicationLocaleName, Directory, RegUser, RegCompany; HKEY_CURRENT_USER: SharedDir, UserDir)
// and lays out, under the folder given as its argument (default /opt/dorriria; lower case, as the
// viewer lowercases the paths it opens), the install folder with its help pages and the shared
// folder with the sample reports, their data, a picture, a "Script References" assembly, and
// links from the mixed-case names the viewer builds (Common\Reports, XML, NST, ...) to the
// lower-case folders. Files already there are kept, so running it again does no harm.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using Microsoft.Win32;

public static class Setup
{
    private const string DorririaKey = @"Software\CNC Software\Dorriria 2024";

    public static int Main(string[] args)
    {
        var root = Path.GetFullPath(args.Length > 0 ? args[0] : "/opt/dorriria");
        var install = Path.Combine(root, "install");
        var shared = Path.Combine(root, "shared");
        var reports = Path.Combine(shared, "common", "reports");
        var here = AppDomain.CurrentDomain.BaseDirectory;

        CopyTree(Path.Combine(here, "install"), install);
        CopyTree(Path.Combine(here, "shared"), shared);
        Directory.CreateDirectory(Path.Combine(root, "user"));
        Link(shared, "Common", "common");
        Link(Path.Combine(shared, "common"), "Reports", "reports");
        foreach (var folder in new[] { "xml", "nst", "npl", "sst", "msc", "tmp" })
        {
            Directory.CreateDirectory(Path.Combine(reports, folder));
            Link(reports, folder.ToUpperInvariant(), folder);
        }

        var picture = Path.Combine(reports, "images", "sheet1.png");
        if (!File.Exists(picture))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(picture));
            using (var bitmap = new Bitmap(32, 32))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.SteelBlue);
                bitmap.Save(picture, ImageFormat.Png);
            }
        }

        var references = Path.Combine(reports, "Script References");
        if (!File.Exists(Path.Combine(references, "reporthelpers.dll")))
        {
            Directory.CreateDirectory(references);
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ReportHelpers"), AssemblyBuilderAccess.Save, references);
            assembly.DefineDynamicModule("ReportHelpers", "reporthelpers.dll").DefineType("ReportHelpers.Helper", TypeAttributes.Public).CreateType();
            assembly.Save("reporthelpers.dll");
        }

        using (var key = Registry.LocalMachine.CreateSubKey(DorririaKey))
        {
            key.SetValue("ApplicationLocaleName", "en");
            key.SetValue("Directory", install);
            key.SetValue("RegUser", "Demo User");
            key.SetValue("RegCompany", "Demo Company");
        }

        using (var key = Registry.CurrentUser.CreateSubKey(DorririaKey))
        {
            key.SetValue("SharedDir", shared + Path.DirectorySeparatorChar);
            key.SetValue("UserDir", Path.Combine(root, "user") + Path.DirectorySeparatorChar);
        }

        Console.WriteLine("Dorriria stand-in set up in " + root);
        return 0;
    }

    private static void CopyTree(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var file in Directory.GetFiles(from))
        {
            var target = Path.Combine(to, Path.GetFileName(file));
            if (!File.Exists(target))
                File.Copy(file, target);
        }

        foreach (var folder in Directory.GetDirectories(from))
            CopyTree(folder, Path.Combine(to, Path.GetFileName(folder)));
    }

    private static void Link(string folder, string name, string target)
    {
        var link = Path.Combine(folder, name);
        if (!Directory.Exists(link) && symlink(target, link) != 0)
            throw new IOException("Cannot link " + link + " to " + target);
    }

    [DllImport("libc", SetLastError = true)]
    private static extern int symlink(string target, string link);
}
