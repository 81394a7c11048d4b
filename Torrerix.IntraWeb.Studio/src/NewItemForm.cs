/*
 * Collects the settings for a new folder item: its document type, a title and filename, an
 * optional insert position, and flags for dating and opening it. Radio-button and text-box events
 * keep the filename in step with the title or today's date, and show the filename row only for
 * HTML. Callers read the results through the public properties. okButton_Click closes the dialog
 * only when Filename is not empty. Folder must be set before the date box is ticked, since the
 * date handler looks up existing names in it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Dialog for adding a new item to a folder.
	/// </summary>
	public partial class NewItemForm : Torrerix.Base.FormTemplate
	{
		private Label titleLabel;
		private TextBox titleTextBox; 
		private CheckBox useTodaysDateCheckBox; 
		private GroupBox positionGroupBox; 
		private RadioButton firstRadioButton; 
		private RadioButton afterRadioButton; 
		private RadioButton lastRadioButton; 
		private RadioButton beforeRadioButton; 
		private Button okButton; 
		private Button cancelButton; 
		private GroupBox typeGroupBox; 
		private RadioButton templateRadioButton; 
		private RadioButton variableRadioButton; 
		private RadioButton iwFormRadioButton; 
		private RadioButton htmlRadioButton; 
		public Studio.ServerFolder Folder = null;
		private System.Windows.Forms.CheckBox openItemCheckBox;
		private System.Windows.Forms.Label filenameLabel;
		private System.Windows.Forms.TextBox filenameTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Title text as of the last TextChanged, used to tell whether the filename still follows
		/// the title.
		/// </summary>
		private string previousTitle = "";

		public NewItemForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		WebService.DocumentType GetDocumentType()
		{
			if (htmlRadioButton.Checked)
				return Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML;

			if (iwFormRadioButton.Checked)
				return Torrerix.IntraWeb.Studio.WebService.DocumentType.IWForm;

			if (templateRadioButton.Checked)
				return Torrerix.IntraWeb.Studio.WebService.DocumentType.Template;

			if (variableRadioButton.Checked)
				return Torrerix.IntraWeb.Studio.WebService.DocumentType.Variable;

			return Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML;

		}

		FileInsertPosition GetInsertPosition()
		{
			if (firstRadioButton.Checked)
				return FileInsertPosition.First;

			if (beforeRadioButton.Checked)
				return FileInsertPosition.Before;

			if (afterRadioButton.Checked)
				return FileInsertPosition.After;

			if (lastRadioButton.Checked)
				return FileInsertPosition.Last;

			// Sorted is returned only when no position button is checked, as after AllowPosition
			// is set to false.
			return FileInsertPosition.Sorted;
		}

		public string Filename
		{
			get
			{
				// HTML items take the separate filename box, and every other type uses the title
				// text as its name.
				if (DocumentType == WebService.DocumentType.HTML)
					return filenameTextBox.Text;
				else
					return titleTextBox.Text;
			}
		}

		public Studio.WebService.DocumentType DocumentType
		{
			get
			{
				return GetDocumentType();
			}
		}

		public bool AllowPosition
		{
			get
			{
				return positionGroupBox.Enabled;
			}
			set
			{
				positionGroupBox.Enabled = value;
				if (!value)
				{
					firstRadioButton.Checked = beforeRadioButton.Checked = afterRadioButton.Checked = lastRadioButton.Checked = false;
				}
			}
		}

		public FileInsertPosition InsertPosition
		{
			get
			{
				return GetInsertPosition();
			}
		}

		public bool UseTodaysDate
		{
			get
			{
				return useTodaysDateCheckBox.Checked;
			}
			set
			{
				useTodaysDateCheckBox.Checked = value;
			}
		}
		public bool OpenItem
		{
			get
			{
				return openItemCheckBox.Checked;
			}
		}

		public string Title
		{
			get
			{
				// Only HTML items have a title apart from their name, so other types return an
				// empty title.
				if (DocumentType == WebService.DocumentType.HTML)
					return titleTextBox.Text;
				else
					return "";
			}
		}

		void useTodaysDateCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			filenameTextBox.Enabled = !useTodaysDateCheckBox.Checked;
			if (useTodaysDateCheckBox.Checked)
			{ 
				// Builds a name from today's date in year_month_day form. If Folder already has
				// it, letter suffixes from A upward are tried next.
				string date = DateTime.Today.ToString("yyyy_MM_dd");

				if (Folder.GetObject(date) == null)
				{
					filenameTextBox.Text = date;
					return;
				}

				char suffix = 'A';
				
				while (Folder.GetObject(date + "_" + suffix) != null)
				{
					// The search stops at Z, so Z is used when A through Z are all present.
					if (suffix == 'Z')
						break;

					suffix++;
				}
				filenameTextBox.Text = date + "_" + suffix;
				return;
			}
			else
                filenameTextBox.Text = "";

			// Reached only when the box is unticked. The filename was just cleared, so for HTML it
			// is rebuilt from the title.
			if (DocumentType == Studio.WebService.DocumentType.HTML)
				UpdateFilename();

		}
		
		void documentTypeRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Dated filenames apply to HTML only. Unticking here also runs the date handler, which
			// clears the filename.
			if (!htmlRadioButton.Checked && useTodaysDateCheckBox.Checked)
				useTodaysDateCheckBox.Checked = false;

			useTodaysDateCheckBox.Enabled = htmlRadioButton.Checked;
			if (htmlRadioButton.Checked)
			{
				titleLabel.Text = "T&itle";
				filenameLabel.Visible = true; 
				filenameTextBox.Visible = true;
				// The form grows for the filename row and shrinks back to 256 when that row is
				// hidden.
				Height = 296;
				UpdateFilename();
			}
			else
			{
				titleLabel.Text = "&Name";
				filenameLabel.Visible = false;
				filenameTextBox.Visible = false;
				Height = 256;
			}
		}


		/// <summary>
		/// Replaces every character that is not an ASCII letter or digit with an underscore and
		/// keeps the length, e.g. "My Page!" gives "My_Page_".
		/// </summary>
		string MakeValidName(string text)
		{
			string result = "";
			foreach (char ch in text)
				if ("1234567890qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM".IndexOf(ch) >= 0)
					result += ch;
				else
					result += "_";

			return result;
		}

		void UpdateFilename()
		{
			if (!useTodaysDateCheckBox.Checked)
				filenameTextBox.Text = MakeValidName(titleTextBox.Text);
		}

		void titleTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// The filename follows the title only while it still equals the name made from the
			// previous title, so one typed by hand is kept. For example, changing the title from
			// "Ab" to "Abc" turns filename "Ab" into "Abc".
			if (filenameTextBox.Text == MakeValidName(previousTitle))
				UpdateFilename();
			previousTitle = titleTextBox.Text;
		}

		void titleLabel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			titleTextBox.Focus();
		}

		void okButton_Click(object sender, System.EventArgs e)
		{
			// An empty name shows the error and leaves the dialog open.
			if (Filename != "")
				DialogResult = DialogResult.OK;
			else
				FormMain.ShowErrorDialog("Please enter a name.");
		}

	}
}
