using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Picks one of a project's templates; PickTemplate gives its document id, or -1 when cancelled.
	/// </summary>
	public class ExternalTemplatePicker : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.ListBox lstTemplates;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public ExternalTemplatePicker()
		{
			InitializeComponent();
		}

		public static int PickTemplate(Form AOwner, int AProjectKey)
		{
			using (ExternalTemplatePicker form = new ExternalTemplatePicker())
			{
				foreach (DictionaryEntry template in FormMain.GetServerLogic().GetTemplateList(AProjectKey))
					form.lstTemplates.Items.Add(new NameValue((string)template.Value, (string)template.Key));
				// OK with nothing selected, for example via Enter, returns -1 just like Cancel.
				if (form.ShowDialog(AOwner) != DialogResult.OK || form.lstTemplates.SelectedItem == null)
					return -1;
				// int.Parse throws FormatException if the stored value is not a decimal integer.
				return int.Parse(((NameValue)form.lstTemplates.SelectedItem).Value);
			}
		}

		private void lstTemplates_DoubleClick(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal dialog. A double-click on empty space leaves
			// no selection and yields -1.
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.lstTemplates = new System.Windows.Forms.ListBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lstTemplates.Location = new Point(12, 12);
			this.lstTemplates.Size = new Size(300, 199);
			this.lstTemplates.DoubleClick += new EventHandler(lstTemplates_DoubleClick);
			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(156, 220);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(237, 220);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(324, 254);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Template";
			this.Controls.AddRange(new Control[] { lstTemplates, btnOk, btnCancel });
		}
	}
}
