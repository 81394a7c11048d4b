using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public partial class HyperlinkWizard
	{
		private void InitializeComponent()
		{
			this.tabs_hyper = new System.Windows.Forms.TabControl();
			this.tabArchivo = new System.Windows.Forms.TabPage();
			this.text_arch = new System.Windows.Forms.TextBox();
			this.cmd_arch = new System.Windows.Forms.Button();
			this.chk_nueva1 = new System.Windows.Forms.CheckBox();
			this.tabDireccion = new System.Windows.Forms.TabPage();
			this.text_Dir = new System.Windows.Forms.TextBox();
			this.chk_nueva2 = new System.Windows.Forms.CheckBox();
			this.tabBookmark = new System.Windows.Forms.TabPage();
			this.ddlBookmarks = new System.Windows.Forms.ComboBox();
			this.tabRSSFeed = new System.Windows.Forms.TabPage();
			this.lblRSSFeed = new System.Windows.Forms.Label();
			this.ddlFeeds = new System.Windows.Forms.ComboBox();
			this.tabInterno = new System.Windows.Forms.TabPage();
			this.lbl_ControlInterno1 = new System.Windows.Forms.Label();
			this.combo_control_interno = new System.Windows.Forms.ComboBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancelar = new System.Windows.Forms.Button();
			this.tabs_hyper.SuspendLayout();
			this.SuspendLayout();
			this.tabs_hyper.Controls.AddRange(new Control[] { this.tabArchivo, this.tabDireccion, this.tabBookmark, this.tabRSSFeed, this.tabInterno });
			this.tabs_hyper.Location = new Point(8, 8);
			this.tabs_hyper.Size = new Size(384, 120);
			// tabArchivo: a document of the project
			this.tabArchivo.Text = "Document";
			this.tabArchivo.Controls.AddRange(new Control[] { this.text_arch, this.cmd_arch, this.chk_nueva1 });
			this.text_arch.Location = new Point(8, 12);
			this.text_arch.Size = new Size(320, 20);
			this.cmd_arch.Text = "...";
			this.cmd_arch.Location = new Point(334, 11);
			this.cmd_arch.Size = new Size(32, 22);
			this.cmd_arch.Click += new System.EventHandler(this.cmd_arch_Click);
			this.chk_nueva1.Text = "Open in a &new window";
			this.chk_nueva1.Location = new Point(8, 44);
			this.chk_nueva1.Size = new Size(200, 20);
			// tabDireccion: any address
			this.tabDireccion.Text = "Address";
			this.tabDireccion.Controls.AddRange(new Control[] { this.text_Dir, this.chk_nueva2 });
			this.text_Dir.Location = new Point(8, 12);
			this.text_Dir.Size = new Size(358, 20);
			this.chk_nueva2.Text = "Open in a &new window";
			this.chk_nueva2.Location = new Point(8, 44);
			this.chk_nueva2.Size = new Size(200, 20);
			// tabBookmark: a bookmark of the page
			this.tabBookmark.Text = "Bookmark";
			this.tabBookmark.Controls.Add(this.ddlBookmarks);
			this.ddlBookmarks.Location = new Point(8, 12);
			this.ddlBookmarks.Size = new Size(358, 21);
			// tabRSSFeed: an RSS feed of the project
			this.tabRSSFeed.Text = "RSS Feed";
			this.tabRSSFeed.Controls.AddRange(new Control[] { this.lblRSSFeed, this.ddlFeeds });
			this.lblRSSFeed.Text = "Feed:";
			this.lblRSSFeed.Location = new Point(8, 15);
			this.lblRSSFeed.Size = new Size(60, 16);
			this.ddlFeeds.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ddlFeeds.Location = new Point(72, 12);
			this.ddlFeeds.Size = new Size(294, 21);
			// tabInterno: a link the site resolves (previous, next, language)
			this.tabInterno.Text = "Internal";
			this.tabInterno.Controls.AddRange(new Control[] { this.lbl_ControlInterno1, this.combo_control_interno });
			this.lbl_ControlInterno1.Text = "Link:";
			this.lbl_ControlInterno1.Location = new Point(8, 15);
			this.lbl_ControlInterno1.Size = new Size(60, 16);
			this.combo_control_interno.DropDownStyle = ComboBoxStyle.DropDownList;
			this.combo_control_interno.Location = new Point(72, 12);
			this.combo_control_interno.Size = new Size(294, 21);
			this.cmdOK.Text = "OK";
			this.cmdOK.DialogResult = DialogResult.OK;
			this.cmdOK.Location = new Point(236, 136);
			this.cmdCancelar.Text = "Cancel";
			this.cmdCancelar.DialogResult = DialogResult.Cancel;
			this.cmdCancelar.Location = new Point(317, 136);
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancelar;
			this.ClientSize = new Size(400, 170);
			this.Controls.AddRange(new Control[] { this.tabs_hyper, this.cmdOK, this.cmdCancelar });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Hyperlink";
			this.tabs_hyper.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
