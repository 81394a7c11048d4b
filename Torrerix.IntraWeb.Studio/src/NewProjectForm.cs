/*
 * Collects a new project's name, short name and language, and checks them against ServerLogic
 * before closing with OK. The constructor loads the language list into the combo box, and
 * ProjectLanguage maps the chosen name back to its numeric key. Leaving the name box fills an
 * empty short name from the name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio 
{
	/// <summary>
	/// Dialog for creating a new project.
	/// </summary>
	public partial class NewProjectForm : Torrerix.Base.FormTemplate
	{
		private TextBox projectNameTextBox; 
		private Label projectNameLabel; 
		private ComboBox languageComboBox; 
		private Label languageLabel; 
		private Button okButton; 
		private Button cancelButton; 
		private Label shortNameLabel;			
		private TextBox shortNameTextBox;
		/// <summary>
		/// Language list from ServerLogic. Each value is a display name, and each key holds the
		/// numeric language id as text.
		/// </summary>
		private IWSStringDictionary languages = null;

		public string ProjectName
		{
			get
			{
				return projectNameTextBox.Text.Trim();
			}
		}

		public string ProjectShortName
		{
			get
			{
				return shortNameTextBox.Text.Trim();
			}
		}

		public int ProjectLanguage
		{
			get
			{
				// Finds the first entry whose name matches the combo text and parses its key. The
				// result -1 means no match, which okButton_Click rejects.
				foreach (DictionaryEntry entry in languages)
					if (entry.Value.ToString() == languageComboBox.Text)
						return int.Parse(entry.Key.ToString());

				return -1;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NewProjectForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			languages = ServerLogic.GetLanguageList();
			foreach (DictionaryEntry entry in languages)
				languageComboBox.Items.Add(entry.Value);

			// English is preselected only if the list contains it. Otherwise nothing is selected.
			if (languageComboBox.Items.IndexOf("English") > -1)
			{
				languageComboBox.SelectedIndex = languageComboBox.Items.IndexOf("English");
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Checks run in this order: empty fields, illegal characters, existing names, then the
			// language. The first failure shows its message and leaves the dialog open.
			if (ProjectName == "")
			{
				MessageBox.Show(this, "Please enter the project name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (ProjectShortName == "")
			{
				MessageBox.Show(this, "Please enter the project short name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (!ServerLogic.IsValidProjectName(ProjectName))
			{
				MessageBox.Show(this, "The project name contains illegal characters.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (!ServerLogic.IsValidShortProjectName(ProjectShortName))
			{
				MessageBox.Show(this, "The short project name contains illegal characters.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (ServerLogic.ProjectExists(ProjectName))
			{
				MessageBox.Show(this, "Project already exists, please choose another name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (ServerLogic.ShortProjectExists(ProjectShortName))
			{
				MessageBox.Show(this, "Project short name already exists, please choose another name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (ProjectLanguage == -1)
			{
				MessageBox.Show(this, "Please choose a project language.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Drops, rather than replaces, every character that is not an ASCII letter or digit, e.g.
		/// "My Project 2" gives "MyProject2".
		/// </summary>
		string StripInvalidChars(string text)
		{
			string result = "";
			foreach (char ch in text)
				if ("1234567890qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM".IndexOf(ch) >= 0)
					result += ch;

			return result;
		}

		void projectNameTextBox_Leave(object sender, System.EventArgs e)
		{
			// Only an empty short name is filled, so one the user typed is kept.
			if (shortNameTextBox.Text == "")
				shortNameTextBox.Text = StripInvalidChars(projectNameTextBox.Text);
		}
	}
}
