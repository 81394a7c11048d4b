using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Summary description for aboutForm.
	/// </summary>
	public partial class aboutForm : System.Windows.Forms.Form
	{
		public const string VERSION = "7.2";   

		private System.Windows.Forms.Panel OKButton;
		private System.Windows.Forms.Button Cancel;		
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.PictureBox PictureBox1;
		private System.Windows.Forms.Label Label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public aboutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Label3.Text = "http://www.atozedsoftware.com";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void Label3_Click(object sender, System.EventArgs e)
		{
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}		
	}
}
