using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Shows an error with its details and lets the user send a report with a description of what he did.
	/// </summary>
	public class ErrorHandlerForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.TextBox txtDetails;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnClose;
		private bool FShouldSendReport = false;

		public ErrorHandlerForm()
		{
			InitializeComponent();
		}

		public string Message
		{
			get { return lblMessage.Text; }
			set { lblMessage.Text = value; }
		}

		public string Details
		{
			get { return txtDetails.Text; }
			set { txtDetails.Text = value; }
		}

		public string Description
		{
			get { return txtDescription.Text; }
		}

		/// <summary>
		/// Stays false unless Send Report was clicked. Closing by the Close button, Escape or the
		/// title bar leaves it false.
		/// </summary>
		public bool ShouldSendReport
		{
			get { return FShouldSendReport; }
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			// Close() on a modal dialog leaves the result Cancel, as the Close button does, so
			// callers must read ShouldSendReport to tell the two apart.
			FShouldSendReport = true;
			Close();
		}

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.txtDetails = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblMessage.Location = new Point(12, 9);
			this.lblMessage.Size = new Size(476, 48);
			this.txtDetails.Location = new Point(12, 60);
			this.txtDetails.Size = new Size(476, 160);
			this.txtDetails.Multiline = true;
			this.txtDetails.ReadOnly = true;
			this.txtDetails.ScrollBars = ScrollBars.Both;
			this.txtDetails.WordWrap = false;
			this.lblDescription.Location = new Point(12, 228);
			this.lblDescription.Size = new Size(476, 16);
			this.lblDescription.Text = "What were you doing when the error occurred? (sent with the report)";
			this.txtDescription.Location = new Point(12, 246);
			this.txtDescription.Size = new Size(476, 60);
			this.txtDescription.Multiline = true;
			this.btnSend.Text = "&Send Report";
			this.btnSend.Location = new Point(302, 316);
			this.btnSend.Size = new Size(100, 23);
			this.btnSend.Click += new EventHandler(btnSend_Click);
			this.btnClose.Text = "&Close";
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(408, 316);
			this.btnClose.Size = new Size(80, 23);
			this.CancelButton = btnClose;
			this.ClientSize = new Size(500, 350);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Error";
			this.Controls.AddRange(new Control[] { lblMessage, txtDetails, lblDescription, txtDescription, btnSend, btnClose });
		}
	}
}
