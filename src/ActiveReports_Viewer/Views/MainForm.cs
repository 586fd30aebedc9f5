/*
 * Hosts report windows as an MDI parent and decides from the command line how reports are loaded.
 * Main sets flags and collects report and XML names into argList. It then runs a registry-driven
 * batch (ProcessRegistryRun or ProcessRegistryRunPrompt) or a prompted run (ProcessPrompt), or
 * leaves the names for OnFormLoad. Every path ends in LoadReport, which reads the fields
 * xmlString, txtString and xmlOverride, so callers set the first two before each call. CheckRPT
 * applies slot margins, resolves the XML data source and wires subreports and the image hook; the
 * layout is then run to a temporary RDF and shown in a ViewForm, with optional PDF or RTF export.
 */
using ActiveReports_Common;
using ActiveReports_Viewer.Classes;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Data;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Document.Section;
using GrapeCity.ActiveReports.Export.Pdf.Section;
using GrapeCity.ActiveReports.Export.Word.Section;
using GrapeCity.ActiveReports.SectionReportModel;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ActiveReports_Viewer.Properties;
using Image = System.Drawing.Image;
using TextBox = GrapeCity.ActiveReports.SectionReportModel.TextBox;
using Label = GrapeCity.ActiveReports.SectionReportModel.Label;

namespace ActiveReports_Viewer.Views
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public class MainForm : Form
    {
        #region Private Variables

        /// <summary>
        /// Collects exceptions through Capture during loading and shows them later through Show,
        /// whose true result makes the form close.
        /// </summary>
        private readonly IExceptionDispatchService exceptionDispatchService;
        /// <summary>
        /// Holds the RegistryData (the Rd slots, the Rr run lists and the per-slot margins) that is
        /// read and written per isAtp; CheckRPT reads its margins at load time.
        /// </summary>
        private readonly RegistryContainer registryContainer;
        private readonly RegistryUtilities registryUtilities;

        /// <summary>
        /// Runs parallel to argList: entry i is the margin slot for argList[i], where -1 keeps the
        /// layout's margins and 1, 2, 3, 4 select the SHT, PRT, SST, USE margins in CheckRPT. Add
        /// to both lists together, because the loaders walk argList and index this list by the same
        /// position.
        /// </summary>
        private readonly ArrayList argMarginIndexList;
        /// <summary>
        /// Report file names without extension, kept in the same order as the items in mnuReports,
        /// so OnReports can map a clicked item's index to its file.
        /// </summary>
        private readonly ArrayList rpxList;
        private readonly ArrayList argList;

        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuFileOpen;
        private ToolStripMenuItem mnuFileRun;
        private ToolStripMenuItem mnuFileExit;
        private ToolStripMenuItem mnuDocuments;
        private ToolStripMenuItem mnuReports;
        private ToolStripMenuItem mnuWindow;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuAbout;
        private OpenFileDialog dlgOpenFile;
        /// <summary>
        /// The image last loaded by CheckForImage; each call resets it to null before looking for a
        /// new one.
        /// </summary>
        private Image image;
        private ImageList imageList;
        private IContainer components;

        /// <summary>
        /// Set by /p; LoadMenus then lists the NST folder, or the NPL folder when /atp is also
        /// given.
        /// </summary>
        private bool isNesting;
        /// <summary>
        /// Set by /atp; it is passed to every registry read and write, so it selects which stored
        /// data set is used.
        /// </summary>
        private bool isAtp;
        /// <summary>
        /// Set by ProcessRegistryRun when a report path contains \msc\, and read afterwards by
        /// LoadMenus to list the MSC folder.
        /// </summary>
        private bool isMsc;
        private bool registryRun;
        private bool isPdf;
        private bool isRtf;
        /// <summary>
        /// When true, OnFormLoad disables File, Run.
        /// </summary>
        private bool isNoRun;

        //   0 = main program, 1 = prompt if no reg, 2 = don't prompt
        private int prompt;
        
        /// <summary>
        /// Set by /x; CleanupOnExit then closes the main form once the queued reports are loaded or
        /// exported.
        /// </summary>
        private bool isExit;
        /// <summary>
        /// The XML file the user picked in CheckRPT, reused for every later data source of the same
        /// report and its subreports. LoadReport clears it at the start of each report.
        /// </summary>
        private string xmlOverride = string.Empty;
        /// <summary>
        /// The XML file that CheckRPT writes into an XMLDataSource, replacing the layout's own
        /// FileURL; when empty, the layout's FileURL is used. CheckForImage also uses its folder as
        /// a last place to look for images.
        /// </summary>
        private string xmlString = string.Empty;
        /// <summary>
        /// When longer than one character, LoadReport uses it as the window caption instead of the
        /// report's name.
        /// </summary>
        private string txtString = string.Empty;
        /// <summary>
        /// The starting folder for File, Open; LoadResources sets it to the reports directory and
        /// OnFileOpen sets it to the folder of the file last opened. It is also handed to each
        /// ViewForm.
        /// </summary>
        private string folder = string.Empty;
        /// <summary>
        /// The folder that LoadDocumentsMenu last listed; OnDocuments builds its paths from it, so
        /// the two must stay in step.
        /// </summary>
        private string documentsFolder = string.Empty;
        /// <summary>
        /// The folder taken from a .pdf argument; when empty, LoadReport writes exports to a
        /// TempName path. Only the folder is kept, and the file is named after the report caption.
        /// </summary>
        private string pdfFolder = string.Empty;
        private string rtfFolder = string.Empty;

        #endregion

        #region Initialization

        /// <summary>
        /// Receives the shared services from Main and creates the empty argument lists before any
        /// flag or name is stored in them.
        /// </summary>
        public MainForm(IExceptionDispatchService exceptionDispatchService, RegistryContainer registryContainer, RegistryUtilities registryUtilities)
        {
            this.exceptionDispatchService = exceptionDispatchService;
            this.registryContainer = registryContainer;
            this.registryUtilities = registryUtilities;

            argMarginIndexList = new ArrayList();
            argList = new ArrayList();
            rpxList = new ArrayList();

            // Called before InitializeComponent, so whatever culture it sets is already in place
            // when the designer code applies its resources.
            DorririaSettings.SetupRuntimeCulture();

            InitializeComponent();
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Element 0 is the program's own path, which is why the second loop clears the joined
            // name when it meets a .exe; the user's arguments follow.
            var arguments = Environment.GetCommandLineArgs();
            var stringList = new ArrayList();

            var exceptionDispatchService = new ExceptionDispatchService(new MessageBoxService());

            // /migrate must be the only argument; it runs Migrate and exits without building a
            // form or reading the registry.
            if (arguments.Length == 2 && arguments[1] == "/migrate")
            {
                new Migrate();
                return;
            }

            var registryUtilities = new RegistryUtilities();
            var registryData = new RegistryData();
            var registryContainer = new RegistryContainer(registryUtilities, registryData);

            // The form is built before parsing so that Main, as a member of the same class, can
            // set the form's private flags directly.
            var mdiform = new MainForm(exceptionDispatchService, registryContainer, registryUtilities);

            string joinedName;

            //process the command line options
            foreach (var argument in arguments)
            {
                string param = argument.Trim().Replace('@', ' ').ToLower();

                if (param.CompareTo("/atp") == 0)
                {
                    mdiform.isAtp = true;
                }
                else if (param.CompareTo("/pdf") == 0)
                {
                    mdiform.isPdf = true;
                }
                else if (param.CompareTo("/rtf") == 0)
                {
                    mdiform.isRtf = true;
                }
                else if (param.CompareTo("/rr") == 0)
                {
                    mdiform.registryRun = true;
                }
                else if (param.CompareTo("/p") == 0)
                {
                    // /p asks for the run dialog and also switches the menus to the nesting
                    // folders.
                    mdiform.prompt = 1;
                    mdiform.isNesting = true;
                }
                else if (param.CompareTo("/x") == 0)
                {
                    mdiform.isExit = true;
                }   // various true/false flags
                else if (param.Length > 0 && param[0] != '/')
                {
                    // an option not starting with /, so add it to the list
                    stringList.Add(param);
                }
            }

            //now check the list of options
            joinedName = string.Empty;

            // Arguments without an extension collect into joinedName, joined by spaces, until an
            // argument with an extension completes the name. For example, the arguments "monthly"
            // and "sales.rpx" become the single entry "monthly sales.rpx" with margin -1.
            foreach (string option in stringList)
            {
                var sParam = option.ToLower();

                if (joinedName.Length > 0)
                {
                    joinedName += " ";
                }

                joinedName += sParam;

                string extension = Path.GetExtension(sParam).ToLower();

                if (extension.Length == 0)
                {
                    continue;
                }
                
                if (extension == ".pdf")
                {
                    // Only the directory is kept: "c:\out\x.pdf" gives "c:\out". A bare "x.pdf"
                    // gives an empty folder, so exports then go to a TempName path.
                    mdiform.pdfFolder = Path.GetDirectoryName(sParam);
                    continue;
                }
                
                if (extension == ".rtf")
                {
                    mdiform.rtfFolder = Path.GetDirectoryName(sParam);
                    continue;
                }
                
                // The program path, or any .exe or .dll argument, discards the text joined so far,
                // so it never becomes a report name.
                if (extension == ".exe" || extension == ".dll")
                {
                    joinedName = string.Empty;
                }
                
                if (joinedName.Length <= 0)
                {
                    continue;
                }
                
                // Reports named on the command line keep the margins stored in their own layout.
                mdiform.argMarginIndexList.Add(-1);
                mdiform.argList.Add(joinedName);
                joinedName = string.Empty;
            }

            stringList.Clear();

            // /rr loads the run lists stored in the registry before the message loop starts, with
            // the dialog if /p was also given. A false result means nothing worth showing, so Main
            // returns without a window.
            if (mdiform.registryRun)
            {
                if(mdiform.prompt == 1)
                {
                    if (!mdiform.ProcessRegistryRunPrompt())
                    {
                        return;
                    }
                }
                else
                {
                    if (!mdiform.ProcessRegistryRun())
                    {
                        return;
                    }
                }

                // With /x the registry run has already loaded and exported everything, so unless
                // /atp is set there is no need to run the message loop.
                if (mdiform.isExit && !mdiform.isAtp)
                {
                    // don't wast time to show the main form
                    return;
                }

                // prompt 2 lets OnFormLoad walk argList, but CleanupOnExit has already emptied it,
                // so no report is loaded twice. Under /atp, File, Run is disabled.
                mdiform.isNoRun = mdiform.isAtp;
                mdiform.prompt = 2;
            }
            else if(mdiform.prompt == 1 || mdiform.isExit)
            {
                //process the commandline arguments
                var disp = mdiform.prompt == 1;

                // disp is true for /p and false for /x alone, in which case the run dialog is
                // skipped and the saved choices run directly.
                if (!mdiform.ProcessPrompt(disp))
                {
                    return;
                }

                mdiform.prompt = 2;
            }

            // /x, or an error shown while the reports loaded, has already closed the main form.
            if (mdiform.IsDisposed)
            {
                return;
            }

            //setup the menus
            mdiform.LoadMenus();

            // Starts the message loop; OnFormLoad then loads any reports still listed in argList,
            // which is the plain command-line case with prompt 0.
            Application.Run(mdiform);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Texts applied here from resources are overwritten by LoadResources once the menus are
        /// loaded. mnuWindow is made the MDI window list, and the MergeIndex values order these
        /// items when a child form's menus are merged in.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
                        
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileRun = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.mnuDocuments = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReports = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.mnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuDocuments,
            this.mnuReports,
            this.mnuWindow,
            this.mnuHelp,
            this.mnuAbout});
            resources.ApplyResources(this.mnuMain, "mnuMain");
            this.mnuMain.MdiWindowListItem = this.mnuWindow;
            this.mnuMain.Name = "mnuMain";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                              mnuFileOpen,
                                                                                              mnuFileRun,
                                                                                              mnuFileExit});
            mnuFile.MergeAction = System.Windows.Forms.MergeAction.Insert;
            mnuFile.MergeIndex = 0;
            mnuFile.Name = "mnuFile";
            resources.ApplyResources(mnuFile, "mnuFile");
            // 
            // mnuFileOpen
            // 
            mnuFileOpen.MergeIndex = 0;
            mnuFileOpen.Name = "mnuFileOpen";
            resources.ApplyResources(mnuFileOpen, "mnuFileOpen");
            mnuFileOpen.Click += new EventHandler(OnFileOpen);
            // 
            // mnuFileRun
            // 
            mnuFileRun.MergeIndex = 1;
            mnuFileRun.Name = "mnuFileRun";
            resources.ApplyResources(mnuFileRun, "mnuFileRun");
            mnuFileRun.Click += new EventHandler(OnFileRun);
            // 
            // mnuFileExit
            // 
            resources.ApplyResources(mnuFileExit, "mnuFileExit");
            mnuFileExit.MergeIndex = 2;
            mnuFileExit.Name = "mnuFileExit";
            mnuFileExit.Click += new EventHandler(OnFileExit);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "App.ico");
            // 
            // mnuDocuments
            // 
            mnuDocuments.MergeIndex = 1;
            mnuDocuments.Name = "mnuDocuments";
            resources.ApplyResources(mnuDocuments, "mnuDocuments");
            // 
            // mnuReports
            // 
            mnuReports.MergeIndex = 2;
            mnuReports.Name = "mnuReports";
            resources.ApplyResources(mnuReports, "mnuReports");
            // 
            // mnuWindow
            // 
            mnuWindow.MergeIndex = 3;
            mnuWindow.Name = "mnuWindow";
            resources.ApplyResources(mnuWindow, "mnuWindow");
            // 
            // mnuHelp
            // 
            mnuHelp.MergeIndex = 4;
            mnuHelp.Name = "mnuHelp";
            resources.ApplyResources(mnuHelp, "mnuHelp");
            mnuHelp.Click += new EventHandler(OnHelp);
            // 
            // mnuAbout
            // 
            mnuAbout.MergeIndex = 5;
            mnuAbout.Name = "mnuAbout";
            resources.ApplyResources(mnuAbout, "mnuAbout");
            mnuAbout.Click += new EventHandler(OnAbout);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mnuMain);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.mnuMain;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The folder falls back to SST; /p picks NST or, with /atp, NPL, and otherwise a registry
        /// run that met an \msc\ report picks MSC. It must run after the registry processing,
        /// because that is where isMsc is set.
        /// </summary>
        private void LoadMenus()
        {
            var directory = registryUtilities.GetSstDirectory();

            if (isNesting && !isAtp)
            {
                directory = registryUtilities.GetNstDirectory();
            }
            else if (isNesting && isAtp)
            {
                directory = registryUtilities.GetNplDirectory();
            }
            else if (isMsc)
            {
                directory = registryUtilities.GetMscDirectory();
            }

            LoadDocumentsMenu(directory);
            LoadReportsMenu(directory);
            LoadResources();
        }

        /// <summary>
        /// Replaces the designer texts with the Properties.Resources strings and points File, Open
        /// at the reports directory.
        /// </summary>
        private void LoadResources()
        {
            mnuFile.Text = Properties.Resources.mnuFile;
            mnuFileOpen.Text = Properties.Resources.mnuOpen;
            mnuFileOpen.ToolTipText = Properties.Resources.mnuOpenToolTip;

            mnuFileRun.Text = Properties.Resources.mnuRun;
            mnuFileRun.ToolTipText = Properties.Resources.mnuRunToolTip;

            mnuFileExit.Text = Properties.Resources.mnuExit;
            mnuFileExit.ToolTipText = Properties.Resources.mnuExitToolTip;

            mnuDocuments.Text = Properties.Resources.mnuDocuments;
            mnuReports.Text = Properties.Resources.mnuReports;
            mnuWindow.Text = Properties.Resources.mnuWindow;
            mnuHelp.Text = Properties.Resources.mnuHelp;
            mnuAbout.Text = Properties.Resources.mnuAbout;

            Text = ActiveReports_Common.StringConstants.TitleViewer;
            folder = registryUtilities.GetReportsDirectory();
        }

        /// <summary>
        /// Shows any exceptions captured while Main loaded reports before the loop started, and
        /// closes the form if Show returns true.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            //check for exceptions
            if (this.exceptionDispatchService.Show(SharedResources.ExceptionFound + "\n\n", this.Text))
            {
                this.Close();
            }

            //disable the File -> Run menu if needed
            if (isNoRun)
            {
                mnuFileRun.Enabled = false;
            }

            // Two passes are made so that the XML choice is fixed before any report loads,
            // whatever the argument order. For "sales.rpx data.xml", the first pass sets xmlString
            // to the resolved data.xml and the second loads sales with it. With several XML
            // arguments the last one decides, and a missing one clears xmlString.
            if (prompt == 0 || prompt == 2)
            {
                //setup xmlString if it's being passed
                foreach (var argObject in argList)
                {
                    var arg = argObject.ToString();
                    var lcase = arg.ToLower();
                    if (Path.GetExtension(lcase).ToLower() != ".xml")
                    {
                        continue;
                    }
                    
                    arg = Utilities.AddPrefixSuffix(lcase, registryUtilities.GetXmlDirectory(), ".xml");
                    if (!File.Exists(arg))
                    {
                        //warn the user that the default xml file doesn't exist
                        xmlString = string.Empty;
                        ShowFileNotFoundMessage(arg);
                    }
                    else
                    {
                        xmlString = arg;
                    }
                }

                int i = 0;
                foreach (var argObject in argList)
                {
                    // i advances for every entry, including the XML ones skipped below, so
                    // argMarginIndexList stays aligned with argList.
                    int marginIndex = (int)argMarginIndexList[i++];
                    var arg = argObject.ToString();
                    var lcase = arg.ToLower();
                                        
                    if (Path.GetExtension(lcase).ToLower() == ".xml")
                    {
                        continue;
                    }

                    arg = Utilities.AddPrefixSuffix(lcase, registryUtilities.GetReportsDirectory(), ".rpx");

                    // ReportFileExists returns the located path, or an empty string when the
                    // report is not found.
                    string s = registryUtilities.ReportFileExists(arg, registryUtilities.GetReportsDirectory());
                    
                    if (s.Length < 1)
                    {
                        // Resolved once more only to build the name shown in the warning.
                        arg = Utilities.AddPrefixSuffix(arg, registryUtilities.GetReportsDirectory(), ".rpx");
                        ShowFileNotFoundMessage(arg);
                    }
                    else
                    {
                        LoadReport(s, marginIndex);
                    }
                }
            }

            // exit the app if needed
            CleanupOnExit();
        }

        /// <summary>
        /// Clears the remembered last file name and saves the settings whenever the main form
        /// closes.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            //Clear the recent data.
            Settings.Default.LastFileName = string.Empty;
            Settings.Default.Save(); 
        }

        /// <summary>
        /// Runs for each Detail section as it is formatted. It first tries the unsuffixed control
        /// names and stops if that set is handled. Otherwise it tries _1, _2 and so on until
        /// CheckForImage returns false. A Detail holding IMAGE_FILENAME_1 and _2 but no unsuffixed
        /// set is checked with " ", then _1 and _2, and stops at _3.
        /// </summary>
        private void OnCheckForImage(object sender, EventArgs eArgs)
        {
            var detail = (Detail)sender;
            
            // A single space has length 1, which CheckForImage treats as "no suffix".
            var suffix = " ";
            if (CheckForImage(detail, suffix))
            {
                return;
            }

            var loop = true;
            int i = 1;
            while (loop)
            {
                suffix = "_" + i.ToString();
                loop = CheckForImage(detail, suffix);
                ++i;
            }
        }

        /// <summary>
        /// After a report is opened, its folder becomes the new default, and both menus are rebuilt
        /// from that folder. Exceptions captured during the load are then shown.
        /// </summary>
        private void OnFileOpen(object sender, EventArgs e)
        {
            dlgOpenFile.Filter = StringConstants.Docs;
            dlgOpenFile.DefaultExt = "rpx";
            dlgOpenFile.InitialDirectory = folder;
            dlgOpenFile.CheckFileExists = true;
            dlgOpenFile.FileName = string.Empty;
            dlgOpenFile.Title = SharedResources.Open;

            if (dlgOpenFile.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            folder = Path.GetDirectoryName(dlgOpenFile.FileName);
            LoadReport(dlgOpenFile.FileName, -1);
            LoadDocumentsMenu(folder);
            LoadReportsMenu(folder);
            
            this.exceptionDispatchService.Show(SharedResources.ExceptionFound + "\n\n", this.Text);
        }
        
        /// <summary>
        /// Shows the full run dialog (not limited to nesting slots) and loads whatever it selects.
        /// </summary>
        private void OnFileRun(object sender, EventArgs e)
        {
            ShowRunDialog(true, false);
        }

        private void OnFileExit(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void OnDocuments(object sender, EventArgs e)
        {
            // Menu texts already carry the .rdf extension, so the path is the text placed in
            // documentsFolder; LoadReport opens .rdf files without running them.
            var arg = Utilities.AddPrefixSuffix(((ToolStripMenuItem)sender).Text, documentsFolder, ".rdf");
            LoadReport(arg, -1);
        }

        private void OnReports(object sender, EventArgs e)
        {
            // The menu shows display names from ReportSubName, so the file comes from rpxList at
            // the same index as the clicked item.
            var arg = Utilities.AddPrefixSuffix(rpxList[mnuReports.DropDownItems.IndexOf((ToolStripMenuItem)sender)].ToString(), registryUtilities.GetReportsDirectory(), ".rpx");
            LoadReport(arg, -1);
        }

        private void OnHelp(object sender, EventArgs e)
        {
            HelpBrowser.Show(@"Machine/ActiveReports_Viewer.htm");
        }

        private void OnAbout(object sender, EventArgs e)
        {
            var about = new About();
            about.Show(this);
        }

        /// <summary>
        /// Lists the .rpx files in path as a menu sorted by display name, and rebuilds rpxList in
        /// that same order. Both are cleared first, so a missing folder leaves empty menus.
        /// </summary>
        private void LoadReportsMenu(string path)
        {
            var reportsList = new ArrayList();
            
            mnuReports.DropDownItems.Clear();
            rpxList.Clear();

            if (!Directory.Exists(path))
            {
                return;
            }
            
            var files = Directory.GetFiles(path, "*.rpx");

            // i starts at -1 and is advanced before the '-' check, so it always equals the file's
            // position in files, even when earlier files are skipped.
            int i = -1;
            foreach (var file in files)
            {
                ++i;
                var reportName = Path.GetFileNameWithoutExtension(file);
                if (reportName.Length > 0 && reportName[0] == '-')
                {
                    continue; //exclude subreports and backups
                }
                
                var subName = Utilities.ReportSubName(reportName);
                // The file index is appended behind "@@@" so that, after sorting by display name,
                // the original file can still be found. For files [a.rpx, -sub.rpx, b.rpx], b
                // becomes "B-name@@@2", and files[2] is b.rpx.
                reportName = subName + "@@@" + i.ToString();
                reportsList.Add(reportName);
            }

            // This is a plain string sort of the whole "name@@@index" text, so two equal display
            // names are ordered by the index as text ("10" before "2").
            reportsList.Sort();

            foreach (object reportObject in reportsList)
            {
                var current = new ToolStripMenuItem();
                var reportText = reportObject.ToString();
                int j = reportText.IndexOf("@@@");

                // The menu text is the part before the marker.
                current.Text = reportText.Remove(j, reportText.Length - j);
                current.Click += OnReports;
                mnuReports.DropDownItems.Add(current);

                // The number after the three marker characters is parsed back into the index into
                // files.
                j = int.Parse(reportText.Substring(j, reportText.Length - j).Remove(0, 3));

                string rpxName = Path.GetFileNameWithoutExtension(files[j]);
                rpxList.Add(rpxName);
            }
        }

        /// <summary>
        /// Lists the .rdf files in path, except names starting with '-', as menu items sorted by
        /// name with the extension shown. documentsFolder is updated even if the folder does not
        /// exist.
        /// </summary>
        private void LoadDocumentsMenu(string path)
        {
            var docList = new ArrayList();
            
            mnuDocuments.DropDownItems.Clear();
            documentsFolder = path;

            if (!Directory.Exists(path))
            {
                return;
            }

            // get the .rdf names
            var files = Directory.GetFiles(path, "*.rdf");
            
            foreach (string file in files)
            {
                var reportName = Path.GetFileNameWithoutExtension(file);
                
                if (reportName.Length > 0 && reportName[0] == '-')
                {
                    continue; //exclude backups
                }

                reportName += ".rdf";
                docList.Add(reportName);
            }

            docList.Sort();

            foreach (var docObj in docList)
            {
                var current = new ToolStripMenuItem {Text = docObj.ToString()};
                current.Click += OnDocuments;
                mnuDocuments.DropDownItems.Add(current);
            }
        }

        /// <summary>
        /// Handles /rr with /p. It reads the stored run lists into a separate container, so the
        /// dialog can edit registryContainer without touching them. It shows the nesting-only
        /// dialog, checks the SHT, PRT and USE reports, then loads each XML entry against each
        /// active slot. With two XML entries and SHT and USE active, four loads run: x0 with SHT,
        /// x0 with USE, x1 with SHT, x1 with USE. It returns false whenever there is nothing to
        /// show.
        /// </summary>
        private bool ProcessRegistryRunPrompt()
        {
            argList.Clear();
            argMarginIndexList.Clear();

            var tempData = new RegistryData();
            var tempContainer = new RegistryContainer(registryUtilities, tempData);

            tempContainer.ReadData(isAtp);
            // With no stored XML list, /atp writes fresh default data and continues, while a
            // normal run gives up.
            if (tempContainer.RegistryData.Rr.X.Count <= 0)
            {
                if (isAtp)
                {
                    registryContainer.InitData(isAtp);
                    registryContainer.WriteData(isAtp);
                }
                else
                {
                    return false; //error: there's no reason to display the main form
                }
            }
            
            tempContainer.FillTxt();
            registryContainer.ReadData(isAtp);
            var runDialog = new RunDialog(registryUtilities, registryContainer.RegistryData, isAtp, registryRun, true);
            
            if (runDialog.ShowDialog(this) != DialogResult.OK)
            {
                return false; //error: there's no reason to display the main form
            }
            
            // From here on, the dialog's choices are what get checked and stored.
            registryContainer.RegistryData = runDialog.RegistryData;
            registryContainer.ClearRr();

            //check to see if the rpx files exist and clear the check boxes if not; make sure Sst is not set for nesting
            if (registryContainer.RegistryData.Rd.SHTText == null)
                registryContainer.RegistryData.Rd.SHTActive = false;

            string fileName;
            
            if (registryContainer.RegistryData.Rd.SHTActive)
            {                
                fileName = registryContainer.RegistryData.Rd.SHTText.Trim();
                if (fileName.Length > 0)
                {
                    var savedName = fileName;
                    fileName = Utilities.AddPrefixSuffix(fileName.ToLower(), registryUtilities.GetReportsDirectory(), ".rpx");
                    
                    // A report counts as found only when ReportFileExists returns more than one
                    // character. The trimmed name as typed, not the resolved path, is stored back.
                    if (registryUtilities.ReportFileExists(fileName, registryUtilities.GetReportsDirectory()).Length > 1)
                    {
                        registryContainer.RegistryData.Rd.SHTText = savedName;
                    }
                    else
                    {
                        fileName = Utilities.AddPrefixSuffix(fileName, registryUtilities.GetReportsDirectory(), ".rpx");
                        // A slot whose report is missing is switched off with a warning, so the
                        // slots that remain can still run.
                        registryContainer.RegistryData.Rd.SHTActive = false;
                        ShowFileNotFoundMessage(fileName);
                    }
                }
            }

            if (registryContainer.RegistryData.Rd.PRTText == null)
                registryContainer.RegistryData.Rd.PRTActive = false;

            if (registryContainer.RegistryData.Rd.PRTActive)
            {                
                fileName = registryContainer.RegistryData.Rd.PRTText.Trim();
                if (fileName.Length > 0)
                {
                    var savedName = fileName;
                    fileName = Utilities.AddPrefixSuffix(fileName.ToLower(), registryUtilities.GetReportsDirectory(), ".rpx");
                    
                    if (registryUtilities.ReportFileExists(fileName, registryUtilities.GetReportsDirectory()).Length > 1)
                    {
                        registryContainer.RegistryData.Rd.PRTText = savedName;
                    }
                    else
                    {
                        fileName = Utilities.AddPrefixSuffix(fileName, registryUtilities.GetReportsDirectory(), ".rpx");
                        registryContainer.RegistryData.Rd.PRTActive = false;
                        ShowFileNotFoundMessage(fileName);
                    }
                }
            }
            
            // The SST slot is never run in this mode.
            registryContainer.RegistryData.Rd.SSTActive = false;

            if (registryContainer.RegistryData.Rd.USEText == null)
            {
                registryContainer.RegistryData.Rd.USEActive = false;
            }
                        
            if (registryContainer.RegistryData.Rd.USEActive)
            {                
                fileName = registryContainer.RegistryData.Rd.USEText.Trim();                
                
                if (fileName.Length > 0)
                {
                    var savedName = fileName;
                    fileName = Utilities.AddPrefixSuffix(fileName.ToLower(), registryUtilities.GetReportsDirectory(), ".rpx");

                    if (registryUtilities.ReportFileExists(fileName, registryUtilities.GetReportsDirectory()).Length > 1)
                    {
                        registryContainer.RegistryData.Rd.USEText = savedName;
                    }
                    else
                    {
                        fileName = Utilities.AddPrefixSuffix(fileName, registryUtilities.GetReportsDirectory(), ".rpx");
                        registryContainer.RegistryData.Rd.USEActive = false;
                        ShowFileNotFoundMessage(fileName);
                    }
                }
            }

            // If all three slots were switched off, there is nothing to run.
            if (!registryContainer.RegistryData.Rd.SHTActive && !registryContainer.RegistryData.Rd.PRTActive && !registryContainer.RegistryData.Rd.USEActive)
            {
                return false;
            }

            // Stored before loading, so the checked choices persist even if a later step fails.
            registryContainer.WriteData(isAtp);

            var arLoad = new ArrayList();
            var arRpx = new ArrayList();
            var arTxt = new ArrayList();

            //disable the xml file if it is not set
            if (registryContainer.RegistryData.Rd.XMLText == null)
            {
                registryContainer.RegistryData.Rd.XMLActive = false;
            }

            // An active XML choice replaces the whole stored XML list with that one file, so each
            // active slot runs once against it.
            if (registryContainer.RegistryData.Rd.XMLActive)
            {
                tempContainer.RegistryData.Rr.X.Clear();
                tempContainer.RegistryData.Rr.X.Add(registryContainer.RegistryData.Rd.XMLText);
            }

            for (int i = 0; i < tempContainer.RegistryData.Rr.X.Count; i++)
            {
                for (int j = 1; j <= 3; j++)
                {
                    if (j == 1 && !registryContainer.RegistryData.Rd.SHTActive)
                    {
                        continue;
                    }

                    if (j == 2 && !registryContainer.RegistryData.Rd.PRTActive)
                    {
                        continue;
                    }

                    if (j == 3 && !registryContainer.RegistryData.Rd.USEActive)
                    {
                        continue;
                    }

                    var xFile = tempContainer.RegistryData.Rr.X[i].ToString().Trim();
                    xFile = Utilities.AddPrefixSuffix(xFile.ToLower(), registryUtilities.GetXmlDirectory(), ".xml");
                    
                    // A missing XML file stops the whole run. Nothing has been loaded yet, because
                    // loading waits for the second loop.
                    if (!File.Exists(xFile))
                    {
                        ShowFileNotFoundMessage(xFile);
                        return false;
                    }

                    string rFile;
                    
                    if (j == 1 && registryContainer.RegistryData.Rd.SHTText.Length > 1)
                    {
                        rFile = registryContainer.RegistryData.Rd.SHTText;
                        // The margin slots used here are 1 for SHT, 2 for PRT and 4 for USE; 3
                        // belongs to SST in CheckRPT.
                        argMarginIndexList.Add(1);
                        arLoad.Add(xFile);
                    }
                    else if (j == 2 && registryContainer.RegistryData.Rd.PRTText.Length > 1)
                    {
                        rFile = registryContainer.RegistryData.Rd.PRTText;
                        argMarginIndexList.Add(2);
                        arLoad.Add(xFile);
                    }
                    else if (j == 3 && registryContainer.RegistryData.Rd.USEText.Length > 1)
                    {
                        rFile = registryContainer.RegistryData.Rd.USEText;
                        argMarginIndexList.Add(4);
                        arLoad.Add(xFile);
                    }
                    else
                    {
                        // An active slot with a report name of one character or fewer ends the
                        // run.
                        return false;
                    }

                    fileName = rFile.Trim();
                    rFile = Utilities.AddPrefixSuffix(rFile.ToLower(), registryUtilities.GetReportsDirectory(), ".rpx");

                    string reportLocation = registryUtilities.ReportFileExists(rFile, registryUtilities.GetReportsDirectory());
                    if (reportLocation.Length < 1)
                    {
                        rFile = Utilities.AddPrefixSuffix(rFile, registryUtilities.GetReportsDirectory(), ".rpx");
                        ShowFileNotFoundMessage(rFile);
                        return false;
                    }

                    arRpx.Add(reportLocation);
                    var caption = Path.GetFileNameWithoutExtension(fileName).Trim();
                    // The caption is the report name with the entry's T text in parentheses when
                    // that text is longer than one character; for example "weekly" with T "A2"
                    // gives "weekly (A2)".
                    var tFile = tempContainer.RegistryData.Rr.T[i].ToString().Trim();
                    
                    if (tFile.Length > 1)
                    {
                        arTxt.Add(caption + " (" + tFile + ")");
                    }
                    else
                    {
                        arTxt.Add(caption);
                    }
                }
            }

            // Returns false when the loops queued no load.
            if (arRpx.Count <= 0)
            {
                return false;  //error: there's no reason to display the main form
            }

            // xmlString and txtString are set before each load, because LoadReport and CheckRPT
            // read them rather than taking them as parameters.
            for (int i = 0; i < arRpx.Count; i++)
            {
                var marginIndex = (int)argMarginIndexList[i];
                txtString = arTxt[i].ToString();
                xmlString = arLoad[i].ToString();
                LoadReport(arRpx[i].ToString().ToLower(), marginIndex);
            }

            // Empties the argument lists and, under /x, closes the form.
            CleanupOnExit();
                        
            arLoad.Clear();
            arRpx.Clear();
            arTxt.Clear();

            return true;
        }

        /// <summary>
        /// Handles /rr without /p: it loads each stored report R[i] with the XML file X[i] and
        /// caption T[i], using the layout's own margins. It needs both R and X to be non-empty. Any
        /// missing file stops the run before anything is loaded.
        /// </summary>
        private bool ProcessRegistryRun()
        {
            argList.Clear();
            argMarginIndexList.Clear();
            
            registryContainer.ReadData(isAtp);
            
            if (registryContainer.RegistryData.Rr.R.Count <= 0 || registryContainer.RegistryData.Rr.X.Count <= 0)
            {
                return false;
            }
            
            // The loop below reads X[i] and T[i] for every index of R, so those lists must be at
            // least as long as R by then; these two calls run first.
            registryContainer.PadXmlWithPrevious();
            registryContainer.FillTxt();

            var arLoad = new ArrayList();
            var arRpx = new ArrayList();
            var arTxt = new ArrayList();
            string rpxFile;
            string lcase;
            string tFile;

            for (int i = 0; i < registryContainer.RegistryData.Rr.R.Count; i++)
            {
                var xFile = registryContainer.RegistryData.Rr.X[i].ToString().Trim();
                xFile = Utilities.AddPrefixSuffix(xFile.ToLower(), registryUtilities.GetXmlDirectory(), ".xml");
                
                if (!File.Exists(xFile))
                {
                    ShowFileNotFoundMessage(xFile);
                    return false;
                }

                argMarginIndexList.Add(-1);
                arLoad.Add(xFile);
                rpxFile = registryContainer.RegistryData.Rr.R[i].ToString().Trim();
                lcase = rpxFile.ToLower();
                rpxFile = Utilities.AddPrefixSuffix(lcase, registryUtilities.GetReportsDirectory(), ".rpx");
                
                // A report under an \msc\ folder switches LoadMenus to the MSC directory.
                if (lcase.Contains(@"\msc\"))
                {
                    isMsc = true;
                }

                string reportLocation = registryUtilities.ReportFileExists(rpxFile, registryUtilities.GetReportsDirectory());
                
                if (reportLocation.Length < 1)
                {
                    rpxFile = Utilities.AddPrefixSuffix(rpxFile, registryUtilities.GetReportsDirectory(), ".rpx");
                    ShowFileNotFoundMessage(rpxFile);
                    return false;
                }

                arRpx.Add(reportLocation);
                lcase = Path.GetFileNameWithoutExtension(rpxFile).Trim();
                // The file name is added only to grow the list by one and is blanked at once. The
                // caption is the T entry when longer than one character, otherwise empty, so
                // LoadReport falls back to the report's own name.
                arTxt.Add(lcase);
                arTxt[i] = string.Empty;

                tFile = registryContainer.RegistryData.Rr.T[i].ToString().Trim();
                
                if (tFile.Length > 1)
                {
                    arTxt[i] = tFile;
                }
            }

            for (int i = 0; i < arRpx.Count; i++)
            {
                var marginIndex = (int)argMarginIndexList[i];
                txtString = arTxt[i].ToString();
                xmlString = arLoad[i].ToString();
                
                LoadReport(arRpx[i].ToString().ToLower(), marginIndex);
            }

            CleanupOnExit();
                        
            arLoad.Clear();
            arRpx.Clear();
            arTxt.Clear();
            
            return true;
        }

        /// <summary>
        /// Handles /p or /x without /rr. Report names on the command line are sorted by
        /// ReportTypeOfPath into the dialog's SHT, PRT, SST or USE slot and an XML name fills the XML
        /// slot; the choices are saved and then run through ShowRunDialog. disp is false for /x
        /// alone, which runs without showing the dialog and also disables File, Run.
        /// </summary>
        private bool ProcessPrompt(bool disp)
        {
            string arg;
            // Slot indexes match the mapping below: 1 XML, 2 SHT, 3 PRT, 4 SST, 5 USE.
            var active = new bool[7] {false, false, false, false, false, false, false};
            var texts = new string[7] {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};

            var bNesting = false;
            var bPrompt = false;
            // /x alone runs without the dialog and also disables File, Run.
            isNoRun = !disp;

            foreach (var argObject in argList)
            {
                arg = argObject.ToString();
                var lcase = arg.ToLower();
                
                if (Path.GetExtension(lcase).ToLower() != ".xml")
                {
                    // an rpx file
                    arg = Utilities.AddPrefixSuffix(lcase, registryUtilities.GetReportsDirectory(), ".rpx");
                    string s = registryUtilities.ReportFileExists(arg, registryUtilities.GetReportsDirectory());
                    
                    if (s.Length < 1)
                    {
                        arg = Utilities.AddPrefixSuffix(arg, registryUtilities.GetReportsDirectory(), ".rpx");
                        ShowFileNotFoundMessage(arg);
                        continue;
                    }

                    // The ReportTypeOfPath code picks the slot: 1 or 11 is SHT, 2 or 22 is PRT, -3
                    // or 33 is SST, and any negative value is USE. So -3 fills both SST and USE.
                    // Any other positive code leaves the report unassigned.
                    var reportType = Utilities.ReportTypeOfPath(s);

                    if (reportType == 1 || reportType == 11)
                    {
                        bNesting = true;
                        texts[2] = s;
                        active[2] = true;
                    }
                    
                    if (reportType == 2 || reportType == 22)
                    {
                        bNesting = true;
                        texts[3] = s;
                        active[3] = true;
                    }
                    
                    if (reportType == -3 || reportType == 33)
                    {
                        bNesting = true;
                        texts[4] = s;
                        active[4] = true;
                    }
                    
                    if (reportType < 0)
                    {
                        bNesting = true;
                        active[5] = true;
                        texts[5] = s;
                    }
                }
            }

            // If any report was assigned, only those slots are used. Otherwise the saved data,
            // after InitData, is read and its slots are copied in.
            if (bNesting)
            {
                bPrompt = true;
            }
            else
            {
                // prompt the user for an xml file
                registryContainer.InitData(isAtp);
                registryContainer.ReadData(isAtp);
                registryContainer.ClearRr();
                active[1] = registryContainer.RegistryData.Rd.XMLActive;
                active[2] = registryContainer.RegistryData.Rd.SHTActive;
                active[3] = registryContainer.RegistryData.Rd.PRTActive;
                active[4] = registryContainer.RegistryData.Rd.SSTActive;
                active[5] = registryContainer.RegistryData.Rd.USEActive;

                texts[1] = registryContainer.RegistryData.Rd.XMLText;
                texts[2] = registryContainer.RegistryData.Rd.SHTText;
                texts[3] = registryContainer.RegistryData.Rd.PRTText;
                texts[4] = registryContainer.RegistryData.Rd.SSTText;
                texts[5] = registryContainer.RegistryData.Rd.USEText;
            }

            // XML arguments are handled after the reports and replace slot 1; the last existing
            // file wins, and any valid one forces the choices to be saved.
            foreach (var argObject in argList)
            {
                arg = argObject.ToString();                
                var lcase = arg.ToLower();
                
                if (Path.GetExtension(lcase).ToLower() != ".xml")
                {
                    continue;
                }

                // an xml file
                arg = Utilities.AddPrefixSuffix(lcase, registryUtilities.GetXmlDirectory(), ".xml");
                if (!File.Exists(arg))
                {
                    ShowFileNotFoundMessage(arg);
                }
                else
                {
                    bPrompt = true;
                    active[1] = true;
                    texts[1] = arg;
                }
            }

            // Nothing is written unless a report or an existing XML file came from the command
            // line.
            if (bPrompt)
            {
                registryContainer.RegistryData.Rd.XMLActive = active[1];
                registryContainer.RegistryData.Rd.SHTActive = active[2];
                registryContainer.RegistryData.Rd.PRTActive = active[3];
                registryContainer.RegistryData.Rd.SSTActive = active[4];
                registryContainer.RegistryData.Rd.USEActive = active[5];
                registryContainer.RegistryData.Rd.XMLText = texts[1];
                registryContainer.RegistryData.Rd.SHTText = texts[2];
                registryContainer.RegistryData.Rd.PRTText = texts[3];
                registryContainer.RegistryData.Rd.SSTText = texts[4];
                registryContainer.RegistryData.Rd.USEText = texts[5];
                registryContainer.WriteData(isAtp);
            }
            
            // ShowRunDialog rereads the data just written, so the dialog, or the silent run under
            // /x, starts from these choices.
            return ShowRunDialog(disp, true);
        }

        /// <summary>
        /// Shows a modal warning with the name upper-cased, so during a batch run each missing file
        /// waits until it is dismissed.
        /// </summary>
        private void ShowFileNotFoundMessage(string filename)
        {
            MessageBox.Show(filename.ToUpper() + "\n" + SharedResources.file_not_found, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns the chosen XML path, or an empty string when the dialog is cancelled.
        /// </summary>
        private string ShowOpenXml()
        {
            dlgOpenFile.Filter = StringConstants.Xml;
            dlgOpenFile.DefaultExt = "xml";
            dlgOpenFile.InitialDirectory = registryUtilities.GetXmlDirectory();
            dlgOpenFile.CheckFileExists = true;
            dlgOpenFile.FileName = string.Empty;
            dlgOpenFile.Title = SharedResources.Open;

            if (dlgOpenFile.ShowDialog(this) == DialogResult.OK)
            {
                return dlgOpenFile.FileName;
            }
            
            return string.Empty;
        }
        
        /// <summary>
        /// Used by File, Run with the full dialog and by ProcessPrompt with nesting slots only. It
        /// reads the stored choices, shows the dialog when disp is true, and saves the result. It
        /// then queues the reports: RPX alone with margin -1, or else SHT (1) and PRT (2), or else
        /// SST (3). USE (4) is added in every case. All queued reports share one XML file. The
        /// result tells whether anything was queued.
        /// </summary>
        private bool ShowRunDialog(bool disp, bool nestingOnly)
        {
            registryContainer.ReadData(isAtp);
            registryContainer.ClearRr();
            var runDialog = new RunDialog(registryUtilities, registryContainer.RegistryData, isAtp, registryRun, nestingOnly);

            // When disp is false, the dialog is built but never shown, and its RegistryData is
            // taken as it stands.
            if (disp && runDialog.ShowDialog(this) != DialogResult.OK)
            {
                return false; //error: there's no reason to display the main form
            }

            registryContainer.RegistryData = runDialog.RegistryData;
            registryContainer.WriteData(isAtp);
            
            argMarginIndexList.Clear();
            argList.Clear();
            // Cleared so that an XML file from an earlier run is not reused unless the XML slot is
            // active now.
            xmlString = string.Empty;
            string reportName;

            if (runDialog.RegistryData.Rd.XMLActive && runDialog.RegistryData.Rd.XMLText != null)
            {
                reportName = runDialog.RegistryData.Rd.XMLText.Trim();
                if (reportName.Length > 0)
                {
                    var current = reportName.ToLower();
                    reportName = Utilities.AddPrefixSuffix(current, registryUtilities.GetXmlDirectory(), ".xml");
                    if (File.Exists(reportName))
                    {
                        xmlString = reportName;
                    }
                    else
                    {
                        xmlString = string.Empty;
                        ShowFileNotFoundMessage(reportName);
                    }
                }
            }

            if (runDialog.RegistryData.Rd.RPXActive)
            {
                if (runDialog.RegistryData.Rd.RPXActive && runDialog.RegistryData.Rd.RPXText != null)
                {
                    reportName = runDialog.RegistryData.Rd.RPXText.Trim();
                    if (reportName.Length > 0)
                    {
                        var current = reportName.ToLower();
                        reportName = Utilities.AddPrefixSuffix(current, registryUtilities.GetReportsDirectory(), ".rpx");
                        string s = registryUtilities.ReportFileExists(reportName, registryUtilities.GetReportsDirectory());

                        if (s.Length < 1)
                        {
                            reportName = Utilities.AddPrefixSuffix(reportName, registryUtilities.GetReportsDirectory(), ".rpx");
                            ShowFileNotFoundMessage(reportName);
                        }

                        argMarginIndexList.Add(-1);
                        argList.Add(s);
                    }
                }
            }
            else if (runDialog.RegistryData.Rd.SHTActive || runDialog.RegistryData.Rd.PRTActive)
            {
                if (runDialog.RegistryData.Rd.SHTActive && runDialog.RegistryData.Rd.SHTText != null)
                {
                    reportName = runDialog.RegistryData.Rd.SHTText.Trim();
                    if (reportName.Length > 0)
                    {
                        var current = reportName.ToLower();
                        reportName = Utilities.AddPrefixSuffix(current, registryUtilities.GetReportsDirectory(), ".rpx");
                        string s = registryUtilities.ReportFileExists(reportName, registryUtilities.GetReportsDirectory());

                        if (s.Length < 1)
                        {
                            reportName = Utilities.AddPrefixSuffix(reportName, registryUtilities.GetReportsDirectory(), ".rpx");
                            ShowFileNotFoundMessage(reportName);
                        }
                        else
                        {
                            argMarginIndexList.Add(1);
                            argList.Add(s);
                        }
                    }
                }

                if (runDialog.RegistryData.Rd.PRTActive && runDialog.RegistryData.Rd.PRTText != null)
                {
                    reportName = runDialog.RegistryData.Rd.PRTText.Trim();
                    if (reportName.Length > 0)
                    {
                        var current = reportName.ToLower();
                        reportName = Utilities.AddPrefixSuffix(current, registryUtilities.GetReportsDirectory(), ".rpx");
                        string s = registryUtilities.ReportFileExists(reportName, registryUtilities.GetReportsDirectory());
                        
                        if (s.Length < 1)
                        {
                            reportName = Utilities.AddPrefixSuffix(reportName, registryUtilities.GetReportsDirectory(), ".rpx");
                            ShowFileNotFoundMessage(reportName);
                        }
                        else
                        {
                            argMarginIndexList.Add(2);
                            argList.Add(s);
                        }
                    }
                }
            }
            else if (runDialog.RegistryData.Rd.SSTActive && runDialog.RegistryData.Rd.SSTText != null)
            {
                reportName = runDialog.RegistryData.Rd.SSTText.Trim();
                if (reportName.Length > 0)
                {
                    var current = reportName.ToLower();
                    reportName = Utilities.AddPrefixSuffix(current, registryUtilities.GetReportsDirectory(), ".rpx");
                    string fileName = registryUtilities.ReportFileExists(reportName, registryUtilities.GetReportsDirectory());
                    
                    if (fileName.Length < 1)
                    {
                        reportName = Utilities.AddPrefixSuffix(reportName, registryUtilities.GetReportsDirectory(), ".rpx");
                        ShowFileNotFoundMessage(reportName);
                    }
                    else
                    {
                        argMarginIndexList.Add(3);
                        argList.Add(fileName);
                    }
                }
            }

            if (runDialog.RegistryData.Rd.USEActive && runDialog.RegistryData.Rd.USEText != null)
            {
                reportName = runDialog.RegistryData.Rd.USEText.Trim();
                if (reportName.Length > 0)
                {
                    var current = reportName.ToLower();
                    reportName = Utilities.AddPrefixSuffix(current, registryUtilities.GetReportsDirectory(), ".rpx");
                    string fileName = registryUtilities.ReportFileExists(reportName, registryUtilities.GetReportsDirectory());
                    
                    if (fileName.Length < 1)
                    {
                        reportName = Utilities.AddPrefixSuffix(reportName, registryUtilities.GetReportsDirectory(), ".rpx");
                        ShowFileNotFoundMessage(reportName);
                    }
                    else
                    {
                        argMarginIndexList.Add(4);
                        argList.Add(fileName);
                    }
                }
            }

            // False when nothing was queued; Main then exits without a window, while File, Run
            // ignores the result.
            var result = argList.Count > 0;

            if (result)
            {
                int i = 0;
                foreach (var argObject in argList)
                {
                    int marginIndex = (int)argMarginIndexList[i++];
                    reportName = argObject.ToString();
                    var current = reportName.ToLower();
                    LoadReport(current, marginIndex);
                }
            }

            // exit the app if needed
            CleanupOnExit();
            
            return result;
        }

        /// <summary>
        /// Handles one set of controls named IMAGE_FILENAME, IMAGE_HOLDER and IMAGE_NOT_FOUND, each
        /// followed by the suffix, such as IMAGE_HOLDER_2. It returns false when the text box or
        /// picture is missing or of the wrong type, which ends OnCheckForImage's loop. It returns
        /// true once the set is handled, even if no image was found.
        /// </summary>
        private bool CheckForImage(Detail detail, string suffix)
        {
            Label labelControl = null;
            TextBox textBox = null;
            Picture picture = null;
            var labelName = "IMAGE_FILENAME";
            var pictureName = "IMAGE_HOLDER";
            var notFoundName = "IMAGE_NOT_FOUND";
            if (suffix.Length > 1)
            {
                labelName += suffix;
                pictureName += suffix;
                notFoundName += suffix;
            }

            string imagePath = null;
            image = null;

            //check for a TextBox control "IMAGE_FILENAME"
            ARControl textControl;
            try
            {
                // A lookup that throws is captured as a warning and treated like a missing
                // control.
                textControl = detail.Controls[labelName];
            }
            catch (Exception e)
            {
                exceptionDispatchService.Capture(e, Severity.Warning);
                return false; 
            }
            if (textControl == null)
            {
                return false;
            }

            //check for a Picture control "IMAGE_HOLDER"
            ARControl photoControl;
            try
            {
                photoControl = detail.Controls[pictureName];
            }
            catch (Exception e)
            {
                exceptionDispatchService.Capture(e, Severity.Warning);
                return false; 
            }
            if (photoControl == null)
            {
                return false;
            }

            //check for a Label control "IMAGE_NOT_FOUND"
            ARControl notFoundControl;
            try
            {
                notFoundControl = detail.Controls[notFoundName];
            }
            catch (Exception e)
            {
                exceptionDispatchService.Capture(e, Severity.Warning);
                // The not-found label is optional; without it, the set is still processed.
                notFoundControl = null;
            }

            //hide the image name if it is the right type
            if (textControl.GetType().ToString() == "GrapeCity.ActiveReports.SectionReportModel.TextBox")
            {
                textBox = textControl as TextBox;
                if (textBox != null)
                {
                    // The file name is a data value and is hidden, so only the picture prints.
                    textBox.Visible = false;   //set control invisible if found
                }
            }
            else
            {
                MessageBox.Show(SharedResources.MustBeATextBox, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            //show the image if it is the right type
            if (photoControl.GetType().ToString() == "GrapeCity.ActiveReports.SectionReportModel.Picture")
            {
                picture = photoControl as Picture;
                if (picture != null)
                {
                    // Both controls are made visible here; the final visibility is decided once
                    // the image load has succeeded or failed.
                    picture.Visible = true;
                }
            }
            else
            {
                MessageBox.Show(SharedResources.MustBeAPicture, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            //if there's a "image is not found" label, see if we have to display it
            if (notFoundControl != null)
            {
                if (notFoundControl.GetType().ToString() == "GrapeCity.ActiveReports.SectionReportModel.Label")
                {
                    labelControl = notFoundControl as Label;
                    if (labelControl != null)
                    {
                        labelControl.Visible = true;
                    }
                }
                else
                {
                    MessageBox.Show(SharedResources.MustBeALabel, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            if (textBox != null && textBox.Value != null)
            {
                try
                {
                    string text = textBox.Value.ToString().Trim();

                    if (text != null && text.Length >= 1)
                    {
                        // A value without an extension gets ".BMP"; for example "logo" becomes
                        // "logo.BMP".
                        if (!Path.HasExtension(text))
                        {
                            text += ".BMP";
                        }

                        // The lookup order is the path as given, then FindInReportsFolder (null
                        // when not found), then the same file name in the current XML file's
                        // folder. For example, with xmlString "c:\data\a.xml" and the value
                        // "img\logo.bmp", the last try is "c:\data\logo.bmp".
                        if (!File.Exists(text))
                        {
                            string s = registryUtilities.FindInReportsFolder(text);

                            if (s != null)
                            {
                                text = s;
                            }
                        }

                        if (File.Exists(text))
                        {
                            imagePath = text;
                        }
                        else
                        {
                            var test = Path.GetDirectoryName(xmlString) + @"\" + Path.GetFileName(text);

                            if (File.Exists(test))
                            {
                                imagePath = test;
                            }
                            else
                            {
                                ShowFileNotFoundMessage(text);
                            }

                        }
                    }
                }
                catch (Exception e)
                {
                    exceptionDispatchService.Capture(e, Severity.Warning);
                    imagePath = null;
                }
            }

            //load and display the image, and display the "image not found" label if needed
            if (imagePath != null)
            {
                try
                {
                    image = Image.FromFile(imagePath);
                }
                catch (Exception e)
                {
                    exceptionDispatchService.Capture(e, Severity.Warning);
                    image = null;
                }
            }

            // A loaded image fills the picture and hides the label. With no image, the picture is
            // emptied and hidden and the label is shown.
            if (image != null)
            {
                if (labelControl != null)
                {
                    labelControl.Visible = false;
                }
                
                if (picture != null)
                {
                    picture.Image = image;  //display the image
                }
            }
            else
            {
                if (labelControl != null)
                {
                    labelControl.Visible = true;
                }
                
                if (picture != null)
                {
                    picture.Image = null;
                    picture.Visible = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Prepares one loaded layout before it runs. marginIndex 1 to 4 copies that slot's margins
        /// and gutter from the registry, and any other value, such as -1, leaves them alone. It
        /// then resolves the XML file, requires a Detail section that has controls, hooks the image
        /// handler and loads subreports recursively. A false result makes LoadReport drop the
        /// report.
        /// </summary>
        private bool CheckRPT(string prefix, SectionReport rpt, int marginIndex)
        {
            // set the report's margins to the RegistryData.xxxMargins (xxx = SHT, PRT, etc.)
            if (marginIndex == 1)
            {
                rpt.PageSettings.Margins.Top = registryContainer.RegistryData.SHTMargins.Top;
                rpt.PageSettings.Margins.Bottom = registryContainer.RegistryData.SHTMargins.Bottom;
                rpt.PageSettings.Margins.Left = registryContainer.RegistryData.SHTMargins.Left;
                rpt.PageSettings.Margins.Right = registryContainer.RegistryData.SHTMargins.Right;
                rpt.PageSettings.Gutter = registryContainer.RegistryData.SHTMargins.Gutter;

                if (rpt.PageSettings.Orientation == PageOrientation.Portrait)
                {
                    // For portrait pages the print width is the paper width less the side margins;
                    // a paper width of 8.5 with margins of 1 and 0.75 gives 6.75, in the report's
                    // units.
                    rpt.PrintWidth = rpt.PageSettings.PaperWidth - rpt.PageSettings.Margins.Left - rpt.PageSettings.Margins.Right;
                }
            }

            if (marginIndex == 2)
            {
                rpt.PageSettings.Margins.Top = registryContainer.RegistryData.PRTMargins.Top;
                rpt.PageSettings.Margins.Bottom = registryContainer.RegistryData.PRTMargins.Bottom;
                rpt.PageSettings.Margins.Left = registryContainer.RegistryData.PRTMargins.Left;
                rpt.PageSettings.Margins.Right = registryContainer.RegistryData.PRTMargins.Right;
                rpt.PageSettings.Gutter = registryContainer.RegistryData.PRTMargins.Gutter;

                if (rpt.PageSettings.Orientation == PageOrientation.Portrait)
                {
                    rpt.PrintWidth = rpt.PageSettings.PaperWidth - rpt.PageSettings.Margins.Left - rpt.PageSettings.Margins.Right;
                }
            }

            if (marginIndex == 3)
            {
                rpt.PageSettings.Margins.Top = registryContainer.RegistryData.SSTMargins.Top;
                rpt.PageSettings.Margins.Bottom = registryContainer.RegistryData.SSTMargins.Bottom;
                rpt.PageSettings.Margins.Left = registryContainer.RegistryData.SSTMargins.Left;
                rpt.PageSettings.Margins.Right = registryContainer.RegistryData.SSTMargins.Right;
                rpt.PageSettings.Gutter = registryContainer.RegistryData.SSTMargins.Gutter;

                if (rpt.PageSettings.Orientation == PageOrientation.Portrait)
                {
                    rpt.PrintWidth = rpt.PageSettings.PaperWidth - rpt.PageSettings.Margins.Left - rpt.PageSettings.Margins.Right;
                }
            }

            if (marginIndex == 4)
            {
                rpt.PageSettings.Margins.Top = registryContainer.RegistryData.USEMargins.Top;
                rpt.PageSettings.Margins.Bottom = registryContainer.RegistryData.USEMargins.Bottom;
                rpt.PageSettings.Margins.Left = registryContainer.RegistryData.USEMargins.Left;
                rpt.PageSettings.Margins.Right = registryContainer.RegistryData.USEMargins.Right;
                rpt.PageSettings.Gutter = registryContainer.RegistryData.USEMargins.Gutter;

                if (rpt.PageSettings.Orientation == PageOrientation.Portrait)
                {
                    rpt.PrintWidth = rpt.PageSettings.PaperWidth - rpt.PageSettings.Margins.Left - rpt.PageSettings.Margins.Right;
                }
            }

            // Set for every report and subreport, whatever marginIndex is.
            rpt.PageSettings.MirrorMargins = true;  //mirror the margins for gutters
            
            if (rpt.DataSource == null)
            {
                //if no DataSource, warn the user so he can put it in later
                MessageBox.Show(SharedResources.no_datasource, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // No data source is a hard stop; the report is not run.
                return false;
            }

            // check the file name in the datasource to see if it is right
            // Only an XMLDataSource has its file located and rewritten; any other data source type
            // passes through unchanged.
            if (rpt.DataSource.GetType() == typeof(XMLDataSource))
            {
                // Only an XMLDataSource of this exact type reaches this branch.
                var dataSource = (XMLDataSource)rpt.DataSource;

                //set the xml file directory
                if (xmlString.Length > 0)
                {
                    // A chosen XML file replaces whatever path the layout stored.
                    dataSource.FileURL = xmlString;
                }

                //get the file and see if it is there
                var saveFile = dataSource.FileURL;         //save a copy for error message

                // Lookup order is the path as given, then FindInReportsFolder, then the bare name
                // in the XML folder, then the remembered override, and last an open dialog.
                var cur = Utilities.AddPrefixSuffix(dataSource.FileURL, registryUtilities.GetXmlDirectory(), ".xml");

                if (!File.Exists(cur))
                {
                    var test = registryUtilities.FindInReportsFolder(cur);

                    if (test != null)
                    {
                        cur = test;
                    }
                }
                
                if (!File.Exists(cur))
                {
                    // For a layout pointing at a missing "c:\old\orders.xml", this tries "orders"
                    // in the XML folder, then FindInReportsFolder on that path.
                    var currentName = Path.GetFileNameWithoutExtension(cur);
                    var localXmlFile = Utilities.AddPrefixSuffix(currentName, registryUtilities.GetXmlDirectory(), ".xml");
                    
                    if (!File.Exists(localXmlFile))
                    {
                        string s = registryUtilities.FindInReportsFolder(localXmlFile);

                        if (s != null)
                        {
                            localXmlFile = s;
                        }
                    }

                    if (File.Exists(localXmlFile))
                    {
                        cur = localXmlFile;
                    }
                    else if (xmlOverride.Length > 1)
                    {
                        cur = xmlOverride;
                    }
                    else
                    {
                        //warn the user that the default xml file doesn't exist
                        ShowFileNotFoundMessage(saveFile);
                        var fileName = ShowOpenXml();

                        if (fileName.Length < 1)
                        {
                            return false;
                        }
                        
                        var localFile = Utilities.AddPrefixSuffix(fileName, registryUtilities.GetXmlDirectory(), ".xml");

                        if (File.Exists(localFile))
                        {
                            // Only the first pick is remembered until the next LoadReport clears
                            // it.
                            if (xmlOverride.Length < 1)
                            {
                                xmlOverride = localFile;
                            }
                            
                            cur = localFile;
                        }
                        else
                        {
                            ShowFileNotFoundMessage(localFile);
                            return false;
                        }
                    }
                }

                // Checked after the file is resolved, so the user may already have picked a file
                // when this fails.
                if (dataSource.RecordsetPattern.Length <= 0)
                {
                    //if no recordset pattern, let the user know
                    MessageBox.Show(SharedResources.no_pattern, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                // The resolved path is written back, so the run reads the file that was found.
                dataSource.FileURL = cur;
            }

            //get the Detail Section
            var section = (Detail)rpt.Sections["Detail"];
            if (section == null)
            {
                //rename the Section..
                MessageBox.Show(SharedResources.renameDetail, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            int count = section.Controls.Count;

            if (count <= 0)
            {
                //the "detail" section is empty, so warn the user
                MessageBox.Show(SharedResources.no_controls, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // Hooked before subreports are handled; each subreport's own Detail is hooked in its
            // recursive call.
            section.Format += OnCheckForImage;

            //check the controls in the Section..
            for (int i = 0; i < count; i++)
            {
                var control = section.Controls[i];

                //check for subreports
                if (control.GetType().ToString() == "GrapeCity.ActiveReports.SectionReportModel.SubReport")
                {
                    var subReport = (SubReport)control;

                    // A subreport without a layout name is reported and skipped, and the check
                    // goes on with the other controls.
                    if (subReport.ReportName == null)
                    {
                        MessageBox.Show(SharedResources.RpxWarning, SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }

                    var subName = Path.GetFileNameWithoutExtension(subReport.ReportName);

                    // Subreport file names are expected to start with '-', the same mark that
                    // keeps them out of the menus and out of LoadReport. Other names get a warning
                    // but are still loaded.
                    if (subName.Length > 0 && subName[0] != '-')
                    {
                        MessageBox.Show(string.Format(SharedResources.BadSubReportFileName, subName), SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    var current = Utilities.AddPrefixSuffix(subReport.ReportName, string.Empty, ".rpx");
                    // The subreport is looked up relative to prefix, which starts as the parent
                    // report's folder.
                    var rpxPath = registryUtilities.ReportFileExists(current, prefix);

                    if (rpxPath.Length < 1)
                    {
                        current = Utilities.AddPrefixSuffix(current, registryUtilities.GetReportsDirectory(), ".rpx");
                        ShowFileNotFoundMessage(current);
                        return false;
                    }

                    try
                    {
                        // prefix is reassigned here, so any later subreport in this same Detail is
                        // looked up in this subreport's folder.
                        prefix = Path.GetDirectoryName(rpxPath);
                        var subSectionReport = new SectionReport();
                        using (var reader = XmlReader.Create(rpxPath))
                            subSectionReport.LoadLayout(reader);

                        ActiveReportsScripting.AddScriptReference(subSectionReport);

                        subReport.Report = subSectionReport;

                        // The subreport gets the same margin slot, and a failure at any depth
                        // fails the whole top-level report.
                        if (!CheckRPT(prefix, subSectionReport, marginIndex))
                        {
                            return false;
                        }
                    }
                    catch (ReportException re)
                    {
                        MessageBox.Show(re.ToString());
                    }
                    catch (Exception e)
                    {
                        exceptionDispatchService.Capture(e, Severity.Warning);
                        return false;
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Opens one report as a ViewForm child. A .rpx name is located under the reports
        /// directory, checked with CheckRPT, run and saved to a temporary RDF, which is loaded and
        /// then deleted; any other extension is loaded as a document directly. The caption is the
        /// report's sub-name unless txtString overrides it. Exports are written before the window
        /// is shown. Errors are captured, not thrown, so batch loops carry on to the next report.
        /// </summary>
        private void LoadReport(string reportName, int marginIndex)
        {
            // Cleared so that an XML file picked for an earlier report is not reused for this one.
            xmlOverride = string.Empty;

            // Names starting with '-' mark subreports and backups, which are never opened on their
            // own.
            if (Path.GetFileNameWithoutExtension(reportName).Length > 0 && Path.GetFileNameWithoutExtension(reportName)[0] == '-')
            {
                //it's a subreport or a backup, so warn the user
                MessageBox.Show(SharedResources.subreport + "\n(" + Path.GetFileNameWithoutExtension(reportName).ToLower() + ")", SharedResources.warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                reportName = Utilities.AddPrefixSuffix(reportName, registryUtilities.GetReportsDirectory(), ".rpx");
                
                var extension = Path.GetExtension(reportName);
                var reportFile = reportName;

                // A case-sensitive match; callers pass lowercased names, and names from the
                // Documents menu keep ".rdf", which skips the lookup.
                if (extension.CompareTo(".rpx") == 0)
                {
                    reportFile = registryUtilities.ReportFileExists(reportName, registryUtilities.GetReportsDirectory());
                }

                if (reportFile.Length < 1)
                {
                    reportName = Utilities.AddPrefixSuffix(reportName, registryUtilities.GetReportsDirectory(), ".rpx");
                    ShowFileNotFoundMessage(reportName);
                }
                else
                {
                    // The cursor is restored in the finally block, and also on the early return
                    // when CheckRPT fails.
                    var cursor = Cursor;
                    Cursor = Cursors.WaitCursor;
                    
                    var directory = Path.GetDirectoryName(reportFile);
                    var fileName = Path.GetFileNameWithoutExtension(reportFile);

                    reportName = reportFile.ToLower();

                    try
                    {
                        var haveRpx = Path.GetExtension(reportName).CompareTo(".rpx") == 0;
                        var sectionDoc = new SectionDocument();

                        //if this is an RPX, convert it to RDF
                        if (haveRpx)
                        {
                            //load the rpx layout
                            var section = new SectionReport();
                            using (var reader = XmlReader.Create(reportName))
                                section.LoadLayout(reader);

                            ActiveReportsScripting.AddScriptReference(section);

                            //check & set the rpx file
                            if (!CheckRPT(directory, section, marginIndex))
                            {
                                Cursor = cursor;
                                return;
                            }

                            // Runs the report against its resolved data source; the document is
                            // then saved to a temporary RDF under a "-" name.
                            section.Run();

                            //Save the report as an RDF
                            reportName = registryUtilities.TempName("-ActiveReports_Viewer_Temp", ".RDF");
                            section.Document.Save(reportName);
                        }
                        else
                        {
                            // For an RDF, the extension is added back before ReportSubName builds
                            // the caption.
                            fileName += ".rdf";
                        }

                        //load the report
                        sectionDoc.Load(reportName);

                        // the form title
                        fileName = Utilities.ReportSubName(fileName);

                        // A caption from the registry run lists replaces the report name.
                        if (txtString.Length > 1)
                        {
                            fileName = txtString;
                        }

                        var viewForm = new ViewForm(registryUtilities, sectionDoc, this, fileName, folder);

                        // clean-up the temporary file
                        if (haveRpx)
                        {
                            // The temporary RDF is deleted once the document has been loaded and
                            // the view built.
                            File.Delete(reportName);
                        }

                        // export to pdf (if requested)
                        if (isPdf)
                        {
                            var pdf = new PdfExport();
                            var pdfFile = registryUtilities.TempName(fileName, ".pdf");
                            
                            if (pdfFolder.Length > 0)
                            {
                                // With pdfFolder "c:\out" and caption "weekly", the file is
                                // "c:\out\weekly.pdf"; any existing file is deleted first.
                                pdfFile = pdfFolder + "\\" + fileName + ".pdf";
                            }
                            
                            File.Delete(pdfFile);
                            pdf.Export(sectionDoc, pdfFile);
                        }

                        // export to rtf (if requested)
                        if (isRtf)
                        {
                            var rtf = new RtfExport();
                            var rtfFile = registryUtilities.TempName(fileName, ".rtf");
                            
                            if (rtfFolder.Length > 0)
                            {
                                rtfFile = rtfFolder + "\\" + fileName + ".rtf";
                            }
                            
                            File.Delete(rtfFile);
                            rtf.Export(sectionDoc, rtfFile);
                        }

                        // show it
                        viewForm.Show();
                    }
                    catch (Exception e)
                    {
                        // Captured as an error; it is shown the next time
                        // exceptionDispatchService.Show runs, in OnFormLoad, OnFileOpen or
                        // CleanupOnExit.
                        exceptionDispatchService.Capture(e, Severity.Error);
                    }
                    finally
                    {
                        Cursor = cursor;
                    }
                }
            }
            catch(Exception e)
            {
                exceptionDispatchService.Capture(e, Severity.Error);
            }
        }

        /// <summary>
        /// Runs after each batch of loads. It always empties the argument lists so that OnFormLoad
        /// cannot reload them. Under /x it also clears the XML and caption choices, shows any
        /// captured exceptions and closes the form.
        /// </summary>
        private void CleanupOnExit()
        {
            argMarginIndexList.Clear();
            argList.Clear();

            if (isExit)
            {
                xmlString = string.Empty;
                txtString = string.Empty;

                //check for exceptions
                if (exceptionDispatchService.Show(SharedResources.ExceptionFound + "\n\n", this.Text))
                {
                    this.Close();
                }

                Close();
            }
        }

        #endregion
    }
}
