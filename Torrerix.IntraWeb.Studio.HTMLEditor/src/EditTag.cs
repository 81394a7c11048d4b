using System;
using System.Drawing;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	/// <summary>Edits the HTML of the selected tag.</summary>
	public class EditTag : Form
	{
		private TextBox htmlTextBox = new TextBox();

		public EditTag()
		{
			this.Text = "Edit tag";
			this.ClientSize = new Size(480, 240);
			this.htmlTextBox.Multiline = true;
			this.htmlTextBox.ScrollBars = ScrollBars.Both;
			this.htmlTextBox.SetBounds(8, 8, 464, 190);
			this.htmlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.Controls.Add(this.htmlTextBox);
			// The text box ends at y 198, and the buttons start 10 pixels below it.
			DialogButtons.Add(this, 208);
		}

		/// <summary>
		/// Set this before showing the dialog. After it closes, this holds the edited HTML.
		/// </summary>
		public string HtmlText
		{
			get { return this.htmlTextBox.Text; }
			set { this.htmlTextBox.Text = value; }
		}
	}
}
