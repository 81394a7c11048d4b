/*
 * Component designer that looks up the designer host and component change service once and caches
 * them, and reaches the form designer through the host's root component. Its two notifier handlers
 * copy values between property descriptors. A flag stops the control-name handler from writing
 * while the form handler copies.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections;
using Torrerix.Intraweb;
using Torrerix.Intraweb.Design.DFM;
using Torrerix.Intraweb.Design.AutoCreation;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Summary description for IWBaseDesigner.
	/// </summary>
	public class IWBaseDesigner : System.ComponentModel.Design.ComponentDesigner, System.IServiceProvider
	{
		private IDesignerHost FDesignerHost = null;
		private IComponentChangeService FComponentChangeService = null;
		private PropertyDescriptor FdsControlNotifier = null;
		private PropertyDescriptor FdsFormNotifier = null;
		private bool FInNotifierEvent = false;
		
		public IWBaseDesigner() : base ()
		{
		}

		public IDesignerHost DesignerHost 
		{
			// Looked up once and cached; a null result is fetched again on the next call.
			get { 
					if (FDesignerHost == null)	
						FDesignerHost = (IDesignerHost) GetService(typeof(IDesignerHost)); 
					return FDesignerHost;
				}
		}

		public new object GetService(Type serviceType) 
		{
			return base.GetService (serviceType);
		}

		public IComponentChangeService ComponentChangeService 
		{
			get {
					if (FComponentChangeService == null) 
						FComponentChangeService = (IComponentChangeService) GetService (typeof (IComponentChangeService));
					return FComponentChangeService;
				}
		}

		public IWFormDesigner IWFormDesigner 
		{
			get 
			{
				// Asks the host for the root component's designer and casts it, so that designer
				// must be an IWFormDesigner.
				return (IWFormDesigner) DesignerHost.GetDesigner(DesignerHost.RootComponent);
			}
		}
		
		private void fdsControlNotifier_ValueChanged(object sender, ComponentRenameEventArgs e)
		{
			// Writes the component's current site name into the control notifier unless a
			// form-notifier copy is in progress.
			if (!FInNotifierEvent) FdsControlNotifier.SetValue(Component, Component.Site.Name);
		}

		private void fdsFormNotifier_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Set during the copy so fdsControlNotifier_ValueChanged skips writing the site
				// name meanwhile.
				FInNotifierEvent = true;
				object o = FdsControlNotifier.GetValue (Component);
				FdsFormNotifier.SetValue (Component, o);
				FInNotifierEvent = false;
			}
			catch(Exception)
			{
				return;
			}
		}
		
		protected override void PreFilterEvents(IDictionary events)
		{
			base.PreFilterEvents (events);
		}

		protected override void Dispose(bool ADispose)
		{
			if (FdsControlNotifier != null)
				FdsControlNotifier.RemoveValueChanged(Component, new EventHandler(fdsFormNotifier_ValueChanged));

			base.Dispose (ADispose);
		}
	}
}
