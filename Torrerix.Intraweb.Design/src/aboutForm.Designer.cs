using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.Intraweb.Design
{
	public partial class aboutForm
	{
		private void InitializeComponent()
		{
			this.OKButton = new System.Windows.Forms.Panel();
			this.Cancel = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.PictureBox1 = new System.Windows.Forms.PictureBox();
			this.Label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.OKButton.SuspendLayout();
			this.SuspendLayout();
			// PictureBox1
			this.PictureBox1.Image = new Bitmap(typeof(aboutForm), "aboutForm.png");
			this.PictureBox1.Location = new Point(12, 12);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new Size(48, 48);
			this.PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			// Label1
			this.Label1.Location = new Point(72, 12);
			this.Label1.Name = "Label1";
			this.Label1.Size = new Size(260, 20);
			this.Label1.Text = "Web form designers, version " + VERSION;
			// label4
			this.label4.Location = new Point(72, 36);
			this.label4.Name = "label4";
			this.label4.Size = new Size(260, 20);
			// Label3
			this.Label3.Location = new Point(72, 60);
			this.Label3.Name = "Label3";
			this.Label3.Size = new Size(260, 20);
			this.Label3.Click += new System.EventHandler(this.Label3_Click);
			// Cancel
			this.Cancel.DialogResult = DialogResult.OK;
			this.Cancel.Location = new Point(257, 8);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new Size(75, 23);
			this.Cancel.Text = "OK";
			this.Cancel.Click += new System.EventHandler(this.btnOK_Click);
			// OKButton
			this.OKButton.Controls.Add(this.Cancel);
			this.OKButton.Dock = DockStyle.Bottom;
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new Size(344, 40);
			// aboutForm
			this.AcceptButton = this.Cancel;
			this.CancelButton = this.Cancel;
			this.ClientSize = new Size(344, 130);
			this.Controls.Add(this.PictureBox1);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.OKButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "aboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
			this.OKButton.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
