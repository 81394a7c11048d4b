using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public partial class NewItemForm
	{
		private void InitializeComponent()
		{
			this.typeGroupBox = new System.Windows.Forms.GroupBox();
			this.htmlRadioButton = new System.Windows.Forms.RadioButton();
			this.iwFormRadioButton = new System.Windows.Forms.RadioButton();
			this.templateRadioButton = new System.Windows.Forms.RadioButton();
			this.variableRadioButton = new System.Windows.Forms.RadioButton();
			this.positionGroupBox = new System.Windows.Forms.GroupBox();
			this.firstRadioButton = new System.Windows.Forms.RadioButton();
			this.beforeRadioButton = new System.Windows.Forms.RadioButton();
			this.afterRadioButton = new System.Windows.Forms.RadioButton();
			this.lastRadioButton = new System.Windows.Forms.RadioButton();
			this.titleLabel = new System.Windows.Forms.Label();
			this.titleTextBox = new System.Windows.Forms.TextBox();
			this.useTodaysDateCheckBox = new System.Windows.Forms.CheckBox();
			this.filenameLabel = new System.Windows.Forms.Label();
			this.filenameTextBox = new System.Windows.Forms.TextBox();
			this.openItemCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.typeGroupBox.SuspendLayout();
			this.positionGroupBox.SuspendLayout();
			this.SuspendLayout();
			// typeGroupBox
			this.typeGroupBox.Text = "Type";
			this.typeGroupBox.Location = new Point(8, 8);
			this.typeGroupBox.Size = new Size(184, 108);
			this.typeGroupBox.Controls.AddRange(new Control[] { this.htmlRadioButton, this.iwFormRadioButton, this.templateRadioButton, this.variableRadioButton });
			this.htmlRadioButton.Text = "&HTML document";
			this.htmlRadioButton.Checked = true;
			this.htmlRadioButton.Location = new Point(10, 18);
			this.htmlRadioButton.Size = new Size(168, 20);
			this.iwFormRadioButton.Text = "&IntraWeb form";
			this.iwFormRadioButton.Location = new Point(10, 40);
			this.iwFormRadioButton.Size = new Size(168, 20);
			this.templateRadioButton.Text = "&Template";
			this.templateRadioButton.Location = new Point(10, 62);
			this.templateRadioButton.Size = new Size(168, 20);
			this.variableRadioButton.Text = "&Variable";
			this.variableRadioButton.Location = new Point(10, 84);
			this.variableRadioButton.Size = new Size(168, 20);
			// positionGroupBox
			this.positionGroupBox.Text = "Position";
			this.positionGroupBox.Location = new Point(200, 8);
			this.positionGroupBox.Size = new Size(184, 108);
			this.positionGroupBox.Controls.AddRange(new Control[] { this.firstRadioButton, this.beforeRadioButton, this.afterRadioButton, this.lastRadioButton });
			this.firstRadioButton.Text = "F&irst";
			this.firstRadioButton.Location = new Point(10, 18);
			this.firstRadioButton.Size = new Size(168, 20);
			this.beforeRadioButton.Text = "&Before selected";
			this.beforeRadioButton.Location = new Point(10, 40);
			this.beforeRadioButton.Size = new Size(168, 20);
			this.afterRadioButton.Text = "A&fter selected";
			this.afterRadioButton.Location = new Point(10, 62);
			this.afterRadioButton.Size = new Size(168, 20);
			this.lastRadioButton.Text = "&Last";
			this.lastRadioButton.Checked = true;
			this.lastRadioButton.Location = new Point(10, 84);
			this.lastRadioButton.Size = new Size(168, 20);
			// title, date and file name
			this.titleLabel.Text = "T&itle";
			this.titleLabel.Location = new Point(8, 127);
			this.titleLabel.Size = new Size(70, 16);
			this.titleTextBox.Location = new Point(84, 124);
			this.titleTextBox.Size = new Size(300, 20);
			this.titleTextBox.TabIndex = 0;
			this.useTodaysDateCheckBox.Text = "Use today's &date as the file name";
			this.useTodaysDateCheckBox.Location = new Point(84, 150);
			this.useTodaysDateCheckBox.Size = new Size(300, 20);
			this.filenameLabel.Text = "File &name";
			this.filenameLabel.Location = new Point(8, 179);
			this.filenameLabel.Size = new Size(70, 16);
			this.filenameTextBox.Location = new Point(84, 176);
			this.filenameTextBox.Size = new Size(300, 20);
			// bottom row: kept at the bottom when the form shrinks for the non-HTML types
			this.openItemCheckBox.Text = "&Open the new item";
			this.openItemCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.openItemCheckBox.Location = new Point(8, 233);
			this.openItemCheckBox.Size = new Size(160, 20);
			this.okButton.Text = "OK";
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new Point(228, 231);
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(309, 231);
			// form: 296 high with the file name row, 256 without (documentTypeRadioButton_CheckedChanged)
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(392, 262);
			this.Controls.AddRange(new Control[] { this.typeGroupBox, this.positionGroupBox, this.titleLabel, this.titleTextBox, this.useTodaysDateCheckBox, this.filenameLabel, this.filenameTextBox, this.openItemCheckBox, this.okButton, this.cancelButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New Item";
			this.Height = 296;
			// handlers
			this.htmlRadioButton.CheckedChanged += new System.EventHandler(this.documentTypeRadioButton_CheckedChanged);
			this.iwFormRadioButton.CheckedChanged += new System.EventHandler(this.documentTypeRadioButton_CheckedChanged);
			this.templateRadioButton.CheckedChanged += new System.EventHandler(this.documentTypeRadioButton_CheckedChanged);
			this.variableRadioButton.CheckedChanged += new System.EventHandler(this.documentTypeRadioButton_CheckedChanged);
			this.titleLabel.MouseDown += new MouseEventHandler(this.titleLabel_MouseDown);
			this.titleTextBox.TextChanged += new System.EventHandler(this.titleTextBox_TextChanged);
			this.useTodaysDateCheckBox.CheckedChanged += new System.EventHandler(this.useTodaysDateCheckBox_CheckedChanged);
			this.typeGroupBox.ResumeLayout(false);
			this.positionGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
