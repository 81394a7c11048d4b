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
	/// Designer for all Controls in Design mode.
	/// </summary>
	public class IWControlDesigner : IWBaseDesigner
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public IWControlDesigner() : base()
		{
		}

		private ControlProxy controlProxy;
		private PropertyDescriptor zIndexPropertyDescriptor;

		/// <summary>
		/// Initializes the designer with an NETBaseControl component and initializes ControlProxy object.
		/// </summary>
		public override void Initialize(System.ComponentModel.IComponent component) 
		{
			base.Initialize (component);
			NETBaseControl netControl = (NETBaseControl) component;
			controlProxy = new ControlProxy(this, netControl);		//All more works have been moved to ControlProxy class.
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(netControl);		//For setting values as 'Properties' of designed component
			zIndexPropertyDescriptor = properties.Find("ZIndex", true);
			if (zIndexPropertyDescriptor != null)
				zIndexPropertyDescriptor.AddValueChanged(netControl, new EventHandler(ZIndexChanged));
		}

		/// <summary>
		/// A z-Index changed!
		/// </summary>
		public void ZIndexChanged(object sender, EventArgs e)
		{
			ContainerView container = (ContainerView)ControlProxy.Parent;
			if (container != null)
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
		internal void bringToFront(object sender, EventArgs e)
		{
			ContainerView container = (ContainerView)ControlProxy.Parent;
			container.bringControlToFront(controlProxy);
		}

		/// <summary>
		/// This method bring form a control to back.
		/// </summary>
		internal void bringToBack(object sender, EventArgs e)
		{
			ContainerView container = (ContainerView)ControlProxy.Parent;
			container.bringControlToBack(controlProxy);
		}

		/// <summary>
		/// Moves the control out of its container into the container's parent, keeping its place on the page.
		/// </summary>
		internal void Merge(object sender, EventArgs e)
		{
			NETBaseControl netControl = (NETBaseControl)Component;
			NETBaseControl container = netControl.Parent;
			if (container == null || container.Parent == null) return;
			netControl.Location = new System.Drawing.Point(netControl.Left + container.Left, netControl.Top + container.Top);
			netControl.Parent = container.Parent;
		}

		/// <summary>
		/// Copies the marked controls to the clipboard by the form's Copy command.
		/// </summary>
		internal void Copy(object sender, EventArgs e)
		{
			MenuCommand mc = IWFormDesigner.MenuCommandService.FindCommand(StandardCommands.Copy);
			if (mc != null) mc.Invoke();
		}

		/// <summary>
		/// Gets the Proxy for designer.
		/// </summary>
		public ControlProxy ControlProxy
		{
			get
			{
				return controlProxy;
			}
		}
	
		protected override void Dispose(bool ADispose)
		{
			if (zIndexPropertyDescriptor != null)
				zIndexPropertyDescriptor.RemoveValueChanged (this.Component, new EventHandler(ZIndexChanged));

			base.Dispose (ADispose);
		}

	}
}
