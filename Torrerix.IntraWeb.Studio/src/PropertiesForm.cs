/*
 * Shows one modal properties dialog for a server project, folder, document or document item, and
 * writes the edited values back when the user confirms. Each static Show overload builds a form,
 * keeps only the tab pages that apply to that kind of object, fills the controls from the object,
 * calls ShowDialog, and on OK writes changed values back through the object's setters. Event
 * handlers share state through FTemplateFileID and the two order-changed flags. Reorder lists are
 * filled only when their tab is first selected, and SaveOrder writes them back only when they were
 * edited and manual ordering is on.
 */
namespace Torrerix.IntraWeb.Studio
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Torrerix.Base;
	using Torrerix.IntraWeb.Studio.WebService;
	using IWSLogic;

	public partial class PropertiesForm : FormTemplate
	{
		private TabControl tabControl1;
		private TabPage tabPage1;
		private Label lblModified;
		private Label label1;
		private Label lblIdentifier;
		private TabPage tabPage2;
		private CheckBox chkExternalTemplate;
		private Panel pnlExternalTemplate;
		private Label label3;
		private Button btnUseParentTemplate;
		private Button btnClearTemplate;
		private Label lblTemplateFile;
		private Label lblSize;
		private Label lblModifiedDate;
		private Label lblIWSIdentifier;
		private Label lblHTTPRef;
		private Label label4;
		private CheckBox chkNoTemplate;
		private TextBox txtDescription;
		private TabPage tabPage3;
		private Label label6;
		private Label label7;
		private TextBox txtProjectDescription;
		private TextBox txtProjectName;
		private TextBox txtExternalTemplate;
		private Button buttonChange;
		private Label lblTitle;
		private TextBox txtTitle;
		private Label label9;
		private TextBox txtShortName;
		private Label label10;
		private TextBox txtHTTPRef;
		private TabPage tabPage4;
		private TextBox txtFolderTitle;
		private Label label11;
		private Label label12;
		private Button btnSet;
		private TextBox txtDefaultTemplate;
		private Label label13;
		private Label lblRootPath;
		private TabPage tabPage8;
		private CheckedListBox checkedListBox1;
		private Label label15;
		private Button button1;
		private Button button2;
		private TabPage tabPage5;
		private ListBox listBox1;
		private ListBox listBox2;
		private Label label16;
		private Label label17;
		private Panel panel1;
		private CheckBox chkDeployRSS;
		private TextBox txtRSSDescription;
		private Label label14;
		private NumericUpDown updnDocumentsToDeploy;
		private Label label5;
		private TabPage tabPage7;
		private TabPage tabPage6;
		private Label label18;
		private CheckBox chkExcludeRSS;
		private TabPage tabPage9;
		private CheckBox chkFolderOrderManual;
		private Panel panel2;
		private Label label21;
		private Button upButton;
		private Button downButton;
		private ListBox listBox3;
		private Panel panel3;
		private Label label23;
		private Button btnDown;
		private Button btnUp;
		private ListBox lstFiles;
		private CheckBox chkOrderManual;
		private Button btnSortFiles;
		private CheckBox chkLimitFeed;
		private CheckBox chkWizardBased;
		private Panel panel4;
		private Button button3;
		private Label label24;
		private Label lblRssUrl;
		/// <summary>
		/// The object the dialog edits; which of FFolder, FDoc or FDocItem is set tells
		/// tabControl1_SelectedIndexChanged what to load.
		/// </summary>
		private ServerProject FProject;
		private ServerFolder FFolder;
		private ServerDoc FDoc;
		private ServerDocItem FDocItem;
		/// <summary>
		/// Template key chosen in the dialog: 0 means no template, -1 means use the parent folder's
		/// setting (or an external template that was cleared), and any positive value is a document
		/// key.
		/// </summary>
		private int FTemplateFileID;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by user edits to the file list; SaveOrder writes the file order only when this
		/// is true and manual ordering is checked.
		/// </summary>
		private bool FFilesOrderChanged = false;
		private bool FFoldersOrderChanged = false;

		public PropertiesForm()
		{
			InitializeComponent();			
		}		

		/// <summary>
		/// Each overload stores the edited object so the tab handlers and SaveOrder can reach it
		/// after the dialog opens.
		/// </summary>
		public PropertiesForm(ServerFolder AFolder)
		{
			InitializeComponent();
			FFolder = AFolder;
		}

		public PropertiesForm(ServerDoc AFile)
		{
			InitializeComponent();
			FDoc = AFile;
		}

		public PropertiesForm(ServerDocItem AFile)
		{
			InitializeComponent();
			FDocItem = AFile;
		}
		

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		

		#region Methods

		/// <summary>
		/// The project dialog edits the project's root folder as FFolder, so the folder tabs and
		/// SaveOrder act on that root.
		/// </summary>
		public static void Show(Form AParent, ServerProject AProject)
		{
			PropertiesForm _frm = new PropertiesForm();
			_frm.FProject = AProject;
			_frm.FFolder = AProject.GetFolders();
			_frm.chkFolderOrderManual.Checked = !_frm.FFolder.GetFolderOrderAlphabetical();
			_frm.chkOrderManual.Checked = !_frm.FFolder.GetFileOrderAlphabetical();
			// Builds a placeholder token for the folder's feed, for example FolderId 42 gives
			// "{%URL.FOLDER.42}".
			_frm.lblRssUrl.Text = "{%URL.FOLDER." + _frm.FFolder.FolderId + "}";
			_frm.txtProjectName.Text = AProject.GetName();
			_frm.txtShortName.Text = AProject.GetShortName();

			// Only the pages added here are shown; btnOK_Click checks for tabPage3 to decide
			// whether project fields need validating.
			_frm.tabControl1.TabPages.Clear();
			_frm.tabControl1.TabPages.Add(_frm.tabPage3);
			_frm.tabControl1.TabPages.Add(_frm.tabPage4);
			_frm.tabControl1.TabPages.Add(_frm.tabPage7);
			_frm.tabControl1.TabPages.Add(_frm.tabPage9);
			_frm.tabControl1.TabPages.Add(_frm.tabPage6);

			_frm.txtProjectDescription.Text = AProject.GetDescription();
			_frm.lblRootPath.Text = AProject.GetFolders().GetHTTPRef();
			_frm.txtFolderTitle.Text = AProject.GetFolders().GetTitle();

			if (AProject.GetFolders().GetDefaultTemplate() != null)
			{
				ServerDoc doc = AProject.GetFolders().GetDefaultTemplate();
				// A template from another project is shown with that project's name in front, as
				// "ProjectName:" followed by its HTTP reference.
				if (AProject.ProjectKey == doc.Project.ProjectKey)
					_frm.txtDefaultTemplate.Text = doc.GetHTTPRef();	
				else
					_frm.txtDefaultTemplate.Text = doc.Project.GetName() + ":" + doc.GetHTTPRef();
				
				_frm.FTemplateFileID = doc.DocumentKey;
			}
			else
			{
				_frm.FTemplateFileID = 0;
				_frm.txtDefaultTemplate.Text = "- No Template Selected -";
			}

			// The feed-limit state is set after the RSS box, whose change handler can check
			// chkLimitFeed, so the stored limit decides the final state.
			_frm.chkDeployRSS.Checked = _frm.FFolder.GetDeployRSS();
			_frm.txtRSSDescription.Text = _frm.FFolder.GetRSSDescription();

			// A stored count of 0 means the feed is not limited; the spinner then shows 20 and the
			// limit box stays unchecked.
			if (_frm.FFolder.GetRSSDocsToDeploy() == 0)
			{
				_frm.updnDocumentsToDeploy.Value = 20;
				_frm.chkLimitFeed.Checked = false;
			}
			else {
				_frm.updnDocumentsToDeploy.Value = _frm.FFolder.GetRSSDocsToDeploy();
				_frm.chkLimitFeed.Checked = true;
			}

			// Text fields are written only when they differ from the stored value, but the
			// template and RSS settings are always written.
			if (_frm.ShowDialog(AParent) == DialogResult.OK)
			{
				if (_frm.txtProjectName.Text != AProject.GetName())
					AProject.SetName(_frm.txtProjectName.Text);

				if (_frm.txtShortName.Text != AProject.GetShortName())
					AProject.SetShortName(_frm.txtShortName.Text);

				if (_frm.txtProjectDescription.Text != AProject.GetDescription())
					AProject.SetDescription(_frm.txtProjectDescription.Text);

				if (_frm.txtFolderTitle.Text != AProject.GetFolders().GetTitle())
					AProject.GetFolders().SetTitle(_frm.txtFolderTitle.Text);

				AProject.GetFolders().SetDefaultTemplate(_frm.FTemplateFileID);

				// An unchecked limit saves 0, so the spinner value is ignored; a checked limit
				// with the spinner at 15 saves 15.
				int _docsToDeploy = 0;
				if (_frm.chkLimitFeed.Checked)
					_docsToDeploy = decimal.ToInt32(_frm.updnDocumentsToDeploy.Value);
				AProject.GetFolders().SetRSS(_frm.chkDeployRSS.Checked, _frm.txtRSSDescription.Text, _docsToDeploy);

				_frm.SaveOrder();
			}
		}

		/// <summary>
		/// Mirrors the project overload without the project tab; unlike the root folder, this
		/// folder can inherit its parent's template, stored as -1.
		/// </summary>
		public static void Show(Form AParent, ServerFolder AFolder, ServerProject AProject)
		{
			PropertiesForm _frm = new PropertiesForm(AFolder);
			_frm.FProject = AProject;

			_frm.lblRootPath.Text = AFolder.GetHTTPRef();
			_frm.chkFolderOrderManual.Checked = !AFolder.GetFolderOrderAlphabetical();
			_frm.chkOrderManual.Checked = !AFolder.GetFileOrderAlphabetical();
			_frm.lblRssUrl.Text = "{%URL.FOLDER." + _frm.FFolder.FolderId + "}";

			_frm.tabControl1.TabPages.Clear();
			_frm.tabControl1.TabPages.Add(_frm.tabPage4);
			_frm.tabControl1.TabPages.Add(_frm.tabPage7);
			_frm.tabControl1.TabPages.Add(_frm.tabPage9);
			_frm.tabControl1.TabPages.Add(_frm.tabPage6);

			_frm.txtFolderTitle.Text = AFolder.GetTitle();

			// The parent-template case is checked first, so a folder that inherits is shown as
			// inheriting even if it could also return a template.
			if (AFolder.UseParentTemplate())
			{
				_frm.FTemplateFileID = -1;
				_frm.txtDefaultTemplate.Text = "- Use Parent Folder Setting -";
			}
			else if (AFolder.GetDefaultTemplate() != null)
			{
				ServerDoc doc = AFolder.GetDefaultTemplate();
				_frm.txtDefaultTemplate.Text = AProject.ProjectKey == doc.Project.ProjectKey ?
					doc.GetHTTPRef() :
					doc.Project.GetName() + ":" + doc.GetHTTPRef();
				_frm.FTemplateFileID = doc.DocumentKey;
			}
			else {
				_frm.FTemplateFileID = 0;
				_frm.txtDefaultTemplate.Text = "- No Template Selected -";
			}

			_frm.chkDeployRSS.Checked = _frm.FFolder.GetDeployRSS();
			_frm.txtRSSDescription.Text = _frm.FFolder.GetRSSDescription();

			if (_frm.FFolder.GetRSSDocsToDeploy() == 0)
			{
				_frm.updnDocumentsToDeploy.Value = 20;
				_frm.chkLimitFeed.Checked = false;
			}
			else {
				_frm.updnDocumentsToDeploy.Value = _frm.FFolder.GetRSSDocsToDeploy();
				_frm.chkLimitFeed.Checked = true;
			}

			if (_frm.ShowDialog(AParent) == DialogResult.OK)
			{
				if (_frm.txtFolderTitle.Text != AFolder.GetTitle())
					AFolder.SetTitle(_frm.txtFolderTitle.Text);

				AFolder.SetDefaultTemplate(_frm.FTemplateFileID);

				int _docsToDeploy = 0;
				if (_frm.chkLimitFeed.Checked)
					_docsToDeploy = decimal.ToInt32(_frm.updnDocumentsToDeploy.Value);
				AFolder.SetRSS(_frm.chkDeployRSS.Checked, _frm.txtRSSDescription.Text, _docsToDeploy);

				_frm.SaveOrder();
			}
		}

		/// <summary>
		/// Document dialog: general tab always, template tab for HTML and managed documents,
		/// references tab for any type except Variable.
		/// </summary>
		public static void Show(Form AParent, ServerDoc ADoc, ServerProject AProject)
		{
			PropertiesForm _frm = new PropertiesForm(ADoc);
			_frm.FProject = AProject;

			_frm.tabControl1.TabPages.Clear();
			_frm.tabControl1.TabPages.Add(_frm.tabPage1);

			_frm.lblHTTPRef.Text = ADoc.GetHTTPRef();
			_frm.lblIWSIdentifier.Text = ADoc.GetIWSIdentifier();
			_frm.txtDescription.Text = ADoc.GetDescription();
				
			// Date and size come from the document's default item rather than the document itself.
			ServerDocItem DocItem = ADoc.GetDefaultDocItem();
			_frm.lblModifiedDate.Text = DocItem.GetLastModifiedDate().ToString();
			_frm.SetSizeLabel(DocItem.GetSize());

			if (ADoc.GetDocumentType() == DocumentType.HTML || 
				ADoc.GetDocumentType() == DocumentType.ManagedDoc)
			{
				_frm.chkExcludeRSS.Visible = true;
				// The box asks whether to exclude, so it holds the inverse of the stored include
				// flag.
				_frm.chkExcludeRSS.Checked = !ADoc.GetIncludeInRSSFeed();
				_frm.txtTitle.Text = DocItem.GetTitle();

				if (DocItem.GetTemplate() != null)
				{
					_frm.chkExternalTemplate.Checked = true;
					ServerDoc doc = DocItem.GetTemplate();
					if (AProject.ProjectKey == doc.Project.ProjectKey)
						_frm.txtExternalTemplate.Text = doc.GetHTTPRef();
					else
						_frm.txtExternalTemplate.Text = doc.Project.GetName() + ":" + doc.GetHTTPRef();
					// With no template this line is skipped and FTemplateFileID keeps its field
					// default of 0.
					_frm.FTemplateFileID = doc.DocumentKey;
				}

				// Multi-language projects hide the title; since the hidden box keeps the loaded
				// title, the save below finds it unchanged.
				if (AProject.GetIsMultiLanguage())
				{
					_frm.lblTitle.Visible = false;
					_frm.txtTitle.Visible = false;
				}
				_frm.tabControl1.TabPages.Add(_frm.tabPage2);
			}

			if (ADoc.GetDocumentType() != DocumentType.Variable)
				_frm.tabControl1.TabPages.Add(_frm.tabPage5);

			if (_frm.ShowDialog(AParent) == DialogResult.OK)
			{
				if (_frm.txtDescription.Text != ADoc.GetDescription())
					ADoc.SetDescription(_frm.txtDescription.Text);

				if (ADoc.GetDocumentType() == DocumentType.HTML || ADoc.GetDocumentType() == DocumentType.ManagedDoc)
				{
					// A checked box saves the template resolved from FTemplateFileID through the
					// project; an unchecked box removes the template.
					if (_frm.chkExternalTemplate.Checked)
					{
						ADoc.SetTemplate(AProject.GetTemplate(_frm.FTemplateFileID));
					}
					else
					{
						ADoc.SetTemplate(null);
					}

					if (DocItem.GetTitle() != _frm.txtTitle.Text)
						DocItem.SetTitle(_frm.txtTitle.Text);

					// Equality here means the box disagrees with the stored flag (exclude checked
					// while still included), so the setter runs only on a real change.
					if (_frm.chkExcludeRSS.Checked == ADoc.GetIncludeInRSSFeed())
						ADoc.SetIncludeInRSSFeed(!_frm.chkExcludeRSS.Checked);
				}
			}
		}

		/// <summary>
		/// Document item dialog: description and template are shown but disabled, so on OK only the
		/// title can be written back.
		/// </summary>
		public static void Show(Form AParent, ServerDocItem ADocItem, ServerProject AProject)
		{
			PropertiesForm _frm = new PropertiesForm(ADocItem);
			_frm.FProject = AProject;

			_frm.tabControl1.TabPages.Clear();
			_frm.tabControl1.TabPages.Add(_frm.tabPage1);

			_frm.lblHTTPRef.Text = ADocItem.Doc().GetHTTPRef();
			_frm.lblIWSIdentifier.Text = ADocItem.Doc().GetIWSIdentifier();
			_frm.lblModifiedDate.Text = ADocItem.GetLastModifiedDate().ToString();
			_frm.SetSizeLabel(ADocItem.GetSize());
			_frm.txtDescription.Enabled = false;
			_frm.txtDescription.Text = ADocItem.Doc().GetDescription();
			_frm.txtTitle.Text = ADocItem.GetTitle();

			if (ADocItem.Doc().GetDocumentType() == DocumentType.HTML || 
				ADocItem.Doc().GetDocumentType() == DocumentType.ManagedDoc)
			{
				if (ADocItem.GetTemplate() != null)
				{
					_frm.chkExternalTemplate.Checked = true;
					ServerDoc doc = ADocItem.GetTemplate();
					if (AProject.ProjectKey == doc.Project.ProjectKey)
						_frm.txtExternalTemplate.Text = doc.GetHTTPRef();
					else
						_frm.txtExternalTemplate.Text = doc.Project.GetName() + ":" + doc.GetHTTPRef();
					_frm.FTemplateFileID = doc.DocumentKey;
				}
				else
				{
					_frm.chkExternalTemplate.Checked = false;
				}
				_frm.txtExternalTemplate.Enabled = false;
				_frm.chkExternalTemplate.Enabled = false;
				_frm.buttonChange.Enabled = false;
				_frm.tabControl1.TabPages.Add(_frm.tabPage2);
			}

			if (ADocItem.Doc().GetDocumentType() != DocumentType.Variable)
			{
				_frm.tabControl1.TabPages.Add(_frm.tabPage5);
			}

			if (_frm.ShowDialog(AParent) == DialogResult.OK)
			{
				if (ADocItem.Doc().GetDocumentType() == DocumentType.HTML ||
					ADocItem.Doc().GetDocumentType() == DocumentType.ManagedDoc)
				{
					if (ADocItem.GetTitle() != _frm.txtTitle.Text)
						ADocItem.SetTitle(_frm.txtTitle.Text);
				}
			}
		}

		/// <summary>
		/// Opens only the two reorder pages; FProject stays unset, so only the order is saved.
		/// </summary>
		public static void ShowReorderPage(Form AParent, ServerFolder AFolder)
		{
			PropertiesForm _frm = new PropertiesForm(AFolder);
			_frm.lblRootPath.Text = AFolder.GetHTTPRef();

			_frm.tabControl1.TabPages.Clear();
			_frm.tabControl1.TabPages.Add(_frm.tabPage6);
			_frm.tabControl1.TabPages.Add(_frm.tabPage9);

			_frm.chkFolderOrderManual.Checked = !AFolder.GetFolderOrderAlphabetical();
			_frm.chkOrderManual.Checked = !AFolder.GetFileOrderAlphabetical();
			
			if (_frm.ShowDialog(AParent) == DialogResult.OK)
			{
				_frm.SaveOrder();
			}
		}

		/// <summary>
		/// Writes the alphabetical flags and manual orders for FFolder; every Show overload that
		/// calls this has set FFolder.
		/// </summary>
		private void SaveOrder()
		{
			// Manual checked while the folder is still alphabetical (or the reverse) means the
			// flag changed, so it is written only then.
			if (chkOrderManual.Checked == FFolder.GetFileOrderAlphabetical())
				FFolder.SetFilesOrderAlphabetical(!chkOrderManual.Checked);

			if (FFilesOrderChanged && chkOrderManual.Checked)
			{
				ArrayList arrList = new ArrayList();

				// The stored order is the list order of the wrapped keys, for example a list
				// showing C, A, B saves the keys of C, A and B in that sequence.
				for (int i = 0; i < lstFiles.Items.Count; i++)
					arrList.Add(((ServerObjectOrderWrapper) lstFiles.Items[i]).FPK);
				FFolder.SetDocumentOrder((int[]) arrList.ToArray(typeof(int)));
			}

			if (chkFolderOrderManual.Checked == FFolder.GetFolderOrderAlphabetical())
				FFolder.SetFolderOrderAlphabetical(!chkFolderOrderManual.Checked);

			if (FFoldersOrderChanged && chkFolderOrderManual.Checked)
			{
				ArrayList arrList = new ArrayList();

				for (int i = 0; i < listBox3.Items.Count; i++)
					arrList.Add(((ServerObjectOrderWrapper) listBox3.Items[i]).FPK);
				FFolder.SetFolderOrder((int[]) arrList.ToArray(typeof(int)));
			}
		}

		/// <summary>
		/// Rounds bytes to whole kilobytes: 3000 bytes is 2.93 KB and shows "3 KB", 500 bytes shows
		/// "0 KB".
		/// </summary>
		void SetSizeLabel(int ASize)
		{
			double _kilobytes = ASize / 1024.0;
			lblSize.Text = _kilobytes.ToString("0.") + " KB";
		}
		#endregion

		#region Events

		/// <summary>
		/// Setting DialogResult only after every check passes closes the modal dialog; any early
		/// return leaves it open for correction.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// FTemplateFileID is -1 here after the external template box was cleared and no
			// template was picked since.
			if (chkExternalTemplate.Checked && FTemplateFileID == -1)
			{
				MessageBox.Show("Please select a template.");
				return;
			}

			// Project name checks run only in the project dialog, the only one that adds tabPage3;
			// empty names are reported before illegal characters.
			if (tabControl1.TabPages.IndexOf(tabPage3) >= 0)
			{
				if (txtProjectName.Text == "")
				{
					MessageBox.Show(this, "The project name cannot be empty.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				if (txtShortName.Text == "")
				{
					MessageBox.Show(this, "The short project name cannot be empty.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				if (!ServerLogic.IsValidProjectName(txtProjectName.Text))
				{
					MessageBox.Show(this, "The project name contains illegal characters.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				if (!ServerLogic.IsValidShortProjectName(txtShortName.Text))
				{
					MessageBox.Show(this, "The short project name contains illegal characters.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}

			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Clearing the external template also forgets the chosen key, so a later check of the box
		/// needs a new pick before OK passes.
		/// </summary>
		private void chkExternalTemplate_CheckedChanged(object sender, EventArgs e)
		{
			pnlExternalTemplate.Enabled = chkExternalTemplate.Checked;
			if (!chkExternalTemplate.Checked)
			{
				FTemplateFileID = -1;
				txtExternalTemplate.Text = "";
			}
		}

		/// <summary>
		/// The picker returns -1 when nothing was chosen, leaving the current template unchanged;
		/// the text shows only the HTTP reference, without a project prefix.
		/// </summary>
		private void btnChangeTemplate_Click(object sender, EventArgs e)
		{
			int _docID = ExternalTemplatePicker.PickTemplate(this, FProject.ProjectKey);
			if(_docID != -1)
			{
				txtExternalTemplate.Text = ServerLogic.GetServerDoc(_docID).GetHTTPRef();
				FTemplateFileID = _docID;
			}
		}

		/// <summary>
		/// Same as btnChangeTemplate_Click but fills the folder default-template box; both share
		/// FTemplateFileID.
		/// </summary>
		private void btnChooseTemplate_Click(object sender, EventArgs e)
		{
			int _docID = ExternalTemplatePicker.PickTemplate(this, FProject.ProjectKey);
			if(_docID != -1)
			{
				txtDefaultTemplate.Text = ServerLogic.GetServerDoc(_docID).GetHTTPRef();
				FTemplateFileID = _docID;
			}				
		}

		private void txtLastModified_TextChanged(object sender, EventArgs e)
		{}

		/// <summary>
		/// Lists are filled lazily when their tab is selected; the file and folder lists fill only
		/// while empty, so selecting the tab again neither reloads them nor loses edits.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			TabPage _page = tabControl1.SelectedTab;
			
			if (_page == tabPage5)
			{
				if (FDoc != null)
				{
					// Documents show their own references; items show the parent document's
					// referrers and the item's own references.
					FDoc.GetReferencedBy().AddToListBox(listBox2);
					FDoc.GetReferences().AddToListBox(listBox1);
				}
				else if (FDocItem != null)
				{
					FDocItem.Doc().GetReferencedBy().AddToListBox(listBox2);
					FDocItem.GetReferences().AddToListBox(listBox1);
				}
			}
			else if (tabControl1.SelectedTab == tabPage6)
			{
				if (FFolder != null && lstFiles.Items.Count == 0)
				{
					DocumentListDS.DocumentDataTable _docs = FFolder.GetFiles().Document;
					ServerDoc d = null;

					//Add documents in their stored order
					for (int index = 1; index <= _docs.Count; index++)
					{
						d = null;
						for (int i = 0; i < _docs.Count; i++)
						{
							d = ServerLogic.GetServerDoc(_docs[i].DocumentID);
							if (d.GetIndex() == index)
								break;
							d = null;
						}

						// Only HTML and managed documents take part in ordering; other types are
						// skipped in both passes.
						if (d != null && ((d.GetDocumentType() == DocumentType.HTML) || (d.GetDocumentType() == DocumentType.ManagedDoc)))
							lstFiles.Items.Add(new ServerObjectOrderWrapper(d));
					}

					//Add documents without a valid position
					for (int i = 0; i < _docs.Count; i++)
					{
						d = ServerLogic.GetServerDoc(_docs[i].DocumentID);
						if (d.GetIndex() <= 0 || d.GetIndex() > _docs.Count)
						{
							if ((d.GetDocumentType() == DocumentType.HTML) || (d.GetDocumentType() == DocumentType.ManagedDoc))
								lstFiles.Items.Add(new ServerObjectOrderWrapper(d));
						}
					}
				}
			}
			else if (tabControl1.SelectedTab == tabPage9)
			{
				// Folders use the same two passes as files, without a type filter.
				if (FFolder != null && listBox3.Items.Count == 0)
				{
					ProjectTreeDS.FolderRow[] _folders = FFolder.GetFolders();
					ServerFolder _folder = null;

					//Add folders in their stored order
					for (int index = 1; index <= _folders.Length; index++)
					{
						_folder = null;
						for (int i = 0; i < _folders.Length; i++)
						{
							_folder = ServerLogic.GetServerFolder(_folders[i].FolderID);
							if (_folder.GetIndex() == index)
								break;
							_folder = null;
						}

						if (_folder != null)
							listBox3.Items.Add(new ServerObjectOrderWrapper(_folder));
					}

					//Add folders without a valid position
					for (int i = 0; i < _folders.Length; i++)
					{
						_folder = ServerLogic.GetServerFolder(_folders[i].FolderID);
						if (_folder.GetIndex() <= 0 || _folder.GetIndex() > _folders.Length)
							listBox3.Items.Add(new ServerObjectOrderWrapper(_folder));
					}
				}
			}
		}

		/// <summary>
		/// Turning RSS on also checks manual file order and the feed limit; turning it off changes
		/// neither.
		/// </summary>
		private void chkDeployRSS_CheckedChanged(object sender, System.EventArgs e)
		{
			panel1.Enabled = chkDeployRSS.Checked;
			if (chkDeployRSS.Checked)
			{
				chkOrderManual.Checked = true;
				chkLimitFeed.Checked = true;
			}
		}

		/// <summary>
		/// Sorting sorts the items, and turning Sorted off again keeps that order while letting the
		/// items be moved by hand afterwards.
		/// </summary>
		private void btnSortFiles_Click(object sender, System.EventArgs e)
		{
			FFilesOrderChanged = true;
			lstFiles.Sorted = true;
			lstFiles.Sorted = false;
		}

		/// <summary>
		/// Nothing moves when the top item is selected, so a selected block never moves past the
		/// start of the list.
		/// </summary>
		private void btnFileUp_Click(object sender, System.EventArgs e)
		{
			if (lstFiles.Items.Count == 0 || lstFiles.GetSelected(0))
				return;

			FFilesOrderChanged = true;

			// Moving upward in ascending order lets a run of selected items move together: with A,
			// B, C, D and C, D selected, C swaps with B, then D swaps with B, giving A, C, D, B
			// with C and D still selected.
			for (int selected = 1; selected < lstFiles.Items.Count; selected++)
			{
				if (lstFiles.GetSelected(selected))
				{
					object tempItem = lstFiles.Items[selected - 1];
					bool tempSelected = lstFiles.GetSelected(selected - 1);

					lstFiles.Items[selected - 1] = lstFiles.Items[selected];
					lstFiles.SetSelected(selected - 1, lstFiles.GetSelected(selected));
					lstFiles.Items[selected] = tempItem;
					lstFiles.SetSelected(selected, tempSelected);
				}
			}
		}

		/// <summary>
		/// Mirror of btnFileUp_Click; the descending loop moves a selected run down together, and a
		/// selected last item blocks the move.
		/// </summary>
		private void btnFileDown_Click(object sender, System.EventArgs e)
		{
			if (lstFiles.Items.Count == 0 || lstFiles.GetSelected(lstFiles.Items.Count - 1))
				return;

			FFilesOrderChanged = true;

			for (int selected = lstFiles.Items.Count - 2; selected >= 0; selected--)
			{
				if (lstFiles.GetSelected(selected))
				{
					object tempItem = lstFiles.Items[selected + 1];
					bool tempSelected = lstFiles.GetSelected(selected + 1);

					lstFiles.Items[selected + 1] = lstFiles.Items[selected];
					lstFiles.SetSelected(selected + 1, lstFiles.GetSelected(selected));
					lstFiles.Items[selected] = tempItem;
					lstFiles.SetSelected(selected, tempSelected);
				}
			}
		}

		/// <summary>
		/// Ctrl+Up and Ctrl+Down reuse the move buttons, which ignore their arguments; Handled
		/// stops the list box from also moving the selection.
		/// </summary>
		private void lstFiles_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.Up)
				{
					btnFileUp_Click(null, null);
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.Down)
				{
					btnFileDown_Click(null, null);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Same swap logic as btnFileUp_Click, applied to the folder list and its change flag.
		/// </summary>
		private void upButton_Click(object sender, System.EventArgs e)
		{
			if (listBox3.Items.Count == 0 || listBox3.GetSelected(0))
				return;

			FFoldersOrderChanged = true;

			for (int selected = 1; selected < listBox3.Items.Count; selected++)
			{
				if (listBox3.GetSelected(selected))
				{
					object tempItem = listBox3.Items[selected - 1];
					bool tempSelected = listBox3.GetSelected(selected - 1);

					listBox3.Items[selected - 1] = listBox3.Items[selected];
					listBox3.SetSelected(selected - 1, listBox3.GetSelected(selected));
					listBox3.Items[selected] = tempItem;
					listBox3.SetSelected(selected, tempSelected);
				}
			}
		}

		/// <summary>
		/// Same swap logic as btnFileDown_Click, applied to the folder list.
		/// </summary>
		private void downButton_Click(object sender, System.EventArgs e)
		{
			if (listBox3.Items.Count == 0 || listBox3.GetSelected(listBox3.Items.Count - 1))
				return;

			FFoldersOrderChanged = true;
			
			for (int selected = listBox3.Items.Count-2; selected >= 0; selected--)
			{
				if (listBox3.GetSelected(selected))
				{
					object tempItem = listBox3.Items[selected + 1];
					bool tempSelected = listBox3.GetSelected(selected + 1);

					listBox3.Items[selected + 1] = listBox3.Items[selected];
					listBox3.SetSelected(selected + 1, listBox3.GetSelected(selected));
					listBox3.Items[selected] = tempItem;
					listBox3.SetSelected(selected, tempSelected);
				}
			}
		}

		private void chkFolderOrderManual_CheckedChanged(object sender, System.EventArgs e)
		{
			panel2.Enabled = chkFolderOrderManual.Checked;
			// An unchecked box keeps the list sorted alphabetically, which also undoes any manual
			// arrangement shown.
			listBox3.Sorted = !chkFolderOrderManual.Checked;
			// the order is saved from the list, so only once the list is shown (not while the dialog is filled)
			if (chkFolderOrderManual.Checked && listBox3.Items.Count > 0)
				FFoldersOrderChanged = true;
		}

		private void chkOrderAlphabetical_CheckedChanged(object sender, System.EventArgs e)
		{		
		}

		private void listBox3_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.Up)
				{
					upButton_Click(null, null);
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.Down)
				{
					downButton_Click(null, null);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Same behaviour as chkFolderOrderManual_CheckedChanged, for the file list and its change
		/// flag.
		/// </summary>
		private void chkOrderManual_CheckedChanged(object sender, System.EventArgs e)
		{
			panel3.Enabled = chkOrderManual.Checked;
			lstFiles.Sorted = !chkOrderManual.Checked;
			if (chkOrderManual.Checked && lstFiles.Items.Count > 0)
				FFilesOrderChanged = true;
		}

		/// <summary>
		/// 0 is the no-template value that the folder's SetDefaultTemplate receives on OK.
		/// </summary>
		private void btnClearTemplate_Click(object sender, System.EventArgs e)
		{
			FTemplateFileID = 0;
			txtDefaultTemplate.Text = "- No Template Selected -";
		}

		/// <summary>
		/// A disabled spinner is reset to 20, the same default shown when the stored limit is 0.
		/// </summary>
		private void chkLimitFeed_CheckedChanged(object sender, System.EventArgs e)
		{
			updnDocumentsToDeploy.Enabled = chkLimitFeed.Checked;
			if (!updnDocumentsToDeploy.Enabled)
				updnDocumentsToDeploy.Value = 20;
		}

		/// <summary>
		/// -1 is the inherit-from-parent value that the folder's SetDefaultTemplate receives on OK.
		/// </summary>
		private void btnUseParentTemplate_Click(object sender, System.EventArgs e)
		{
			FTemplateFileID = -1;
			txtDefaultTemplate.Text = "- Use Parent Folder Setting -";
		}
		#endregion
	}
}
