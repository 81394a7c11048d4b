using System;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Deploys a project to a location and shows the run: stage, current file, progress, the files deployed and the
	/// errors. Cancel asks the back end to stop; the dialog closes once the run is finished.
	/// </summary>
	public class DeployForm : Torrerix.Base.FormTemplate
	{
		private Label lblLocation;
		private Label lblStage;
		private Label lblFile;
		private ProgressBar pbProgress;
		private ListBox lstLog;
		private Button btnCancel;
		private Timer tmrStatus;
		private ServerProject FProject;
		private int FDeployID = -1;
		private bool FFinished;
		private System.ComponentModel.IContainer components = null;

		public DeployForm(ServerProject AProject, WebService.DeployInfo ADeploy, WebService.FileTypesToDeploy ATypes)
		{
			InitializeComponent();
			FProject = AProject;
			lblLocation.Text = "Deploying to " + ADeploy.Name;
			// The run is started before the timer so that the first tick already polls a valid
			// deploy ID.
			FDeployID = FProject.StartDeploy(ADeploy.ID, ATypes);
			tmrStatus.Start();
		}

		public static void Deploy(Form AParent, ServerProject AProject, WebService.DeployInfo ADeploy, WebService.FileTypesToDeploy ATypes)
		{
			DeployForm AForm = new DeployForm(AProject, ADeploy, ATypes);
			AForm.ShowDialog(AParent);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void tmrStatus_Tick(object sender, EventArgs e)
		{
			WebService.DeployStatus status = ServerLogic.GetDeployStatus(FDeployID);
			// With no status yet, the tick does nothing and the timer keeps polling.
			if (status == null)
				return;
			lblStage.Text = status.CurrentStage.ToString();
			lblFile.Text = status.CurrentFile;
			// The ProgressBar throws when Value lies outside Minimum..Maximum, so Progress is
			// clamped. For example, Progress 12 with ProgressMax 10 shows 10, and a ProgressMax of
			// 0 becomes 1.
			pbProgress.Maximum = Math.Max(status.ProgressMax, 1);
			pbProgress.Value = Math.Min(Math.Max(status.Progress, 0), pbProgress.Maximum);
			if (status.DeployedFiles != null)
				foreach (string file in status.DeployedFiles)
					lstLog.Items.Add(file);
			if (status.Errors != null)
				foreach (string error in status.Errors)
					lstLog.Items.Add("Error: " + error);
			// This keeps the newest file or error in view.
			if (lstLog.Items.Count > 0)
				lstLog.TopIndex = lstLog.Items.Count - 1;
			if (status.CurrentStage == WebService.DeployStages.Finished)
			{
				// Polling stops here, so the result text set below stays on screen.
				tmrStatus.Stop();
				FFinished = true;
				lblStage.Text = status.Result.ToString();
				btnCancel.Text = "Close";
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Before Finished, the button only asks the back end to cancel, and the dialog stays
			// open until the Finished stage arrives.
			if (FFinished)
				Close();
			else
			{
				ServerLogic.CancelDeploy(FDeployID);
				lblStage.Text = WebService.DeployStages.Cancelling.ToString();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblLocation = new Label();
			this.lblStage = new Label();
			this.lblFile = new Label();
			this.pbProgress = new ProgressBar();
			this.lstLog = new ListBox();
			this.btnCancel = new Button();
			this.tmrStatus = new Timer(this.components);
			this.SuspendLayout();
			this.lblLocation.Location = new System.Drawing.Point(16, 12);
			this.lblLocation.Size = new System.Drawing.Size(440, 20);
			this.lblStage.Location = new System.Drawing.Point(16, 36);
			this.lblStage.Size = new System.Drawing.Size(440, 20);
			this.lblFile.Location = new System.Drawing.Point(16, 60);
			this.lblFile.Size = new System.Drawing.Size(440, 20);
			this.pbProgress.Location = new System.Drawing.Point(16, 84);
			this.pbProgress.Size = new System.Drawing.Size(440, 20);
			this.lstLog.Location = new System.Drawing.Point(16, 112);
			this.lstLog.Size = new System.Drawing.Size(440, 212);
			this.lstLog.HorizontalScrollbar = true;
			this.btnCancel.Location = new System.Drawing.Point(384, 332);
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.tmrStatus.Interval = 250;
			this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
			this.ClientSize = new System.Drawing.Size(472, 368);
			this.Controls.AddRange(new Control[] { this.lblLocation, this.lblStage, this.lblFile, this.pbProgress, this.lstLog, this.btnCancel });
			this.Name = "DeployForm";
			this.Text = "Deploy";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
