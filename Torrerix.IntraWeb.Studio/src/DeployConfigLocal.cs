using System;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// The settings of a deployment location in a folder: its name, the folder, the URL the site is browsed at and the
	/// deployment mode. LoadInfo hands them on to the location that is saved.
	/// </summary>
	public class DeployConfigLocal : Torrerix.Base.FormTemplate
	{
		private Label lblName;
		private TextBox txtName;
		private Label lblLocation;
		private TextBox txtLocation;
		private Button btnBrowse;
		private Label lblStartUrl;
		private TextBox txtStartUrl;
		private DeploymentMode deploymentMode;
		private Button btnOk;
		private Button btnCancel;
		private System.ComponentModel.Container components = null;

		public DeployConfigLocal()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Filled from a saved location. The output type uses the same mapping as the FTP dialog.
		/// </summary>
		public DeployConfigLocal(WebService.DeployLocalInfo AInfo) : this()
		{
			txtName.Text = AInfo.Name;
			txtLocation.Text = AInfo.Location;
			txtStartUrl.Text = AInfo.StartUrl;
			DeployConfigFTP.SetOutputType(deploymentMode, AInfo.OutputType);
		}

		public void LoadInfo(WebService.DeployLocalInfo AInfo)
		{
			AInfo.Name = txtName.Text;
			AInfo.Location = txtLocation.Text;
			AInfo.StartUrl = txtStartUrl.Text;
			AInfo.OutputType = DeployConfigFTP.GetOutputType(deploymentMode);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			// The browser opens at the folder already typed, if any.
			dlg.SelectedPath = txtLocation.Text;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				txtLocation.Text = dlg.SelectedPath;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Name and folder are required, while the start URL may stay empty.
			if (txtName.Text.Trim() == "" || txtLocation.Text.Trim() == "")
			{
				FormMain.ShowErrorDialog("Please enter a name and a folder.");
				return;
			}
			DialogResult = DialogResult.OK;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblLocation = new System.Windows.Forms.Label();
			this.txtLocation = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lblStartUrl = new System.Windows.Forms.Label();
			this.txtStartUrl = new System.Windows.Forms.TextBox();
			this.deploymentMode = new Torrerix.IntraWeb.Studio.DeploymentMode();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblName.Location = new System.Drawing.Point(16, 16);
			this.lblName.Size = new System.Drawing.Size(96, 20);
			this.lblName.Text = "Name";
			this.txtName.Location = new System.Drawing.Point(120, 16);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(280, 20);
			this.txtName.TabIndex = 0;
			this.lblLocation.Location = new System.Drawing.Point(16, 48);
			this.lblLocation.Size = new System.Drawing.Size(96, 20);
			this.lblLocation.Text = "Folder";
			this.txtLocation.Location = new System.Drawing.Point(120, 48);
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.Size = new System.Drawing.Size(248, 20);
			this.txtLocation.TabIndex = 1;
			this.btnBrowse.Location = new System.Drawing.Point(372, 47);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(28, 22);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			this.lblStartUrl.Location = new System.Drawing.Point(16, 80);
			this.lblStartUrl.Size = new System.Drawing.Size(96, 20);
			this.lblStartUrl.Text = "Start URL";
			this.txtStartUrl.Location = new System.Drawing.Point(120, 80);
			this.txtStartUrl.Name = "txtStartUrl";
			this.txtStartUrl.Size = new System.Drawing.Size(280, 20);
			this.txtStartUrl.TabIndex = 3;
			this.deploymentMode.Location = new System.Drawing.Point(120, 112);
			this.deploymentMode.Name = "deploymentMode";
			this.deploymentMode.TabIndex = 4;
			this.btnOk.Location = new System.Drawing.Point(244, 228);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(328, 228);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 264);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblName, this.txtName, this.lblLocation, this.txtLocation, this.btnBrowse, this.lblStartUrl, this.txtStartUrl, this.deploymentMode, this.btnOk, this.btnCancel });
			this.Name = "DeployConfigLocal";
			this.Text = "Local Deployment";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
