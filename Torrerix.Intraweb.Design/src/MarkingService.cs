using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// The temporary class implements marking mechanism of activated proxy.
	/// </summary>
	public class MarkingService
	{
		private ISelectionService selectionService = null;
		private IList markedProxies = new ArrayList();
		private bool updatingFromSelectionChanged = false;
		private FormProxy formProxyOwner = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public MarkingService(FormProxy formProxy)
		{
			formProxyOwner = formProxy;
			formProxyOwner.IWFormDesigner.SelectionService.SelectionChanged	+= new EventHandler(SelectionService_SelectionChanged);
		}

		private void updateSelectionService()
		{
			updatingFromSelectionChanged = true;
			try
			{
				IList componentsList = new ArrayList();
				//Revert - correct way acc. Microsoft documentation is use components, not proxies.
				foreach(Control proxy in markedProxies)
				{
					if(proxy is FormProxy)
						componentsList.Add((proxy as FormProxy).IWContainer);
					else if(proxy is ContainerProxy)
						componentsList.Add((proxy as ContainerProxy).IWContainer);
					else if(proxy is ControlProxy)
						componentsList.Add((proxy as ControlProxy).Control);
					else if(proxy is ComponentProxy)
						componentsList.Add((proxy as ComponentProxy).Component);
				}
				formProxyOwner.IWFormDesigner.SelectionService.SetSelectedComponents(componentsList, SelectionTypes.Replace);
				formProxyOwner.IWFormDesigner.DesignSurface.ComponentTray.Invalidate(true);
			}
			finally
			{
				updatingFromSelectionChanged = false;
			}
		}

		private void SelectionService_SelectionChanged(object sender, EventArgs e) 
		{
			if (updatingFromSelectionChanged == false)
			{
				markedProxies.Clear();
				formProxyOwner.Repaint();
			}
		}

		/// <summary>
		/// Replace all markings by new controlProxy.
		/// </summary>
		public void Replace(Control proxy)
		{
			markedProxies.Clear();
			markedProxies.Add(proxy);
			formProxyOwner.Repaint();
			updateSelectionService();
		}

		/// <summary>
		/// Replace all markings by proxies.
		/// </summary>
		public void Replace(IList list)
		{
			markedProxies.Clear();
			markedProxies = new ArrayList(list);
			formProxyOwner.Repaint();
			updateSelectionService();
		}

		/// <summary>
		/// Clear all markings.
		/// </summary>
		public void Clear()
		{
			markedProxies.Clear();
			formProxyOwner.Repaint();
			updateSelectionService();
		}

		/// <summary>
		/// Add controlProxy to markings.
		/// </summary>
		public void Add(Control proxy)
		{
			markedProxies.Add(proxy);
			formProxyOwner.Repaint();
			updateSelectionService();
		}

		/// <summary>
		/// Remove controlProxy from markings if exists.
		/// </summary>
		public void Remove(Control proxy)
		{
			markedProxies.Remove(proxy);
			formProxyOwner.Repaint();
			updateSelectionService();
		}

		/// <summary>
		/// Get all controlProxies ( include formProxy ).
		/// </summary>
		public ArrayList getAllMarked()
		{
			return new ArrayList(markedProxies);
		}

		/// <summary>
		/// Get all controlProxies without any formProxy ( return empty list when no controlProxy exists ).
		/// </summary>
		public IList getAllMarkedWithoutForm()
		{
			ArrayList receivedList = new ArrayList();
			foreach(Control c in markedProxies)
				if (!(c is FormProxy))
					receivedList.Add(c);
			return receivedList;
		}

		/// <summary>
		/// Return 'true' if exists any ComponentProxy.
		/// </summary>
		public bool isThereCompontProxyMarked()
		{
			foreach(Control c in markedProxies)
				if (c is ComponentProxy)
					return true;
			return false;
		}

		/// <summary>
		/// Return 'true' if formProxy is marked.
		/// </summary>
		public bool isFormMarked()
		{
			foreach(Control c in markedProxies)
				if (c is FormProxy)
					return true;
			return false;
		}

		/// <summary>
		/// Is proxy marked?
		/// </summary>
		public bool isMarked(Control proxy)
		{
			return markedProxies.Contains(proxy);
		}

		/// <summary>
		/// Get count of all markings.
		/// </summary>
		public int getMarkedCount()
		{
			return markedProxies.Count;
		}

		/// <summary>
		/// From all marked proxies take last one.
		/// </summary>
		public Control getPrimary()
		{
			if (markedProxies.Count > 0)
				return (Control)markedProxies[markedProxies.Count-1];
			return null;
		}

		/// <summary>
		/// Escape functionality on key release.
		/// </summary>
		public void doEscape()
		{
			Control c = null; // primary container, null if form
			if (markedProxies.Count > 0)
			{
				Control proxy = getPrimary();
				if (proxy is ControlView && proxy.Parent is ControlView)
				{
					c = proxy.Parent;
				}
			}
			if (c == null) c = formProxyOwner;
			Replace(c);
		}

		/// <summary>
		/// First marked container control, or the form when none is marked.
		/// </summary>
		internal ContainerView getLastSelectedContainer()
		{
			ContainerView c = null;
			//search first ContainerView over all controls.
			foreach (Control ctrl in markedProxies)
				if (ctrl is ContainerView)
				{
					c = ctrl as ContainerView;
					break;
				}
			//if no container found - return "Form".
			if (c == null) c = formProxyOwner;
			return c;
		}
	}
}
