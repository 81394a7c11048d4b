using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// The tip of the day: shows the tip after the last one shown (LastTip) and whether tips show at start (ShowTips).
	/// </summary>
	public class formTipDay : Torrerix.Base.FormTemplate
	{
		private static readonly string[] Tips = new string[] {
			"Drag documents from the list onto a folder in the tree to move them there; hold Ctrl to copy them.",
			"Drop files or folders from your desktop onto the document list to import them into the current folder.",
			"Press F2 to rename the selected folder or document, and Delete to move it to the recycle bin.",
			"A document you edit with an external editor stays locked until you commit your changes or unlock it.",
			"Use Search in the Document menu to find the documents whose content holds a text.",
			"The flat layout lists the documents of the whole project with their paths.",
			"Deployment locations name where a project is published: a local folder or an FTP server."
		};

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblTip;
		private System.Windows.Forms.CheckBox chkShowTips;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnClose;

		public formTipDay()
		{
			InitializeComponent();
			// The constructor already advances, so each opening shows the tip after the last one
			// shown.
			chkShowTips.Checked = SettingsManager.ShowTips;
			ShowNextTip();
		}

		private void ShowNextTip()
		{
			// The modulo wraps past the last tip back to 0, so with 7 tips a LastTip of 6 gives 0.
			// A negative stored value stays negative under % and is reset to 0, so -5 gives -4 and
			// then 0.
			SettingsManager.LastTip = (SettingsManager.LastTip + 1) % Tips.Length;
			if (SettingsManager.LastTip < 0)
				SettingsManager.LastTip = 0;
			lblTip.Text = Tips[SettingsManager.LastTip];
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			ShowNextTip();
		}

		private void chkShowTips_CheckedChanged(object sender, EventArgs e)
		{
			// Stored as soon as the box changes, not only when the dialog closes.
			SettingsManager.ShowTips = chkShowTips.Checked;
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblTip = new System.Windows.Forms.Label();
			this.chkShowTips = new System.Windows.Forms.CheckBox();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblTitle.Text = "Did you know...";
			this.lblTitle.Font = new Font(this.Font, FontStyle.Bold);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Size = new Size(356, 20);
			this.lblTip.Location = new Point(12, 40);
			this.lblTip.Size = new Size(356, 80);
			this.chkShowTips.Text = "&Show tips at startup";
			this.chkShowTips.Location = new Point(12, 130);
			this.chkShowTips.Size = new Size(160, 20);
			this.chkShowTips.CheckedChanged += new EventHandler(chkShowTips_CheckedChanged);
			this.btnNext.Text = "&Next Tip";
			this.btnNext.Location = new Point(212, 128);
			this.btnNext.Click += new EventHandler(btnNext_Click);
			this.btnClose.Text = "Close";
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(293, 128);
			this.CancelButton = btnClose;
			this.ClientSize = new Size(380, 162);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Tip of the Day";
			this.Controls.AddRange(new Control[] { lblTitle, lblTip, chkShowTips, btnNext, btnClose });
		}
	}
}
