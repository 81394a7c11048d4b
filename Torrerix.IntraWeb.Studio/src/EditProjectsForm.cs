using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Lists the repository's projects: creates, deletes and edits the properties of them.
	/// </summary>
	public class EditProjectsForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.ListBox lstProjects;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnProperties;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnClose;

		public EditProjectsForm()
		{
			InitializeComponent();
			LoadProjects();
		}

		private void LoadProjects()
		{
			lstProjects.Items.Clear();
			// Keys are project IDs as decimal strings. NameValue shows the name and keeps the key
			// as its Value.
			foreach (DictionaryEntry project in FormMain.GetServerLogic().GetProjectList(3))
				lstProjects.Items.Add(new NameValue((string)project.Value, (string)project.Key));
		}

		private ServerProject GetSelectedProject()
		{
			if (lstProjects.SelectedItem == null)
				return null;
			return ServerLogic.GetProject(int.Parse(((NameValue)lstProjects.SelectedItem).Value));
		}

		private void btnNew_Click(object sender, EventArgs e)
		{
			NewProjectForm form = new NewProjectForm();
			if (form.ShowDialog(this) != DialogResult.OK)
				return;
			// Uniqueness is checked by name only; on a duplicate nothing is created.
			if (ServerLogic.ProjectExists(form.ProjectName))
				FormMain.ShowErrorDialog("A project with that name already exists.");
			else
				ServerLogic.CreateProject(form.ProjectName, form.ProjectShortName, form.ProjectLanguage);
			LoadProjects();
		}

		private void btnProperties_Click(object sender, EventArgs e)
		{
			ServerProject project = GetSelectedProject();
			if (project == null)
				return;
			PropertiesForm.Show(this, project);
			LoadProjects();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			ServerProject project = GetSelectedProject();
			if (project == null)
				return;
			// Button2 (No) is the default, so pressing Enter does not delete.
			if (MessageBox.Show(this, "Are you sure you want to delete the project \"" + project.GetName() + "\" with all its folders and documents?", "Confirm Project Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				return;
			ServerLogic.RemoveProject(project.ProjectKey);
			LoadProjects();
		}

		private void InitializeComponent()
		{
			this.lstProjects = new System.Windows.Forms.ListBox();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnProperties = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lstProjects.Location = new Point(12, 12);
			this.lstProjects.Size = new Size(260, 199);
			this.lstProjects.DoubleClick += new EventHandler(btnProperties_Click);
			this.btnNew.Text = "&New...";
			this.btnNew.Location = new Point(284, 12);
			this.btnNew.Click += new EventHandler(btnNew_Click);
			this.btnProperties.Text = "&Properties...";
			this.btnProperties.Location = new Point(284, 41);
			this.btnProperties.Click += new EventHandler(btnProperties_Click);
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Location = new Point(284, 70);
			this.btnDelete.Click += new EventHandler(btnDelete_Click);
			this.btnClose.Text = "Close";
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Location = new Point(284, 188);
			this.CancelButton = btnClose;
			this.ClientSize = new Size(371, 223);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Projects";
			this.Controls.AddRange(new Control[] { lstProjects, btnNew, btnProperties, btnDelete, btnClose });
		}
	}
}
