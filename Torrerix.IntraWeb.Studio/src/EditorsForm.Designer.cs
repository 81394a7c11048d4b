using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public partial class EditorsForm
	{
		public EditorsForm()
		{
			InitializeComponent();
			foreach (DictionaryEntry editor in SettingsManager.DocumentEditors)
			{
				ListViewItem item = new ListViewItem(editor.Key.ToString());
				item.SubItems.Add((string)editor.Value);
				this.lvEditors.Items.Add(item);
			}
		}

		private void InitializeComponent()
		{
			this.lvEditors = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chValue = new System.Windows.Forms.ColumnHeader();
			this.lblExtension = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblEditor = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btnLocate = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lblHint = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.ofdLocatePath = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// lvEditors: the editors per file extension
			this.chName.Text = "Extension";
			this.chName.Width = 100;
			this.chValue.Text = "Editor";
			this.chValue.Width = 300;
			this.lvEditors.Columns.AddRange(new ColumnHeader[] { this.chName, this.chValue });
			this.lvEditors.FullRowSelect = true;
			this.lvEditors.HideSelection = false;
			this.lvEditors.MultiSelect = false;
			this.lvEditors.View = View.Details;
			this.lvEditors.Location = new Point(8, 8);
			this.lvEditors.Size = new Size(424, 180);
			this.lvEditors.TabIndex = 0;
			this.lvEditors.SelectedIndexChanged += new System.EventHandler(this.lvEditors_SelectedIndexChanged);
			this.lblExtension.Text = "E&xtension:";
			this.lblExtension.Location = new Point(8, 199);
			this.lblExtension.Size = new Size(70, 16);
			this.txtName.Location = new Point(80, 196);
			this.txtName.Size = new Size(100, 20);
			this.txtName.TabIndex = 1;
			this.lblEditor.Text = "E&ditor:";
			this.lblEditor.Location = new Point(8, 227);
			this.lblEditor.Size = new Size(70, 16);
			this.txtValue.Location = new Point(80, 224);
			this.txtValue.Size = new Size(320, 20);
			this.txtValue.TabIndex = 2;
			// btnLocate: the "..." button that browses for the editor program
			this.btnLocate.Text = "...";
			this.btnLocate.Location = new Point(404, 223);
			this.btnLocate.Size = new Size(28, 22);
			this.btnLocate.TabIndex = 3;
			this.btnLocate.Click += new System.EventHandler(this.btnLocate_Click);
			this.btnAdd.Text = "&Add";
			this.btnAdd.Location = new Point(80, 252);
			this.btnAdd.TabIndex = 4;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnEdit.Text = "&Change";
			this.btnEdit.Location = new Point(160, 252);
			this.btnEdit.TabIndex = 5;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			this.btnRemove.Text = "&Remove";
			this.btnRemove.Location = new Point(240, 252);
			this.btnRemove.TabIndex = 6;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.lblHint.Text = "Documents with these extensions open in the given program when edited externally.";
			this.lblHint.Location = new Point(8, 284);
			this.lblHint.Size = new Size(340, 30);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(357, 286);
			this.btnOK.TabIndex = 7;
			this.ofdLocatePath.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(440, 320);
			this.Controls.AddRange(new Control[] { this.lvEditors, this.lblExtension, this.txtName, this.lblEditor, this.txtValue, this.btnLocate, this.btnAdd, this.btnEdit, this.btnRemove, this.lblHint, this.btnOK });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "External Editors";
			this.ResumeLayout(false);
		}
	}
}
