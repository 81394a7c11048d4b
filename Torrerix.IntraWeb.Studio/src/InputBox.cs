using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Asks for one line of text; gives "" when cancelled.
	/// </summary>
	public class InputBox : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public InputBox()
		{
			InitializeComponent();
		}

		public static string ShowInputBox(Form AOwner, string APrompt, string ACaption)
		{
			using (InputBox box = new InputBox())
			{
				box.Text = ACaption;
				box.lblPrompt.Text = APrompt;
				// Cancel and closing the dialog both give "", which callers cannot tell apart from
				// OK with an empty box.
				if (box.ShowDialog(AOwner) != DialogResult.OK)
					return "";
				// The text is returned as typed, not trimmed.
				return box.txtValue.Text;
			}
		}

		private void InitializeComponent()
		{
			this.lblPrompt = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblPrompt.Location = new Point(12, 9);
			this.lblPrompt.Size = new Size(376, 40);
			this.txtValue.Location = new Point(12, 52);
			this.txtValue.Size = new Size(376, 20);
			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(232, 84);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(313, 84);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(400, 118);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Controls.AddRange(new Control[] { lblPrompt, txtValue, btnOk, btnCancel });
		}
	}
}
