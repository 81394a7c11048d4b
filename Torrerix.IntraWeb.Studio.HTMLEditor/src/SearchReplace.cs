using System;
using System.Drawing;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	/// <summary>Asks what to find (and with replaceCheckBox, what to replace it with) in the design view.</summary>
	public class SearchReplace : Form
	{
		public TextBox searchText = new TextBox();
		public TextBox replaceText = new TextBox();
		public CheckBox matchCaseCheckBox = new CheckBox();
		public CheckBox wholeWordCheckBox = new CheckBox();
		public CheckBox searchUpCheckBox = new CheckBox();
		public CheckBox replaceCheckBox = new CheckBox();

		/// <summary>
		/// Fixed-size dialog with every control at absolute coordinates; changing ClientSize means
		/// moving the bounds with it.
		/// </summary>
		public SearchReplace()
		{
			this.Text = "Find and replace";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.ClientSize = new Size(360, 150);
			Label findLabel = new Label();
			findLabel.Text = "Find:";
			findLabel.SetBounds(8, 10, 80, 20);
			this.searchText.SetBounds(92, 8, 260, 20);
			// The check box doubles as the label of the replace field.
			this.replaceCheckBox.Text = "Replace with:";
			this.replaceCheckBox.SetBounds(8, 36, 84, 20);
			this.replaceText.SetBounds(92, 36, 260, 20);
			this.matchCaseCheckBox.Text = "Match case";
			this.matchCaseCheckBox.SetBounds(8, 66, 110, 20);
			this.wholeWordCheckBox.Text = "Whole word";
			this.wholeWordCheckBox.SetBounds(120, 66, 110, 20);
			this.searchUpCheckBox.Text = "Search up";
			this.searchUpCheckBox.SetBounds(232, 66, 110, 20);
			this.Controls.AddRange(new Control[] { findLabel, this.searchText, this.replaceCheckBox, this.replaceText, this.matchCaseCheckBox, this.wholeWordCheckBox, this.searchUpCheckBox });
			DialogButtons.Add(this, 116);
		}

		public string Search { get { return this.searchText.Text; } }
		/// <summary>
		/// Returns the field's text whether or not the replace box is ticked; WithReplace says
		/// whether it applies.
		/// </summary>
		public string Replace { get { return this.replaceText.Text; } }
		public bool WithReplace { get { return this.replaceCheckBox.Checked; } }
		public bool Match { get { return this.matchCaseCheckBox.Checked; } }
		public bool Word { get { return this.wholeWordCheckBox.Checked; } }
		public bool Up { get { return this.searchUpCheckBox.Checked; } }
	}
}
