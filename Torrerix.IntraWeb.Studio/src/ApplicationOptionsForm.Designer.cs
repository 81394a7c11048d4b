using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public partial class ApplicationOptionsForm
	{
		private void InitializeComponent()
		{
			this.tabOptions = new System.Windows.Forms.TabControl();
			this.tabLanguages = new System.Windows.Forms.TabPage();
			this.lstLanguages = new System.Windows.Forms.ListBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabOptions.SuspendLayout();
			this.tabLanguages.SuspendLayout();
			this.SuspendLayout();
			this.tabOptions.Controls.Add(this.tabLanguages);
			this.tabOptions.Location = new Point(8, 8);
			this.tabOptions.Size = new Size(384, 240);
			this.tabLanguages.Text = "Languages";
			this.tabLanguages.Controls.AddRange(new Control[] { this.lstLanguages, this.btnAdd, this.btnEdit, this.btnDelete });
			this.lstLanguages.Location = new Point(8, 8);
			this.lstLanguages.Size = new Size(270, 186);
			this.btnAdd.Text = "&Add...";
			this.btnAdd.Location = new Point(288, 8);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnEdit.Text = "&Edit...";
			this.btnEdit.Location = new Point(288, 38);
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Location = new Point(288, 68);
			this.btnDelete.Enabled = false;
			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(236, 256);
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(317, 256);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(400, 290);
			this.Controls.AddRange(new Control[] { this.tabOptions, this.btnOk, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.OptionsForm_Load);
			this.tabLanguages.ResumeLayout(false);
			this.tabOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
