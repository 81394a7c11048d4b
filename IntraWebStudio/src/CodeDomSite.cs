/*
 * Ties a component to a container under a name that can be changed, always reports design mode,
 * and passes every service request to the provider given at construction. BinarySerializedObject
 * uses it to give its CodeDom container the serialization manager's services.
 */
using System;
using System.ComponentModel;
namespace IntraWebStudio
{
	public class CodeDomSite : ISite
	{
		IServiceProvider _sp;
		IComponent _comp;
		IContainer _cont;
		string _name;
		
		public CodeDomSite(IServiceProvider serviceProvider, IContainer container, 
			IComponent component, string name)
		{
			_sp = serviceProvider;
			_comp = component;
			_cont = container;
			_name = name;
		}
		
		public IComponent Component
		{
			get
			{
				return _comp;
			}
		}
		
		public IContainer Container
		{
			get
			{
				return _cont;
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
			return _sp.GetService(serviceType);
		}
	}
}
