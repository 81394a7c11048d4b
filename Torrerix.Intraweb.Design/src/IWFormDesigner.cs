/*
 * Root designer for the platform's forms. Initialize wraps the designed container in a FormProxy,
 * builds the DesignSurface that GetView hands to the host, attaches menu commands and fills the
 * toolbox. Filling the toolbox is a virtual pass over the form's module that subclasses extend; it
 * matches types by interface name or base chain and adds them per tab. Components added later get
 * a proxy in the surface's component tray.
 */
namespace Torrerix.Intraweb.Design
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Printing;
	using System.Data;


	public class IWFormDesigner : IWBaseDesigner, IRootDesigner, IToolboxUser
	{
		DesignSurface FDesignSurface;
		DesignerVerb FVerbAbout;
		/// <summary>
		/// This verb is only a label and has no handler; Verbs disables it and uses its presence to
		/// tell whether the about verbs are already in the list.
		/// </summary>
		DesignerVerb aboutVerb = new DesignerVerb(string.Intern("AppFormDesigner.About.Torrerix.Intraweb.Design"), null);
		IMenuCommandService FMenuCommandService;
		ISelectionService FSelectionService;
		IToolboxService FToolBoxService;
		FormProxy FFormProxy;
		bool disposed;

		public IWFormDesigner()
		{
		}

		/// <summary>
		/// Builds the design surface of the form, adds the form's menu commands, follows the components
		/// added to the document and fills the toolbox with the controls of the form's flavour.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			FMenuCommandService = (IMenuCommandService)GetService(typeof(IMenuCommandService));
			// The cast throws unless the component is a BaseContainer, and the proxy must exist
			// before the surface that is built over it.
			FFormProxy = new FormProxy(this, (BaseContainer)component);
			FDesignSurface = new DesignSurface(FFormProxy);
			if (FMenuCommandService != null) FFormProxy.AttachMenuCommands(FMenuCommandService);
			ComponentChangeService.ComponentAdded += new ComponentEventHandler(DesignerHost_ComponentAdded);
			ComponentChangeService.ComponentRemoved += new ComponentEventHandler(DesignerHost_ComponentRemoved);
			// Only ILoading components get the LoadComplete hook, so the handler's cast to
			// ILoading there is never null.
			if (component is ILoading) DesignerHost.LoadComplete += new EventHandler(DesignerHost_LoadComplete);
			// This runs last, with the runtime type, so derived designers search the designed
			// type's module.
			InitializeToobox(component.GetType());
		}

		public new DesignSurface DesignSurface
		{
			get
			{
				return FDesignSurface;
			}
		}

		public new FormProxy FormProxy
		{
			get
			{
				return FFormProxy;
			}
		}
		
		static protected bool IWInterfaceFilter(Type typeObj, Object criteriaObj)
        {
			// Full names are compared instead of type identity, so the criteria is a name string
			// such as "Torrerix.Intraweb.IIWHTML32Control".
			return typeObj.ToString()==criteriaObj.ToString();
        }

		static protected bool InterfaceFilter(Type m, object filterCriteria)
		{
			// True for non-interface types that implement, directly or through inheritance, an
			// interface with that name.
			return m.FindInterfaces(new TypeFilter(IWInterfaceFilter), filterCriteria).Length > 0 && m.IsInterface==false;
		}

		static protected bool TypeFilter(Type m, object filterCriteria)
		{
			// Walks up from the type through its base chain, so the criteria type itself matches
			// as well as every subclass.
			while (m!=null)
			{
				if (m.Equals(filterCriteria)) return true;
				m = m.BaseType;
			}
			return false;
		}

		bool ExitsInToolBox(ToolboxItemCollection items, ToolboxItem item)
		{
			foreach (ToolboxItem existing in items)
			{
				// Items are matched by type name only, so a new ToolboxItem for a type already
				// listed counts as present.
				if (existing.TypeName.Equals(item.TypeName)) return true;
			}
			return false;
		}

		protected void CreateToolBoxItems(Type[] typelist)
		{
			ToolboxItemCollection FIWToolBoxItem = ToolboxService.GetToolboxItems();
			Hashtable hashTable = new Hashtable();

			for (int i=0; i<typelist.Length; i++)
			{
				// A type becomes an item only if its own declaration, not a base class, carries a
				// ToolboxItem attribute with a non-null item type.
				object[] itemAttrs = typelist[i].GetCustomAttributes(typeof(ToolboxItemAttribute), false);
				if (itemAttrs.Length>0 && ((ToolboxItemAttribute)itemAttrs[0]).ToolboxItemType!=null)
				{
					ToolboxItem toolItem = new ToolboxItem(typelist[i]);
					// This is the default tab; the first ToolPalette attribute, including
					// inherited ones, overrides it.
					string tab = string.Intern("IW");
					object[] attrs = typelist[i].GetCustomAttributes(typeof(ToolPalette), true);
					if (attrs.Length>0)
					{
						foreach (ToolPalette tab1 in attrs)
						{
							tab = tab1.ToolPaletteName;
							break;
						}
					}                    
					ToolboxItemCollection toolbar;

					// Each tab's item list is fetched once per call and reused for later types on
					// the same tab.
					if (hashTable.ContainsKey(tab))
					{
						toolbar = (ToolboxItemCollection)hashTable[tab];
					}
					else
					{
						toolbar = ToolboxService.GetToolboxItems(tab);
						hashTable.Add(tab,toolbar);
					}

					if (!ExitsInToolBox(toolbar, toolItem))
					{
						// When the type is missing from this tab but listed elsewhere in the
						// toolbox, the existing entry is removed before it is added here.
						if (ExitsInToolBox(FIWToolBoxItem, toolItem)) ToolboxService.RemoveToolboxItem(toolItem);

						ToolboxService.AddToolboxItem(toolItem, tab);
					}
				}
			}    
		}

		protected virtual void InitializeToobox(Type baseObjectType)
		{
			Type[] typelist = baseObjectType.Module.FindTypes(new TypeFilter(TypeFilter), typeof(BaseLayoutComponent));

			CreateToolBoxItems(typelist);
		}

		protected void ShowAboutForm(object sender, EventArgs e)
		{
			aboutForm aboutPage = new aboutForm();
			aboutPage.ShowDialog();
			aboutPage.Dispose();
		}

		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				DesignerVerbCollection verbs=base.Verbs;
				// The check keeps repeated reads from inserting the pair again. Both go in at
				// index 0, which leaves the disabled label first and the working About verb below
				// it.
				if (!verbs.Contains(aboutVerb)) 
				{
					FVerbAbout = new DesignerVerb(string.Intern("AppFormDesigner.ShowAboutPage.Torrerix.Intraweb.Design"), new EventHandler(this.ShowAboutForm));
					aboutVerb.Enabled = false;
					verbs.Insert(0, FVerbAbout);
					verbs.Insert(0, aboutVerb);
				}
				return verbs;
			}
		}

		public new object GetView(ViewTechnology technology) 
		{
			if (technology == ViewTechnology.WindowsForms)
				return FDesignSurface;
			throw new ArgumentException(string.Intern("AppFormDesigner.Designer.UnsupportedTecnology.Torrerix.Intraweb.Design"));
		}

		public ViewTechnology[] SupportedTechnologies 
		{
			get 
			{
				ViewTechnology[] technologies = {ViewTechnology.WindowsForms};
				return technologies;
			}
		}

		public virtual void ToolPicked(ToolboxItem tool)
		{
			// A picked tool is placed at the form's origin, (0,0).
			FormProxy.invokeToolboxItem(tool, new Point(0,0));
		}

		public virtual bool GetToolSupported(ToolboxItem tool)
		{
			return true;
		}
    
		public IToolboxService ToolboxService
		{
			get
			{
				// The service is cached once found; while it is unavailable this stays null and
				// the lookup is tried again on the next read.
				if (FToolBoxService == null) FToolBoxService = (IToolboxService)GetService(typeof(IToolboxService));
				return FToolBoxService;
			}
		}

		public IMenuCommandService MenuCommandService 
		{
			get 
			{
				return FMenuCommandService;
			}
		}
        
		protected override void Dispose(bool disposing)
		{
			// The flag makes repeat calls skip the proxy and surface. It is set only after both
			// are disposed, and base.Dispose runs in finally even if their disposal throws.
			if (!disposed)
			try
			{
				if (FFormProxy != null) 
					{
						FFormProxy.DetachMenuCommands(FMenuCommandService);
						FFormProxy.Dispose();
					}
				if (FDesignSurface != null) FDesignSurface.Dispose();
				disposed = true;
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		public ISelectionService SelectionService
		{
			get
			{
				if (FSelectionService == null) FSelectionService = (ISelectionService)GetService(typeof(ISelectionService));
				return FSelectionService;
			}
		}

		[
		DefaultValueAttribute(true),
		DesignOnlyAttribute(true),
		CategoryAttribute("Design")
		]
		public bool SnapToGrid
		{
			get 
			{
				return FormProxy.SnapToGrid;
			}
			set 
			{ 
				FormProxy.SnapToGrid = value;
			}
		}
        
		[
		DesignOnlyAttribute(true),
		CategoryAttribute("Design")
		]
		public Size GridSize
		{
			get
			{
				return FormProxy.GridSize;
			}
			set
			{
				FormProxy.GridSize = value;
			}
		}
		
		protected override void PreFilterProperties(IDictionary properties) 
		{
			base.PreFilterProperties(properties);
			// Add a new designer property.
			PropertyDescriptor prop = 
				TypeDescriptor.CreateProperty(typeof(IWFormDesigner), 
				string.Intern("SnapToGrid"), typeof(bool), new Attribute[0]);
			// SnapToGrid and GridSize, declared on this designer and passed on to FormProxy, are
			// added to the component's property list, replacing any entry with the same name.
			properties[prop.Name] = prop;

			prop = 
				TypeDescriptor.CreateProperty(typeof(IWFormDesigner), 
				string.Intern("GridSize"), typeof(Size), new Attribute[0]);
			properties[prop.Name] = prop;
		}

		void DesignerHost_ComponentAdded(Object sender, ComponentEventArgs e)
        {
			// TPlatformComponent, NETBaseControl and IDbCommand components get no tray entry; any
			// other added component is wrapped with its designer in a ComponentProxy and shown in
			// the tray.
			if (!(e.Component is TPlatformComponent))
			{
				if (e.Component is NETBaseControl || e.Component is IDbCommand)
					return;
				IDesigner d = DesignerHost.GetDesigner(e.Component);
				ComponentProxy aProxy1 = new ComponentProxy(this, d, e.Component);
				FDesignSurface.ComponentTray.addComponent(aProxy1);
			}
        }

		void DesignerHost_ComponentRemoved(Object sender, ComponentEventArgs e)
        {
        }

		void DesignerHost_LoadComplete(Object sender, EventArgs e)
        {
			// The handler unsubscribes before calling Loaded, so Loaded runs only once even if the
			// host raises LoadComplete again.
			DesignerHost.LoadComplete -= new EventHandler(DesignerHost_LoadComplete);
			(Component as ILoading).Loaded();
        }
	}
}
