/*
 * A component that doubles as a plain container holding components in insertion order. The
 * attribute makes BareCodeDomSerializer its CodeDom serializer, which emits no statements for the
 * object itself.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using IntraWebStudio;
namespace IntraWebStudio
{
	[DesignerSerializer(typeof(IntraWebStudio.BareCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	public class CodeDomSerializedObject : Component, IContainer
	{
		private ArrayList _components = new ArrayList();
		
		public ComponentCollection Components
		{
			get
			{
				// Returns a snapshot, so later Add or Remove calls do not change a collection
				// already handed out.
				IComponent[] components = new IComponent[_components.Count];
				_components.CopyTo(components, 0);
				return new ComponentCollection(components);
			}
		}
		
		public void Remove(IComponent component)
		{
			_components.Remove(component);
		}
		
		/// <summary>
		/// The name is ignored, and adding the same component twice stores it twice.
		/// </summary>
		public void Add(IComponent component, string name)
		{
			_components.Add(component);
		}
		
		public void Add(IComponent component)
		{
			_components.Add(component);
		}
		
		public IContainer Container
		{
			get
			{
				return base.Container;
			}
		}
	}
}
