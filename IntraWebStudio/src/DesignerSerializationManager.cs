/*
 * Supplies designer serializers with serializers, named objects, types and services while a design
 * document is read or written. GetSerializer looks first at DesignerSerializer attributes on the
 * type and its base types, then asks the registered providers, also walking base types.
 * CreateInstance builds objects and records named components in the instances table and the
 * current container, which GetInstance then searches. Type lookup, services and the last fallback
 * of GetInstance go through the designer host. All serializers share one context stack.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IntraWebStudio
{
	public class DesignerSerializationManager : System.ComponentModel.Design.Serialization.IDesignerSerializationManager , IServiceProvider
	{
		/// <summary>
		/// Every GetService and GetType call goes through this host, and GetInstance falls back to
		/// its container.
		/// </summary>
		private IDesignerHost host;			// IDesignerHost
		/// <summary>
		/// New components are added here; CreateInstance replaces it when it builds a
		/// CodeDomSerializedObject.
		/// </summary>
		private IContainer container = null;
		/// <summary>
		/// Providers are asked in the order they were added, and the first non-null serializer
		/// wins.
		/// </summary>
		private ArrayList serializationProviders = new ArrayList();
		/// <summary>
		/// One stack lives as long as the manager and is shared by every serializer that reads
		/// Context.
		/// </summary>
		private System.ComponentModel.Design.Serialization.ContextStack contextStack = new System.ComponentModel.Design.Serialization.ContextStack();

		private System.ComponentModel.Design.Serialization.ResolveNameEventHandler resolveNameHandler;
		public event System.ComponentModel.Design.Serialization.ResolveNameEventHandler ResolveName
		{
			add	{   
				// The accessors keep handlers in private fields so that the manager can invoke
				// them directly.
				resolveNameHandler = (System.ComponentModel.Design.Serialization.ResolveNameEventHandler)System.Delegate.Combine(resolveNameHandler, value);
			}
			remove	{   
				resolveNameHandler = (System.ComponentModel.Design.Serialization.ResolveNameEventHandler)System.Delegate.Remove(resolveNameHandler, value);
			}
		}
			
		private System.EventHandler serializationCompleteHandler;
		public event System.EventHandler SerializationComplete
		{
			add	{   
				serializationCompleteHandler = (System.EventHandler)System.Delegate.Combine(serializationCompleteHandler, value);
			}
			remove	{   
				serializationCompleteHandler = (System.EventHandler)System.Delegate.Remove(serializationCompleteHandler, value);
			}
		}
				
		public DesignerSerializationManager(IDesignerHost host, IContainer container)
		{
			this.host = host;
			this.container = container;
			// The CodeDom serializers of components and their members come from System.Design's provider.
			AddSerializationProvider((System.ComponentModel.Design.Serialization.IDesignerSerializationProvider)Activator.CreateInstance(typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider")));
		}
		/// <summary>
		/// Returns a new instance of the first RootDesignerSerializer whose base type resolves to
		/// CodeDomSerializer; an attribute naming another serializer kind is passed over. If no
		/// attribute matches, the search moves on to the base type. Both names go through GetType,
		/// so the host's type resolution service must be able to find the serializer's assembly.
		/// </summary>
		public System.ComponentModel.Design.Serialization.CodeDomSerializer getRootSerializer(Type rootType)
		{
			AttributeCollection attributes = TypeDescriptor.GetAttributes(rootType);
			foreach (System.Attribute o in attributes)
			{
				if (o is RootDesignerSerializerAttribute)
				{
					RootDesignerSerializerAttribute serializerAttr = o as RootDesignerSerializerAttribute;
					Type baseType = this.GetType(serializerAttr.SerializerBaseTypeName);
					if (baseType == typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))
					{						
						Type t = GetType(serializerAttr.SerializerTypeName);
						return (System.ComponentModel.Design.Serialization.CodeDomSerializer)Activator.CreateInstance(t);
					}
				}
			}
			return getRootSerializer(rootType.BaseType);
		}
		/// <summary>
		/// Shows the text of errorInformation through the IUIService that the host provides.
		/// </summary>
		public void ReportError(object errorInformation)
		{
			IUIService uiservice = (IUIService)GetService(typeof(System.Windows.Forms.Design.IUIService));
			uiservice.ShowError(errorInformation.ToString());
		}

		public void RemoveSerializationProvider(System.ComponentModel.Design.Serialization.IDesignerSerializationProvider provider)
		{
			serializationProviders.Remove(provider);
		}

		public void AddSerializationProvider(System.ComponentModel.Design.Serialization.IDesignerSerializationProvider provider)
		{
			serializationProviders.Add(provider);
		}

		internal void OnSerializationComplete()
		{

			// The field is null while no handler is attached.
			if (serializationCompleteHandler != null)
			{
				serializationCompleteHandler(this, EventArgs.Empty);
			}
		}
		public string GetName(object value)
		{
			// Only a sited Component has a name here; any other object, or an unsited component,
			// yields null.
			Component c = value as Component;
			if (c != null && c.Site != null && c.Site.Name != null)
			{
				return c.Site.Name;
			}
			return null;
		}

		public System.ComponentModel.Design.Serialization.ContextStack	Context
		{
			get
			{
				return contextStack;
			}
		}
		
		public void SetName(object instance, string name)
		{
			// Objects get names only through the name argument of CreateInstance.
			throw new NotSupportedException();
		}
		
		public object GetSerializer(Type objectType, Type serializerType)
		{
			// Attribute-declared serializers take priority; providers are consulted only when no
			// attribute on the type chain matches.
			return GetSerializerFromAttributes(objectType, serializerType) ?? GetSerializerFromProviders(objectType, serializerType);
		}
		private object GetSerializerFromAttributes(Type type , Type serializerType)
		{
			if (type == null)
			{
				return null;
			}
			AttributeCollection attributes = TypeDescriptor.GetAttributes(type);
			foreach (Attribute attr in attributes)
			{
				System.ComponentModel.Design.Serialization.DesignerSerializerAttribute dse = attr as System.ComponentModel.Design.Serialization.DesignerSerializerAttribute;
				// SerializerBaseTypeName is assembly-qualified, so a prefix test against the full
				// name matches it. For example,
				// "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design,
				// ..." starts with CodeDomSerializer's FullName.
				if (dse == null || !dse.SerializerBaseTypeName.StartsWith( serializerType.FullName))
				{
					continue;
				}
				// A new serializer is created on each call; nothing is cached.
				return Activator.CreateInstance(GetType(dse.SerializerTypeName));
			}
			// If this type has no matching attribute, the search retries on the base type until
			// null ends the walk.
			return GetSerializerFromAttributes(type.BaseType, serializerType);
		}
		private object GetSerializerFromProviders(Type type, Type serializerType)
		{
			if (type == null)
			{
				return null;
			}
			foreach (System.ComponentModel.Design.Serialization.IDesignerSerializationProvider provider in serializationProviders)
			{
				// Null is passed as the current serializer, so providers choose without one.
				object serializer = provider.GetSerializer(this, null, type, serializerType);
				if (serializer != null)
				{
					return serializer;
				}
			}
			return GetSerializerFromProviders(type.BaseType, serializerType);
		}

		public object CreateInstance(Type type, ICollection arguments, string name, bool addToContainer)
		{
			object instance = null;
			// An empty argument collection is treated like null and uses the parameterless
			// constructor.
			if (arguments != null && arguments.Count > 0)
			{
				Object[] args = new Object[arguments.Count];
				// Activator picks the constructor whose parameters fit these argument types.
				arguments.CopyTo(args, 0);
				instance = Activator.CreateInstance(type, args);
			}
			else
			{
				instance = Activator.CreateInstance(type);
			}
			if (instance is IComponent && name != null)
			{
				// Named components are recorded even when addToContainer is false; a repeated name
				// makes Hashtable.Add throw ArgumentException.
				instances.Add(name, instance);
			}
			if (instance is CodeDomSerializedObject)
			{
				// The new object becomes the container for the components created after it, so it
				// must implement IContainer for this cast.
				container = (IContainer)instance;
			}
			else if (addToContainer && container != null && instance is IComponent)
			{
				// The component is sited in the container under the given name.
				container.Add((IComponent)instance, name);
			}
			return instance;
		}

		public PropertyDescriptorCollection Properties
		{
			get
			{
				// Exposes the manager's own public properties through TypeDescriptor.
				return TypeDescriptor.GetProperties(this);
			}
		}
		
		public object GetInstance(string name)
		{
			object result = null;
			if (container != null)
			{
				result = container.Components[name];
			}
			// Lookup order: the current container, then the instances table, then the host's
			// container. A missing name yields null at each step.
			return result ?? instances[name] ?? host.Container.Components[name];
		}
		
		public Type GetType(string typeName)
		{
			ITypeResolutionService res = (ITypeResolutionService)host.GetService(typeof(ITypeResolutionService));
			// Resolution depends on the host offering an ITypeResolutionService.
			return (res.GetType(typeName));
		}

		public object GetService(Type serviceType)
		{
			return host.GetService(serviceType);
		}

		/// <summary>
		/// Maps names to components that CreateInstance built, as the second place GetInstance
		/// looks.
		/// </summary>
		private Hashtable instances = new Hashtable();
	}
}
