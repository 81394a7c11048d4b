using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.Intraweb.Design
{
	public partial class StringListEditor
	{
		private partial class StringListForm
		{
			private void InitializeComponent()
			{
				this.SuspendLayout();
				// lblInstruction
				this.lblInstruction.Location = new Point(8, 8);
				this.lblInstruction.Name = "lblInstruction";
				this.lblInstruction.Size = new Size(380, 16);
				this.lblInstruction.Text = "Enter the strings in the collection (one per line):";
				// txtText
				this.txtText.AcceptsReturn = true;
				this.txtText.AcceptsTab = true;
				this.txtText.Location = new Point(8, 28);
				this.txtText.Multiline = true;
				this.txtText.Name = "txtText";
				this.txtText.ScrollBars = ScrollBars.Both;
				this.txtText.Size = new Size(380, 200);
				this.txtText.WordWrap = false;
				this.txtText.KeyDown += new KeyEventHandler(this.txtText_KeyDown);
				// btnOpen
				this.btnOpen.Location = new Point(8, 236);
				this.btnOpen.Name = "btnOpen";
				this.btnOpen.Size = new Size(75, 23);
				this.btnOpen.Text = "Open...";
				this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
				// btnSave
				this.btnSave.Location = new Point(89, 236);
				this.btnSave.Name = "btnSave";
				this.btnSave.Size = new Size(75, 23);
				this.btnSave.Text = "Save...";
				this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
				// btnOK
				this.btnOK.DialogResult = DialogResult.OK;
				this.btnOK.Location = new Point(151, 268);
				this.btnOK.Name = "btnOK";
				this.btnOK.Size = new Size(75, 23);
				this.btnOK.Text = "OK";
				this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
				// btnCancel
				this.btnCancel.DialogResult = DialogResult.Cancel;
				this.btnCancel.Location = new Point(232, 268);
				this.btnCancel.Name = "btnCancel";
				this.btnCancel.Size = new Size(75, 23);
				this.btnCancel.Text = "Cancel";
				// btnHelp
				this.btnHelp.Location = new Point(313, 268);
				this.btnHelp.Name = "btnHelp";
				this.btnHelp.Size = new Size(75, 23);
				this.btnHelp.Text = "Help";
				this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
				// OpenFileDlg, SaveFileDlg
				this.OpenFileDlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				this.SaveFileDlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				// StringListForm
				this.AcceptButton = this.btnOK;
				this.CancelButton = this.btnCancel;
				this.ClientSize = new Size(396, 300);
				this.Controls.Add(this.lblInstruction);
				this.Controls.Add(this.txtText);
				this.Controls.Add(this.btnOpen);
				this.Controls.Add(this.btnSave);
				this.Controls.Add(this.btnOK);
				this.Controls.Add(this.btnCancel);
				this.Controls.Add(this.btnHelp);
				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				this.HelpButton = true;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "StringListForm";
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = "String List Editor";
				this.HelpRequested += new HelpEventHandler(this.StringListForm_HelpRequested);
				this.Activated += new System.EventHandler(this.StringListForm_Activated);
				this.ResumeLayout(false);
				this.PerformLayout();
			}
		}
	}
}
