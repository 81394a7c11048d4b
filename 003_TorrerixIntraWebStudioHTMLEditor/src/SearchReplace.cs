using System;
using System.Drawing;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	/// <summary>Asks what to find (and with checkBox4, what to replace it with) in the design view.</summary>
	public class SearchReplace : Form
	{
		public TextBox searchText = new TextBox();
		public TextBox replaceText = new TextBox();
		public CheckBox checkBox1 = new CheckBox();
		public CheckBox checkBox2 = new CheckBox();
		public CheckBox checkBox3 = new CheckBox();
		public CheckBox checkBox4 = new CheckBox();

		public SearchReplace()
		{
			this.Text = "Find and replace";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.ClientSize = new Size(360, 150);
			Label l1 = new Label();
			l1.Text = "Find:";
			l1.SetBounds(8, 10, 80, 20);
			this.searchText.SetBounds(92, 8, 260, 20);
			this.checkBox4.Text = "Replace with:";
			this.checkBox4.SetBounds(8, 36, 84, 20);
			this.replaceText.SetBounds(92, 36, 260, 20);
			this.checkBox1.Text = "Match case";
			this.checkBox1.SetBounds(8, 66, 110, 20);
			this.checkBox2.Text = "Whole word";
			this.checkBox2.SetBounds(120, 66, 110, 20);
			this.checkBox3.Text = "Search up";
			this.checkBox3.SetBounds(232, 66, 110, 20);
			this.Controls.AddRange(new Control[] { l1, this.searchText, this.checkBox4, this.replaceText, this.checkBox1, this.checkBox2, this.checkBox3 });
			DialogButtons.Add(this, 116);
		}

		public string Search { get { return this.searchText.Text; } }
		public string Replace { get { return this.replaceText.Text; } }
		public bool WithReplace { get { return this.checkBox4.Checked; } }
		public bool Match { get { return this.checkBox1.Checked; } }
		public bool Word { get { return this.checkBox2.Checked; } }
		public bool Up { get { return this.checkBox3.Checked; } }
	}
}
