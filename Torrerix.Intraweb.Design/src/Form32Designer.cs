/*
 * Adds the HTML 3.2 flavour to the form designer's toolbox. After the base pass over layout
 * components, it adds every type in the designed form's module that implements the HTML 3.2
 * component or control interface, then selects the HTML32 tab. Its filters allow only AppForm32
 * items.
 */
namespace Torrerix.Intraweb.Design
{
  using System;
  using System.ComponentModel;
  using System.Reflection;

	[
    ToolboxItemFilter("AppForm", ToolboxItemFilterType.Prevent), 
    ToolboxItemFilter("AppForm32", ToolboxItemFilterType.Allow),
    ToolboxItemFilter("System.Drawing.Printing", ToolboxItemFilterType.Prevent),
    ToolboxItemFilter("AppFormWAP", ToolboxItemFilterType.Prevent),
    ToolboxItemFilter("System.Windows.Forms", ToolboxItemFilterType.Prevent)
	]
	public class Form32Designer : IWFormDesigner
	{
        public Form32Designer()
        {
        }
        
		protected override void InitializeToobox(Type baseObjectType)
		{
			// The base pass runs first so layout components are registered before the HTML 3.2
			// ones.
			base.InitializeToobox(baseObjectType);
			Type[] typelist = baseObjectType.Module.FindTypes(new TypeFilter(IWFormDesigner.InterfaceFilter), "Torrerix.Intraweb.IIWHTML32Component");
			CreateToolBoxItems(typelist); 
			typelist = baseObjectType.Module.FindTypes(new TypeFilter(IWFormDesigner.InterfaceFilter), "Torrerix.Intraweb.IIWHTML32Control");
			CreateToolBoxItems(typelist); 
			ToolboxService.SelectedCategory = string.Intern("HTML32");
		}
	}
}
