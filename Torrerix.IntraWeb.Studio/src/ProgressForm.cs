/*
 * Shows one shared borderless status window, centred on the main form, while long work runs.
 * ShowStatus creates it on first use and counts each call. The static Close counts down and closes
 * the window only at zero, so each ShowStatus needs exactly one matching Close.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Summary description for ProgressForm.
	/// </summary>
	public class ProgressForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.PictureBox pictureBox; 
		private System.Windows.Forms.Label statusLabel; 
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private static ProgressForm instance = null;
		private static int showCount = 0;

		public ProgressForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public static void ShowStatus(string AStatus, Form AOwner)
		{
			if (instance == null)
			{
				instance = new ProgressForm();
				Form F = FormMain.GetFormMain();
				if (AOwner == null)
					instance.Owner = F;
				else
					instance.Owner = AOwner;

				instance.Left = F.Left + F.Width / 2 - instance.Width / 2;
				instance.Top = F.Top + F.Height / 2 - instance.Height / 2;
			}
			
			instance.statusLabel.Text = AStatus;
			// Hiding and showing again brings the window forward, and Invalidate with DoEvents
			// paints the new text before control returns to the caller.
			instance.Hide();
			instance.Show();
			instance.Invalidate(true);
			Application.DoEvents();
			showCount++;
		}

		public static void Close()
		{
			showCount--;
			if (showCount == 0)
			{
				((Form)instance).Close();
				instance = null;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgressForm));
			panel = new System.Windows.Forms.Panel();
			statusLabel = new System.Windows.Forms.Label();
			pictureBox = new System.Windows.Forms.PictureBox();
			panel.SuspendLayout();
			SuspendLayout();
			panel.BackColor = System.Drawing.Color.White;
			panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel.Controls.Add(statusLabel);
			panel.Controls.Add(pictureBox);
			panel.Dock = System.Windows.Forms.DockStyle.Fill;
			panel.Location = new System.Drawing.Point(0, 0);
			panel.Name = "panel1";
			panel.Size = new System.Drawing.Size(332, 50);
			panel.TabIndex = 2;
			statusLabel.Location = new System.Drawing.Point(56, 16);
			statusLabel.Name = "label1";
			statusLabel.Size = new System.Drawing.Size(36, 16);
			statusLabel.TabIndex = 3;
			statusLabel.Text = "label1";
			statusLabel.AutoSize = true;
			pictureBox.Image = (System.Drawing.Image)(resources.GetObject("c20cba66e91491f9.Image"));
			pictureBox.Location = new System.Drawing.Point(8, 8);
			pictureBox.Name = "pictureBox1";
			pictureBox.Size = new System.Drawing.Size(32, 32);
			pictureBox.TabIndex = 2;
			pictureBox.TabStop = false;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(332, 50);
			ControlBox = false;
			Controls.Add(panel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "Form1";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Text = "Studio";
			panel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
