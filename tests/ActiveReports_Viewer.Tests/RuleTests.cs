/*
 * Checks the viewer's helper rules and error paths: name completion, report type lookup, margin
 * text, file search, the run dialog's registry values, recent lists and exception dispatch. Each
 * test starts from Stand.Reset, which deletes the report settings keys and the reports tmp files,
 * so nothing set by one test leaks into the next; Stand's assembly attribute turns off parallel
 * runs, so only one test touches this shared registry at a time. Registry tests seed values with
 * Stand.SetValues, run RegistryContainer or RegistryUtilities, then read the results back with
 * Stand.Value.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using ActiveReports_Common;
using ActiveReports_Viewer.Classes;
using ActiveReports_Viewer.Tests.Support;
using Xunit;

namespace ActiveReports_Viewer.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The run dialog tests expect writes with true to land under Atp and reads with false to
        /// come from Nesting.
        /// </summary>
        private static readonly string Nesting = Stand.ReportsKey + @"\NESTING";

        private static readonly string Atp = Stand.ReportsKey + @"\ATP";

        public RuleTests()
        {
            // xUnit builds a new instance for each test, so this reset runs before every test.
            Stand.Reset();
        }

        [Fact]
        public void AddPrefixSuffixCompletesOnlyABareNameWithoutExtension()
        {
            // A bare name gets the prefix joined by a backslash plus the suffix; a name with an
            // extension stays whole; a folder path without an extension gets only the suffix; an
            // empty prefix adds no separator.
            Assert.Equal(@"/r\parts.rpx", Utilities.AddPrefixSuffix("parts", "/r", ".rpx"));
            Assert.Equal("/a/parts.xml", Utilities.AddPrefixSuffix("/a/parts.xml", "/r", ".rpx"));
            Assert.Equal("/a/parts.rpx", Utilities.AddPrefixSuffix("/a/parts", "/r", ".rpx"));
            Assert.Equal("parts.rpx", Utilities.AddPrefixSuffix("parts", string.Empty, ".rpx"));
        }

        [Fact]
        public void AReportsTypeComesFromItsTagInAnyCaseElseFromItsFolder()
        {
            // The tag match ignores case but needs the underscore, so "SHTa" gives -1 like a plain
            // name.
            Assert.Equal(new[] { 1, 2, -3, -2, -1, -1 }, new[] { "SHT_a", "prt_a", "Sst_a", "use_a", "plain", "SHTa" }.Select(Utilities.ReportTypeOfName));
            // A tag in the file name wins over the folder ("PRT_a" under nst gives 2, as "prt_a"
            // does); otherwise the folder decides in any case and with either slash, and an
            // unknown folder gives -1.
            Assert.Equal(new[] { 2, 11, 22, 33, -1 }, new[] { "/r/nst/PRT_a.rpx", "/r/NST/a.rpx", @"/r\npl\a.rpx", "/r/sst/a.rpx", "/r/msc/a.rpx" }.Select(Utilities.ReportTypeOfPath));
            // Only a tag followed by its underscore is stripped.
            Assert.Equal(new[] { "parts", "parts", "shtparts" }, new[] { "SHT_parts", "parts", "shtparts" }.Select(Utilities.ReportSubName));
        }

        [Fact]
        public void MarginsShowTwoDecimalsAndBadFileNameCharactersBecomeUnderscores()
        {
            // 0.333 rounds to "0.33" and 2 is padded to "2.00".
            Assert.Equal(new[] { "2.00", "0.33" }, new[] { 2f, 0.333f }.Select(Utilities.MakeString));
            Assert.Equal("a_b_c_d_e_f", Utilities.ReplaceBadChars("a/b:c*d?e|f"));
        }

        [Fact]
        public void ReportFileExistsFindsTheFileItselfOrItsNameBelowTheFolder()
        {
            var registryUtilities = new RegistryUtilities();
            var beside = Path.Combine(Stand.Reports, "use_sheet pictures.rpx");

            // An existing file is returned as given, whatever folder is passed; otherwise its name
            // is searched below the folder and found here in sst.
            Assert.Equal(beside, registryUtilities.ReportFileExists(beside, "/nowhere"));
            Assert.EndsWith("/sst/-setup parts.rpx", registryUtilities.ReportFileExists("/nowhere/-setup parts.rpx", Stand.Reports).ToLowerInvariant());
            // A failed ReportFileExists gives an empty string, while a failed FindInReportsFolder
            // gives null.
            Assert.Equal(string.Empty, registryUtilities.ReportFileExists("/nowhere/absent.rpx", Stand.Reports));
            Assert.Equal(Path.Combine(Stand.Reports, "images", "sheet1.png"), registryUtilities.FindInReportsFolder("sheet1.png").ToLowerInvariant());
            Assert.Null(registryUtilities.FindInReportsFolder("absent.png"));
        }

        [Fact]
        public void ARunDialogValueIsValidUnderEitherSubkeyButNotUnderTheReportsKey()
        {
            Stand.SetValues(Nesting, "SHT-Top", "1");
            Stand.SetValues(Atp, "PRT-Top", "1");
            Stand.SetValues(Stand.ReportsKey, "SST-Top", "1");

            // A value set directly under the reports key is not accepted.
            Assert.Equal(new[] { true, true, false }, new[] { "SHT-Top", "PRT-Top", "SST-Top" }.Select(RegistryUtilities.ValidateRunDialogRegistry));
        }

        [Fact]
        public void RunDialogSettingsGoToTheKindsSubkeyWithFlagsAndMarginsAsText()
        {
            // Margins are kept in one form whatever the culture: here one with a decimal comma.
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE a culture-formatted float would read "0,25"; the finally block restores
            // the culture for later tests on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var container = new RegistryContainer(new RegistryUtilities(), new RegistryData());
                container.InitData(true);
                container.RegistryData.Rd.PRTActive = true;
                container.RegistryData.SHTMargins.Left = 0.25f;
                container.WriteData(true);

                // Flags are stored as "1" or "0"; the unset SST flag and gutter keep their
                // initialised zero.
                Assert.Equal(new[] { "1", "0", "0.25", "0" }, new[] { "SHT-Active", "SST-Active", "SHT-Left", "SHT-Gutter" }.Select(name => Stand.Value(Atp, name)));
                Assert.Equal("1", Stand.Value(Atp, "PRT-Active"));
                // A write with true touches nothing under Nesting.
                Assert.Null(Stand.Value(Nesting, "SHT-Active"));

                // The text "true" does not set the flag, while the Top margin 0.5 is read; Left,
                // never stored, keeps its value of 1.
                Stand.SetValues(Nesting, "SHT-Active", "true", "SHT-Top", "0.5");
                var nesting = new RegistryContainer(new RegistryUtilities(), new RegistryData());
                nesting.ReadData(false);
                Assert.False(nesting.RegistryData.Rd.SHTActive);
                Assert.Equal(0.5f, nesting.RegistryData.SHTMargins.Top);
                Assert.Equal(1f, nesting.RegistryData.SHTMargins.Left);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ARecentListStopsAtItsFirstGapAndTheXmlListSpreadsItsLastEntry()
        {
            // "x" in the third slot counts as a gap, so the fourth entry is never read.
            Stand.SetValues(Stand.ReportsKey, "RR-RPX-01", "first", "RR-RPX-02", "second", "RR-RPX-03", "x", "RR-RPX-04", "fourth",
                "RR-XML-01", "a.xml", "RR-XML-02", "b.xml");
            var container = new RegistryContainer(new RegistryUtilities(), new RegistryData());
            container.ReadData(false);

            Assert.Equal(new object[] { "first", "second" }, container.RegistryData.Rr.R.ToArray());
            // Padding fills the XML list to 30 entries by repeating its last one, b.xml.
            container.PadXmlWithPrevious();
            Assert.Equal(30, container.RegistryData.Rr.X.Count);
            Assert.Equal(new object[] { "a.xml", "b.xml", "b.xml" }, container.RegistryData.Rr.X.GetRange(0, 3).ToArray());
            Assert.Equal("b.xml", container.RegistryData.Rr.X[29]);
        }

        [Fact]
        public void KeptExceptionsAreShownOnceAndAnErrorAsksToClose()
        {
            // Ui.Run runs this on an STA thread and rethrows any failure; Dialogs closes each
            // message box and records its text.
            Ui.Run(() =>
            {
                var service = new ExceptionDispatchService(new MessageBoxService());
                using (var dialogs = new Dialogs())
                {
                    // Show returns true only when an error was among the kept exceptions; the kept
                    // messages are joined below the heading in one box, and after a show the list
                    // is empty again.
                    Assert.False(service.Show("Found:\n", "Viewer"));
                    service.Capture(new InvalidOperationException("first"), Severity.Warning);
                    Assert.False(service.Show("Found:\n", "Viewer"));
                    service.Capture(new InvalidOperationException("second"), Severity.Warning);
                    service.Capture(new InvalidOperationException("third"), Severity.Error);
                    Assert.True(service.Show("Found:\n", "Viewer"));
                    Assert.False(service.Show("Found:\n", "Viewer"));

                    Assert.Equal(new[] { "Found:\nfirst", "Found:\nsecond\nthird" }, dialogs.Said);
                }
            });
        }
    }
}
