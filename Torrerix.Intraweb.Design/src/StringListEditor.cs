/*
 * Collection editor for string lists that replaces the standard item grid with a text box holding
 * one item per line. EditValue refuses to edit a list control that has a DataSource, throwing
 * ArgumentException; otherwise the base editor shows StringListForm. The value being edited
 * reaches the form through OnEditValueChanged, which fills the text box, and OK writes the lines
 * back through Items. Text can also be loaded from a file or saved to one.
 */
using System;
using System.Resources;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Torrerix.Intraweb;
using Torrerix.Intraweb.Design;
using System.Drawing.Design;

namespace Torrerix.Intraweb.Design
{
	public partial class StringListEditor : System.ComponentModel.Design.CollectionEditor
	{
		public StringListEditor(Type type) : base(type)
		{
		}

		protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
		{
			return new StringListForm(this);
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// A non-list instance gives a null ctrl, so only list controls are checked for a
			// DataSource.
			System.Windows.Forms.ListControl ctrl = context.Instance as System.Windows.Forms.ListControl;

			if (ctrl != null) 
			{
				object ds = ctrl.DataSource;

				if (ds != null)
					throw new ArgumentException (string.Intern ("List object has a DataSource property setted, this collection is ignored."));
			}

			return base.EditValue(context, provider, value);
		}

		private partial class StringListForm : System.ComponentModel.Design.CollectionEditor.CollectionForm
		{
			private System.Windows.Forms.Button btnCancel;
			private StringListEditor m_editor;
			private System.Windows.Forms.Button btnOK;
			private System.Windows.Forms.Label lblInstruction;
			private System.Windows.Forms.Button btnHelp;
			private System.Windows.Forms.TextBox txtText;
			private System.Windows.Forms.Button btnOpen;
			private System.Windows.Forms.Button btnSave;
			private System.Windows.Forms.OpenFileDialog OpenFileDlg;
			private System.Windows.Forms.SaveFileDialog SaveFileDlg;

		/// <summary>
		/// The controls are created before InitializeComponent so that it can configure and place
		/// them. m_editor is needed by both help handlers.
		/// </summary>
		public StringListForm(StringListEditor editor) : base(editor)
			{
				lblInstruction = new System.Windows.Forms.Label();
				txtText = new System.Windows.Forms.TextBox();
				btnHelp = new System.Windows.Forms.Button();
				btnCancel = new System.Windows.Forms.Button();
				btnOK = new System.Windows.Forms.Button();
				btnOpen = new System.Windows.Forms.Button();
				btnSave = new System.Windows.Forms.Button();
				OpenFileDlg = new System.Windows.Forms.OpenFileDialog();
				SaveFileDlg = new System.Windows.Forms.SaveFileDialog();
				m_editor = null;
			
				m_editor = editor;
			
				InitializeComponent();
			}

			private void txtText_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
			{
				// Escape acts as a Cancel click and is marked handled, so the multiline box
				// doesn't consume the key.
				if (e.KeyCode == System.Windows.Forms.Keys.Escape) 
				{
					btnCancel.PerformClick();
					e.Handled = true;
				}
			}

			private void StringListForm_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs e)
			{
				m_editor.ShowHelp();
			}

			private void btnHelp_Click(System.Object sender, System.EventArgs e)
			{
				m_editor.ShowHelp();
			}

			/// <summary>
			/// Each activation focuses the text box with the caret at the very start and nothing
			/// selected.
			/// </summary>
			private void StringListForm_Activated(System.Object sender, System.EventArgs e)
			{
				txtText.Focus();
				txtText.SelectionStart = 0;
				txtText.SelectionLength = 0;
			}

			private void btnOK_Click(System.Object sender, System.EventArgs e)
			{
				// Each line becomes one item, empty lines included, so a trailing newline adds an
				// empty string.
				Items = txtText.Lines;
			}

			private void btnOpen_Click(System.Object sender, System.EventArgs e)
			{
				// The loaded file replaces the whole text, but the items change only when OK is
				// pressed.
				if (OpenFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
				{
					StreamReader input = new StreamReader(OpenFileDlg.FileName);
					txtText.Text = input.ReadToEnd();
					input.Close();
				}
			}

			private void btnSave_Click(System.Object sender, System.EventArgs e)
			{
				// Saving writes the current text, including edits not yet confirmed with OK.
				if (SaveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
				{
					StreamWriter output = new StreamWriter(SaveFileDlg.FileName);
					output.Write(txtText.Text);
					output.Close();
				}
			}
	
			/// <summary>
			/// This runs when the base editor sets the value being edited. Each item is cast to
			/// string, so the collection must hold only strings.
			/// </summary>
			protected override void OnEditValueChanged()
			{
				string[] aStr = new string[Items.Length];
				for (int i = 0; i < aStr.Length; i++)
					aStr[i]=(string)Items[i];
				txtText.Lines = aStr;
			}
		}
	}
}
