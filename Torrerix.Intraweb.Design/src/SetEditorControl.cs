/*
 * Checked-list control that edits an enum value as a set of named members. init lists every member
 * name except the first and keeps the first value as the empty value. Load checks the names found
 * in the current value's text. Leave joins the checked names, parses them back into the enum and
 * closes the drop-down.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torrerix.Intraweb;
using System.Drawing.Design;

namespace Torrerix.Intraweb.Design
{
	public class SetEditorControl : UserControl
	{
		private IWindowsFormsEditorService editorService;
		private CheckedListBox chkList;
		private System.ComponentModel.Container components = null;
		public Enum m_value;
		private System.Object emptyValue;

		public SetEditorControl()
		{
			InitializeComponent();
		}

		public void init(System.Enum value, System.Windows.Forms.Design.IWindowsFormsEditorService edSvc)
		{
			editorService = edSvc;
			m_value = value;
			// Enum.GetValues and GetNames return members in the same order, so index 0 is the same
			// member in both. That member is left out of the list and used only when nothing is
			// checked.
			emptyValue = System.Enum.GetValues(value.GetType()).GetValue(0);
			string[] names = System.Enum.GetNames(value.GetType());
			chkList.Items.Clear();
			for (int i = 1; i < names.Length; i++) 
			{
				chkList.Items.Add(names[i]);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.chkList = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			this.chkList.CheckOnClick = true;
			this.chkList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chkList.HorizontalScrollbar = true;
			this.chkList.IntegralHeight = false;
			this.chkList.Location = new System.Drawing.Point(0, 0);
			this.chkList.Name = "chkList";
			this.chkList.Size = new System.Drawing.Size(168, 144);
			this.chkList.TabIndex = 3;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.chkList);
			this.Name = "SetEditorControl";
			this.Size = new System.Drawing.Size(168, 144);
			this.Load += new System.EventHandler(this.SetEditorControl_Load);
			this.Leave += new System.EventHandler(this.SetEditorControl_Leave);
			this.ResumeLayout(false);
		}

		private void SetEditorControl_Load(System.Object sender, System.EventArgs e)
		{
			string[] elements;
			string sValue = Enum.Format(m_value.GetType(), m_value, "g");
			chkList.ClearSelected();
			if (sValue.Equals(m_value.GetType().FullName))
				return;
			// Format "g" writes the names comma-separated, e.g. "A, B", so each trimmed piece is
			// looked up and checked. Names missing from the list, such as the skipped first
			// member, are ignored.
			elements = sValue.Split(",".ToCharArray());
			for (int i = 0; i < elements.Length; i++) 
			{
				string item = elements[i].Trim();
				int index = chkList.Items.IndexOf(item);
				if (index >= 0)
					chkList.SetItemChecked(index, true);
			}
		}

		/// <summary>
		/// This can run twice, from the Leave event and from SetEditor. Each run rebuilds m_value
		/// from the current checks only.
		/// </summary>
		internal void SetEditorControl_Leave(System.Object sender, System.EventArgs e)
		{
			Type type = m_value.GetType();
			string sValue = "";
			int i;
			for (i = 0; i < chkList.Items.Count; i++) 
			{
				if (chkList.CheckedItems.Contains(chkList.Items[i])){
					if (sValue.Length > 0)
						sValue += ",";
					sValue += chkList.Items[i];
				}
			}
			// Adjust value
			if (sValue.Length == 0)
				m_value = (Enum)Enum.ToObject(type, emptyValue);
			else
				m_value = (Enum)Enum.Parse(type, sValue);
			editorService.CloseDropDown();
		}
	}
}
