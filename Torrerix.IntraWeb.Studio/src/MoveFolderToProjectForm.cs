using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Asks for the project that a folder moves to, and the folder's name there.
	/// </summary>
	public class MoveFolderToProjectForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Label lblProject;
		private System.Windows.Forms.ComboBox cbProjects;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public MoveFolderToProjectForm()
		{
			InitializeComponent();
			// ProjectID parses these keys with int.Parse, so they must be numeric strings.
			foreach (DictionaryEntry project in FormMain.GetServerLogic().GetProjectList(3))
				cbProjects.Items.Add(new NameValue((string)project.Value, (string)project.Key));
			// When there are projects, the first one is preselected.
			if (cbProjects.Items.Count > 0)
				cbProjects.SelectedIndex = 0;
		}

		public int ProjectID
		{
			// -1 means no project was listed or selected.
			get { return cbProjects.SelectedItem == null ? -1 : int.Parse(((NameValue)cbProjects.SelectedItem).Value); }
		}

		public string FolderName
		{
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}

		private void InitializeComponent()
		{
			this.lblProject = new System.Windows.Forms.Label();
			this.cbProjects = new System.Windows.Forms.ComboBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblProject.Text = "&Project:";
			this.lblProject.Location = new Point(12, 15);
			this.lblProject.Size = new Size(80, 16);
			this.cbProjects.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbProjects.Location = new Point(96, 12);
			this.cbProjects.Size = new Size(216, 21);
			this.lblName.Text = "&Folder name:";
			this.lblName.Location = new Point(12, 44);
			this.lblName.Size = new Size(80, 16);
			this.txtName.Location = new Point(96, 41);
			this.txtName.Size = new Size(216, 20);
			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(156, 74);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(237, 74);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(324, 108);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Move Folder to Project";
			this.Controls.AddRange(new Control[] { lblProject, cbProjects, lblName, txtName, btnOk, btnCancel });
		}
	}
}
