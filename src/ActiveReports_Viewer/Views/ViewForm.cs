/*
 * Shows one report document in an MDI child window with a viewer control and a File > Save menu
 * whose items export the document to RDF, PDF, HTML, RTF, text, TIFF or Excel. Each menu handler
 * calls SaveDocument with its format and passes the returned Result to NotifyUser, which chooses
 * the message box. SaveDocument asks for a target through a save dialog and writes the file with
 * the matching exporter. The folder field, the stored last path and the LastFileName setting seed
 * each dialog and are updated after a save that leaves a file in place.
 */
using ActiveReports_Common;
using ActiveReports_Viewer.Classes;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel.Section;
using GrapeCity.ActiveReports.Export.Html.Section;
using GrapeCity.ActiveReports.Export.Image.Tiff.Section;
using GrapeCity.ActiveReports.Export.Pdf.Section;
using GrapeCity.ActiveReports.Export.Word.Section;
using GrapeCity.ActiveReports.Export.Xml.Section;
using GrapeCity.Viewer.Common;
using GrapeCity.Viewer.Common.Model;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ActiveReports_Viewer.Views
{
    public class ViewForm : Form
    {
        /// <summary>
        /// The document passed to the constructor; every save handler hands it to SaveDocument.
        /// </summary>
        private readonly SectionDocument doc;

        private readonly string help = SharedResources.Help;

        private readonly string fileSavedMessage = SharedResources.FileSavedMessage;

        private readonly string save = SharedResources.Save;

        /// <summary>
        /// Starting directory for the save dialog; set in the constructor and replaced by the
        /// folder of each saved file.
        /// </summary>
        private string folder = string.Empty;

        private GrapeCity.ActiveReports.Viewer.Win.Viewer arvMain;

        private MenuStrip mnuMain;

        private ToolStripMenuItem mnuFile;

        private ToolStripMenuItem mnuSave;

        private ToolStripMenuItem mnuRDF;

        private ToolStripMenuItem mnuHTM;

        private ToolStripMenuItem mnuPDF;

        private ToolStripMenuItem mnuRTF;

        private ToolStripMenuItem mnuTIF;

        private ToolStripMenuItem mnuTXT;

        private ToolStripMenuItem mnuXLS;

        private IContainer components;

        private ImageList imageList;

        private ToolStripContainer toolStripContainer;

        /// <summary>
        /// Supplies the starting folder in the constructor and receives the folder of each saved
        /// file.
        /// </summary>
        private readonly RegistryUtilities registryUtilities;

        public ViewForm(RegistryUtilities registryUtilities, SectionDocument document, Form parentForm, string name, string defaultFolder)
        {
            this.registryUtilities = registryUtilities;
            // Runs before InitializeComponent, so any culture it sets is already in effect when
            // the resources there are applied.
            DorririaSettings.SetupRuntimeCulture();
            InitializeComponent();
            arvMain.Document = document;
            // As an MDI child, the form's menu merges into the parent's: File only matches an
            // existing parent item, and Save is inserted under it at merge index 1.
            MdiParent = parentForm;
            // The stored last path wins over defaultFolder, which is used only when GetLastPath
            // returns null; an empty string from the registry is kept as is.
            folder = this.registryUtilities.GetLastPath() ?? defaultFolder;
            doc = document;
            // The caption also serves as the suggested file name when no last file name is stored.
            Text = name;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewForm));
            toolStripContainer = new ToolStripContainer();
            arvMain = new GrapeCity.ActiveReports.Viewer.Win.Viewer();
            mnuMain = new MenuStrip();
            mnuFile = new ToolStripMenuItem();
            mnuSave = new ToolStripMenuItem();
            mnuRDF = new ToolStripMenuItem();
            mnuPDF = new ToolStripMenuItem();
            mnuHTM = new ToolStripMenuItem();
            mnuRTF = new ToolStripMenuItem();
            mnuTXT = new ToolStripMenuItem();
            mnuTIF = new ToolStripMenuItem();
            mnuXLS = new ToolStripMenuItem();
            imageList = new ImageList(components);
            toolStripContainer.ContentPanel.SuspendLayout();
            toolStripContainer.TopToolStripPanel.SuspendLayout();
            toolStripContainer.SuspendLayout();
            mnuMain.SuspendLayout();
            SuspendLayout();

            // 
            // toolStripContainer.ContentPanel
            // 
            resources.ApplyResources(toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            toolStripContainer.ContentPanel.Controls.Add(arvMain);
            resources.ApplyResources(toolStripContainer, "toolStripContainer");
            toolStripContainer.Name = "toolStripContainer";

            // 
            // toolStripContainer.TopToolStripPanel
            // 
            toolStripContainer.TopToolStripPanel.Controls.Add(mnuMain);

            // 
            // arvMain
            // 
            arvMain.AnnotationDropDownVisible = true;
            arvMain.BackColor = System.Drawing.SystemColors.Control;
            arvMain.CurrentPage = 0;
            resources.ApplyResources(arvMain, "arvMain");
            arvMain.Name = "arvMain";
            arvMain.PreviewPages = 0;
            arvMain.PrintingSettings = PrintingSettings.ShowPrintDialog | PrintingSettings.ShowPrintProgressDialog | PrintingSettings.UsePrintingThread | PrintingSettings.UseStandardDialog;
            arvMain.Sidebar.ParametersPanel.ContextMenu = null;
            arvMain.Sidebar.ParametersPanel.Width = 200;
            arvMain.Sidebar.SearchPanel.ContextMenu = null;
            arvMain.Sidebar.SearchPanel.Width = 200;
            arvMain.Sidebar.ThumbnailsPanel.ContextMenu = null;
            arvMain.Sidebar.ThumbnailsPanel.Width = 200;
            arvMain.Sidebar.ThumbnailsPanel.Zoom = 0.1;
            arvMain.Sidebar.TocPanel.ContextMenu = null;
            arvMain.Sidebar.TocPanel.Expanded = true;
            arvMain.Sidebar.TocPanel.Text = "Contents";
            arvMain.Sidebar.TocPanel.Width = 200;
            arvMain.Sidebar.Width = 200;
            arvMain.ViewType = ViewType.Continuous;

            // 
            // mnuMain
            //             

            resources.ApplyResources(mnuMain, "mnuMain");
            mnuMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            mnuMain.Items.AddRange(new ToolStripItem[] { mnuFile });
            mnuMain.Name = "mnuMain";

            // 
            // mnuFile
            // 
            mnuFile.DropDownItems.AddRange(new ToolStripItem[] { mnuSave });
            mnuFile.MergeAction = MergeAction.MatchOnly;
            mnuFile.MergeIndex = 0;
            mnuFile.Name = "mnuFile";
            resources.ApplyResources(mnuFile, "mnuFile");

            // 
            // mnuSave
            // 
            mnuSave.DropDownItems.AddRange(new ToolStripItem[] { mnuRDF, mnuPDF, mnuHTM, mnuRTF, mnuTXT, mnuTIF, mnuXLS });
            mnuSave.MergeAction = MergeAction.Insert;
            mnuSave.MergeIndex = 1;
            mnuSave.Name = "mnuSave";
            resources.ApplyResources(mnuSave, "mnuSave");

            // 
            // mnuRDF
            // 
            mnuRDF.MergeIndex = 0;
            mnuRDF.Name = "mnuRDF";
            mnuRDF.ToolTipText = global::ActiveReports_Viewer.Properties.Resources.mnuRDFToolTip;
            resources.ApplyResources(mnuRDF, "mnuRDF");
            mnuRDF.Click += new EventHandler(OnRdf);

            // 
            // mnuPDF
            // 
            mnuPDF.MergeIndex = 1;
            mnuPDF.Name = "mnuPDF";
            mnuPDF.ToolTipText = global::ActiveReports_Viewer.Properties.Resources.mnuPDFToolTip;
            resources.ApplyResources(mnuPDF, "mnuPDF");
            mnuPDF.Click += new EventHandler(OnPdf);

            // 
            // mnuHTM
            // 
            mnuHTM.MergeIndex = 2;
            mnuHTM.Name = "mnuHTM";
            mnuHTM.ToolTipText = global::ActiveReports_Viewer.Properties.Resources.mnuHTMToolTip;
            resources.ApplyResources(mnuHTM, "mnuHTM");
            mnuHTM.Click += new EventHandler(OnHtm);

            // 
            // mnuRTF
            // 
            mnuRTF.MergeIndex = 3;
            mnuRTF.Name = "mnuRTF";
            mnuRTF.ToolTipText = global::ActiveReports_Viewer.Properties.Resources.mnuRTFToolTip;
            resources.ApplyResources(mnuRTF, "mnuRTF");
            mnuRTF.Click += new EventHandler(OnRtf);

            // 
            // mnuTXT
            // 
            mnuTXT.MergeIndex = 4;
            mnuTXT.Name = "mnuTXT";
            mnuTXT.ToolTipText = global::ActiveReports_Viewer.Properties.Resources.mnuTXTToolTip;
            resources.ApplyResources(mnuTXT, "mnuTXT");
            mnuTXT.Click += new EventHandler(OnTxt);

            // 
            // mnuTIF
            // 
            mnuTIF.MergeIndex = 5;
            mnuTIF.Name = "mnuTIF";
            mnuTIF.ToolTipText = global::ActiveReports_Viewer.Properties.Resources.mnuTIFToolTip;
            resources.ApplyResources(mnuTIF, "mnuTIF");
            mnuTIF.Click += new EventHandler(OnTif);

            // 
            // mnuXLS
            // 
            mnuXLS.MergeIndex = 6;
            mnuXLS.Name = "mnuXLS";
            mnuXLS.ToolTipText = global::ActiveReports_Viewer.Properties.Resources.mnuXLSToolTip;
            resources.ApplyResources(mnuXLS, "mnuXLS");
            mnuXLS.Click += new EventHandler(OnXls);

            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "help.ico");

            // 
            // ViewForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(toolStripContainer);
            MainMenuStrip = mnuMain;
            Name = "ViewForm";
            ShowInTaskbar = false;
            Load += new EventHandler(OnFormLoad);
            toolStripContainer.ContentPanel.ResumeLayout(false);
            toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer.TopToolStripPanel.PerformLayout();
            toolStripContainer.ResumeLayout(false);
            toolStripContainer.PerformLayout();
            mnuMain.ResumeLayout(false);
            mnuMain.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Overwrites the menu captions with strings from the project resources; called from
        /// OnFormLoad, after InitializeComponent has applied the form's own resources.
        /// </summary>
        private void LoadResources()
        {
            mnuFile.Text = global::ActiveReports_Viewer.Properties.Resources.mnuFile;
            mnuSave.Text = global::ActiveReports_Viewer.Properties.Resources.mnuSave;
            mnuRDF.Text = global::ActiveReports_Viewer.Properties.Resources.mnuRDF;
            mnuHTM.Text = global::ActiveReports_Viewer.Properties.Resources.mnuHTM;
            mnuPDF.Text = global::ActiveReports_Viewer.Properties.Resources.mnuPDF;
            mnuRTF.Text = global::ActiveReports_Viewer.Properties.Resources.mnuRTF;
            mnuTIF.Text = global::ActiveReports_Viewer.Properties.Resources.mnuTIF;
            mnuTXT.Text = global::ActiveReports_Viewer.Properties.Resources.mnuTXT;
            mnuXLS.Text = global::ActiveReports_Viewer.Properties.Resources.mnuXLS;
            arvMain.TableOfContents.Text = SharedResources.contents;
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            LoadResources();
            // Appends a help button to the viewer's own toolbar, using image 0, which
            // InitializeComponent keys as help.ico.
            arvMain.Toolbar.ToolStrip.Items.Add(help, imageList.Images[0], new EventHandler(OnHelp));
            WindowState = FormWindowState.Maximized;
        }

        private void OnHelp(object sender, EventArgs e)
        {
            Utilities.ViewerHelpClick();
        }

        /// <summary>
        /// Each save handler follows this pattern: dialog title, export kind, file filter, start
        /// folder, form caption as default name, default extension and the shared document.
        /// </summary>
        private void OnRdf(object sender, EventArgs e)
        {
            NotifyUser(SaveDocument(save, ExportType.SectionDocument, StringConstants.Rdf, folder, Text, "rdf", doc));
        }

        private void OnPdf(object sender, EventArgs e)
        {
            NotifyUser(SaveDocument(save, ExportType.Pdf, StringConstants.Pdf, folder, Text, "pdf", doc));
        }

        private void OnHtm(object sender, EventArgs e)
        {
            NotifyUser(SaveDocument(save, ExportType.Html, StringConstants.Html, folder, Text, "htm", doc));
        }

        private void OnRtf(object sender, EventArgs e)
        {
            NotifyUser(SaveDocument(save, ExportType.Rtf, StringConstants.Rtf, folder, Text, "rtf", doc));
        }

        private void OnTxt(object sender, EventArgs e)
        {
            NotifyUser(SaveDocument(save, ExportType.Text, StringConstants.Txt, folder, Text, "txt", doc));
        }

        private void OnTif(object sender, EventArgs e)
        {
            NotifyUser(SaveDocument(save, ExportType.Image, StringConstants.Tiff, folder, Text, "tif", doc));
        }

        private void OnXls(object sender, EventArgs e)
        {
            NotifyUser(SaveDocument(save, ExportType.Xls, StringConstants.Xls, folder, Text, "xls", doc));
        }

        /// <summary>
        /// Returns Ok when the dialog is confirmed and the export does not throw, Fail("cancelled")
        /// when the dialog is dismissed, and Fail with an exception message when the dialog or the
        /// export throws.
        /// </summary>
        private Result SaveDocument(string title, ExportType exportType, string filter, string directory, string filename, string defaultExtension, SectionDocument document)
        {
            // Suggests the last saved name, which is stored without extension, and falls back to
            // the filename argument when that setting is empty; after saving C:\Out\Sales.pdf, the
            // next dialog offers Sales.
            string fileToSavePath = !string.IsNullOrEmpty(Properties.Settings.Default.LastFileName) ? Properties.Settings.Default.LastFileName : filename;

            try
            {
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.Title = title;
                    saveFileDialog.Filter = filter;
                    saveFileDialog.InitialDirectory = directory;
                    // The suggestion goes through ReplaceBadChars first because it may be the form
                    // caption rather than a file name.
                    saveFileDialog.FileName = Utilities.ReplaceBadChars(fileToSavePath);
                    saveFileDialog.DefaultExt = defaultExtension;
                    // A name typed without an extension gets one added by the dialog, so Sales can
                    // come back as Sales.pdf from the PDF item.
                    saveFileDialog.AddExtension = true;

                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        fileToSavePath = saveFileDialog.FileName;

                        switch (exportType)
                        {
                            case ExportType.Pdf:
                                new PdfExport().Export(document, fileToSavePath);
                                break;
                            case ExportType.Html:
                                new HtmlExport().Export(document, fileToSavePath);
                                break;
                            case ExportType.Rtf:
                                new RtfExport().Export(document, fileToSavePath);
                                break;
                            case ExportType.Xls:
                                new XlsExport().Export(document, fileToSavePath);
                                break;
                            case ExportType.Text:
                                // The text export sets UTF-8 encoding before writing.
                                TextExport text = new TextExport();
                                text.Encoding = Encoding.UTF8;
                                text.Export(document, fileToSavePath);
                                break;
                            case ExportType.Image:
                                new TiffExport().Export(document, fileToSavePath);
                                break;
                            case ExportType.SectionDocument:
                                // Saves the viewer's document rather than the document argument;
                                // the constructor assigns the same instance to both.
                                arvMain.Document.Save(fileToSavePath);
                                break;
                        }
                    }
                    else
                    {
                        return Result.Fail("cancelled");
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the inner exception's message when it is non-empty, and otherwise the outer
                // message.
                return Result.Fail(!string.IsNullOrEmpty(ex.InnerException?.Message) ? ex.InnerException.Message : ex.Message);
            }
            finally
            {
                // Runs after success, cancel and failure alike, but records state only when a file
                // exists at fileToSavePath; after a cancel, or a throw before the dialog returns,
                // that path is still the suggested name.
                if (!string.IsNullOrEmpty(fileToSavePath) && File.Exists(fileToSavePath))
                {
                    // folder could be the same value, but we no longer care since this is also setting its value
                    folder = Path.GetDirectoryName(fileToSavePath);
                    registryUtilities.SetLastPath(folder);

                    // Set the last as the current file name
                    Properties.Settings.Default.LastFileName = Path.GetFileNameWithoutExtension(fileToSavePath);
                    // Persists the user setting at once instead of leaving it in memory.
                    Properties.Settings.Default.Save();
                }
            }

            // Reached only when the dialog returned OK and no exception was thrown.
            return Result.Ok();
        }

        private void ShowSavedMessage()
        {
            MessageBox.Show(fileSavedMessage, save, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void ShowFailedSaveMessage(string msg)
        {
            MessageBox.Show(msg, save, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Success shows the saved message; a failure shows its error text unless it is the
        /// "cancelled" value from SaveDocument, so a dismissed dialog stays silent.
        /// </summary>
        private void NotifyUser(Result result)
        {
            if (result.IsSuccess)
            {
                ShowSavedMessage();
                return;
            }

            if (result.IsFailure && !result.Error.Equals("cancelled"))
            {
                ShowFailedSaveMessage(result.Error);
            }
        }
    }
}
