/*
 * Supplies the designer's modal editor for a ScriptEvents property, plus a menu command that asks
 * a callback for its status. EditValue gets the Windows Forms editor service and gives the form a
 * working copy through init. Only when the dialog returns OK does it copy the form's result back
 * into the same object and notify the designer.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torrerix.Intraweb;
using Torrerix.Intraweb.Design;

namespace Torrerix.Intraweb.Design
{
	internal class StatusMenuCommand : MenuCommand
	{
		private EventHandler statusHandler;
		public StatusMenuCommand(EventHandler statusHandler, EventHandler invokeHandler, System.ComponentModel.Design.CommandID id) : base(invokeHandler, id)
		{
			this.statusHandler = statusHandler;
		}

		/// <summary>
		/// statusHandler runs on every read, so it can set Enabled, Checked or Visible before the
		/// base turns those properties into the status flags.
		/// </summary>
		public override int OleStatus
		{
			get
			{
				if (statusHandler != null)
					statusHandler(this, EventArgs.Empty);
				return base.OleStatus;
			}
		}
	}

	public class ScriptEventsEditor : System.Drawing.Design.UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					using (ScriptEventsEditorForm form = new ScriptEventsEditorForm())
					{
						form.init((ScriptEvents)value, editorService);
						// Edits made before Cancel touch only the form's copy, so the original
						// value stays unchanged.
						if (editorService.ShowDialog(form) == DialogResult.OK)
						{
							((ScriptEvents)value).Assign(form.m_value);
							// The returned reference is the same object, so the change is reported
							// to the designer explicitly.
							if (context != null) context.OnComponentChanged();
						}
					}
				}
			}
			return value;
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;

			return base.GetEditStyle (context);
		}
	}
}
