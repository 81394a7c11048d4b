/*
 * Edits a TAlign value. When there is a context with an instance and a drop-down service, it shows
 * a DockEditorControl preset to the current value and returns the value chosen there. Otherwise
 * the value comes back unchanged.
 */
namespace Torrerix.Intraweb.Design
{
	using System;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Design;
	using System.ComponentModel;
	
	using Torrerix.Intraweb;
	
	/// <summary>
	/// Summary description for DockEditor.
	/// </summary>
	public class DockEditor : UITypeEditor 
	{
		private IWindowsFormsEditorService _edSvc=null;

		public DockEditor() 
		{ 
		}
      
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(context!=null)
				if (context.Instance != null && provider != null) 
				{
					_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (_edSvc != null) 
					{
						DockEditorControl c = new DockEditorControl(this._edSvc);
						c.SetAlign((TAlign) value);
						_edSvc.DropDownControl(c);
						// DropDownControl blocks until the drop-down closes, so the choice is read
						// afterwards.
						value = c.GetAlign();
					}
				}
            
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			if (context != null && context.Instance != null) 
			{
				return UITypeEditorEditStyle.DropDown;
			}
         
			return base.GetEditStyle(context);   
		}
	}  
	
}
