/*
 * Lets a component's designer adjust the properties, attributes and events that TypeDescriptor
 * reports for that component. Each Filter method finds the designer through the designer host on
 * the component's site and calls its pre and post filters on the same dictionary. When the
 * designer does not implement IDesignerFilter, the dictionary is left as it is. Every method
 * returns false, which under ITypeDescriptorFilterService means the filtered result must not be
 * cached.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

namespace IntraWebStudio
{
	public class TypeDescriptorFilterService : ITypeDescriptorFilterService
	{
		// Methods
		public TypeDescriptorFilterService()
		{
		}

		// Filters
		private static IDesignerFilter GetDesignerFilter(IComponent component)
		{
			// Expects the component to be sited in a container that provides IDesignerHost. A null
			// Site or host throws here.
			IDesignerHost host = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
			IDesigner d = host.GetDesigner(component);
			if (d is IDesignerFilter)
			{
				return (IDesignerFilter) d;
			}
			return null;
		}

		public bool FilterProperties(IComponent component, IDictionary properties)
		{
			IDesignerFilter designerFilter = GetDesignerFilter(component);
			if (designerFilter != null)
			{
				// Pre and post filtering run back to back, so the post step sees the dictionary
				// after the pre step has changed it.
				designerFilter.PreFilterProperties(properties);
				designerFilter.PostFilterProperties(properties);
			}
			return false;
		}

		public bool FilterAttributes(IComponent component, IDictionary attributes)
		{
			IDesignerFilter designerFilter = GetDesignerFilter(component);
			if (designerFilter != null)
			{
				designerFilter.PreFilterAttributes(attributes);
				designerFilter.PostFilterAttributes(attributes);
			}
			return false;
		}

		public bool FilterEvents(IComponent component, IDictionary events)
		{
			IDesignerFilter designerFilter = GetDesignerFilter(component);
			if (designerFilter != null)
			{
				designerFilter.PreFilterEvents(events);
				designerFilter.PostFilterEvents(events);
			}
			return false;
		}

		// Fields
		private Hashtable filterTable = new Hashtable();
	}
}
