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
				this.lvTemplates.Items.Add(item);
			}
		}

		private void InitializeComponent()
		{
			this.lvTemplates = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chValue = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.ofdLocatePath = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// lvTemplates: the editors per file extension
			this.chName.Text = "Extension";
			this.chName.Width = 100;
			this.chValue.Text = "Editor";
			this.chValue.Width = 300;
			this.lvTemplates.Columns.AddRange(new ColumnHeader[] { this.chName, this.chValue });
			this.lvTemplates.FullRowSelect = true;
			this.lvTemplates.HideSelection = false;
			this.lvTemplates.MultiSelect = false;
			this.lvTemplates.View = View.Details;
			this.lvTemplates.Location = new Point(8, 8);
			this.lvTemplates.Size = new Size(424, 180);
			this.lvTemplates.TabIndex = 0;
			this.lvTemplates.SelectedIndexChanged += new System.EventHandler(this.lvTemplates_SelectedIndexChanged);
			this.label1.Text = "E&xtension:";
			this.label1.Location = new Point(8, 199);
			this.label1.Size = new Size(70, 16);
			this.txtName.Location = new Point(80, 196);
			this.txtName.Size = new Size(100, 20);
			this.txtName.TabIndex = 1;
			this.label2.Text = "E&ditor:";
			this.label2.Location = new Point(8, 227);
			this.label2.Size = new Size(70, 16);
			this.txtValue.Location = new Point(80, 224);
			this.txtValue.Size = new Size(320, 20);
			this.txtValue.TabIndex = 2;
			// btnClear: the "..." button that browses for the editor program
			this.btnClear.Text = "...";
			this.btnClear.Location = new Point(404, 223);
			this.btnClear.Size = new Size(28, 22);
			this.btnClear.TabIndex = 3;
			this.btnClear.Click += new System.EventHandler(this.btnLocate_Click);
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
			this.label3.Text = "Documents with these extensions open in the given program when edited externally.";
			this.label3.Location = new Point(8, 284);
			this.label3.Size = new Size(340, 30);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(357, 286);
			this.btnOK.TabIndex = 7;
			this.ofdLocatePath.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(440, 320);
			this.Controls.AddRange(new Control[] { this.lvTemplates, this.label1, this.txtName, this.label2, this.txtValue, this.btnClear, this.btnAdd, this.btnEdit, this.btnRemove, this.label3, this.btnOK });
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
