/*
 * Once the designer host finishes loading, adds the user control being designed to the toolbox as
 * an item linked to that host. Initialize hooks LoadComplete, and the handler unhooks itself
 * before building the item from the root component's class name and ToolboxItemFilter attributes.
 */
using System;
using Torrerix.Intraweb.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Design;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Designer for IWUserControl.
	/// </summary>
	public class IWUserControlDesigner : IWFormDesigner
	{
		public IWUserControlDesigner() : base()
		{

		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			DesignerHost.LoadComplete += new EventHandler(this.designerLoadComplete);
		}

		private void designerLoadComplete(object sender, EventArgs e)
		{
			// Toolbox item for the user control.
			IDesignerHost dh = (IDesignerHost)sender;
			dh.LoadComplete -= new EventHandler(designerLoadComplete);		//removed to prevent multiple-entrance when add component to toolbox.
			IToolboxService service = this.ToolboxService;
			if (service != null)
			{
				string componentClassName = dh.RootComponentClassName;
				ToolboxItem ti = new ToolboxItem();
				Object[] filters = dh.RootComponent.GetType().GetCustomAttributes(typeof(ToolboxItemFilterAttribute), true);
				// Filter is assigned only when the root type carries at least one filter
				// attribute; otherwise the item keeps its default filter.
				if (filters.Length > 0)
				{
					ti.Filter = filters;
				}
				ti.TypeName = componentClassName;
				// The display name is the part after the last dot: "A.B.Header" gives "Header",
				// and a name with no dot is used whole.
				int idx = componentClassName.LastIndexOf('.');
				if(idx == -1) 
				{
					ti.DisplayName = componentClassName;
				} 
				else
				{
					ti.DisplayName = componentClassName.Substring(idx + 1);
				}
				service.AddLinkedToolboxItem(ti, "Intraweb UserControl", dh);
			}
		}
	}
}
