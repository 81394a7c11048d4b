/*
 * Shows an About dialog that is filled on load from the running assembly's version and from
 * ServerLogic.GetRegistrationInfo. Because KeyPreview is on, About_KeyPress sees keys typed
 * anywhere on the form and counts progress through a fixed key sequence. Typing the whole sequence
 * enlarges the form, hides the registration box and reveals a hidden picture.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace Torrerix.IntraWeb.Studio
{
	public class AboutForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblProdSupport;
		private System.Windows.Forms.Panel pnlFull;
		private System.Windows.Forms.PictureBox picLogo;
		private System.Windows.Forms.Label lblProductInformation;
		private System.Windows.Forms.GroupBox GroupBox3;
		private System.Windows.Forms.Label lblRegCompany;
		private System.Windows.Forms.Label lblRegUser;
		private System.Windows.Forms.Label lblRegOrder;
		private System.Windows.Forms.Label lblRegDate;
      private System.Windows.Forms.PictureBox picEasterEgg;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
      /// <summary>
      /// Each entry plus 73 is the character code expected at that step of the key sequence.
      /// </summary>
      private int[] keyCodeArray = {7, 0, 5, 2};
      /// <summary>
      /// Next index into keyCodeArray; it goes back to 0 on a wrong key or when the sequence is
      /// completed.
      /// </summary>
      private int counter = 0;


        public AboutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();			
		}


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (AboutForm));
         this.btnOK = new System.Windows.Forms.Button();
         this.lblProdSupport = new System.Windows.Forms.Label();
         this.lblProductInformation = new System.Windows.Forms.Label();
         this.pnlFull = new System.Windows.Forms.Panel();
         this.picLogo = new System.Windows.Forms.PictureBox();
         this.GroupBox3 = new System.Windows.Forms.GroupBox();
         this.lblRegDate = new System.Windows.Forms.Label();
         this.lblRegOrder = new System.Windows.Forms.Label();
         this.lblRegUser = new System.Windows.Forms.Label();
         this.lblRegCompany = new System.Windows.Forms.Label();
         this.picEasterEgg = new System.Windows.Forms.PictureBox();
         this.pnlFull.SuspendLayout();
         this.GroupBox3.SuspendLayout();
         this.SuspendLayout();
         // 
         // btnOK
         // 
         this.btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
         this.btnOK.DialogResult = DialogResult.OK;
         this.btnOK.ImageAlign = ContentAlignment.MiddleLeft;
         this.btnOK.Location = new System.Drawing.Point(276, 216);
         this.btnOK.Name = "btnOK";
         this.btnOK.TabIndex = 0;
         this.btnOK.Text = "      &OK";
         this.btnOK.Image = (Image) (resources.GetObject("button1.Image"));
         // 
         // lblProdSupport
         // 
         this.lblProdSupport.Location = new System.Drawing.Point(104, 12);
         this.lblProdSupport.Name = "lblProdSupport";
         this.lblProdSupport.Size = new System.Drawing.Size(244, 28);
         this.lblProdSupport.TabIndex = 2;
         this.lblProdSupport.Text = "Copyright ® 2007 Torrerix Software, All rights reserved";
         // 
         // lblProductInformation
         // 
         this.lblProductInformation.Location = new System.Drawing.Point(104, 40);
         this.lblProductInformation.Name = "lblProductInformation";
         this.lblProductInformation.Size = new System.Drawing.Size(244, 16);
         this.lblProductInformation.TabIndex = 20;
         // 
         // pnlFull
         // 
         this.pnlFull.BackColor = System.Drawing.Color.White;
         this.pnlFull.Controls.Add(this.picLogo);
         this.pnlFull.Dock = DockStyle.Left;
         this.pnlFull.Location = new System.Drawing.Point(0, 0);
         this.pnlFull.Name = "pnlFull";
         this.pnlFull.Size = new System.Drawing.Size(96, 245);
         this.pnlFull.TabIndex = 19;
         // 
         // picLogo
         // 
         this.picLogo.Image = (Image) (resources.GetObject("abtlogo.Image"));
         this.picLogo.Location = new System.Drawing.Point(8, 8);
         this.picLogo.Name = "picLogo";
         this.picLogo.Size = new System.Drawing.Size(85, 227);
         this.picLogo.SizeMode = PictureBoxSizeMode.AutoSize;
         this.picLogo.TabIndex = 14;
         this.picLogo.TabStop = false;
         // 
         // GroupBox3
         // 
         this.GroupBox3.Controls.Add(this.lblRegDate);
         this.GroupBox3.Controls.Add(this.lblRegOrder);
         this.GroupBox3.Controls.Add(this.lblRegUser);
         this.GroupBox3.Controls.Add(this.lblRegCompany);
         this.GroupBox3.Location = new System.Drawing.Point(104, 72);
         this.GroupBox3.Name = "GroupBox3";
         this.GroupBox3.Size = new System.Drawing.Size(244, 132);
         this.GroupBox3.TabIndex = 21;
         this.GroupBox3.TabStop = false;
         this.GroupBox3.Text = "Registration";
         // 
         // lblRegDate
         // 
         this.lblRegDate.Location = new System.Drawing.Point(8, 80);
         this.lblRegDate.Name = "RegExpires";
         this.lblRegDate.Size = new System.Drawing.Size(228, 16);
         this.lblRegDate.TabIndex = 3;
         this.lblRegDate.Text = "RegExpires";
         // 
         // lblRegOrder
         // 
         this.lblRegOrder.Location = new System.Drawing.Point(8, 60);
         this.lblRegOrder.Name = "RegVersion";
         this.lblRegOrder.Size = new System.Drawing.Size(228, 16);
         this.lblRegOrder.TabIndex = 2;
         this.lblRegOrder.Text = "RegVersion";
         // 
         // lblRegUser
         // 
         this.lblRegUser.Location = new System.Drawing.Point(8, 40);
         this.lblRegUser.Name = "RegUser";
         this.lblRegUser.Size = new System.Drawing.Size(228, 16);
         this.lblRegUser.TabIndex = 1;
         this.lblRegUser.Text = "RegUser";
         // 
         // lblRegCompany
         // 
         this.lblRegCompany.Location = new System.Drawing.Point(8, 20);
         this.lblRegCompany.Name = "RegCompany";
         this.lblRegCompany.Size = new System.Drawing.Size(228, 16);
         this.lblRegCompany.TabIndex = 0;
         this.lblRegCompany.Text = "RegCompany";
         // 
         // picEasterEgg
         // 
         this.picEasterEgg.Image = (Image) (resources.GetObject("picEasterEgg.Image"));
         this.picEasterEgg.Location = new System.Drawing.Point(1, 1);
         this.picEasterEgg.Name = "picEasterEgg";
         this.picEasterEgg.TabIndex = 0;
         this.picEasterEgg.TabStop = false;
         this.picEasterEgg.Visible = false;
         // 
         // AboutForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.CancelButton = this.btnOK;
         this.ClientSize = new System.Drawing.Size(356, 245);
         this.ControlBox = false;
         this.Controls.Add(this.picEasterEgg);
         this.Controls.Add(this.pnlFull);
         this.Controls.Add(this.GroupBox3);
         this.Controls.Add(this.lblProductInformation);
         this.Controls.Add(this.lblProdSupport);
         this.Controls.Add(this.btnOK);
         this.FormBorderStyle = FormBorderStyle.FixedSingle;
         this.Icon = (Icon) (resources.GetObject("$this.Icon"));
         this.KeyPreview = true;
         this.MaximizeBox = false;
         this.Name = "AboutForm";
         this.ShowInTaskbar = false;
         this.StartPosition = FormStartPosition.CenterParent;
         this.Text = "About";
         this.KeyPress += new KeyPressEventHandler(About_KeyPress);
         this.Load += new EventHandler(About_Load);
         this.pnlFull.ResumeLayout(false);
         this.GroupBox3.ResumeLayout(false);
         this.ResumeLayout(false);
      }

		#endregion
		private void About_Load(object sender, System.EventArgs e)
		{
			lblProdSupport.Text = "Intraweb Studio version: " + 
				Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + 
				Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + " Build: " + 
				Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();

			lblProductInformation.Text = "";

			Torrerix.IntraWeb.Studio.WebService.RegistrationInfo r = ServerLogic.GetRegistrationInfo();
         lblRegCompany.Text = "Company: " + r.Name_Company;
         lblRegUser.Text    = "User: " + r.Name_Developer;
         lblRegOrder.Text   = "Edition: " + r.Edition;

		   // -1 marks a registration with no expiry, and then the UpgradesUntil date is shown
		   // unless it is the default DateTime (zero ticks), which leaves the line blank. A value
		   // of zero reads as already expired, and any other value is shown as a day count.
		   if (r.DaysUntilExpired == -1)
		   {
		      if(r.UpgradesUntil.Ticks == 0)
               lblRegDate.Text = "";
		      else 
               lblRegDate.Text = "Upgrades until: " + r.UpgradesUntil.ToShortDateString();
		   }
		   else if(r.DaysUntilExpired == 0)
			   lblRegDate.Text = "Will expire: Already expired";
		   else 
			   lblRegDate.Text = "Will expire: In " + r.DaysUntilExpired + " days";
		}

      private void About_KeyPress(object sender, KeyPressEventArgs e)
      {
         char c = e.KeyChar;
         // Compares the upper-cased key with the expected character, so letter case does not
         // matter.
         if (c.ToString().ToUpper() == ((char)(keyCodeArray[counter] + 73)).ToString())
         {
            counter++;
            // Enlarges the form to fit the picture, hides the other information and resets counter
            // so the sequence can be typed again.
            if (counter == keyCodeArray.Length)
            {
               this.Width = 362;
               this.Height = 368;
               picEasterEgg.Left = 108;
               picEasterEgg.Top = 52;
               picEasterEgg.Width = 236;
               picEasterEgg.Height = 252;
               picEasterEgg.Visible = true;
               lblProdSupport.Text = "With special thanks to the team leader, the Pink Poodle";
               lblProductInformation.Visible = false;
               GroupBox3.Visible = false;
               this.BackColor = Color.White;
               counter = 0;
            }
         }
         else
         {
            counter = 0;
         }
      }
   }
}
