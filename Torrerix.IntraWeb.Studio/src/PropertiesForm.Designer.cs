using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public partial class PropertiesForm
	{
		private static void Place(Control AControl, int AX, int AY, int AWidth, int AHeight, string AText)
		{
			AControl.Location = new Point(AX, AY);
			AControl.Size = new Size(AWidth, AHeight);
			if (AText != null)
				AControl.Text = AText;
		}

		private void InitializeComponent()
		{
			this.tabControl1 = new TabControl();
			this.tabPage1 = new TabPage();
			this.label1 = new Label();
			this.lblHTTPRef = new Label();
			this.lblIdentifier = new Label();
			this.lblIWSIdentifier = new Label();
			this.lblModified = new Label();
			this.lblModifiedDate = new Label();
			this.label18 = new Label();
			this.lblSize = new Label();
			this.lblTitle = new Label();
			this.txtTitle = new TextBox();
			this.label4 = new Label();
			this.txtDescription = new TextBox();
			this.chkExcludeRSS = new CheckBox();
			this.tabPage2 = new TabPage();
			this.chkExternalTemplate = new CheckBox();
			this.pnlExternalTemplate = new Panel();
			this.label3 = new Label();
			this.txtExternalTemplate = new TextBox();
			this.buttonChange = new Button();
			this.lblTemplateFile = new Label();
			this.tabPage3 = new TabPage();
			this.label6 = new Label();
			this.txtProjectName = new TextBox();
			this.label9 = new Label();
			this.txtShortName = new TextBox();
			this.label7 = new Label();
			this.txtProjectDescription = new TextBox();
			this.label10 = new Label();
			this.txtHTTPRef = new TextBox();
			this.tabPage4 = new TabPage();
			this.label11 = new Label();
			this.lblRootPath = new Label();
			this.label12 = new Label();
			this.txtFolderTitle = new TextBox();
			this.label13 = new Label();
			this.txtDefaultTemplate = new TextBox();
			this.btnSet = new Button();
			this.btnClearTemplate = new Button();
			this.btnUseParentTemplate = new Button();
			this.chkNoTemplate = new CheckBox();
			this.chkWizardBased = new CheckBox();
			this.tabPage5 = new TabPage();
			this.label16 = new Label();
			this.listBox2 = new ListBox();
			this.label17 = new Label();
			this.listBox1 = new ListBox();
			this.tabPage6 = new TabPage();
			this.chkOrderManual = new CheckBox();
			this.panel3 = new Panel();
			this.label23 = new Label();
			this.lstFiles = new ListBox();
			this.btnUp = new Button();
			this.btnDown = new Button();
			this.btnSortFiles = new Button();
			this.tabPage7 = new TabPage();
			this.chkDeployRSS = new CheckBox();
			this.panel1 = new Panel();
			this.label14 = new Label();
			this.txtRSSDescription = new TextBox();
			this.chkLimitFeed = new CheckBox();
			this.updnDocumentsToDeploy = new NumericUpDown();
			this.label5 = new Label();
			this.panel4 = new Panel();
			this.label24 = new Label();
			this.lblRssUrl = new Label();
			this.button3 = new Button();
			this.tabPage8 = new TabPage();
			this.label15 = new Label();
			this.checkedListBox1 = new CheckedListBox();
			this.tabPage9 = new TabPage();
			this.chkFolderOrderManual = new CheckBox();
			this.panel2 = new Panel();
			this.label21 = new Label();
			this.listBox3 = new ListBox();
			this.upButton = new Button();
			this.downButton = new Button();
			this.button2 = new Button();
			this.button1 = new Button();
			((System.ComponentModel.ISupportInitialize)(this.updnDocumentsToDeploy)).BeginInit();
			this.SuspendLayout();

			Place(this.tabControl1, 8, 8, 412, 330, null);
			this.tabControl1.Controls.AddRange(new Control[] { this.tabPage1, this.tabPage2, this.tabPage3, this.tabPage4, this.tabPage5, this.tabPage6, this.tabPage7, this.tabPage8, this.tabPage9 });

			// tabPage1: a document's general properties
			this.tabPage1.Text = "General";
			Place(this.label1, 8, 12, 90, 16, "Location:");
			Place(this.lblHTTPRef, 104, 12, 290, 16, "");
			Place(this.lblIdentifier, 8, 34, 90, 16, "Identifier:");
			Place(this.lblIWSIdentifier, 104, 34, 290, 16, "");
			Place(this.lblModified, 8, 56, 90, 16, "Modified:");
			Place(this.lblModifiedDate, 104, 56, 290, 16, "");
			Place(this.label18, 8, 78, 90, 16, "Size:");
			Place(this.lblSize, 104, 78, 290, 16, "");
			Place(this.lblTitle, 8, 106, 90, 16, "&Title:");
			Place(this.txtTitle, 104, 103, 290, 20, null);
			Place(this.label4, 8, 134, 90, 16, "&Description:");
			Place(this.txtDescription, 104, 131, 290, 100, null);
			this.txtDescription.Multiline = true;
			this.txtDescription.ScrollBars = ScrollBars.Vertical;
			Place(this.chkExcludeRSS, 104, 240, 290, 20, "E&xclude from the folder's RSS feed");
			this.chkExcludeRSS.Visible = false;
			this.tabPage1.Controls.AddRange(new Control[] { this.label1, this.lblHTTPRef, this.lblIdentifier, this.lblIWSIdentifier, this.lblModified, this.lblModifiedDate, this.label18, this.lblSize, this.lblTitle, this.txtTitle, this.label4, this.txtDescription, this.chkExcludeRSS });

			// tabPage2: a document's template
			this.tabPage2.Text = "Template";
			Place(this.chkExternalTemplate, 8, 12, 290, 20, "&Use a template");
			Place(this.pnlExternalTemplate, 8, 36, 390, 30, null);
			this.pnlExternalTemplate.Enabled = false;
			Place(this.label3, 0, 6, 90, 16, "Template:");
			Place(this.txtExternalTemplate, 96, 3, 250, 20, null);
			this.txtExternalTemplate.ReadOnly = true;
			Place(this.buttonChange, 352, 2, 32, 22, "...");
			this.pnlExternalTemplate.Controls.AddRange(new Control[] { this.label3, this.txtExternalTemplate, this.buttonChange });
			Place(this.lblTemplateFile, 8, 76, 390, 32, "The template gives the page its layout around the page's own content.");
			this.tabPage2.Controls.AddRange(new Control[] { this.chkExternalTemplate, this.pnlExternalTemplate, this.lblTemplateFile });

			// tabPage3: the project
			this.tabPage3.Text = "Project";
			Place(this.label6, 8, 15, 90, 16, "&Name:");
			Place(this.txtProjectName, 104, 12, 290, 20, null);
			Place(this.label9, 8, 43, 90, 16, "&Short name:");
			Place(this.txtShortName, 104, 40, 290, 20, null);
			Place(this.label7, 8, 71, 90, 16, "&Description:");
			Place(this.txtProjectDescription, 104, 68, 290, 100, null);
			this.txtProjectDescription.Multiline = true;
			this.txtProjectDescription.ScrollBars = ScrollBars.Vertical;
			Place(this.label10, 8, 181, 90, 16, "HTTP root:");
			Place(this.txtHTTPRef, 104, 178, 290, 20, null);
			this.label10.Visible = false;
			this.txtHTTPRef.Visible = false;
			this.txtHTTPRef.ReadOnly = true;
			this.tabPage3.Controls.AddRange(new Control[] { this.label6, this.txtProjectName, this.label9, this.txtShortName, this.label7, this.txtProjectDescription, this.label10, this.txtHTTPRef });

			// tabPage4: a folder (or the project's root folder)
			this.tabPage4.Text = "Folder";
			Place(this.label11, 8, 12, 90, 16, "Path:");
			Place(this.lblRootPath, 104, 12, 290, 16, "");
			Place(this.label12, 8, 40, 90, 16, "&Title:");
			Place(this.txtFolderTitle, 104, 37, 290, 20, null);
			Place(this.label13, 8, 68, 90, 16, "Default template:");
			Place(this.txtDefaultTemplate, 104, 65, 290, 20, null);
			this.txtDefaultTemplate.ReadOnly = true;
			Place(this.btnSet, 104, 91, 90, 23, "&Select...");
			Place(this.btnClearTemplate, 200, 91, 90, 23, "&No Template");
			Place(this.btnUseParentTemplate, 296, 91, 98, 23, "Use &Parent's");
			Place(this.chkNoTemplate, 104, 120, 200, 20, "No template");
			Place(this.chkWizardBased, 104, 142, 200, 20, "Wizard based");
			this.chkNoTemplate.Visible = false;
			this.chkWizardBased.Visible = false;
			this.tabPage4.Controls.AddRange(new Control[] { this.label11, this.lblRootPath, this.label12, this.txtFolderTitle, this.label13, this.txtDefaultTemplate, this.btnSet, this.btnClearTemplate, this.btnUseParentTemplate, this.chkNoTemplate, this.chkWizardBased });

			// tabPage5: references of a document
			this.tabPage5.Text = "References";
			Place(this.label16, 8, 8, 380, 16, "Referenced by:");
			Place(this.listBox2, 8, 26, 388, 121, null);
			Place(this.label17, 8, 152, 380, 16, "References:");
			Place(this.listBox1, 8, 170, 388, 121, null);
			this.tabPage5.Controls.AddRange(new Control[] { this.label16, this.listBox2, this.label17, this.listBox1 });

			// tabPage6: order of a folder's pages
			this.tabPage6.Text = "Page Order";
			Place(this.chkOrderManual, 8, 8, 380, 20, "Order the pages &by hand");
			Place(this.panel3, 8, 32, 390, 264, null);
			this.panel3.Enabled = false;
			Place(this.label23, 0, 0, 300, 16, "Pages (Ctrl+Up / Ctrl+Down move the selection):");
			Place(this.lstFiles, 0, 18, 300, 238, null);
			this.lstFiles.SelectionMode = SelectionMode.MultiExtended;
			Place(this.btnUp, 308, 18, 80, 23, "&Up");
			Place(this.btnDown, 308, 46, 80, 23, "&Down");
			Place(this.btnSortFiles, 308, 84, 80, 23, "&Sort");
			this.panel3.Controls.AddRange(new Control[] { this.label23, this.lstFiles, this.btnUp, this.btnDown, this.btnSortFiles });
			this.tabPage6.Controls.AddRange(new Control[] { this.chkOrderManual, this.panel3 });

			// tabPage7: a folder's RSS feed
			this.tabPage7.Text = "RSS";
			Place(this.chkDeployRSS, 8, 8, 380, 20, "&Publish an RSS feed of this folder");
			Place(this.panel1, 8, 32, 390, 130, null);
			this.panel1.Enabled = false;
			Place(this.label14, 0, 3, 90, 16, "&Description:");
			Place(this.txtRSSDescription, 96, 0, 290, 60, null);
			this.txtRSSDescription.Multiline = true;
			Place(this.chkLimitFeed, 96, 70, 120, 20, "&Limit the feed to");
			Place(this.updnDocumentsToDeploy, 220, 70, 60, 20, null);
			this.updnDocumentsToDeploy.Minimum = 1;
			this.updnDocumentsToDeploy.Maximum = 10000;
			this.updnDocumentsToDeploy.Value = 20;
			this.updnDocumentsToDeploy.Enabled = false;
			Place(this.label5, 286, 73, 90, 16, "documents");
			this.panel1.Controls.AddRange(new Control[] { this.label14, this.txtRSSDescription, this.chkLimitFeed, this.updnDocumentsToDeploy, this.label5 });
			Place(this.panel4, 8, 170, 390, 50, null);
			Place(this.label24, 0, 3, 90, 16, "Feed link:");
			Place(this.lblRssUrl, 96, 3, 290, 16, "");
			Place(this.button3, 306, 24, 80, 23, "Copy");
			this.button3.Visible = false;
			this.panel4.Controls.AddRange(new Control[] { this.label24, this.lblRssUrl, this.button3 });
			this.tabPage7.Controls.AddRange(new Control[] { this.chkDeployRSS, this.panel1, this.panel4 });

			// tabPage8: languages (shown by no caller)
			this.tabPage8.Text = "Languages";
			Place(this.label15, 8, 8, 380, 16, "Languages:");
			Place(this.checkedListBox1, 8, 26, 388, 200, null);
			this.tabPage8.Controls.AddRange(new Control[] { this.label15, this.checkedListBox1 });

			// tabPage9: order of a folder's subfolders
			this.tabPage9.Text = "Folder Order";
			Place(this.chkFolderOrderManual, 8, 8, 380, 20, "Order the subfolders &by hand");
			Place(this.panel2, 8, 32, 390, 264, null);
			this.panel2.Enabled = false;
			Place(this.label21, 0, 0, 300, 16, "Folders (Ctrl+Up / Ctrl+Down move the selection):");
			Place(this.listBox3, 0, 18, 300, 238, null);
			this.listBox3.SelectionMode = SelectionMode.MultiExtended;
			Place(this.upButton, 308, 18, 80, 23, "&Up");
			Place(this.downButton, 308, 46, 80, 23, "&Down");
			this.panel2.Controls.AddRange(new Control[] { this.label21, this.listBox3, this.upButton, this.downButton });
			this.tabPage9.Controls.AddRange(new Control[] { this.chkFolderOrderManual, this.panel2 });

			// button2 is OK, button1 Cancel
			Place(this.button2, 264, 346, 75, 23, "OK");
			Place(this.button1, 345, 346, 75, 23, "Cancel");
			this.button1.DialogResult = DialogResult.Cancel;
			this.CancelButton = this.button1;
			this.ClientSize = new Size(428, 378);
			this.Controls.AddRange(new Control[] { this.tabControl1, this.button2, this.button1 });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Properties";

			// handlers
			this.button2.Click += new System.EventHandler(this.btnOK_Click);
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// the page shown first gets no SelectedIndexChanged: it is filled when the dialog opens
			this.Load += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			this.chkExternalTemplate.CheckedChanged += new System.EventHandler(this.chkExternalTemplate_CheckedChanged);
			this.buttonChange.Click += new System.EventHandler(this.btnChangeTemplate_Click);
			this.btnSet.Click += new System.EventHandler(this.btnChooseTemplate_Click);
			this.btnClearTemplate.Click += new System.EventHandler(this.btnClearTemplate_Click);
			this.btnUseParentTemplate.Click += new System.EventHandler(this.btnUseParentTemplate_Click);
			this.chkOrderManual.CheckedChanged += new System.EventHandler(this.chkOrderManual_CheckedChanged);
			this.lstFiles.KeyDown += new KeyEventHandler(this.lstFiles_KeyDown);
			this.btnUp.Click += new System.EventHandler(this.btnFileUp_Click);
			this.btnDown.Click += new System.EventHandler(this.btnFileDown_Click);
			this.btnSortFiles.Click += new System.EventHandler(this.btnSortFiles_Click);
			this.chkDeployRSS.CheckedChanged += new System.EventHandler(this.chkDeployRSS_CheckedChanged);
			this.chkLimitFeed.CheckedChanged += new System.EventHandler(this.chkLimitFeed_CheckedChanged);
			this.chkFolderOrderManual.CheckedChanged += new System.EventHandler(this.chkFolderOrderManual_CheckedChanged);
			this.listBox3.KeyDown += new KeyEventHandler(this.listBox3_KeyDown);
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			((System.ComponentModel.ISupportInitialize)(this.updnDocumentsToDeploy)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
