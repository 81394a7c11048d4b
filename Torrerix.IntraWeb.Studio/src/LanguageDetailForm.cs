using System;
using System.Drawing;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Edits a language of the repository: its English and national names and its ISO code.
	/// </summary>
	public class LanguageDetailForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Label lblEnglishName;
		private System.Windows.Forms.TextBox txtEnglishName;
		private System.Windows.Forms.Label lblNationalName;
		private System.Windows.Forms.TextBox txtNationalName;
		private System.Windows.Forms.Label lblISOCode;
		private System.Windows.Forms.TextBox txtISOCode;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public LanguageDetailForm()
		{
			InitializeComponent();
		}

		// A new language (ID -1), or null when cancelled.
		public static LanguageInfo Add()
		{
			LanguageInfo info = new LanguageInfo();
			// ID -1 marks a language that has not been stored yet; Edit copies the ID through
			// unchanged.
			info.ID = -1;
			info.EnglishName = "";
			info.NationalName = "";
			info.ISOCode = "";
			return Edit(info);
		}

		// The edited language, or null when cancelled.
		public static LanguageInfo Edit(LanguageInfo AInfo)
		{
			using (LanguageDetailForm form = new LanguageDetailForm())
			{
				form.txtEnglishName.Text = AInfo.EnglishName;
				form.txtNationalName.Text = AInfo.NationalName;
				form.txtISOCode.Text = AInfo.ISOCode;
				// The dialog is owned by the main form.
				if (form.ShowDialog(FormMain.GetFormMain()) != DialogResult.OK)
					return null;
				// A new object is returned and AInfo is left unchanged; all three names are
				// trimmed.
				LanguageInfo result = new LanguageInfo();
				result.ID = AInfo.ID;
				result.EnglishName = form.txtEnglishName.Text.Trim();
				result.NationalName = form.txtNationalName.Text.Trim();
				result.ISOCode = form.txtISOCode.Text.Trim();
				return result;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// The national name may be empty. Because btnOk has no DialogResult of its own,
			// invalid input leaves the dialog open.
			if (txtEnglishName.Text.Trim() == "" || txtISOCode.Text.Trim() == "")
			{
				FormMain.ShowErrorDialog("Please enter the language's English name and ISO code.");
				return;
			}
			// Setting DialogResult closes the modal dialog.
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.lblEnglishName = new System.Windows.Forms.Label();
			this.txtEnglishName = new System.Windows.Forms.TextBox();
			this.lblNationalName = new System.Windows.Forms.Label();
			this.txtNationalName = new System.Windows.Forms.TextBox();
			this.lblISOCode = new System.Windows.Forms.Label();
			this.txtISOCode = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblEnglishName.Text = "&English name:";
			this.lblEnglishName.Location = new Point(12, 15);
			this.lblEnglishName.Size = new Size(90, 16);
			this.txtEnglishName.Location = new Point(108, 12);
			this.txtEnglishName.Size = new Size(204, 20);
			this.lblNationalName.Text = "&National name:";
			this.lblNationalName.Location = new Point(12, 41);
			this.lblNationalName.Size = new Size(90, 16);
			this.txtNationalName.Location = new Point(108, 38);
			this.txtNationalName.Size = new Size(204, 20);
			this.lblISOCode.Text = "&ISO code:";
			this.lblISOCode.Location = new Point(12, 67);
			this.lblISOCode.Size = new Size(90, 16);
			this.txtISOCode.Location = new Point(108, 64);
			this.txtISOCode.Size = new Size(60, 20);
			this.btnOk.Text = "OK";
			this.btnOk.Location = new Point(156, 98);
			this.btnOk.Click += new EventHandler(btnOk_Click);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(237, 98);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(324, 132);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Language";
			this.Controls.AddRange(new Control[] { lblEnglishName, txtEnglishName, lblNationalName, txtNationalName, lblISOCode, txtISOCode, btnOk, btnCancel });
		}
	}
}
