/*
 * Hosts a design surface: it owns the design services, keeps the sited components with their
 * designers, and shows the root designer in a document window once loading succeeds. The
 * constructor registers the services. InitializeMenuCommandService must run before components are
 * added, and SetLoader starts loading. Add sites and names each component, makes the first one the
 * root, creates and initializes its designer, and raises change events. Remove undoes the
 * collection and designer entries.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
namespace IntraWebStudio
{
	public class DesignerHost : IDesignerLoaderHost, IDesignerHost, IServiceContainer, IServiceProvider, IContainer, IDisposable, IToolboxUser
	{
		ComponentChangeService _changeService;
		TypeDescriptorFilterService _filterService;
		ExtenderProviderService _extenderService;
		IMenuCommandService _menuService;
		DesignerSerializationService _serializationService;
		TypeResolutionService _typeService;
		IComponent _root;
		/// <summary>
		/// Replaced by a new collection on every Add and Remove rather than modified, so a
		/// collection obtained earlier from Components does not change.
		/// </summary>
		ComponentCollection _components;
		Hashtable _designers;
		/// <summary>
		/// Keyed by exact service type; only the two-argument AddService fills it.
		/// </summary>
		Hashtable _services;
		NameExtenderProvider _nameExtenderProvider;
		NameCreationService _nameService;
		EventBindingService _eventService;
		DesignerLoader _loader;
		DocumentWindow _window;
		
		public DesignerHost()
		{
			_changeService = new ComponentChangeService();
			_filterService = new TypeDescriptorFilterService();
			_extenderService = new ExtenderProviderService();
			_components = new ComponentCollection(new IComponent[0]);
			_designers = new Hashtable();
			_services = new Hashtable();
			_nameExtenderProvider = new NameExtenderProvider();
			_nameService = new NameCreationService();
			_eventService = new EventBindingService();
			_window = new DocumentWindow();
			_serializationService = new DesignerSerializationService(this);
			_typeService = new TypeResolutionService(this);
			// The interface reference is needed because the instance-taking AddService overload is
			// implemented explicitly.
			IServiceContainer sc = this;
			sc.AddService(typeof(IComponentChangeService), _changeService);
			sc.AddService(typeof(IDesignerHost), this);
			sc.AddService(typeof(IDesignerSerializationService), _serializationService);
			sc.AddService(typeof(ITypeResolutionService), _typeService);
			sc.AddService(typeof(ITypeDescriptorFilterService), _filterService);
			sc.AddService(typeof(IExtenderProviderService), _extenderService);
			sc.AddService(typeof(IExtenderListService), _extenderService);
			sc.AddService(typeof(INameCreationService), _nameService);
			sc.AddService(typeof(IEventBindingService), _eventService);
			_extenderService.AddExtenderProvider(_nameExtenderProvider);
		}
		
		/// <summary>
		/// Add registers each designer's verbs with _menuService, so this must run before the first
		/// component is added.
		/// </summary>
		internal void InitializeMenuCommandService()
		{
			IServiceContainer sc = this;
			_menuService = new MenuCommandService(this);
			sc.AddService(typeof(IMenuCommandService), _menuService);
		}
		
		/// <summary>
		/// Loading starts as soon as a loader is set, with this host passed to it.
		/// </summary>
		internal void SetLoader(DesignerLoader loader)
		{
			_loader = loader;
			BeginLoad(false);
		}
		
		internal void BeginLoad(bool undoable)
		{
			_loader.BeginLoad(this);
		}
		
		internal Control SurfaceControl
		{
			get
			{
				return _window;
			}
		}
		
		/// <summary>
		/// On failure nothing happens and errorCollection is ignored. On success, the window
		/// receives the root designer before LoadComplete fires.
		/// </summary>
		public void EndLoad(string baseClassName, bool successful, ICollection errorCollection)
		{
			if (successful)
			{
				IRootDesigner designer = (IRootDesigner) GetDesigner(RootComponent);
				_window.SetDesigner(designer);
				if (LoadComplete != null)
				{
					LoadComplete(this, EventArgs.Empty);
				}
			}
		}
		
		public void Reload()
		{
		}
		
		public IContainer Container
		{
			get
			{
				return this;
			}
		}
		public event EventHandler TransactionOpening;
		public event EventHandler TransactionOpened;
		public event EventHandler LoadComplete;
		
		public IDesigner GetDesigner(IComponent component)
		{
			return _designers[component] as IDesigner;
		}
		public event EventHandler Activated;
		public event EventHandler Deactivated;
		public event DesignerTransactionCloseEventHandler TransactionClosed;
		
		public bool Loading
		{
			get
			{
				// Requires SetLoader to have been called first.
				return _loader.Loading;
			}
		}
		
		IComponent IDesignerHost.CreateComponent(Type componentClass)
		{
			return CreateComponent(componentClass, null);
		}
		
		public IComponent CreateComponent(Type componentClass, string name)
		{
			// Only types with a public parameterless constructor can be created; for others
			// GetConstructor returns null and Invoke cannot run.
			ConstructorInfo constructInfo = componentClass.GetConstructor(new Type[0]);
			IComponent component = (IComponent) constructInfo.Invoke(null);
			Add(component, name);
			return component;
		}
		
		public bool InTransaction
		{
			get
			{
				return false;
			}
		}
		
		public string TransactionDescription
		{
			get
			{
				return null;
			}
		}
		
		public void DestroyComponent(IComponent component)
		{
			Remove(component);
			component.Dispose();
		}
		
		public void Activate()
		{
		}
		
		public string RootComponentClassName
		{
			get
			{
				return _root.GetType().Name;
			}
		}
		
		public Type GetType(string typeName)
		{
			return null;
		}
		public event DesignerTransactionCloseEventHandler TransactionClosing;
		
		/// <summary>
		/// Returns no transaction, unlike the overload that takes a description.
		/// </summary>
		DesignerTransaction IDesignerHost.CreateTransaction()
		{
			return null;
		}
		
		public DesignerTransaction CreateTransaction(string description)
		{
			return new DesignerTransactionImpl(description);
		}
		
		public IComponent RootComponent
		{
			get
			{
				return _root;
			}
		}

		/// <summary>
		/// Removal, callback-based registration and promoted registration are accepted but have no
		/// effect.
		/// </summary>
		public void RemoveService(Type serviceType, bool promote)
		{
		}
		
		void IServiceContainer.RemoveService(Type serviceType)
		{
		}
		
		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
		}
		
		void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback)
		{
		}
		
		void IServiceContainer.AddService(Type serviceType, object serviceInstance, bool promote)
		{
		}
		
		void IServiceContainer.AddService(Type serviceType, object serviceInstance)
		{
			// Hashtable.Add throws ArgumentException if the service type is already registered.
			_services.Add(serviceType, serviceInstance);
		}
		
		public object GetService(Type serviceType)
		{
			// An unregistered type gives null; no parent provider is consulted.
			return _services[serviceType];
		}
		
		public ComponentCollection Components
		{
			get
			{
				return _components;
			}
		}
		
		/// <summary>
		/// The component keeps its site. ComponentRemoved is raised even if the component was never
		/// added.
		/// </summary>
		public void Remove(IComponent component)
		{
			ArrayList comps = new ArrayList();
			foreach (Component c in _components)
			{
				if (c != component)
				{
					comps.Add(c);
				}
			}
			IComponent[] components = new IComponent[comps.Count];
			comps.CopyTo(components);
			_components = new ComponentCollection(components);
			_designers.Remove(component);
			ComponentEventArgs e = new ComponentEventArgs(component);
			_changeService.OnComponentRemoved(e);
		}
		
		void IContainer.Add(IComponent component)
		{
			Add(component, null);
		}
		
		public void Add(IComponent component, string name)
		{
			// A component that already has a site keeps it, name included. Otherwise the new site
			// takes the given name if the name service accepts it, or a generated one.
			if (component.Site == null)
			{
				ISite site = new ComponentSite(this, component, this);
				if (name != null && _nameService.IsValidName(name))
				{
					site.Name = name;
				}
				else
				{
					site.Name = _nameService.CreateName(this, component.GetType());
				}
				component.Site = site;
			}
			// Appends by copying into an array one longer; for example, 2 existing components give
			// a 3-element array with the new one at index 2.
			int cnt = _components.Count;
			IComponent[] components = new IComponent[cnt + 1];
			_components.CopyTo(components, 0);
			components[components.Length - 1] = component;
			_components = new ComponentCollection(components);
			IDesigner designer;
			// The first component added becomes the root and gets a root designer; every later one
			// gets an ordinary designer.
			if (_root == null)
			{
				designer = 
					TypeDescriptor.CreateDesigner(component, 
					typeof(IRootDesigner));
				_root = component;
			}
			else
			{
				designer = TypeDescriptor.CreateDesigner(
					component, typeof(IDesigner));
			}
			designer.Initialize(component);
			foreach (DesignerVerb verb in designer.Verbs)
			{
				_menuService.AddVerb(verb);
			}
			// Adding the same component twice throws here, after it was already appended to
			// _components.
			_designers.Add(component, designer);
			ComponentEventArgs e = new ComponentEventArgs(component);
			_changeService.OnComponentAdded(e);
			// Raising a rename from null to the site name after the add tells listeners the
			// component's name.
			_changeService.OnComponentRename(component, null, component.Site.Name);
		}
		
		public void Dispose()
		{
		}
		
		public void ToolPicked(ToolboxItem tool)
		{
			// The tool reaches the root designer only if that designer implements IToolboxUser;
			// otherwise it is dropped silently.
			IDesigner designer = GetDesigner(RootComponent);
			if (designer is IToolboxUser)
			{
				((designer as IToolboxUser)).ToolPicked(tool);
			}
		}
		
		public bool GetToolSupported(ToolboxItem tool)
		{
			return false;
		}
	}
}
