/*
 * Modal WinForms dialog where the user picks which report layouts and data files to run, with the
 * choices saved into a RegistryData object. On Load it copies the saved flags and texts from
 * RegistryData.Rd into the check boxes and text boxes. It then fills four combo boxes by scanning
 * .rpx files in directories from RegistryUtilities, reselects the saved entries and sets every
 * control's enabled state. The check-box handlers keep Sst exclusive of Sht and Prt, disable the
 * report rows while Rpx is checked, and recompute whether OK may be pressed. OK writes the state
 * back, storing the full path behind each combo selection, and the margin buttons edit
 * RegistryData margins through a child MarginDialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ActiveReports_Common;
using ActiveReports_Viewer.Classes;

namespace ActiveReports_Viewer.Views
{
    /// <summary>
    /// Description of RunDialog.
    /// </summary>
    public class RunDialog : Form
    {
        /// <summary>
        /// Supplies the directories scanned for .rpx files and the starting folders of the
        /// open-file dialog; Load and both select buttons call it again, so it is kept for the
        /// dialog's lifetime.
        /// </summary>
        readonly RegistryUtilities registryUtilities;

        /// <summary>
        /// Localized texts read once at construction: select, margins, ok, cancel and help become
        /// tool tips, open becomes the file dialog's title, and rpx and xml are assigned to the
        /// file dialog's Filter, so they must be in the "description|pattern" Filter format.
        /// </summary>
        readonly string select = SharedResources.Select;
        readonly string margins = SharedResources.margins;
        readonly string ok = SharedResources.Ok;
        readonly string cancel = SharedResources.Cancel;
        readonly string help = SharedResources.Help;
        readonly string open = SharedResources.Open;
        readonly string rpx = StringConstants.Rpx;
        readonly string xml = StringConstants.Xml;

        /// <summary>
        /// Each list holds full .rpx paths in the same order as the items of its matching combo
        /// box, so a combo's SelectedIndex indexes straight into it; each Load method clears and
        /// refills a list together with its combo to keep them aligned.
        /// </summary>
        readonly System.Collections.ArrayList listSht;
        readonly System.Collections.ArrayList listPrt;
        readonly System.Collections.ArrayList listSst;
        readonly System.Collections.ArrayList listUse;

        /// <summary>
        /// In regRun mode textBoxXml shows regRunFolder while checkBoxXml is unchecked and
        /// regRunFile while it is checked; XmlCheckCheckedChanged swaps between them and
        /// XmlEditTextChanged keeps regRunFile in step with the user's edits.
        /// </summary>
        string regRunFolder = "x";
        string regRunFile = "t";

        /// <summary>
        /// Set once by the constructor: isRegRun locks the XML and Rpx inputs during Load,
        /// isNestingOnly keeps the Sst row disabled, and isAtp only changes which Sht entry is
        /// preselected.
        /// </summary>
        readonly bool isRegRun;
        readonly bool isNestingOnly;
        readonly bool isAtp;

        System.ComponentModel.IContainer components;
        System.Windows.Forms.Button buttonCancel;
        System.Windows.Forms.Button buttonOk;
        System.Windows.Forms.GroupBox groupBoxR;
        System.Windows.Forms.ComboBox comboBoxUse;
        System.Windows.Forms.ComboBox comboBoxPrt;
        System.Windows.Forms.ComboBox comboBoxSht;
        System.Windows.Forms.CheckBox checkBoxUse;
        System.Windows.Forms.CheckBox checkBoxPrt;
        System.Windows.Forms.CheckBox checkBoxSht;
        System.Windows.Forms.GroupBox groupBoxX;
        System.Windows.Forms.Button buttonXml;
        System.Windows.Forms.TextBox textBoxXml;
        System.Windows.Forms.CheckBox checkBoxXml;
        System.Windows.Forms.OpenFileDialog openFileDialog;
        System.Windows.Forms.Button buttonHelp;
        System.Windows.Forms.ImageList imageList1;
        System.Windows.Forms.ImageList imageList2;
        System.Windows.Forms.Button buttonShtMargins;
        System.Windows.Forms.Button buttonUseMargins;
        System.Windows.Forms.Button buttonPrtMargins;
        System.Windows.Forms.ToolTip toolTip;
        System.Windows.Forms.TextBox textBoxRpx;
        System.Windows.Forms.CheckBox checkBoxRpx;
        System.Windows.Forms.Button buttonRpx;
        System.Windows.Forms.Button buttonMarginsSst;
        System.Windows.Forms.ComboBox comboBoxSst;
        System.Windows.Forms.CheckBox checkBoxSst;

        /// <summary>
        /// The culture call runs before InitializeComponent, so whatever it changes is already in
        /// place when ApplyResources reads the localized layout. The dialog writes its results into
        /// the RegistryData passed here, both on OK and from the margin buttons.
        /// </summary>
        public RunDialog(RegistryUtilities registryUtilities, RegistryData registryData, bool atp, bool regRun, bool nestingOnly)
        {
            this.registryUtilities = registryUtilities;
            RegistryData = registryData;
            this.listSht = new System.Collections.ArrayList();
            this.listPrt = new System.Collections.ArrayList();
            this.listSst = new System.Collections.ArrayList();
            this.listUse = new System.Collections.ArrayList();
            this.isAtp = atp;
            this.isRegRun = regRun;
            this.isNestingOnly = nestingOnly;
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            DorririaSettings.SetupRuntimeCulture();
            InitializeComponent();
        }

        /// <summary>
        /// Public, so the choices written on OK can be read through it after the dialog closes;
        /// every handler goes through it, so it must be non-null before Load.
        /// </summary>
        public RegistryData RegistryData { get; set; }

        /// <summary>
        /// Disposes the designer container, which owns the two image lists and the tool tip created
        /// with it; the base Form disposes the child controls.
        /// </summary>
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

        /// <summary>
        /// Lists the .rpx files in the GetNstDirectory folder whose names ReportTypeOfName classes
        /// as 1 or -1. Each file's ReportSubName is shown in the combo and its full path is kept in
        /// listSht; a missing directory just leaves the box empty.
        /// </summary>
        void LoadShtCombo()
        {
            listSht.Clear();
            comboBoxSht.Items.Clear();
            string fileName;
            string dirName = registryUtilities.GetNstDirectory();
            if (Directory.Exists(dirName))
            {
                string[] fileNames = Directory.GetFiles(dirName, "*.rpx");
                foreach (string fileSpec in fileNames)
                {
                    fileName = Path.GetFileNameWithoutExtension(fileSpec);
                    // A file named only ".rpx" has an empty name without extension and is skipped.
                    if (fileName.Length > 0)
                    {
                        // Type -1 is accepted by the Sht, Prt and Sst scans, and any negative type
                        // by the Use scan, so such a file can appear in several rows when those
                        // directories hold it.
                        int type = Utilities.ReportTypeOfName(fileName);
                        if (type == 1 || type == -1)
                        {
                            string subfilename = Utilities.ReportSubName(fileName);
                            comboBoxSht.Items.Add(subfilename);
                            listSht.Add(fileSpec);
                        }
                    }
                }
            }
            // With two or more entries the preselection depends on isAtp. For example, with three
            // files and isAtp false, index 1 (the second file in GetFiles order) is selected, and
            // with isAtp true index 0. A single entry is always index 0, and Load may later
            // replace this with the saved choice.
            if (comboBoxSht.Items.Count > 1)
            {
                if (isAtp)
                {
                    comboBoxSht.SelectedIndex = 0;
                }
                else
                {
                    comboBoxSht.SelectedIndex = 1;
                }
            }
            else if (comboBoxSht.Items.Count > 0)
            {
                comboBoxSht.SelectedIndex = 0;
            }
            else
            {
                // When nothing matched, the row is unchecked and disabled, so OkEnabled ignores it
                // and the user cannot tick an empty choice.
                checkBoxSht.Checked = false;
                comboBoxSht.Enabled = false;
                checkBoxSht.Enabled = false;
            }
        }

        /// <summary>
        /// Same scan as LoadShtCombo, but over GetNplDirectory and accepting types 2 and -1; the
        /// first entry is always preselected.
        /// </summary>
        void LoadPrtCombo()
        {
            listPrt.Clear();
            comboBoxPrt.Items.Clear();
            string fileName;
            string dirName = registryUtilities.GetNplDirectory();
            if (Directory.Exists(dirName))
            {
                string[] fileNames = Directory.GetFiles(dirName, "*.rpx");
                foreach (string fileSpec in fileNames)
                {
                    fileName = Path.GetFileNameWithoutExtension(fileSpec);
                    if (fileName.Length > 0)
                    {
                        int type = Utilities.ReportTypeOfName(fileName);
                        if (type == 2 || type == -1)
                        {
                            string subfilename = Utilities.ReportSubName(fileName);
                            comboBoxPrt.Items.Add(subfilename);
                            listPrt.Add(fileSpec);
                        }
                    }
                }
            }
            if (comboBoxPrt.Items.Count > 0)
            {
                comboBoxPrt.SelectedIndex = 0;
            }
            else
            {
                checkBoxPrt.Checked = false;
                comboBoxPrt.Enabled = false;
                checkBoxPrt.Enabled = false;
            }
        }

        /// <summary>
        /// Same scan over GetSstDirectory, accepting types -3 and -1, with the paths kept in
        /// listSst.
        /// </summary>
        void LoadSstCombo()
        {
            listSst.Clear();
            comboBoxSst.Items.Clear();
            string fileName;
            string dirName = registryUtilities.GetSstDirectory();
            if (Directory.Exists(dirName))
            {
                string[] fileNames = Directory.GetFiles(dirName, "*.rpx");
                foreach (string fileSpec in fileNames)
                {
                    fileName = Path.GetFileNameWithoutExtension(fileSpec);
                    if (fileName.Length > 0)
                    {
                        int type = Utilities.ReportTypeOfName(fileName);
                        if (type == -3 || type == -1)
                        {
                            string subfilename = Utilities.ReportSubName(fileName);
                            comboBoxSst.Items.Add(subfilename);
                            listSst.Add(fileSpec);
                        }
                    }
                }
            }
            if (comboBoxSst.Items.Count > 0)
            {
                comboBoxSst.SelectedIndex = 0;
            }
            else
            {
                checkBoxSst.Checked = false;
                comboBoxSst.Enabled = false;
                checkBoxSst.Enabled = false;
            }
        }

        /// <summary>
        /// Scans the reports directory and accepts any negative type. Unlike the other three rows,
        /// it shows the plain file name rather than its ReportSubName, which is why Load matches
        /// the saved USEText without ReportSubName.
        /// </summary>
        void LoadUseCombo()
        {
            listUse.Clear();
            comboBoxUse.Items.Clear();
            string fileName;
            string dirName = registryUtilities.GetReportsDirectory();
            if (Directory.Exists(dirName))
            {
                string[] fileNames = Directory.GetFiles(dirName, "*.rpx");
                foreach (string fileSpec in fileNames)
                {
                    fileName = Path.GetFileNameWithoutExtension(fileSpec);
                    if (fileName.Length > 0)
                    {
                        int type = Utilities.ReportTypeOfName(fileName);
                        if (type < 0)
                        {
                            comboBoxUse.Items.Add(fileName);
                            listUse.Add(fileSpec);
                        }
                    }
                }
            }
            if (comboBoxUse.Items.Count > 0)
            {
                comboBoxUse.SelectedIndex = 0;
            }
            else
            {
                checkBoxUse.Checked = false;
                comboBoxUse.Enabled = false;
                checkBoxUse.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the controls from the resource file: ApplyResources sets each control's text,
        /// position and size from entries keyed by the given name. Every CheckedChanged and
        /// TextChanged handler is attached here, so later assignments to Checked or Text in Load
        /// fire them. buttonOk and buttonCancel carry DialogResult values and are set as
        /// AcceptButton and CancelButton, so Enter and Esc act on them.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonOk = new System.Windows.Forms.Button();
            this.groupBoxR = new System.Windows.Forms.GroupBox();
            this.buttonMarginsSst = new System.Windows.Forms.Button();
            this.comboBoxSst = new System.Windows.Forms.ComboBox();
            this.checkBoxSst = new System.Windows.Forms.CheckBox();
            this.buttonUseMargins = new System.Windows.Forms.Button();
            this.buttonPrtMargins = new System.Windows.Forms.Button();
            this.buttonShtMargins = new System.Windows.Forms.Button();
            this.comboBoxUse = new System.Windows.Forms.ComboBox();
            this.comboBoxPrt = new System.Windows.Forms.ComboBox();
            this.comboBoxSht = new System.Windows.Forms.ComboBox();
            this.checkBoxUse = new System.Windows.Forms.CheckBox();
            this.checkBoxPrt = new System.Windows.Forms.CheckBox();
            this.checkBoxSht = new System.Windows.Forms.CheckBox();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxX = new System.Windows.Forms.GroupBox();
            this.buttonXml = new System.Windows.Forms.Button();
            this.checkBoxXml = new System.Windows.Forms.CheckBox();
            this.buttonRpx = new System.Windows.Forms.Button();
            this.textBoxRpx = new System.Windows.Forms.TextBox();
            this.checkBoxRpx = new System.Windows.Forms.CheckBox();
            this.textBoxXml = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxR.SuspendLayout();
            this.groupBoxX.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "bttnCANCEL");
            this.buttonCancel.ImageList = this.imageList1;
            this.buttonCancel.Name = "bttnCANCEL";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Silver;
            this.imageList1.Images.SetKeyName(0, "OK.png");
            this.imageList1.Images.SetKeyName(1, "Cancel.png");
            this.imageList1.Images.SetKeyName(2, "Help.png");
            this.imageList1.Images.SetKeyName(3, "margins.bmp");
            // 
            // buttonOk
            // 
            this.buttonOk.BackColor = System.Drawing.SystemColors.Control;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "bttnOK");
            this.buttonOk.ImageList = this.imageList1;
            this.buttonOk.Name = "bttnOK";
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.ButtonOkClick);
            // 
            // groupBoxR
            // 
            this.groupBoxR.Controls.Add(this.buttonMarginsSst);
            this.groupBoxR.Controls.Add(this.comboBoxSst);
            this.groupBoxR.Controls.Add(this.checkBoxSst);
            this.groupBoxR.Controls.Add(this.buttonUseMargins);
            this.groupBoxR.Controls.Add(this.buttonPrtMargins);
            this.groupBoxR.Controls.Add(this.buttonShtMargins);
            this.groupBoxR.Controls.Add(this.comboBoxUse);
            this.groupBoxR.Controls.Add(this.comboBoxPrt);
            this.groupBoxR.Controls.Add(this.comboBoxSht);
            this.groupBoxR.Controls.Add(this.checkBoxUse);
            this.groupBoxR.Controls.Add(this.checkBoxPrt);
            this.groupBoxR.Controls.Add(this.checkBoxSht);
            resources.ApplyResources(this.groupBoxR, "rBOX");
            this.groupBoxR.Name = "rBOX";
            this.groupBoxR.TabStop = false;
            // 
            // buttonMarginsSst
            // 
            this.buttonMarginsSst.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonMarginsSst, "sst_MARGINS");
            this.buttonMarginsSst.ImageList = this.imageList1;
            this.buttonMarginsSst.Name = "sst_MARGINS";
            this.buttonMarginsSst.UseVisualStyleBackColor = false;
            this.buttonMarginsSst.Click += new System.EventHandler(this.SstMarginsClick);
            // 
            // comboBoxSst
            // 
            this.comboBoxSst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSst.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSst, "sst_COMBO");
            this.comboBoxSst.Name = "sst_COMBO";
            // 
            // checkBoxSst
            // 
            resources.ApplyResources(this.checkBoxSst, "sst_CHECK");
            this.checkBoxSst.Name = "sst_CHECK";
            this.checkBoxSst.UseVisualStyleBackColor = true;
            this.checkBoxSst.CheckedChanged += new System.EventHandler(this.SstCheckCheckedChanged);
            // 
            // buttonUseMargins
            // 
            this.buttonUseMargins.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonUseMargins, "use_MARGINS");
            this.buttonUseMargins.ImageList = this.imageList1;
            this.buttonUseMargins.Name = "use_MARGINS";
            this.buttonUseMargins.UseVisualStyleBackColor = false;
            this.buttonUseMargins.Click += new System.EventHandler(this.UseMarginsClick);
            // 
            // buttonPrtMargins
            // 
            this.buttonPrtMargins.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonPrtMargins, "prt_MARGINS");
            this.buttonPrtMargins.ImageList = this.imageList1;
            this.buttonPrtMargins.Name = "prt_MARGINS";
            this.buttonPrtMargins.UseVisualStyleBackColor = false;
            this.buttonPrtMargins.Click += new System.EventHandler(this.PrtMarginsClick);
            // 
            // buttonShtMargins
            // 
            this.buttonShtMargins.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonShtMargins, "sht_MARGINS");
            this.buttonShtMargins.ImageList = this.imageList1;
            this.buttonShtMargins.Name = "sht_MARGINS";
            this.buttonShtMargins.UseVisualStyleBackColor = false;
            this.buttonShtMargins.Click += new System.EventHandler(this.ShtMarginsClick);
            // 
            // comboBoxUse
            // 
            this.comboBoxUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUse.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxUse, "use_COMBO");
            this.comboBoxUse.Name = "use_COMBO";
            // 
            // comboBoxPrt
            // 
            this.comboBoxPrt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrt.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPrt, "prt_COMBO");
            this.comboBoxPrt.Name = "prt_COMBO";
            // 
            // comboBoxSht
            // 
            this.comboBoxSht.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSht.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSht, "sht_COMBO");
            this.comboBoxSht.Name = "sht_COMBO";
            // 
            // checkBoxUse
            // 
            resources.ApplyResources(this.checkBoxUse, "use_CHECK");
            this.checkBoxUse.Name = "use_CHECK";
            this.checkBoxUse.UseVisualStyleBackColor = true;
            this.checkBoxUse.CheckedChanged += new System.EventHandler(this.UseCheckCheckedChanged);
            // 
            // checkBoxPrt
            // 
            resources.ApplyResources(this.checkBoxPrt, "prt_CHECK");
            this.checkBoxPrt.Name = "prt_CHECK";
            this.checkBoxPrt.UseVisualStyleBackColor = true;
            this.checkBoxPrt.CheckedChanged += new System.EventHandler(this.PrtCheckCheckedChanged);
            // 
            // checkBoxSht
            // 
            resources.ApplyResources(this.checkBoxSht, "sht_CHECK");
            this.checkBoxSht.Name = "sht_CHECK";
            this.checkBoxSht.UseVisualStyleBackColor = true;
            this.checkBoxSht.CheckedChanged += new System.EventHandler(this.ShtCheckCheckedChanged);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Silver;
            this.imageList2.Images.SetKeyName(0, "selfile.bmp");
            // 
            // groupBoxX
            // 
            this.groupBoxX.Controls.Add(this.buttonXml);
            this.groupBoxX.Controls.Add(this.checkBoxXml);
            this.groupBoxX.Controls.Add(this.buttonRpx);
            this.groupBoxX.Controls.Add(this.textBoxRpx);
            this.groupBoxX.Controls.Add(this.checkBoxRpx);
            this.groupBoxX.Controls.Add(this.textBoxXml);
            resources.ApplyResources(this.groupBoxX, "xBOX");
            this.groupBoxX.Name = "xBOX";
            this.groupBoxX.TabStop = false;
            // 
            // buttonXml
            // 
            resources.ApplyResources(this.buttonXml, "xml_SELECT");
            this.buttonXml.ImageList = this.imageList2;
            this.buttonXml.Name = "xml_SELECT";
            this.buttonXml.UseVisualStyleBackColor = true;
            this.buttonXml.Click += new System.EventHandler(this.XmlSelectClick);
            // 
            // checkBoxXml
            // 
            resources.ApplyResources(this.checkBoxXml, "xml_CHECK");
            this.checkBoxXml.Name = "xml_CHECK";
            this.checkBoxXml.UseVisualStyleBackColor = true;
            this.checkBoxXml.CheckedChanged += new System.EventHandler(this.XmlCheckCheckedChanged);
            // 
            // buttonRpx
            // 
            resources.ApplyResources(this.buttonRpx, "rpx_SELECT");
            this.buttonRpx.ImageList = this.imageList2;
            this.buttonRpx.Name = "rpx_SELECT";
            this.buttonRpx.UseVisualStyleBackColor = true;
            this.buttonRpx.Click += new System.EventHandler(this.RpxSelectClick);
            // 
            // textBoxRpx
            // 
            resources.ApplyResources(this.textBoxRpx, "rpx_EDIT");
            this.textBoxRpx.Name = "rpx_EDIT";
            this.textBoxRpx.TextChanged += new System.EventHandler(this.RpxEditTextChanged);
            // 
            // checkBoxRpx
            // 
            resources.ApplyResources(this.checkBoxRpx, "rpx_CHECK");
            this.checkBoxRpx.Name = "rpx_CHECK";
            this.checkBoxRpx.UseVisualStyleBackColor = true;
            this.checkBoxRpx.CheckedChanged += new System.EventHandler(this.RpxCheckCheckedChanged);
            // 
            // textBoxXml
            // 
            resources.ApplyResources(this.textBoxXml, "xml_EDIT");
            this.textBoxXml.Name = "xml_EDIT";
            this.textBoxXml.TextChanged += new System.EventHandler(this.XmlEditTextChanged);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "xml";
            this.openFileDialog.FileName = String.Empty;
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.FilterIndex = 0;
            this.openFileDialog.InitialDirectory = "\\";
            // 
            // buttonHelp
            // 
            this.buttonHelp.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonHelp, "bttnHelp");
            this.buttonHelp.ImageList = this.imageList1;
            this.buttonHelp.Name = "bttnHelp";
            this.buttonHelp.UseVisualStyleBackColor = false;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelpClick);
            // 
            // RunDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBoxR);
            this.Controls.Add(this.groupBoxX);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RunDialog";
            this.Load += new System.EventHandler(this.RunDialogLoad);
            this.groupBoxR.ResumeLayout(false);
            this.groupBoxR.PerformLayout();
            this.groupBoxX.ResumeLayout(false);
            this.groupBoxX.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// OK is allowed when at least one of the Rpx, Sht, Prt, Sst or Use rows is both checked
        /// and enabled; the XML row never counts. For example, if Sht is the only checked row but
        /// is disabled because its combo is empty, the result is false.
        /// </summary>
        bool OkEnabled()
        {
            bool bRpx = checkBoxRpx.Checked && checkBoxRpx.Enabled;
            bool bSht = checkBoxSht.Checked && checkBoxSht.Enabled;
            bool bPrt = checkBoxPrt.Checked && checkBoxPrt.Enabled;
            bool bSst = checkBoxSst.Checked && checkBoxSst.Enabled;
            bool bUse = checkBoxUse.Checked && checkBoxUse.Enabled;
            return (bRpx || bSht || bPrt || bSst || bUse);
        }

        #region Event Definitions
        /// <summary>
        /// The order of steps matters: saved flags are applied before the combos are filled, saved
        /// selections are matched after that, and enabled states are settled only at the end. The
        /// Checked assignments along the way fire the CheckedChanged handlers and leave partial
        /// states that the final block overwrites.
        /// </summary>
        void RunDialogLoad(Object sender, EventArgs e)
        {
            // set tooltips
            toolTip.SetToolTip(buttonXml, select);
            toolTip.SetToolTip(buttonRpx, select);
            toolTip.SetToolTip(buttonShtMargins, margins);
            toolTip.SetToolTip(buttonPrtMargins, margins);
            toolTip.SetToolTip(buttonMarginsSst, margins);
            toolTip.SetToolTip(buttonUseMargins, margins);
            toolTip.SetToolTip(buttonOk, ok);
            toolTip.SetToolTip(buttonCancel, cancel);
            toolTip.SetToolTip(buttonHelp, help);
            // initialize
            this.openFileDialog.InitialDirectory = registryUtilities.GetReportsDirectory();
            this.checkBoxXml.Checked = RegistryData.Rd.XMLActive;
            this.checkBoxRpx.Checked = RegistryData.Rd.RPXActive;
            // Whatever RPXActive held, the Rpx row always starts unchecked here.
            this.checkBoxRpx.Checked = false;
            this.checkBoxSht.Checked = RegistryData.Rd.SHTActive;
            this.checkBoxPrt.Checked = RegistryData.Rd.PRTActive;
            // SSTActive is cleared in RegistryData itself when Sht or Prt is on, so the Sst row
            // starts unchecked and the stored flag stays changed even if the dialog is cancelled.
            if (this.checkBoxSht.Checked || this.checkBoxPrt.Checked)
            {
                RegistryData.Rd.SSTActive = false;
            }
            this.checkBoxSst.Checked = RegistryData.Rd.SSTActive;
            this.checkBoxUse.Checked = RegistryData.Rd.USEActive;
            this.textBoxXml.Text = RegistryData.Rd.XMLText;
            this.textBoxRpx.Text = RegistryData.Rd.RPXText;
            // Filling the combos may uncheck and disable rows whose directory gave no files,
            // overriding the saved flags just applied.
            LoadShtCombo();
            LoadPrtCombo();
            LoadSstCombo();
            LoadUseCombo();
            // The saved path is reduced to the display form the combo uses and matched with
            // FindString, which returns the first item that begins with that text, ignoring case,
            // or -1 if there is none. For example, a saved sub-name that is no longer listed gives
            // -1, so the first entry is shown but the row is unchecked. With no saved text or an
            // empty combo the row is unchecked as well.
            if (this.comboBoxSht.Items.Count > 0 && RegistryData.Rd.SHTText != null && RegistryData.Rd.SHTText.Length > 0)
            {
                string subfilename = Utilities.ReportSubName(Path.GetFileNameWithoutExtension(RegistryData.Rd.SHTText));
                this.comboBoxSht.SelectedIndex = this.comboBoxSht.FindString(subfilename);
                if (this.comboBoxSht.SelectedIndex < 0)
                {
                    this.comboBoxSht.SelectedIndex = 0;
                    this.checkBoxSht.Checked = false;
                }
            }
            else
            {
                this.checkBoxSht.Checked = false;
            }
            // Same restore for the Prt row.
            if (this.comboBoxPrt.Items.Count > 0 && RegistryData.Rd.PRTText != null && RegistryData.Rd.PRTText.Length > 0)
            {
                string subfilename = Utilities.ReportSubName(Path.GetFileNameWithoutExtension(RegistryData.Rd.PRTText));
                this.comboBoxPrt.SelectedIndex = this.comboBoxPrt.FindString(subfilename);
                if (this.comboBoxPrt.SelectedIndex < 0)
                {
                    this.comboBoxPrt.SelectedIndex = 0;
                    this.checkBoxPrt.Checked = false;
                }
            }
            else
            {
                this.checkBoxPrt.Checked = false;
            }
            // Same restore for the Sst row.
            if (this.comboBoxSst.Items.Count > 0 && RegistryData.Rd.SSTText != null && RegistryData.Rd.SSTText.Length > 0)
            {
                string subfilename = Utilities.ReportSubName(Path.GetFileNameWithoutExtension(RegistryData.Rd.SSTText));
                this.comboBoxSst.SelectedIndex = this.comboBoxSst.FindString(subfilename);
                if (this.comboBoxSst.SelectedIndex < 0)
                {
                    this.comboBoxSst.SelectedIndex = 0;
                    this.checkBoxSst.Checked = false;
                }
            }
            else
            {
                this.checkBoxSst.Checked = false;
            }
            // The Use combo shows plain file names, so only the directory and extension are
            // stripped before matching.
            if (this.comboBoxUse.Items.Count > 0 && RegistryData.Rd.USEText != null && RegistryData.Rd.USEText.Length > 0)
            {
                string subfilename = Path.GetFileNameWithoutExtension(RegistryData.Rd.USEText);
                this.comboBoxUse.SelectedIndex = this.comboBoxUse.FindString(subfilename);
                if (this.comboBoxUse.SelectedIndex < 0)
                {
                    this.comboBoxUse.SelectedIndex = 0;
                    this.checkBoxUse.Checked = false;
                }
            }
            else
            {
                this.checkBoxUse.Checked = false;
            }
            // The XML and Rpx text boxes and select buttons follow their check boxes here; in
            // regRun mode the next block then turns them off.
            this.textBoxXml.Enabled = checkBoxXml.Checked;
            this.buttonXml.Enabled = checkBoxXml.Checked;
            this.textBoxRpx.Enabled = checkBoxRpx.Checked;
            this.buttonRpx.Enabled = checkBoxRpx.Checked;
            // In regRun mode the XML row is cleared and disabled, and the Rpx row is cleared and
            // locked off. If the first entry of RegistryData.Rr.X is non-blank, it becomes a
            // lower-case path built by AddPrefixSuffix with the XML directory and ".xml". The XML
            // check box is then re-enabled so the user can switch between that file and its
            // folder.
            if (this.isRegRun)
            {
                this.checkBoxXml.Checked = false;
                this.textBoxXml.Text = String.Empty;
                this.checkBoxXml.Enabled = false;
                this.textBoxXml.Enabled = false;
                this.buttonXml.Enabled = false;
                if (RegistryData.Rr.X.Count > 0)
                {
                    // Trim means an entry of only spaces counts as empty and is ignored.
                    string runFile = RegistryData.Rr.X[0].ToString().Trim();
                    if (runFile.Length > 0)
                    {
                        this.regRunFile = Utilities.AddPrefixSuffix(runFile.ToLower(), this.registryUtilities.GetXmlDirectory(), ".xml");
                        string runDirectory = Path.GetDirectoryName(this.regRunFile);
                        // Example: for a regRunFile of C:\data\xml\job\a.xml, runDirectory is
                        // C:\data\xml\job, the last separator comes before "job", and Remove
                        // leaves C:\data\xml, which becomes regRunFolder and the shown text.
                        int indx = runDirectory.LastIndexOf(Path.DirectorySeparatorChar);
                        this.regRunFolder = runDirectory.Remove(indx);
                        this.textBoxXml.Text = this.regRunFolder;
                        this.checkBoxXml.Enabled = true;
                    }
                }
                // The X, R and T collections of RegistryData.Rr are emptied here whether or not an
                // entry was used.
                RegistryData.Rr.X.Clear();
                RegistryData.Rr.R.Clear();
                RegistryData.Rr.T.Clear();
                this.checkBoxRpx.Checked = false;
                this.checkBoxRpx.Enabled = false;
                this.textBoxRpx.Text = String.Empty;
                this.textBoxRpx.Enabled = false;
                this.buttonRpx.Enabled = false;
            }
            // Nesting-only mode re-enables the Rpx check box, which the regRun block may have
            // disabled, and keeps the Sst row unchecked and off.
            if (this.isNestingOnly)
            {
                this.checkBoxRpx.Enabled = true;
                this.checkBoxSst.Checked = false;
                this.checkBoxSst.Enabled = false;
                this.comboBoxSst.Enabled = false;
                this.buttonMarginsSst.Enabled = false;
            }
            // Final pass: a row's check box is usable only when Rpx is off and its combo has
            // entries (Sst also needs isNestingOnly false). Its combo and margins button are
            // usable only when that box is both checked and usable. RpxCheckCheckedChanged applies
            // the same rules.
            this.checkBoxSht.Enabled = !checkBoxRpx.Checked && comboBoxSht.Items.Count > 0;
            this.checkBoxPrt.Enabled = !checkBoxRpx.Checked && comboBoxPrt.Items.Count > 0;
            this.checkBoxSst.Enabled = !checkBoxRpx.Checked && comboBoxSst.Items.Count > 0 && !isNestingOnly;
            this.checkBoxUse.Enabled = !checkBoxRpx.Checked && comboBoxUse.Items.Count > 0;
            this.comboBoxSht.Enabled = checkBoxSht.Checked && checkBoxSht.Enabled;
            this.buttonShtMargins.Enabled = checkBoxSht.Checked && checkBoxSht.Enabled;
            this.comboBoxPrt.Enabled = checkBoxPrt.Checked && checkBoxPrt.Enabled;
            this.buttonPrtMargins.Enabled = checkBoxPrt.Checked && checkBoxPrt.Enabled;
            this.comboBoxSst.Enabled = checkBoxSst.Checked && checkBoxSst.Enabled;
            this.buttonMarginsSst.Enabled = checkBoxSst.Checked && checkBoxSst.Enabled;
            this.comboBoxUse.Enabled = checkBoxUse.Checked && checkBoxUse.Enabled;
            this.buttonUseMargins.Enabled = checkBoxUse.Checked && checkBoxUse.Enabled;
            this.buttonOk.Enabled = OkEnabled();
        }

        /// <summary>
        /// The XML path editing follows the check box. In regRun mode it also swaps the shown text:
        /// checking shows regRunFile and unchecking shows regRunFolder. Setting Text fires
        /// XmlEditTextChanged, which stores text only while the box is checked, so the folder never
        /// overwrites regRunFile.
        /// </summary>
        void XmlCheckCheckedChanged(Object sender, EventArgs e)
        {
            textBoxXml.Enabled = checkBoxXml.Checked;
            buttonXml.Enabled = checkBoxXml.Checked;
            if (this.isRegRun)
            {
                if (checkBoxXml.Checked)
                {
                    textBoxXml.Text = regRunFile;
                }
                else
                {
                    textBoxXml.Text = regRunFolder;
                }
            }
            buttonOk.Enabled = OkEnabled();
        }

        /// <summary>
        /// Keeps the user's edits to the file path, so unchecking and rechecking restores them
        /// instead of the computed path.
        /// </summary>
        void XmlEditTextChanged(Object sender, EventArgs e)
        {
            if (this.isRegRun && checkBoxXml.Checked)
            {
                regRunFile = textBoxXml.Text;
            }
        }

        /// <summary>
        /// The shared openFileDialog is reconfigured fully on each use because RpxSelectClick sets
        /// the same properties for .rpx files. With text present, the dialog starts in that text's
        /// directory if it exists; a bare file name gives an empty directory, which fails
        /// Directory.Exists and falls back to the XML directory. The text box changes only when the
        /// user confirms.
        /// </summary>
        void XmlSelectClick(Object sender, EventArgs e)
        {
            openFileDialog.Filter = xml;
            openFileDialog.DefaultExt = "xml";
            if (textBoxXml.Text.Length == 0)
            {
                openFileDialog.InitialDirectory = registryUtilities.GetXmlDirectory();
                openFileDialog.FileName = String.Empty;
            }
            else
            {
                openFileDialog.FileName = Path.GetFileName(textBoxXml.Text);
                string fileDir = Path.GetDirectoryName(textBoxXml.Text);
                if (Directory.Exists(fileDir))
                {
                    openFileDialog.InitialDirectory = fileDir;
                }
                else
                {
                    openFileDialog.InitialDirectory = registryUtilities.GetXmlDirectory();
                }
            }
            openFileDialog.Title = open;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBoxXml.Text = openFileDialog.FileName;
                textBoxXml.Invalidate();
            }
        }

        /// <summary>
        /// Checking Rpx disables the four report check boxes but leaves their checked state alone,
        /// so unchecking Rpx brings them back as they were. The combos, margin buttons and OK are
        /// then recomputed with the same rules as the end of Load.
        /// </summary>
        void RpxCheckCheckedChanged(Object sender, EventArgs e)
        {
            textBoxRpx.Enabled = checkBoxRpx.Checked;
            buttonRpx.Enabled = checkBoxRpx.Checked;
            this.checkBoxSht.Enabled = !checkBoxRpx.Checked && comboBoxSht.Items.Count > 0;
            this.checkBoxPrt.Enabled = !checkBoxRpx.Checked && comboBoxPrt.Items.Count > 0;
            this.checkBoxSst.Enabled = !checkBoxRpx.Checked && comboBoxSst.Items.Count > 0 && !isNestingOnly;
            this.checkBoxUse.Enabled = !checkBoxRpx.Checked && comboBoxUse.Items.Count > 0;
            this.comboBoxSht.Enabled = checkBoxSht.Checked && checkBoxSht.Enabled;
            this.buttonShtMargins.Enabled = checkBoxSht.Checked && checkBoxSht.Enabled;
            this.comboBoxPrt.Enabled = checkBoxPrt.Checked && checkBoxPrt.Enabled;
            this.buttonPrtMargins.Enabled = checkBoxPrt.Checked && checkBoxPrt.Enabled;
            this.comboBoxSst.Enabled = checkBoxSst.Checked && checkBoxSst.Enabled;
            this.buttonMarginsSst.Enabled = checkBoxSst.Checked && checkBoxSst.Enabled;
            this.comboBoxUse.Enabled = checkBoxUse.Checked && checkBoxUse.Enabled;
            this.buttonUseMargins.Enabled = checkBoxUse.Checked && checkBoxUse.Enabled;
            this.buttonOk.Enabled = OkEnabled();
        }

        void RpxEditTextChanged(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Mirror of XmlSelectClick for .rpx layouts, falling back to the reports directory.
        /// </summary>
        void RpxSelectClick(Object sender, EventArgs e)
        {
            openFileDialog.Filter = rpx;
            openFileDialog.DefaultExt = "rpx";
            if (textBoxRpx.Text.Length == 0)
            {
                openFileDialog.InitialDirectory = registryUtilities.GetReportsDirectory();
                openFileDialog.FileName = String.Empty;
            }
            else
            {
                openFileDialog.FileName = Path.GetFileName(textBoxRpx.Text);
                string fileDir = Path.GetDirectoryName(textBoxRpx.Text);
                if (Directory.Exists(fileDir))
                {
                    openFileDialog.InitialDirectory = fileDir;
                }
                else
                {
                    openFileDialog.InitialDirectory = registryUtilities.GetReportsDirectory();
                }
            }
            openFileDialog.Title = open;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBoxRpx.Text = openFileDialog.FileName;
                textBoxRpx.Invalidate();
            }
        }

        /// <summary>
        /// Sht and Sst exclude each other: checking Sht while the Sst box is usable unchecks Sst,
        /// which fires SstCheckCheckedChanged; that handler sees Sst unchecked and changes only the
        /// OK state. Unchecking Sht does not re-check Sst.
        /// </summary>
        void ShtCheckCheckedChanged(Object sender, EventArgs e)
        {
            comboBoxSht.Enabled = checkBoxSht.Checked;
            buttonShtMargins.Enabled = checkBoxSht.Checked;
            if (checkBoxSht.Checked && checkBoxSst.Enabled)
            {
                buttonMarginsSst.Enabled = false;
                comboBoxSst.Enabled = false;
                checkBoxSst.Checked = false;
            }
            buttonOk.Enabled = OkEnabled();
        }

        /// <summary>
        /// Same exclusion between Prt and Sst.
        /// </summary>
        void PrtCheckCheckedChanged(Object sender, EventArgs e)
        {
            comboBoxPrt.Enabled = checkBoxPrt.Checked;
            buttonPrtMargins.Enabled = checkBoxPrt.Checked;
            if (checkBoxPrt.Checked && checkBoxSst.Enabled)
            {
                buttonMarginsSst.Enabled = false;
                comboBoxSst.Enabled = false;
                checkBoxSst.Checked = false;
            }
            buttonOk.Enabled = OkEnabled();
        }

        /// <summary>
        /// Checking Sst unchecks Sht and Prt when their boxes are usable; each unchecking fires
        /// that row's handler, which disables its own combo and button and recomputes OK. Example:
        /// with Sht and Use checked, checking Sst leaves Sst and Use checked and Sht off.
        /// </summary>
        void SstCheckCheckedChanged(Object sender, EventArgs e)
        {
            comboBoxSst.Enabled = checkBoxSst.Checked;
            buttonMarginsSst.Enabled = checkBoxSst.Checked;
            if (checkBoxSst.Checked && checkBoxSht.Enabled)
            {
                buttonShtMargins.Enabled = false;
                comboBoxSht.Enabled = false;
                checkBoxSht.Checked = false;
            }
            if (checkBoxSst.Checked && checkBoxPrt.Enabled)
            {
                buttonPrtMargins.Enabled = false;
                comboBoxPrt.Enabled = false;
                checkBoxPrt.Checked = false;
            }
            buttonOk.Enabled = OkEnabled();

        }

        /// <summary>
        /// Use has no exclusion rule and combines with any other row.
        /// </summary>
        void UseCheckCheckedChanged(Object sender, EventArgs e)
        {
            comboBoxUse.Enabled = checkBoxUse.Checked;
            buttonUseMargins.Enabled = checkBoxUse.Checked;
            buttonOk.Enabled = OkEnabled();
        }

        /// <summary>
        /// Writes every check box and text back into RegistryData. Sst is forced off before its
        /// flag is stored when Sht or Prt is checked or in nesting-only mode. Because buttonOk
        /// carries DialogResult.OK, the form's result is already OK when Close runs.
        /// </summary>
        void ButtonOkClick(Object sender, EventArgs e)
        {
            RegistryData.Rd.XMLActive = this.checkBoxXml.Checked;
            RegistryData.Rd.RPXActive = this.checkBoxRpx.Checked;
            RegistryData.Rd.SHTActive = this.checkBoxSht.Checked;
            RegistryData.Rd.PRTActive = this.checkBoxPrt.Checked;
            if (this.checkBoxSht.Checked || this.checkBoxPrt.Checked)
            {
                this.checkBoxSst.Checked = false;
            }
            if (this.isNestingOnly)
            {
                this.checkBoxSst.Checked = false;
            }
            RegistryData.Rd.SSTActive = this.checkBoxSst.Checked;
            RegistryData.Rd.USEActive = this.checkBoxUse.Checked;
            RegistryData.Rd.XMLText = this.textBoxXml.Text;
            RegistryData.Rd.RPXText = this.textBoxRpx.Text;
            // Each combo stores the full path from its parallel list, so index 1 of comboBoxSht
            // stores listSht[1]; with no selection it falls back to the combo's visible text.
            // Texts are stored for every row, checked or not.
            if (comboBoxSht.SelectedIndex >= 0 && comboBoxSht.SelectedIndex < listSht.Count)
            {
                RegistryData.Rd.SHTText = listSht[comboBoxSht.SelectedIndex].ToString();
            }
            else
            {
                RegistryData.Rd.SHTText = comboBoxSht.Text;
            }
            if (comboBoxPrt.SelectedIndex >= 0 && comboBoxPrt.SelectedIndex < listPrt.Count)
            {
                RegistryData.Rd.PRTText = listPrt[comboBoxPrt.SelectedIndex].ToString();
            }
            else
            {
                RegistryData.Rd.PRTText = comboBoxPrt.Text;
            }
            if (comboBoxSst.SelectedIndex >= 0 && comboBoxSst.SelectedIndex < listSst.Count)
            {
                RegistryData.Rd.SSTText = listSst[comboBoxSst.SelectedIndex].ToString();
            }
            else
            {
                RegistryData.Rd.SSTText = comboBoxSst.Text;
            }
            if (comboBoxUse.SelectedIndex >= 0 && comboBoxUse.SelectedIndex < listUse.Count)
            {
                RegistryData.Rd.USEText = listUse[comboBoxUse.SelectedIndex].ToString();
            }
            else
            {
                RegistryData.Rd.USEText = comboBoxUse.Text;
            }
            Close();
        }

        /// <summary>
        /// Opens the named help page through HelpBrowser; nothing in the dialog changes.
        /// </summary>
        void ButtonHelpClick(Object sender, EventArgs e)
        {
            HelpBrowser.Show("Machine/ActiveReports_Selection.htm");
        }

        /// <summary>
        /// Closes without writing the check boxes or texts back; RegistryData keeps only the
        /// changes already made during Load and by the margin buttons.
        /// </summary>
        void ButtonCancelClick(Object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Seeds a MarginDialog with the Sht margins and copies all five values back only when it
        /// returns OK, so Cancel leaves them unchanged. These edits go into RegistryData at once,
        /// even if the main dialog is later cancelled.
        /// </summary>
        void ShtMarginsClick(Object sender, EventArgs e)
        {
            MarginDialog marginDialog = new MarginDialog()
            {
                MarginTop = RegistryData.SHTMargins.Top,
                MarginLeft = RegistryData.SHTMargins.Left,
                MarginRight = RegistryData.SHTMargins.Right,
                MarginBottom = RegistryData.SHTMargins.Bottom,
                MarginGutter = RegistryData.SHTMargins.Gutter
            };
            if (marginDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            RegistryData.SHTMargins.Top = marginDialog.MarginTop;
            RegistryData.SHTMargins.Left = marginDialog.MarginLeft;
            RegistryData.SHTMargins.Right = marginDialog.MarginRight;
            RegistryData.SHTMargins.Bottom = marginDialog.MarginBottom;
            RegistryData.SHTMargins.Gutter = marginDialog.MarginGutter;
        }

        /// <summary>
        /// Same margin edit for PRTMargins.
        /// </summary>
        void PrtMarginsClick(Object sender, EventArgs e)
        {
            MarginDialog marginDialog = new MarginDialog()
            {
                MarginTop = RegistryData.PRTMargins.Top,
                MarginLeft = RegistryData.PRTMargins.Left,
                MarginRight = RegistryData.PRTMargins.Right,
                MarginBottom = RegistryData.PRTMargins.Bottom,
                MarginGutter = RegistryData.PRTMargins.Gutter
            };
            if (marginDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            RegistryData.PRTMargins.Top = marginDialog.MarginTop;
            RegistryData.PRTMargins.Left = marginDialog.MarginLeft;
            RegistryData.PRTMargins.Right = marginDialog.MarginRight;
            RegistryData.PRTMargins.Bottom = marginDialog.MarginBottom;
            RegistryData.PRTMargins.Gutter = marginDialog.MarginGutter;
        }

        /// <summary>
        /// Same margin edit for SSTMargins; the button is enabled only while the Sst row is checked
        /// and usable.
        /// </summary>
        void SstMarginsClick(Object sender, EventArgs e)
        {
            var marginDialog = new MarginDialog()
            {
                MarginTop = RegistryData.SSTMargins.Top,
                MarginLeft = RegistryData.SSTMargins.Left,
                MarginRight = RegistryData.SSTMargins.Right,
                MarginBottom = RegistryData.SSTMargins.Bottom,
                MarginGutter = RegistryData.SSTMargins.Gutter
            };
            if (marginDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            RegistryData.SSTMargins.Top = marginDialog.MarginTop;
            RegistryData.SSTMargins.Left = marginDialog.MarginLeft;
            RegistryData.SSTMargins.Right = marginDialog.MarginRight;
            RegistryData.SSTMargins.Bottom = marginDialog.MarginBottom;
            RegistryData.SSTMargins.Gutter = marginDialog.MarginGutter;
        }

        /// <summary>
        /// Same margin edit for USEMargins.
        /// </summary>
        void UseMarginsClick(Object sender, EventArgs e)
        {
            MarginDialog marginDialog = new MarginDialog()
            {
                MarginTop = RegistryData.USEMargins.Top,
                MarginLeft = RegistryData.USEMargins.Left,
                MarginRight = RegistryData.USEMargins.Right,
                MarginBottom = RegistryData.USEMargins.Bottom,
                MarginGutter = RegistryData.USEMargins.Gutter
            };
            if (marginDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            RegistryData.USEMargins.Top = marginDialog.MarginTop;
            RegistryData.USEMargins.Left = marginDialog.MarginLeft;
            RegistryData.USEMargins.Right = marginDialog.MarginRight;
            RegistryData.USEMargins.Bottom = marginDialog.MarginBottom;
            RegistryData.USEMargins.Gutter = marginDialog.MarginGutter;
        }
        #endregion
    }
}
