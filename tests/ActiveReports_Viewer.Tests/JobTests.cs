using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActiveReports_Viewer.Tests.Support;
using ActiveReports_Viewer.Views;
using GrapeCity.ActiveReports.Document;
using Xunit;

namespace ActiveReports_Viewer.Tests
{
    /// <summary>
    /// One test for each job of the viewer, through the program's own code.
    /// </summary>
    public class JobTests
    {
        public JobTests()
        {
            Stand.Reset();
        }

        private static string[] Texts(SectionDocument document) => document.Pages.SelectMany(p => p.Items).Select(i => i.Text).Where(t => t != null).ToArray();

        private static ViewForm OnlyReportWindow(MainForm mainForm) => (ViewForm)mainForm.MdiChildren.Single();

        [Fact]
        public void MainWindowStartsWithItsMenusAndListsTheSstFolder()
        {
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();
                var menus = mainForm.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();

                Assert.Equal("Dorriria Report Viewer", mainForm.Text);
                Assert.Equal(new[] { "&File", "&Documents", "Rep&orts", "&Window", "&Help", "&About..." }, menus);
                Assert.Equal(new[] { "setup sheet" }, Stand.Field<ToolStripMenuItem>(mainForm, "mnuReports").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(new[] { "setup sheet.rdf" }, Stand.Field<ToolStripMenuItem>(mainForm, "mnuDocuments").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            });
        }

        [Fact]
        public void FileOpenShowsAReportAndADocument()
        {
            Ui.Run(() =>
            {
                var mainForm = Ui.StartMainForm();
                var open = Stand.Field<ToolStripMenuItem>(mainForm, "mnuFileOpen");
                using (new Dialogs(Dialogs.Choose(Path.Combine(Stand.Reports, "npl", "prt_parts list.rpx"))))
                    open.PerformClick();
                using (new Dialogs(Dialogs.Choose(Path.Combine(Stand.Reports, "sst", "setup sheet.rdf"))))
                    open.PerformClick();

                var windows = mainForm.MdiChildren.ToDictionary(f => f.Text, f => Texts(Stand.Field<SectionDocument>(f, "doc")));
                Assert.Contains("Bracket", windows["parts list"]);
                Assert.Contains("Job 1001, saved document", windows["setup sheet.rdf"]);
            });
        }
    }
}
