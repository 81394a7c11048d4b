/*
 * Modal form that edits a copy of a ScriptEvents set. A list box holds a fixed set of event names,
 * and a text box shows and edits the script text for the selected one. init must run before the
 * form loads, because the Load, selection and text handlers all read m_value. Edits go only to the
 * copy, which the caller copies back on OK.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrerix.Intraweb;

namespace Torrerix.Intraweb.Design
{
	public partial class ScriptEventsEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbEvents;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Design.IWindowsFormsEditorService editorService;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Working copy made by init; the caller reads it after OK, and Dispose destroys it.
		/// </summary>
		public ScriptEvents m_value;
		/// <summary>
		/// The name that text-box edits are stored under; it is set on each selection change.
		/// </summary>
		private string selectedEvent;
		private static string[] eventNames = new string[] {string.Intern ("onAbort"),
		string.Intern ("onBlur"),
		string.Intern ("onChange"),
		string.Intern ("onClick"),
		string.Intern ("onDblClick"),
		string.Intern ("onDragdrop"),
		string.Intern ("onError"),
		string.Intern ("onKeydown"),
		string.Intern ("onKeypress"),
		string.Intern ("onKeyup"),
		string.Intern ("onLoad"),
		string.Intern ("onMousedown"),
		string.Intern ("onMousemove"),
		string.Intern ("onMouseout"),
		string.Intern ("onMouseover"),
		string.Intern ("onMouseup"),
		string.Intern ("onMove"),
		string.Intern ("onReadystatechange"),
		string.Intern ("onReset"),
		string.Intern ("onResize"),
		string.Intern ("onScroll"),
		string.Intern ("onSelect"),
		string.Intern ("onSubmit"),
		string.Intern ("onUnload")};
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public void init(ScriptEvents value, System.Windows.Forms.Design.IWindowsFormsEditorService edSvc)
		{
			editorService = edSvc;
			m_value = new ScriptEvents(null);
			m_value.Assign(value);
		}

		public ScriptEventsEditorForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				m_value.Destroy();
			}
			base.Dispose( disposing );
		}

		private void ScriptEventsEditorForm_Load(object sender, System.EventArgs e)
		{
			lbEvents.Items.Clear();
			lbEvents.Items.AddRange(eventNames);
			// The form starts on the first event that already has script, found by name among the
			// fixed names. If no event has script, it starts on the first name.
			if (m_value.EventNamesList.Count > 0)
				lbEvents.SelectedIndex = lbEvents.Items.IndexOf(m_value.EventNamesList.get_Strings(0));
			else
				lbEvents.SelectedIndex = 0;
		}

		private void lbEvents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// selectedEvent is set before the text box is filled, so the TextChanged raised by
			// that assignment writes the loaded text back to the newly selected event rather than
			// the previous one.
			selectedEvent = lbEvents.SelectedItem.ToString();
			txtValue.Text = m_value.get_Values(lbEvents.SelectedItem.ToString());
		}

		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			// Text that is only whitespace is stored as an empty string, so a blank entry keeps no
			// stray spaces.
			if (txtValue.Text.Trim().Equals(""))
				m_value.set_Values(selectedEvent, "");
			else
				m_value.set_Values(selectedEvent, txtValue.Text);
		}

		private void lbEvents_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			System.Drawing.Font normFont = ((System.Windows.Forms.ListBox)sender).Font;
			string defName = lbEvents.Items[e.Index].ToString();
			Font font;
			// Events that already have script are measured in bold, so their rows are sized for
			// the wider bold text.
			if (m_value.EventNamesList.IndexOf(defName) >= 0)
				font = new Font(normFont, FontStyle.Bold);
			else
				font = normFont;
			SizeF nextRowSize = e.Graphics.MeasureString(defName, font);
			e.ItemHeight = nextRowSize.ToSize().Height;
		}

		private void EmptyHandler(object sender, System.EventArgs e)
		{
		}
	}
}
