/*
 * Drives the report viewer end to end. Each fact either works the main window inside Ui.Run,
 * answering the dialogs it opens with Dialogs callbacks, or runs the viewer with command-line
 * switches through Stand.RunViewer and then checks the files and registry values it left. xUnit
 * builds a new instance for every fact, so the constructor's Stand.Reset runs before each one.
 * Rendered output is read from each MDI child's SectionDocument, whose page items are flattened
 * into their texts. Prompt repeats the startup steps of a /p run by setting the form's fields and
 * calling its prompt handler before the window is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ActiveReports_Common;
using ActiveReports_Viewer.Tests.Support;
using ActiveReports_Viewer.Views;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using Xunit;

namespace ActiveReports_Viewer.Tests
{
    /// <summary>
    /// One test for each job of the viewer, through the program's own code.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The subkey with the per-slot nesting settings (SHT-Active, SHT-Source, SHT-Left and so
        /// on) that the run dialog writes and several facts read back.
        /// </summary>
        private static readonly string Nesting = Stand.ReportsKey + @"\NESTING";

        public JobTests()
        {
            // Facts that add files or change registry values still undo some of that in their own
            // finally blocks, as well as relying on this reset.
            Stand.Reset();
        }

        /// <summary>
        /// The document a report window has rendered, read from that window's field named doc.
        /// </summary>
        private static SectionDocument Document(Form reportWindow) => Stand.Field<SectionDocument>(reportWindow, "doc");

        /// <summary>
        /// Collects every non-null item text on every page, in page order. Assert.Contains on the
        /// result therefore matches a whole item text, not a substring.
        /// </summary>
        private static string[] Texts(Form reportWindow) => Document(reportWindow).Pages.SelectMany(p => p.Items).Select(i => i.Text).Where(t => t != null).ToArray();

        private static ToolStripMenuItem Menu(Form form, string name) => Stand.Field<ToolStripMenuItem>(form, name);

        /// <summary>
        /// Makes paths comparable by separator and case, so C:\Reports\NST\A.rpx becomes
        /// c:/reports/nst/a.rpx before the EndsWith checks.
        /// </summary>
        private static string Normal(string path) => path.Replace('\\', '/').ToLowerInvariant();

        [Fact]
        public void MainWindowStartsWithItsMenusAndListsTheSstFolder()
        {
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();

                Assert.Equal("Dorriria Report Viewer", mainForm.Text);
                Assert.Equal(new[] { "&File", "&Documents", "Rep&orts", "&Window", "&Help", "&About..." }, mainForm.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(new[] { "&Open...", "&Run Report" }, Menu(mainForm, "mnuFile").DropDownItems.Cast<ToolStripItem>().Take(2).Select(i => i.Text));
                // The sst folder holds sst_setup sheet.rpx and setup sheet.rdf. Reports lists the
                // report without its prefix and extension, while Documents lists the saved
                // document under its full file name.
                Assert.Equal(new[] { "setup sheet" }, Menu(mainForm, "mnuReports").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(new[] { "setup sheet.rdf" }, Menu(mainForm, "mnuDocuments").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            });
        }

        [Fact]
        public void ReportsNamedOnTheCommandLineOpenWithTheirXmlData()
        {
            var data = Path.Combine(Stand.Xml, "other sheets.xml");
            // This sheet appears only in this file, so finding Sheet Q7 in the PDF shows that the
            // XML named on the command line was the data read.
            File.WriteAllText(data, "<nesting><sheet><name>Sheet Q7</name><parts>3</parts></sheet></nesting>");
            var pdf = Path.Combine(Stand.Reports, "tmp", "sheet summary.pdf");
            try
            {
                // The condition holds once the PDF under tmp contains the sheet name as a PDF text
                // string, which is written in parentheses.
                Stand.RunViewerUntil(() => File.ReadAllText(pdf).Contains("(Sheet Q7)"), "/pdf", "sht_sheet summary.rpx", "other sheets.xml");
            }
            finally
            {
                // Deleted even when the wait fails, so the extra sheet cannot reach other facts
                // through the XML folder.
                File.Delete(data);
            }
        }

        [Fact]
        public void FileOpenShowsAReportAndADocument()
        {
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();
                // Choose answers the open-file dialog with this path, and the using scope limits
                // that answer to this one click.
                using (new Dialogs(Dialogs.Choose(Path.Combine(Stand.Reports, "npl", "prt_parts list.rpx"))))
                    Menu(mainForm, "mnuFileOpen").PerformClick();
                using (new Dialogs(Dialogs.Choose(Path.Combine(Stand.Reports, "sst", "setup sheet.rdf"))))
                    Menu(mainForm, "mnuFileOpen").PerformClick();

                // Windows are keyed by title. The .rpx opens as parts list, without its prefix and
                // extension, while the .rdf keeps its file name.
                var windows = mainForm.MdiChildren.ToDictionary(f => f.Text, Texts);
                Assert.Contains("Bracket", windows["parts list"]);
                Assert.Contains("Job 1001, saved document", windows["setup sheet.rdf"]);
                // Opening files through File > Open leaves the Reports menu as it was, with its
                // single entry.
                Assert.Equal(new[] { "setup sheet" }, Menu(mainForm, "mnuReports").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            });
        }

        [Fact]
        public void ReportsAndDocumentsMenuItemsOpenTheirFiles()
        {
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();
                Ui.Item(Menu(mainForm, "mnuReports"), "setup sheet").PerformClick();
                Ui.Item(Menu(mainForm, "mnuDocuments"), "setup sheet.rdf").PerformClick();

                var windows = mainForm.MdiChildren.ToDictionary(f => f.Text, Texts);
                Assert.Contains("Sheet 2", windows["setup sheet"]);
                Assert.Contains("Job 1001, saved document", windows["setup sheet.rdf"]);
            });
        }

        [Fact]
        public void RunDialogChoicesAreSavedAndTheReportRunsWithItsMargins()
        {
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();
                // Answers the run dialog: it ticks the SHT slot, picks the sheet summary template,
                // presses the margins button and then confirms. The margins callback below fills
                // in the dialog that this button opens.
                Action<Form> choose = run =>
                {
                    Ui.Find<CheckBox>(run, "sht_CHECK").Checked = true;
                    var templates = Ui.Find<ComboBox>(run, "sht_COMBO");
                    templates.SelectedIndex = templates.FindStringExact("sheet summary");
                    Ui.Find<Button>(run, "sht_MARGINS").PerformClick();
                    Ui.Find<Button>(run, "bttnOK").PerformClick();
                };
                Action<Form> margins = dialog =>
                {
                    Ui.Find<TextBox>(dialog, "mLeft").Text = "0.5";
                    Ui.Find<TextBox>(dialog, "mGutter").Text = "0";
                    Ui.Find<Button>(dialog, "bttnOK").PerformClick();
                };
                using (new Dialogs(choose, margins))
                    Menu(mainForm, "mnuFileRun").PerformClick();

                // The choices are kept as NESTING values: the slot active as "1", the template's
                // path under nst, and the left margin as typed.
                Assert.Equal("1", Stand.Value(Nesting, "SHT-Active"));
                Assert.EndsWith("/nst/sht_sheet summary.rpx", Normal(Stand.Value(Nesting, "SHT-Source")));
                Assert.Equal("0.5", Stand.Value(Nesting, "SHT-Left"));
                var title = Document(mainForm.MdiChildren.Single(f => f.Text == "sheet summary")).Pages[0].Items.Single(i => i.Text == "Sheet summary");
                // With the gutter set to 0, the title lands at exactly the entered left margin of
                // 0.5.
                Assert.Equal(0.5f, title.Left);
            });
        }

        [Fact]
        public void MarginDialogKeepsTheOldValueForAnEmptyTextOrANegativeNumber()
        {
            Ui.Run(() =>
            {
                // Each side starts with its own value, so the assertion can tell which values were
                // kept and which were replaced.
                var dialog = new MarginDialog { MarginTop = 1.25f, MarginBottom = 1.5f, MarginLeft = 0.75f, MarginRight = 2f, MarginGutter = 0.5f };
                Action<Form> enter = form =>
                {
                    // Top is emptied, Bottom is not a number, Left is negative and Right is valid.
                    // The expected result keeps 1.25, 1.5 and 0.75, takes 0.25, and leaves the
                    // untouched gutter at 0.5.
                    Ui.Find<TextBox>(form, "mTop").Text = string.Empty;
                    Ui.Find<TextBox>(form, "mBottom").Text = "wide";
                    Ui.Find<TextBox>(form, "mLeft").Text = "-1";
                    Ui.Find<TextBox>(form, "mRight").Text = "0.25";
                    Ui.Find<Button>(form, "bttnOK").PerformClick();
                };
                using (new Dialogs(enter))
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());

                Assert.Equal(new[] { 1.25f, 1.5f, 0.75f, 0.25f, 0.5f }, new[] { dialog.MarginTop, dialog.MarginBottom, dialog.MarginLeft, dialog.MarginRight, dialog.MarginGutter });
            });
        }

        [Fact]
        public void PromptSortsTheNamedReportsIntoTheirSlotsByTypeAndOkRunsTheCheckedOnes()
        {
            Ui.Run(() =>
            {
                string[] active = null, checkedBoxes = null;
                Action<Form> ok = run =>
                {
                    // Read while the run dialog is still open, so these are the slots as the
                    // prompt wrote them, before OK.
                    active = new[] { "SHT", "PRT", "SST", "USE" }.Select(slot => Stand.Value(Nesting, slot + "-Active")).ToArray();
                    checkedBoxes = new[] { "sht", "prt", "sst", "use" }.Where(box => Ui.Find<CheckBox>(run, box + "_CHECK").Checked).ToArray();
                    Ui.Find<Button>(run, "bttnOK").PerformClick();
                };
                MainForm mainForm;
                using (new Dialogs(ok))
                    mainForm = Prompt(false, "sht_sheet summary.rpx", "prt_parts list.rpx", "sst_setup sheet.rpx", "use_sheet pictures.rpx", "nesting.xml");

                Assert.Equal(new[] { "1", "1", "1", "1" }, active);
                // A /p run is nesting only: the SST box is left off.
                Assert.Equal(new[] { "sht", "prt", "use" }, checkedBoxes);
                // Each slot's source resolves to its own folder: nst, npl and sst, while USE
                // reports sit in the reports folder itself.
                Assert.EndsWith("/nst/sht_sheet summary.rpx", Normal(Stand.Value(Nesting, "SHT-Source")));
                Assert.EndsWith("/npl/prt_parts list.rpx", Normal(Stand.Value(Nesting, "PRT-Source")));
                Assert.EndsWith("/sst/sst_setup sheet.rpx", Normal(Stand.Value(Nesting, "SST-Source")));
                Assert.EndsWith("/reports/use_sheet pictures.rpx", Normal(Stand.Value(Nesting, "USE-Source")));
                var windows = mainForm.MdiChildren.ToDictionary(f => f.Text, Texts);
                // Only three windows open, because the SST report, whose box was left unticked,
                // does not run.
                Assert.Equal(new[] { "parts list", "sheet pictures", "sheet summary" }, windows.Keys.OrderBy(k => k));
                Assert.Contains("Bracket", windows["parts list"]);
                Assert.Contains("Sheet 2", windows["sheet summary"]);
            });
        }

        /// <summary>
        /// MainForm.Main's work for /p, or for /rr /p, with the files named after it, up to
        /// showing the main window.
        /// </summary>
        private static MainForm Prompt(bool registryRun, params string[] files)
        {
            var mainForm = Ui.NewMainForm();
            // The field holds 1 while the arguments are processed and 2 before the window is
            // shown, which marks the two stages the summary names.
            Stand.SetField(mainForm, "prompt", 1);
            Stand.SetField(mainForm, "isNesting", true);
            Stand.SetField(mainForm, "registryRun", registryRun);
            foreach (var file in files)
            {
                // Both lists get one entry per file, so that the two stay aligned by index.
                Stand.Field<ArrayList>(mainForm, "argMarginIndexList").Add(-1);
                Stand.Field<ArrayList>(mainForm, "argList").Add(file);
            }
            // A registry run takes its reports from saved settings and calls its handler without
            // arguments, while a plain run passes the named files to ProcessPrompt. The fact fails
            // here if the handler returns false.
            Assert.True((bool)(registryRun ? Stand.Call(mainForm, "ProcessRegistryRunPrompt") : Stand.Call(mainForm, "ProcessPrompt", true)));
            Stand.SetField(mainForm, "prompt", 2);
            return Ui.ShowMainForm(mainForm);
        }

        [Fact]
        public void ExitRunsWritePdfAndRtfFilesWithTheDataAndEnd()
        {
            var output = Stand.NewFolder("exit-runs");

            // Only the folder of the given output path is used, and the file name comes from the
            // report: x.pdf in that folder yields sheet summary.pdf.
            Assert.Equal(0, Stand.RunViewer("/x", "/pdf", "sht_sheet summary.rpx", Stand.CommandLinePath(output + "/x.pdf")));
            Assert.Equal(0, Stand.RunViewer("/x", "/rtf", "prt_parts list.rpx", Stand.CommandLinePath(output + "/x.rtf")));

            Assert.Contains("(Sheet 2)", File.ReadAllText(Path.Combine(output, "sheet summary.pdf")));
            Assert.Contains("Hinge plate", File.ReadAllText(Path.Combine(output, "parts list.rtf")));
        }

        [Fact]
        public void SavedRunsGoPairwiseWithTheirCaptionsAndAtpUsesItsOwnSettings()
        {
            // Saved runs are numbered triples of RR-XML-nn, RR-RPX-nn and RR-TXT-nn. The text
            // names the output file, which gives First run.pdf and Second run.pdf.
            Stand.SetValues(Stand.ReportsKey, "RR-XML-01", "nesting.xml", "RR-RPX-01", "sht_sheet summary", "RR-TXT-01", "First run",
                "RR-XML-02", "parts.xml", "RR-RPX-02", "prt_parts list", "RR-TXT-02", "Second run");
            var saved = Stand.NewFolder("saved-runs");
            Assert.Equal(0, Stand.RunViewer("/rr", "/x", "/pdf", Stand.CommandLinePath(saved + "/x.pdf")));

            Assert.Contains("(Sheet 1)", File.ReadAllText(Path.Combine(saved, "First run.pdf")));
            Assert.Contains("(Bracket)", File.ReadAllText(Path.Combine(saved, "Second run.pdf")));

            Stand.SetValues(Nesting, "SHT-Active", "1", "SHT-Source", "sht_sheet summary");
            Ui.Run(() =>
            {
                string folderShown = null;
                Action<Form> ok = run =>
                {
                    // The run dialog's XML box shows the folder of the XML data, which is checked
                    // below.
                    folderShown = Ui.Find<TextBox>(run, "xml_EDIT").Text;
                    Ui.Find<Button>(run, "bttnOK").PerformClick();
                };
                MainForm mainForm;
                using (new Dialogs(ok))
                    mainForm = Prompt(true);

                Assert.Equal(Normal(Path.GetDirectoryName(Stand.Xml)), Normal(folderShown));
                var windows = mainForm.MdiChildren.ToDictionary(f => f.Text, Texts);
                // Each saved run opens its own window, titled with the report name and its caption
                // in parentheses.
                Assert.Equal(new[] { "sht_sheet summary (First run)", "sht_sheet summary (Second run)" }, windows.Keys.OrderBy(k => k));
                Assert.Contains("Sheet 1", windows["sht_sheet summary (First run)"]);
            });

            // ATP and NESTING both name a report, and they name different ones. Only parts
            // list.pdf appears, so /atp reads the ATP subkey and NESTING is not used.
            Stand.SetValues(Stand.ReportsKey + @"\ATP", "SHT-Active", "1", "SHT-Source", "prt_parts list", "XML-Active", "1", "XML-Source", "parts.xml");
            Stand.SetValues(Nesting, "SHT-Active", "1", "SHT-Source", "sht_sheet summary", "XML-Active", "1", "XML-Source", "nesting.xml");
            var atp = Stand.NewFolder("atp-run");
            Assert.Equal(0, Stand.RunViewer("/x", "/atp", "/pdf", Stand.CommandLinePath(atp + "/x.pdf")));

            Assert.Equal(new[] { "parts list.pdf" }, Directory.GetFiles(atp).Select(Path.GetFileName));
        }

        [Fact]
        public void MigrateCopiesTheOlderSettingsAndKeepsTheCurrentOnes()
        {
            // The older settings exist at every level, and the current NESTING key already holds
            // SHT-Top.
            Stand.SetValues(Stand.OlderReportsKey, "LastPath", "/old/reports");
            Stand.SetValues(Stand.OlderReportsKey + @"\NESTING", "SHT-Top", "0.5", "SHT-Left", "0.25");
            Stand.SetValues(Stand.OlderReportsKey + @"\ATP", "XML-Source", "old.xml");
            Stand.SetValues(Nesting, "SHT-Top", "0.75");

            Assert.Equal(0, Stand.RunViewer("/migrate"));

            // Values missing from the current keys are copied (LastPath, SHT-Left, ATP's
            // XML-Source), while SHT-Top stays at 0.75 instead of taking the older 0.5.
            Assert.Equal("/old/reports", Stand.Value(Stand.ReportsKey, "LastPath"));
            Assert.Equal("0.75", Stand.Value(Nesting, "SHT-Top"));
            Assert.Equal("0.25", Stand.Value(Nesting, "SHT-Left"));
            Assert.Equal("old.xml", Stand.Value(Stand.ReportsKey + @"\ATP", "XML-Source"));
        }

        [Fact]
        public void SaveAsWritesEachFormatAndRemembersTheFolderAndTheName()
        {
            var folder = Stand.NewFolder("save-as");
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();
                Ui.Item(Menu(mainForm, "mnuReports"), "setup sheet").PerformClick();
                var window = mainForm.MdiChildren.Single();
                // Each entry gives a menu item, an extension and the text the saved file must
                // start with. A leading byte-order mark is trimmed before that check.
                var formats = new[] { ("mnuRDF", "rdf", "<Document>"), ("mnuPDF", "pdf", "%PDF"), ("mnuHTM", "htm", "<!DOCTYPE html>"), ("mnuRTF", "rtf", "{\\rtf1"), ("mnuTXT", "txt", "Setup sheet"), ("mnuTIF", "tif", "II*"), ("mnuXLS", "xls", "<?xml") };
                var suggested = new List<string>();
                foreach (var (item, extension, start) in formats)
                {
                    var path = Path.Combine(folder, "copy " + extension + "." + extension);
                    Action<Form> save = dialog =>
                    {
                        // Records the name the dialog offers before the chosen path is applied.
                        suggested.Add(Dialogs.FileName(dialog).Text);
                        Dialogs.Choose(path)(dialog);
                    };
                    using (var dialogs = new Dialogs(save))
                    {
                        Menu(window, item).PerformClick();
                        // Said collects the messages shown, and the last one must be the save
                        // confirmation.
                        Assert.Equal("The file was saved.", dialogs.Said.Last());
                    }

                    Assert.StartsWith(start, File.ReadAllText(path).TrimStart('\uFEFF'));
                }

                // The folder saved to is stored as LastPath, and the last base name is kept in the
                // settings.
                Assert.Equal(folder, Stand.Value(Stand.ReportsKey, "LastPath"));
                Assert.Equal("copy xls", Properties.Settings.Default.LastFileName);
                // The first offer is the report's name, and later offers are the name last saved,
                // such as copy rdf after the RDF save.
                Assert.Equal(new[] { "setup sheet", "copy rdf" }, suggested.Take(2));
                // A report window opened later starts in the folder saved to last.
                Ui.Item(Menu(mainForm, "mnuReports"), "setup sheet").PerformClick();
                Assert.Equal(folder, Stand.Field<string>(mainForm.ActiveMdiChild, "folder"));
            });
        }

        [Fact]
        public void ARowsPictureShowsWhenItExistsAndTheNotFoundLabelWhenItDoesNot()
        {
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();
                using (new Dialogs(Dialogs.Choose(Path.Combine(Stand.Reports, "use_sheet pictures.rpx"))))
                    Menu(mainForm, "mnuFileOpen").PerformClick();

                var items = Document(mainForm.MdiChildren.Single()).Pages[0].Items;
                // Groups the items into rows: a row is every item that shares the Top of a sheet's
                // name item.
                var rows = new[] { "Sheet 1", "Sheet 2" }.Select(name => items.Where(i => i.Top == items.Single(n => n.Text == name).Top).ToList()).ToList();
                // Setup creates images/sheet1.png, so Sheet 1's row shows one image and neither
                // the label nor the file name. Sheet 2's row has no image and shows the label.
                Assert.Single(rows[0], i => i.Image != null);
                Assert.DoesNotContain(rows[0], i => i.Text == "Picture not found" || i.Text == "sheet1.png");
                Assert.DoesNotContain(rows[1], i => i.Image != null);
                Assert.Contains(rows[1], i => i.Text == "Picture not found");
            });
        }

        [Fact]
        public void ASubreportsRowsAppearInItsParentsOutput()
        {
            var output = Stand.NewFolder("subreport");

            Assert.Equal(0, Stand.RunViewer("/x", "/pdf", "sst_setup sheet.rpx", Stand.CommandLinePath(output + "/x.pdf")));

            var pdf = File.ReadAllText(Path.Combine(output, "setup sheet.pdf"));
            // The subreport must repeat under each parent row. IndexOf searches from each sheet's
            // position, so a Hinge plate must come between Sheet 1 and Sheet 2 and another after
            // Sheet 2. A missing match gives -1, and InRange then fails.
            var sheet1 = pdf.IndexOf("(Sheet 1)", StringComparison.Ordinal);
            var sheet2 = pdf.IndexOf("(Sheet 2)", StringComparison.Ordinal);
            Assert.InRange(pdf.IndexOf("(Hinge plate)", sheet1, StringComparison.Ordinal), sheet1, sheet2);
            Assert.InRange(pdf.IndexOf("(Hinge plate)", sheet2, StringComparison.Ordinal), sheet2, pdf.Length);
        }

        [Fact]
        public void TheScriptReferencesAssemblyIsAddedAndAFileThatIsNoAssemblyIsReported()
        {
            var report = new SectionReport();
            ActiveReportsScripting.AddScriptReference(report);
            // Here SharedDir has the trailing separator that setup writes.
            Assert.Contains(Stand.Field<List<string>>(report, "scriptReferences"), path => path.EndsWith("/reporthelpers.dll"));

            // The shared folder as the built-in default gives it: with no separator at its end.
            Stand.SetValues(Stand.DorririaKey, "SharedDir", Path.Combine(Stand.Root, "shared"));
            var broken = Path.Combine(Stand.Reports, "Script References", "broken.dll");
            try
            {
                report = new SectionReport();
                ActiveReportsScripting.AddScriptReference(report);
                // The same assembly is found without the separator, so the folder join does not
                // depend on it.
                Assert.Contains(Stand.Field<List<string>>(report, "scriptReferences"), path => path.EndsWith("/reporthelpers.dll"));

                // The file sits among the script references. Opening a report must then show a
                // message that names ReportException and this file, and the report window must
                // still open.
                File.WriteAllText(broken, "not an assembly");

                Ui.Run(() =>
                {
                    var mainForm = Ui.StartMainForm();
                    using (var dialogs = new Dialogs())
                    {
                        Ui.Item(Menu(mainForm, "mnuReports"), "setup sheet").PerformClick();
                        Assert.Contains(dialogs.Said, s => s.Contains("ReportException") && s.Contains("broken.dll"));
                    }

                    Assert.Single(mainForm.MdiChildren);
                });
            }
            finally
            {
                File.Delete(broken);
                // Puts back the trailing separator, as setup writes it.
                Stand.SetValues(Stand.DorririaKey, "SharedDir", Path.Combine(Stand.Root, "shared") + "/");
            }
        }

        [Fact]
        public void HelpOpensTheViewersHelpPageInTheBrowser()
        {
            // Deleting the log first keeps an earlier run from satisfying the wait.
            File.Delete(Stand.BrowserLog);
            Ui.Run(() => Menu(Ui.StartMainForm(), "mnuHelp").PerformClick());

            // Checks up to 100 times, 100 ms apart (about ten seconds), for the log holding the
            // URL the browser was given.
            for (var i = 0; i < 100 && !File.Exists(Stand.BrowserLog); i++)
                Thread.Sleep(100);
            // The URL is the English help page under the install folder, with the viewer's page as
            // its anchor.
            Assert.Equal("file://" + Stand.Root + "/install/help/en/default.htm#Content/Machine/ActiveReports_Viewer.htm", File.ReadAllText(Stand.BrowserLog).Trim());
        }

        [Fact]
        public void AboutShowsTheVersionAndTheRegisteredUserAndCompany()
        {
            Ui.Run(() =>
            {
                Menu(Ui.StartMainForm(), "mnuAbout").PerformClick();
                // Lets the click's queued work run, so that the About form exists in
                // Application.OpenForms.
                Ui.Pump();

                var about = Application.OpenForms.OfType<About>().Single();
                // The version, user and company match what setup wrote: the key's product name,
                // RegUser and RegCompany.
                Assert.Equal(new[] { "Dorriria Report Viewer", "Dorriria 2024", "Demo User", "Demo Company" }, new[] { "labelTitle", "labelVersion", "labelUser", "labelCompany" }.Select(name => Ui.Find<Label>(about, name).Text));
            });
        }

        [Fact]
        public void AMissingReportOrDataFileGivesTheWarningAndNothingRuns()
        {
            var gone = Path.Combine(Stand.Reports, "sst", "sst_gone.rpx");
            // Copied before the main window starts so that gone is listed in the Reports menu,
            // then deleted before its item is clicked.
            File.Copy(Path.Combine(Stand.Reports, "sst", "sst_setup sheet.rpx"), gone);
            var noData = Path.Combine(Stand.Reports, "no data.rpx");
            // A minimal report whose data source names a file that does not exist.
            File.WriteAllText(noData, "<Report><DataSource FileURL=\"absent.xml\" RecordsetPattern=\"//row\" /><Detail Name=\"Detail\" Height=\"1\"><Label Name=\"Row\" Text=\"row\" /></Detail></Report>");
            try
            {
                Ui.Run(() =>
                {
                    var mainForm = Ui.StartMainForm();
                    File.Delete(gone);
                    using (var dialogs = new Dialogs())
                    {
                        Ui.Item(Menu(mainForm, "mnuReports"), "gone").PerformClick();
                        // The message starts with the report's path and names the file in upper
                        // case, followed by the not-found text. Both sides are upper-cased for the
                        // comparison.
                        Assert.StartsWith(Normal(Stand.Reports).ToUpperInvariant(), Normal(dialogs.Said.Single()).ToUpperInvariant());
                        Assert.Contains("SST_GONE.RPX\nThe file was not found.", dialogs.Said.Single());
                    }

                    using (var dialogs = new Dialogs(Dialogs.Choose(noData)))
                    {
                        Menu(mainForm, "mnuFileOpen").PerformClick();
                        Assert.Contains("ABSENT.XML\nThe file was not found.", dialogs.Said);
                    }

                    // Neither failure leaves a window open.
                    Assert.Empty(mainForm.MdiChildren);
                });
            }
            finally
            {
                File.Delete(gone);
                File.Delete(noData);
            }
        }
    }
}
