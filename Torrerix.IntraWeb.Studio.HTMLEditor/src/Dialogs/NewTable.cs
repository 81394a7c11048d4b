using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs
{
	/// <summary>Asks for the rows, columns, border and width of a new table.</summary>
	public class NewTable : Form
	{
		public NumericUpDown Rows = new NumericUpDown();
		public NumericUpDown Cols = new NumericUpDown();
		public NumericUpDown Border = new NumericUpDown();
		public NumericUpDown TableWidth = new NumericUpDown();

		public NewTable()
		{
			this.Text = "Insert table";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.ClientSize = new Size(240, 160);
			// Arguments are minimum, maximum, initial value and row index. Each row sits 28 pixels
			// below the previous one.
			AddRow("Rows:", this.Rows, 1, 1000, 2, 0);
			AddRow("Columns:", this.Cols, 1, 100, 2, 1);
			AddRow("Border:", this.Border, 0, 100, 1, 2);
			AddRow("Width (pixels):", this.TableWidth, 1, 10000, 400, 3);
			DialogButtons.Add(this, 130);
		}

		private void AddRow(string label, NumericUpDown field, int min, int max, int value, int row)
		{
			Label l = new Label();
			l.Text = label;
			l.SetBounds(8, 10 + row * 28, 100, 20);
			// Maximum must be set before Value. NumericUpDown throws ArgumentOutOfRangeException
			// for a value outside the current range, and the default maximum of 100 is below the
			// width default of 400.
			field.Minimum = min;
			field.Maximum = max;
			field.Value = value;
			field.SetBounds(112, 8 + row * 28, 120, 20);
			this.Controls.Add(l);
			this.Controls.Add(field);
		}
	}

	/// <summary>The OK and Cancel buttons of the editor's dialogs.</summary>
	internal class DialogButtons
	{
		public static void Add(Form form, int top)
		{
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			// The buttons are right-aligned with 10-pixel gaps. With a width of 240, OK spans 70
			// to 145 and Cancel spans 155 to 230.
			ok.SetBounds(form.ClientSize.Width - 170, top, 75, 24);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(form.ClientSize.Width - 85, top, 75, 24);
			form.Controls.Add(ok);
			form.Controls.Add(cancel);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			form.StartPosition = FormStartPosition.CenterParent;
			form.ShowInTaskbar = false;
		}
	}
}
