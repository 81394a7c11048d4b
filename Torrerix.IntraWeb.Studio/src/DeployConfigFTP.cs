using System;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// The settings of a deployment location on an FTP server. LoadInfo hands them on to the location that is saved;
	/// Test connects with them, changes into the remote root and lists it (the back end's test deploy).
	/// </summary>
	public class DeployConfigFTP : Torrerix.Base.FormTemplate
	{
		private Label lblName;
		private TextBox txtName;
		private Label lblHost;
		private TextBox txtHost;
		private Label lblPort;
		private NumericUpDown numPort;
		private Label lblUser;
		private TextBox txtUser;
		private Label lblPassword;
		private TextBox txtPassword;
		private Label lblRemoteRoot;
		private TextBox txtRemoteRoot;
		private CheckBox chkPassive;
		private Label lblStartUrl;
		private TextBox txtStartUrl;
		private DeploymentMode deploymentMode;
		private ListBox lstTest;
		private Button btnTest;
		private Button btnOk;
		private Button btnCancel;
		private Timer tmrTest;
		/// <summary>
		/// -1 means no test is running, and btnTest switches between starting and cancelling a test
		/// on this value.
		/// </summary>
		private int testID = -1;
		/// <summary>
		/// Stays 0 for a location built with the parameterless constructor.
		/// </summary>
		private int deployID;
		private System.ComponentModel.IContainer components = null;

		public DeployConfigFTP()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		internal static WebService.DeployOutputType GetOutputType(DeploymentMode AMode)
		{
			// Static is the fallback when neither dynamic option is checked.
			if (AMode.rbDynamicDotNetIWP.Checked)
				return WebService.DeployOutputType.DynamicDotNetIWP;
			if (AMode.rbDynamicDotNetASPX.Checked)
				return WebService.DeployOutputType.DynamicDotNetASPX;
			return WebService.DeployOutputType.Static;
		}

		// The settings of a saved location; its password stays stored ("******" keeps it when saved).
		public DeployConfigFTP(WebService.DeployFTPInfo AInfo) : this()
		{
			deployID = AInfo.ID;
			txtName.Text = AInfo.Name;
			txtHost.Text = AInfo.Host;
			numPort.Value = AInfo.Port;
			txtUser.Text = AInfo.Username;
			txtPassword.Text = "******";
			txtRemoteRoot.Text = AInfo.RemoteRoot;
			chkPassive.Checked = AInfo.Passive;
			txtStartUrl.Text = AInfo.StartUrl;
			SetOutputType(deploymentMode, AInfo.OutputType);
		}

		/// <summary>
		/// Sets all three options, so exactly one is checked for the three known types and none is
		/// checked for any other value.
		/// </summary>
		internal static void SetOutputType(DeploymentMode AMode, WebService.DeployOutputType AType)
		{
			AMode.rbDynamicDotNetIWP.Checked = AType == WebService.DeployOutputType.DynamicDotNetIWP;
			AMode.rbDynamicDotNetASPX.Checked = AType == WebService.DeployOutputType.DynamicDotNetASPX;
			AMode.rbStatic.Checked = AType == WebService.DeployOutputType.Static;
		}

		public void LoadInfo(WebService.DeployFTPInfo AInfo)
		{
			AInfo.Name = txtName.Text;
			AInfo.Host = txtHost.Text;
			AInfo.Port = (int)numPort.Value;
			AInfo.Username = txtUser.Text;
			AInfo.Password = txtPassword.Text;
			AInfo.RemoteRoot = txtRemoteRoot.Text;
			AInfo.Passive = chkPassive.Checked;
			AInfo.StartUrl = txtStartUrl.Text;
			AInfo.OutputType = GetOutputType(deploymentMode);
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			if (testID != -1)
			{
				ServerLogic.CancelTestDeploy(testID);
				StopTest("Test cancelled.");
				return;
			}
			WebService.DeployFTPInfo info = new WebService.DeployFTPInfo();
			LoadInfo(info);
			info.ID = deployID; // the stored password of a saved location ("******")
			lstTest.Items.Clear();
			testID = ServerLogic.serviceClient.StartTestDeploy(info);
			btnTest.Text = "Cancel Test";
			tmrTest.Start();
		}

		private void tmrTest_Tick(object sender, EventArgs e)
		{
			// Polled every 250 ms. A null status or an unfinished stage just waits for the next
			// tick.
			WebService.TestDeployStatus status = ServerLogic.GetTestDeployStatus(testID);
			if (status == null || status.CurrentStage != WebService.TestDeployStages.Finished)
				return;
			if (status.Result == WebService.DeployResult.Failed)
				StopTest(status.Error);
			else
			{
				foreach (string item in status.Listing)
					lstTest.Items.Add(item);
				StopTest("Connected: " + status.Listing.Count + " entries in the remote root.");
			}
		}

		private void StopTest(string AMessage)
		{
			tmrTest.Stop();
			testID = -1;
			btnTest.Text = "Test";
			// Inserted at the top so the result line sits above any listing.
			lstTest.Items.Insert(0, AMessage);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (txtName.Text.Trim() == "" || txtHost.Text.Trim() == "")
			{
				FormMain.ShowErrorDialog("Please enter a name and a host.");
				return;
			}
			// A running test is cancelled before the dialog closes, and the timer is stopped so no
			// tick runs afterwards.
			if (testID != -1)
				ServerLogic.CancelTestDeploy(testID);
			tmrTest.Stop();
			DialogResult = DialogResult.OK;
		}

		#region Windows Form Designer generated code
		private void AddField(Label ALabel, Control AField, string AText, int ATop)
		{
			ALabel.Location = new System.Drawing.Point(16, ATop);
			ALabel.Size = new System.Drawing.Size(96, 20);
			ALabel.Text = AText;
			AField.Location = new System.Drawing.Point(120, ATop);
			AField.Size = new System.Drawing.Size(280, 20);
			// Rows are 28 apart, so the tab order follows position: top 16 gives 0, 44 gives 1 and
			// 184 gives 6.
			AField.TabIndex = ATop / 28;
			this.Controls.Add(ALabel);
			this.Controls.Add(AField);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblName = new Label(); this.txtName = new TextBox();
			this.lblHost = new Label(); this.txtHost = new TextBox();
			this.lblPort = new Label(); this.numPort = new NumericUpDown();
			this.lblUser = new Label(); this.txtUser = new TextBox();
			this.lblPassword = new Label(); this.txtPassword = new TextBox();
			this.lblRemoteRoot = new Label(); this.txtRemoteRoot = new TextBox();
			this.lblStartUrl = new Label(); this.txtStartUrl = new TextBox();
			this.chkPassive = new CheckBox();
			this.deploymentMode = new Torrerix.IntraWeb.Studio.DeploymentMode();
			this.lstTest = new ListBox();
			this.btnTest = new Button();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.tmrTest = new Timer(this.components);
			this.SuspendLayout();
			AddField(this.lblName, this.txtName, "Name", 16);
			AddField(this.lblHost, this.txtHost, "Host", 44);
			AddField(this.lblPort, this.numPort, "Port", 72);
			this.numPort.Maximum = 65535;
			this.numPort.Minimum = 1;
			this.numPort.Value = 21;
			AddField(this.lblUser, this.txtUser, "User", 100);
			AddField(this.lblPassword, this.txtPassword, "Password", 128);
			this.txtPassword.PasswordChar = '*';
			AddField(this.lblRemoteRoot, this.txtRemoteRoot, "Remote folder", 156);
			AddField(this.lblStartUrl, this.txtStartUrl, "Start URL", 184);
			this.chkPassive.Location = new System.Drawing.Point(120, 210);
			this.chkPassive.Size = new System.Drawing.Size(200, 20);
			this.chkPassive.Text = "Passive mode";
			this.chkPassive.Checked = true;
			this.deploymentMode.Location = new System.Drawing.Point(120, 236);
			this.lstTest.Location = new System.Drawing.Point(16, 348);
			this.lstTest.Size = new System.Drawing.Size(384, 82);
			this.btnTest.Location = new System.Drawing.Point(16, 440);
			this.btnTest.Size = new System.Drawing.Size(96, 24);
			this.btnTest.Text = "Test";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			this.btnOk.Location = new System.Drawing.Point(244, 440);
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(328, 440);
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.Text = "Cancel";
			this.tmrTest.Interval = 250;
			this.tmrTest.Tick += new System.EventHandler(this.tmrTest_Tick);
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 476);
			this.Controls.AddRange(new Control[] { this.chkPassive, this.deploymentMode, this.lstTest, this.btnTest, this.btnOk, this.btnCancel });
			this.Name = "DeployConfigFTP";
			this.Text = "FTP Deployment";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
