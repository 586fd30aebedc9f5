/*
 * Shows a dialog for editing five page margins (top, left, right, bottom and gutter), held as
 * float properties that the caller sets before showing the form and reads back afterward. On Load,
 * each property is written into its text box. When a box loses focus, its handler parses the text
 * and keeps the value only if it is a non-negative number, then rewrites the box from the
 * property. OK repeats that parse for all five boxes and closes with DialogResult.OK. Cancel
 * closes with DialogResult.Cancel, but values already accepted on Leave stay in the properties.
 */
#region Using directives

using System;
using ActiveReports_Common;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

#endregion

namespace ActiveReports_Viewer.Views
{
	/// <summary>
	/// Page margins dialog window
	/// </summary>
	public class MarginDialog : Form
	{
		/// <summary>
		/// Read once at construction and applied as button tooltips in MarginDialogLoad.
		/// </summary>
		private readonly string ok = SharedResources.Ok;
		private readonly string cancel = SharedResources.Cancel;
		private readonly string help = SharedResources.Help;

		private System.ComponentModel.IContainer components;
		private ImageList imageList1;
		private Button btnHelp;
		private Button btnCANCEL;
		private Button btnOK;
		private TextBox txtTop;
		private TextBox txtBottom;
		private TextBox txtRight;
		private TextBox txtLeft;
		private Label labelTop;
		private Label labelLeft;
		private Label labelRight;
		private Label labelBottom;
		private Label labelGutter;
		private TextBox txtGutter;
		private GroupBox groupBox1;
		private ToolTip toolTip1;

		/// <summary>
		/// Constructor
		/// </summary>
		public MarginDialog()
		{
			// Runs before InitializeComponent, which applies the localized resources through
			// ComponentResourceManager.
			DorririaSettings.SetupRuntimeCulture();
			InitializeComponent();
		}

		/// <summary>
		/// Top Margin
		/// </summary>
		public float MarginTop { get; set; }

	    /// <summary>
		/// Left Margin
		/// </summary>
		public float MarginLeft { get; set; }

	    /// <summary>
		/// Right Margin
		/// </summary>
		public float MarginRight { get; set; }

	    /// <summary>
		/// Bottom Margin
		/// </summary>
		public float MarginBottom { get; set; }

	    /// <summary>
		/// Gutter Margin
		/// </summary>
		public float MarginGutter { get; set; }

	    /// <summary>
		/// Clean up any resources being used.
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
		/// Wires the Leave handler of each margin box and the Load handler that fills the boxes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarginDialog));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCANCEL = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.txtTop = new System.Windows.Forms.TextBox();
			this.txtBottom = new System.Windows.Forms.TextBox();
			this.txtRight = new System.Windows.Forms.TextBox();
			this.txtLeft = new System.Windows.Forms.TextBox();
			this.labelTop = new System.Windows.Forms.Label();
			this.labelLeft = new System.Windows.Forms.Label();
			this.labelRight = new System.Windows.Forms.Label();
			this.labelBottom = new System.Windows.Forms.Label();
			this.labelGutter = new System.Windows.Forms.Label();
			this.txtGutter = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Silver;
			this.imageList1.Images.SetKeyName(0, "OK.png");
			this.imageList1.Images.SetKeyName(1, "Cancel.png");
			this.imageList1.Images.SetKeyName(2, "help.bmp");
			// 
			// btnHelp
			//             
			this.btnHelp.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btnHelp, "bttnHelp");
			this.btnHelp.ImageList = this.imageList1;
			this.btnHelp.Name = "bttnHelp";
			this.btnHelp.UseVisualStyleBackColor = false;
			this.btnHelp.Click += this.ButtonHelpClick;
			// 
			// btnCANCEL
			// 
			this.btnCANCEL.BackColor = System.Drawing.SystemColors.Control;
			this.btnCANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCANCEL, "bttnCANCEL");
			this.btnCANCEL.ImageList = this.imageList1;
			this.btnCANCEL.Name = "bttnCANCEL";
			this.btnCANCEL.UseVisualStyleBackColor = false;
			this.btnCANCEL.Click += this.ButtonCancelClick;
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "bttnOK");
			this.btnOK.ImageList = this.imageList1;
			this.btnOK.Name = "bttnOK";
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += this.ButtonOKClick;
			// 
			// txtTop
			// 
			resources.ApplyResources(this.txtTop, "mTop");
			this.txtTop.Name = "mTop";
			this.txtTop.Leave += this.MarginTopLeave;
			// 
			// txtBottom
			// 
			resources.ApplyResources(this.txtBottom, "mBottom");
			this.txtBottom.Name = "mBottom";
			this.txtBottom.Leave += this.MarginBottomLeave;
			// 
			// txtRight
			// 
			resources.ApplyResources(this.txtRight, "mRight");
			this.txtRight.Name = "mRight";
			this.txtRight.Leave += this.MarginRightLeave;
			// 
			// txtLeft
			// 
			resources.ApplyResources(this.txtLeft, "mLeft");
			this.txtLeft.Name = "mLeft";
			this.txtLeft.Leave += this.MarginLeftLeave;
			// 
			// labelTop
			// 
			resources.ApplyResources(this.labelTop, "Label_Top");
			this.labelTop.Name = "Label_Top";
			// 
			// labelLeft
			// 
			resources.ApplyResources(this.labelLeft, "Label_Left");
			this.labelLeft.Name = "Label_Left";
			// 
			// labelRight
			// 
			resources.ApplyResources(this.labelRight, "Label_Right");
			this.labelRight.Name = "Label_Right";
			//             
			// labelBottom
			// 
			resources.ApplyResources(this.labelBottom, "Label_Bottom");
			this.labelBottom.Name = "Label_Bottom";
			// 
			// labelGutter
			// 
			resources.ApplyResources(this.labelGutter, "Label_Gutter");
			this.labelGutter.Name = "Label_Gutter";
			// 
			// txtGutter
			// 
			resources.ApplyResources(this.txtGutter, "mGutter");
			this.txtGutter.Name = "mGutter";
			this.txtGutter.Leave += this.MarginGutterLeave;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.labelGutter);
			this.groupBox1.Controls.Add(this.txtGutter);
			this.groupBox1.Controls.Add(this.labelBottom);
			this.groupBox1.Controls.Add(this.labelTop);
			this.groupBox1.Controls.Add(this.labelLeft);
			this.groupBox1.Controls.Add(this.labelRight);
			this.groupBox1.Controls.Add(this.txtBottom);
			this.groupBox1.Controls.Add(this.txtRight);
			this.groupBox1.Controls.Add(this.txtLeft);
			this.groupBox1.Controls.Add(this.txtTop);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// MarginDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCANCEL);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MarginDialog";
			this.Load += this.MarginDialogLoad;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The properties must be set before the form is shown, because they are copied into the
		/// boxes only here.
		/// </summary>
		private void MarginDialogLoad(object sender, EventArgs e)
		{
			toolTip1.SetToolTip(btnOK, ok);
			toolTip1.SetToolTip(btnCANCEL, cancel);
			toolTip1.SetToolTip(btnHelp, help);
			txtTop.Text = Utilities.MakeString(MarginTop);
			txtLeft.Text = Utilities.MakeString(MarginLeft);
			txtRight.Text = Utilities.MakeString(MarginRight);
			txtBottom.Text = Utilities.MakeString(MarginBottom);
			txtGutter.Text = Utilities.MakeString(MarginGutter);
		}

		/// <summary>
		/// The button's DialogResult is OK, so ShowDialog returns OK once Close runs.
		/// </summary>
		private void ButtonOKClick(object sender, EventArgs e)
		{
			float f;
			if (txtTop.Text.Length > 0)
			{
				// "1.5" sets the margin to 1.5, while "-1" parses but fails f >= 0 and "abc" fails
				// TryParse, so either leaves the previous value.
				if (float.TryParse(txtTop.Text, out f) && f >= 0) 
				{
					MarginTop = f;
				}
			}
			if (txtLeft.Text.Length > 0) 
			{
				if (float.TryParse(txtLeft.Text, out f) && f >= 0) 
				{
					MarginLeft = f;
				}
			}
			if (txtRight.Text.Length > 0) 
			{
				if (float.TryParse(txtRight.Text, out f) && f >= 0) 
				{
					MarginRight = f;
				}
			}
			if (txtBottom.Text.Length > 0) 
			{
				if (float.TryParse(txtBottom.Text, out f) && f >= 0)
				{
					MarginBottom = f;
				}
			}
			if (txtGutter.Text.Length > 0)
			{
				if (float.TryParse(txtGutter.Text, out f) && f >= 0)
				{
					MarginGutter = f;
				}
			}
			Close();
		}

		private void ButtonHelpClick(object sender, EventArgs e)
		{
			HelpBrowser.Show("Machine/ActiveReports_Report_Margins.htm");
		}

		/// <summary>
		/// Values stored by the Leave handlers are not rolled back here.
		/// </summary>
		private void ButtonCancelClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// An empty box or an invalid or negative entry leaves MarginTop unchanged.
		/// </summary>
		private void MarginTopLeave(object sender, EventArgs e)
		{
			if (txtTop.Text.Length > 0) 
			{
				float f;
				if (float.TryParse(txtTop.Text, out f) && f >= 0)
				{
					MarginTop = f;
				}
			}
			// Rewrites the box even after a rejected entry, so typing "-2" brings back the
			// previous value.
			txtTop.Text = Utilities.MakeString(MarginTop);
		}

		private void MarginLeftLeave(object sender, EventArgs e)
		{
			if (txtLeft.Text.Length > 0) 
			{
				float f;
				if (float.TryParse(txtLeft.Text, out f) && f >= 0)
				{
					MarginLeft = f;
				}
			}
			txtLeft.Text = Utilities.MakeString(MarginLeft);
		}

		private void MarginRightLeave(object sender, EventArgs e)
		{
			if (txtRight.Text.Length > 0) 
			{
				float f;
				if (float.TryParse(txtRight.Text, out f) && f >= 0)
				{
					MarginRight = f;
				}
			}
			txtRight.Text = Utilities.MakeString(MarginRight);
		}

		private void MarginBottomLeave(object sender, EventArgs e)
		{
			if (txtBottom.Text.Length > 0) 
			{
				float f;
				if (float.TryParse(txtBottom.Text, out f) && f >= 0)
				{
					MarginBottom = f;
				}
			}
			txtBottom.Text = Utilities.MakeString(MarginBottom);
		}

		/// <summary>
		/// Follows the same parse, reject and rewrite steps as the other margin boxes.
		/// </summary>
		private void MarginGutterLeave(object sender, EventArgs e)
		{
			if (txtGutter.Text.Length > 0)
			{
				float f;
				if (float.TryParse(txtGutter.Text, out f) && f >= 0)
				{
					MarginGutter = f;
				}
			}
			txtGutter.Text = Utilities.MakeString(MarginGutter);
		}
	}
}
