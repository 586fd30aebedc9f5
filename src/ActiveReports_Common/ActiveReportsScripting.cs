/*
 * Collects DLL paths from two folders and registers each one with a section report as a script
 * reference. DLLs in the shared folder's "common\reports\Script References" are gathered first.
 * Then the DLLs in the 64-bit .NET 4 framework folder are gathered, minus a fixed exclusion list.
 * A file name that was already gathered is skipped, so a shared-folder DLL wins over a framework
 * DLL of the same name. All paths are collected before any is added to the report.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GrapeCity.ActiveReports;

namespace ActiveReports_Common
{
    /// <summary>
    /// Provides methods reports script references
    /// </summary>
    public static class ActiveReportsScripting
    {
        /// <summary>
        /// Reading DorririaSettings.SharedFolder throws InvalidOperationException when the settings
        /// registry key is absent, before any reference is added.
        /// </summary>
        public static void AddScriptReference(SectionReport report)
        {
            // Holds the file names seen so far, without folders. The default string comparer is
            // case-sensitive, so "Foo.dll" and "FOO.dll" count as different names.
            var addedReferences = new HashSet<string>();
            // Holds the full paths to register, one per distinct file name. HashSet enumeration
            // order is not guaranteed, so registration order may differ from folder order.
            var newPathReferences = new HashSet<string>();

            // Joined with a separator whether or not SharedFolder ends with one.
            var referencesPath = Path.Combine(DorririaSettings.SharedFolder, @"common\reports\Script References\");
            // A missing shared folder is skipped without error, and only framework DLLs are used.
            if (Directory.Exists(referencesPath))
            {
                var files = Directory.GetFiles(referencesPath, @"*.dll");
                foreach (var r in files)
                {
                    // Add returns false for a name already present, so that file is not queued.
                    if (!addedReferences.Add(Path.GetFileName(r))) continue;
                    newPathReferences.Add(r);
                }
            }

            // The trailing backslash makes referencesPath plus a file name equal the full path
            // that Directory.GetFiles returns, which the comparisons below rely on.
            referencesPath = @"C:\Windows\Microsoft.NET\Framework64\v4.0.30319\";
            if (Directory.Exists(referencesPath))
            {
                var files = Directory.GetFiles(referencesPath, @"*.dll");
                foreach (var r in files)
                {
                    // These are exact, case-sensitive full-path comparisons. That is why both
                    // "System.Xml.dll" and "System.XML.dll" are listed; any other casing of a
                    // listed name passes the filter. Example: "...\v4.0.30319\clr.dll" is skipped,
                    // while "...\v4.0.30319\System.Web.dll" is queued.
                    if ((r != referencesPath + "System.EnterpriseServices.Thunk.dll") &&
                        (r != referencesPath + "System.EnterpriseServices.Wrapper.dll") &&
                        (r != referencesPath + "System.Drawing.dll") &&
                        (r != referencesPath + "System.Xml.dll") &&
                        (r != referencesPath + "System.XML.dll") &&
                        (r != referencesPath + "System.dll") &&
                        (r != referencesPath + "System.Data.dll") &&
                        (r != referencesPath + "System.Core.dll") &&
                        (r != referencesPath + "System.ServiceModel.dll") &&
                        (r != referencesPath + "System.Numerics.dll") &&
                        (r != referencesPath + "System.Configuration.dll") &&
                        (r != referencesPath + "AdoNetDiag.dll") &&
                        (r != referencesPath + "alink.dll") &&
                        (r != referencesPath + "aspnet_filter.dll") &&
                        (r != referencesPath + "aspnet_isapi.dll") &&
                        (r != referencesPath + "Aspnet_perf.dll") &&
                        (r != referencesPath + "aspnet_rc.dll") &&
                        (r != referencesPath + "clr.dll") &&
                        (r != referencesPath + "clrcompression.dll") &&
                        (r != referencesPath + "clretwrc.dll") &&
                        (r != referencesPath + "clrjit.dll") &&
                        (r != referencesPath + "compatjit.dll") &&
                        (r != referencesPath + "CORPerfMonExt.dll") &&
                        (r != referencesPath + "Culture.dll") &&
                        (r != referencesPath + "dfdll.dll") &&
                        (r != referencesPath + "diasymreader.dll") &&
                        (r != referencesPath + "EventLogMessages.dll") &&
                        (r != referencesPath + "FileTracker.dll") &&
                        (r != referencesPath + "fusion.dll") &&
                        (r != referencesPath + "InstallUtilLib.dll") &&
                        (r != referencesPath + "MmcAspExt.dll") &&
                        (r != referencesPath + "mscordacwks.dll") &&
                        (r != referencesPath + "mscordbi.dll") &&
                        (r != referencesPath + "mscoreei.dll") &&
                        (r != referencesPath + "mscoreeis.dll") &&
                        (r != referencesPath + "mscorlib.dll") &&
                        (r != referencesPath + "mscorpe.dll") &&
                        (r != referencesPath + "mscorpehost.dll") &&
                        (r != referencesPath + "mscorrc.dll") &&
                        (r != referencesPath + "mscorsecimpl.dll") &&
                        (r != referencesPath + "mscorsn.dll") &&
                        (r != referencesPath + "mscorsvc.dll") &&
                        (r != referencesPath + "PerfCounter.dll") &&
                        (r != referencesPath + "peverify.dll") &&
                        (r != referencesPath + "SbsNclPerf.dll") &&
                        (r != referencesPath + "ServiceModelEvents.dll") &&
                        (r != referencesPath + "ServiceModelInstallRC.dll") &&
                        (r != referencesPath + "ServiceModelPerformanceCounters.dll") &&
                        (r != referencesPath + "ServiceModelRegUI.dll") &&
                        (r != referencesPath + "ServiceMonikerSupport.dll") &&
                        (r != referencesPath + "SOS.dll") &&
                        (r != referencesPath + "TLBREF.DLL") &&
                        (r != referencesPath + "webengine.dll") &&
                        (r != referencesPath + "webengine4.dll") &&
                        (r != referencesPath + "WMINet_Utils.dll") &&
                        (r != referencesPath + "WorkflowServiceHostPerformanceCounters.dll") &&
                        (r != referencesPath + "XamlBuildTask.dll") &&
                        (r != referencesPath + "XsdBuildTask.dll"))
                    {
                        // A framework DLL whose file name was already taken from the shared folder
                        // is dropped here. For example, if "Foo.dll" is in both folders, only the
                        // shared-folder path is kept.
                        if (addedReferences.Add(Path.GetFileName(r)))
                            newPathReferences.Add(r);
                    }
                }
            }

            // A reference that fails is shown and skipped; the ones after it are still added.
            foreach (var item in newPathReferences)
            {
                // Only ReportException is caught; any other exception from AddScriptReference
                // leaves the loop and skips the remaining references.
                try
                {
                    report.AddScriptReference(item);
                }
                catch (ReportException rex)
                {
                    // The error is only shown to the user; the report goes on without it.
                    MessageBox.Show(rex.ToString());
                }
            }
        }
    }
}
