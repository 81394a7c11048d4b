using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Chooses the project the main window shows: the last one used when it still exists, the only one when there is
	/// one, else the one the user picks from the repository's projects.
	/// </summary>
	public class SelectProjectForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Label lblProjects;
		private System.Windows.Forms.ListBox lstProjects;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public SelectProjectForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns the chosen project, or null when the repository lists none or the user cancels
		/// the dialog.
		/// </summary>
		public static ServerProject SelectProject(Form AOwner)
		{
			IWSStringDictionary projects = FormMain.GetServerLogic().GetProjectList(3);
			// Keys are project ids as strings. LastProject defaults to -1, so with no saved
			// project this check falls through.
			if (projects.ContainsKey(SettingsManager.LastProject.ToString()))
				return ServerLogic.GetProject(SettingsManager.LastProject);
			if (projects.Count == 0)
				return null;
			if (projects.Count == 1)
			{
				// Takes the only entry, because the dictionary has no positional indexer.
				foreach (DictionaryEntry project in projects)
					return ServerLogic.GetProject(int.Parse((string)project.Key));
			}

			using (SelectProjectForm form = new SelectProjectForm())
			{
				foreach (DictionaryEntry project in projects)
					form.lstProjects.Items.Add(new NameValue((string)project.Value, (string)project.Key));
				// Preselects the first entry so that pressing OK alone picks it.
				form.lstProjects.SelectedIndex = 0;
				if (form.ShowDialog(AOwner) != DialogResult.OK || form.lstProjects.SelectedItem == null)
					return null;
				return ServerLogic.GetProject(int.Parse(((NameValue)form.lstProjects.SelectedItem).Value));
			}
		}

		private void InitializeComponent()
		{
			this.lblProjects = new System.Windows.Forms.Label();
			this.lstProjects = new System.Windows.Forms.ListBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblProjects.Text = "&Projects:";
			this.lblProjects.Location = new Point(12, 9);
			this.lblProjects.Size = new Size(260, 16);
			this.lstProjects.Location = new Point(12, 28);
			this.lstProjects.Size = new Size(260, 160);
			this.lstProjects.DoubleClick += new EventHandler(lstProjects_DoubleClick);
			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(116, 198);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(197, 198);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(284, 232);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Project";
			this.Controls.AddRange(new Control[] { lblProjects, lstProjects, btnOk, btnCancel });
		}

		private void lstProjects_DoubleClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
	}
}
