/*
 * Drop-down designer editor for enum values edited as sets of named members, shown through
 * SetEditorControl.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torrerix.Intraweb;
using System.Drawing.Design;

namespace Torrerix.Intraweb.Design
{
	public class SetEditor : System.Drawing.Design.UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				editorService = (IWindowsFormsEditorService)
					provider.GetService (typeof(IWindowsFormsEditorService));

				if (editorService != null)
				{
					SetEditorControl view = new SetEditorControl ();

					view.init ((System.Enum)value, editorService);

					// DropDownControl blocks until the drop-down closes. The Leave handler is then
					// called directly, so m_value is rebuilt from the checked items even if no
					// Leave event arrived.
					editorService.DropDownControl (view);
					view.SetEditorControl_Leave (view, EventArgs.Empty);

					// The result is a new enum value, which is returned in place of the original.
					value = view.m_value;
				}
			}
			return value;
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle (context);
		}
	}
}
