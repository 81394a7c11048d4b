using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.Intraweb.Design
{
	public partial class ScriptEventsEditorForm
	{
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbEvents = new System.Windows.Forms.ListBox();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.SuspendLayout();
			// label1
			this.label1.Location = new Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new Size(150, 16);
			this.label1.Text = "Events";
			// lbEvents
			this.lbEvents.IntegralHeight = false;
			this.lbEvents.Location = new Point(8, 26);
			this.lbEvents.Name = "lbEvents";
			this.lbEvents.Size = new Size(150, 250);
			this.lbEvents.MeasureItem += new MeasureItemEventHandler(this.lbEvents_MeasureItem);
			this.lbEvents.SelectedIndexChanged += new System.EventHandler(this.lbEvents_SelectedIndexChanged);
			// label2
			this.label2.Location = new Point(166, 8);
			this.label2.Name = "label2";
			this.label2.Size = new Size(300, 16);
			this.label2.Text = "Script";
			// txtValue
			this.txtValue.AcceptsReturn = true;
			this.txtValue.AcceptsTab = true;
			this.txtValue.Location = new Point(166, 26);
			this.txtValue.Multiline = true;
			this.txtValue.Name = "txtValue";
			this.txtValue.ScrollBars = ScrollBars.Both;
			this.txtValue.Size = new Size(300, 250);
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// btnOK
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(310, 284);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			// btnCancel
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(391, 284);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// statusBar1
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Text = "Events with a script are listed in the script's order.";
			// ScriptEventsEditorForm
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(474, 336);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lbEvents);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.statusBar1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScriptEventsEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Script events";
			this.Load += new System.EventHandler(this.ScriptEventsEditorForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
