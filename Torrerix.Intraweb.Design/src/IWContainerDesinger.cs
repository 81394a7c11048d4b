using System;
using System.ComponentModel;
using System.Drawing;
using Torrerix.Intraweb.Design;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Designer for IWContainer control.
	/// </summary>
	public class IWContainerDesinger : IWBaseDesigner
	{
		protected ContainerProxy m_containerProxy;

		/// <summary>
		/// Initializes the designer with a BaseContainer component and its ContainerProxy.
		/// </summary>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			m_containerProxy = new ContainerProxy(this, (BaseContainer)component);
			zIndexPropertyDescriptor = TypeDescriptor.GetProperties(component).Find("ZIndex", true);
			if (zIndexPropertyDescriptor != null)
				zIndexPropertyDescriptor.AddValueChanged(component, new EventHandler(ZIndexChanged));
		}
		/// <summary>
		/// A z-Index changed! If an embedded component was changed this method is called.
		/// </summary>
		public void ZIndexChanged(object sender, EventArgs e)
		{
			ContainerView container = (ContainerView)ContainerProxy.Parent;
			container.Repaint();
		}

		/// <summary>
		/// Returns the verbs of the base designer.
		/// </summary>
		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				return base.Verbs;
			}
		}

		/// <summary>
		/// This method bring form a control to front.
		/// </summary>
		protected void bringToFront(object sender, EventArgs e)
		{
			ContainerView container = (ContainerView)ContainerProxy.Parent;
			container.bringControlToFront(m_containerProxy);
		}

		/// <summary>
		/// This method bring form a control to back.
		/// </summary>
		protected void bringToBack(object sender, EventArgs e)
		{
			ContainerView container = (ContainerView)ContainerProxy.Parent;
			container.bringControlToBack(m_containerProxy);
		}

		/// <summary>
		/// This method allows use IWDesignSurface in connection with non-IWControl components - see IWTable for example.
		/// </summary>
		public void InitializeWithNoProxy(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
		}

		/// <summary>
		/// Gets the Proxy for designer.
		/// </summary>
		public ContainerProxy ContainerProxy
		{
			get
			{
				return m_containerProxy;
			}
		}

		/// <summary>
		/// Whether controls snap to the grid when moving in design mode.
		/// </summary>
		[DefaultValue(true),
		DesignOnly(true), Category("Design")]
		public virtual bool SnapToGrid
		{
			get
			{
				return m_containerProxy.SnapToGrid;
			}
			set
			{
				m_containerProxy.SnapToGrid = value;
			}
		}

		/// <summary>
		/// The grid size using in design mode.
		/// </summary>
		[DesignOnly(true), Category("Design")]
		public Size GridSize
		{
			get
			{
				return m_containerProxy.GridSize;
			}
			set
			{
				m_containerProxy.GridSize = value;
			}
		}

		/// <summary>
		/// Adds properties to Object Inspector.
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary properties) 
		{
			base.PreFilterProperties(properties);
			//Add Our tytes and the properties.
			System.ComponentModel.PropertyDescriptor theProperty;
			theProperty = System.ComponentModel.TypeDescriptor.CreateProperty(typeof(IWContainerDesinger), "SnapToGrid", typeof(bool));
			properties[theProperty.Name] = theProperty;
			theProperty = System.ComponentModel.TypeDescriptor.CreateProperty(typeof(IWContainerDesinger), "GridSize", typeof(Size));
			properties[theProperty.Name] = theProperty;
		}

		System.ComponentModel.PropertyDescriptor zIndexPropertyDescriptor;
		protected override void Dispose(bool ADispose)
		{
			if (zIndexPropertyDescriptor != null)
				zIndexPropertyDescriptor.RemoveValueChanged(Component, new EventHandler(ZIndexChanged));
			base.Dispose (ADispose);
		}

	}
}
