using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public partial class NewProjectForm
	{
		private void InitializeComponent()
		{
			this.projectNameLabel = new System.Windows.Forms.Label();
			this.projectNameTextBox = new System.Windows.Forms.TextBox();
			this.shortNameLabel = new System.Windows.Forms.Label();
			this.shortNameTextBox = new System.Windows.Forms.TextBox();
			this.languageLabel = new System.Windows.Forms.Label();
			this.languageComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.projectNameLabel.Text = "Project &name:";
			this.projectNameLabel.Location = new Point(12, 15);
			this.projectNameLabel.Size = new Size(100, 16);
			this.projectNameTextBox.Location = new Point(118, 12);
			this.projectNameTextBox.Size = new Size(220, 20);
			this.projectNameTextBox.TabIndex = 0;
			this.projectNameTextBox.Leave += new System.EventHandler(this.projectNameTextBox_Leave);
			this.shortNameLabel.Text = "&Short name:";
			this.shortNameLabel.Location = new Point(12, 43);
			this.shortNameLabel.Size = new Size(100, 16);
			this.shortNameTextBox.Location = new Point(118, 40);
			this.shortNameTextBox.Size = new Size(220, 20);
			this.shortNameTextBox.TabIndex = 1;
			this.languageLabel.Text = "&Language:";
			this.languageLabel.Location = new Point(12, 71);
			this.languageLabel.Size = new Size(100, 16);
			this.languageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.languageComboBox.Location = new Point(118, 68);
			this.languageComboBox.Size = new Size(220, 21);
			this.languageComboBox.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Location = new Point(182, 104);
			this.okButton.TabIndex = 3;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			this.cancelButton.Text = "Cancel";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(263, 104);
			this.cancelButton.TabIndex = 4;
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(350, 138);
			this.Controls.AddRange(new Control[] { this.projectNameLabel, this.projectNameTextBox, this.shortNameLabel, this.shortNameTextBox, this.languageLabel, this.languageComboBox, this.okButton, this.cancelButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New Project";
			this.ResumeLayout(false);
		}
	}
}
