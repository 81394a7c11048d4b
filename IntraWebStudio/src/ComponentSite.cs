/*
 * DesignerHost attaches this site to each component it adds without one. It links the component to
 * its container, reports design mode, holds the name the host assigns after construction, and
 * resolves services through the host's service table.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
namespace IntraWebStudio
{
	public class ComponentSite : ISite
	{
		IComponent _component;
		IContainer _container;
		DesignerHost _designerHost;
		/// <summary>
		/// Null until the host sets Name.
		/// </summary>
		string _name;
		
		public ComponentSite(IContainer container, IComponent component, DesignerHost designerHost)
		{
			_component = component;
			_container = container;
			_designerHost = designerHost;
		}
		
		public IComponent Component
		{
			get
			{
				return _component;
			}
		}
		
		public IContainer Container
		{
			get
			{
				return _container;
			}
		}
		
		public bool DesignMode
		{
			get
			{
				return true;
			}
		}
		
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		
		public object GetService(Type serviceType)
		{
			return _designerHost.GetService(serviceType);
		}
	}
}
