/*
 * Fills the toolbox for HTML 4.0 forms. After the base layout components, it adds types from the
 * designed form's module that implement the HTML 4.0 control or component interface, then control
 * types from this design assembly's own module. It then selects the ".HTML 4.0" tab and refreshes
 * the toolbox. Its filters allow only AppForm items.
 */
namespace Torrerix.Intraweb.Design
{
using System;
using System.ComponentModel;
using System.Reflection;

  [
  ToolboxItemFilter("System.Windows.Forms", ToolboxItemFilterType.Prevent),
  ToolboxItemFilter("System.Drawing.Printing", ToolboxItemFilterType.Prevent),
  ToolboxItemFilter("AppFormWAP", ToolboxItemFilterType.Prevent),
  ToolboxItemFilter("AppForm", ToolboxItemFilterType.Allow),
  ToolboxItemFilter("AppForm32", ToolboxItemFilterType.Prevent)
  ]
  public class FormDesigner : IWFormDesigner
  {
    public FormDesigner()
    {
    }
        
    protected override void InitializeToobox(Type baseObjectType)
    {
		base.InitializeToobox(baseObjectType);

		Type[] typelist = baseObjectType.Module.FindTypes(new TypeFilter(IWFormDesigner.InterfaceFilter), "Torrerix.Intraweb.IIWHTML40Control");

		CreateToolBoxItems(typelist); 
		
		typelist = baseObjectType.Module.FindTypes(new TypeFilter(IWFormDesigner.InterfaceFilter), "Torrerix.Intraweb.IIWHTML40Component");

		CreateToolBoxItems(typelist); 

		// The third search runs over the module that holds FormDesigner itself, so controls
		// defined in the design assembly also reach the toolbox.
		Module currentModule = typeof(FormDesigner).Module;
		
		typelist = currentModule.FindTypes(new TypeFilter(IWFormDesigner.InterfaceFilter), "Torrerix.Intraweb.IIWHTML40Control");

		CreateToolBoxItems(typelist); 
		ToolboxService.SelectedCategory=string.Intern(".HTML 4.0");

		ToolboxService.Refresh();
    }
  }
}
