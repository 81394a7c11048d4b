using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Shows how far an import of files has got and lets the user cancel it.
	/// </summary>
	public class ImportProgressForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button btnCancel;
		private bool FCancel = false;

		public ImportProgressForm(int AFileCount)
		{
			InitializeComponent();
			// The maximum is at least 1, so a zero file count still gives a valid range.
			progressBar.Maximum = Math.Max(AFileCount, 1);
		}

		public void FileDone(string AFileName)
		{
			lblFile.Text = AFileName;
			// Calls beyond the maximum only update the label.
			if (progressBar.Value < progressBar.Maximum)
				progressBar.Value++;
			Application.DoEvents();
		}

		public bool ShouldCancel()
		{
			// Messages are pumped here so that a Cancel click can set FCancel while the import
			// runs on the UI thread.
			Application.DoEvents();
			return FCancel;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			FCancel = true;
		}

		private void InitializeComponent()
		{
			this.lblFile = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblFile.Location = new Point(12, 9);
			this.lblFile.Size = new Size(376, 32);
			this.progressBar.Location = new Point(12, 44);
			this.progressBar.Size = new Size(376, 20);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Location = new Point(313, 74);
			this.btnCancel.Click += new EventHandler(btnCancel_Click);
			this.ClientSize = new Size(400, 108);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Importing Files";
			this.Controls.AddRange(new Control[] { lblFile, progressBar, btnCancel });
		}
	}
}
