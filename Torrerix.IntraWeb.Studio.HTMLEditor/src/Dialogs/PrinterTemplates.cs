using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs
{
	/// <summary>
	/// Picks the print template for a print preview on the named printer. OK previews with the template,
	/// Page setup (Abort) asks for the page setup first, Cancel stops.
	/// </summary>
	public class PrinterTemplates : Form
	{
		public TextBox TemplateText = new TextBox();
		private Label PrinterLabel = new Label();

		public PrinterTemplates()
		{
			this.Text = "Print templates";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ClientSize = new Size(400, 110);
			this.PrinterLabel.SetBounds(8, 8, 384, 20);
			this.TemplateText.SetBounds(8, 36, 300, 20);
			Button browse = new Button();
			browse.Text = "Browse...";
			browse.SetBounds(316, 34, 76, 24);
			browse.Click += new EventHandler(OnBrowseClick);
			Button setup = new Button();
			setup.Text = "Page setup";
			setup.DialogResult = DialogResult.Abort;
			setup.SetBounds(8, 76, 90, 24);
			this.Controls.AddRange(new Control[] { this.PrinterLabel, this.TemplateText, browse, setup });
			DialogButtons.Add(this, 76);
		}

		public string PrinterName
		{
			get { return this.PrinterLabel.Text; }
			set { this.PrinterLabel.Text = value; }
		}

		public string TemplatePath
		{
			get { return this.TemplateText.Text; }
		}

		private void OnBrowseClick(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Print templates (*.htm;*.html)|*.htm;*.html|" + Torrerix.Base.Resources.GetString("AllFiles");
			if (dialog.ShowDialog() == DialogResult.OK)
				this.TemplateText.Text = dialog.FileName;
		}
	}
}
