using System;
using System.ComponentModel.Design;

namespace Torrerix.Intraweb.Design
{
	public abstract partial class ControlView
	{
		/// <summary>
		/// Follows the designed control: its moves, resizes, renames, parent changes and disposal.
		/// A control that already has a parent is put into that parent's view at once.
		/// </summary>
		private void AttachEvents()
		{
			LocationChanged += new EventHandler(ControlView_LocationChanged);
			FControl.LocationChanged += new EventHandler(Control_LocationChanged);
			FControl.SizeChanged += new EventHandler(Control_BoundsChanged);
			FControl.NameChanged += new EventHandler(Control_NameChanged);
			FControl.Disposed += new EventHandler(Control_DisposeEvent);
			FControl.OnParentChange += new TParentChangeEvent(control_OnParentChange);
			if (FControl.Parent != null)
				control_OnParentChange(FControl, null, FControl.Parent);
		}

		/// <summary>Hook for containers that load properties of their children (none by default).</summary>
		internal virtual void LoadDFMPropertyIntoInstance(IDesignerHost host)
		{
		}

		/// <summary>After a resize drag the view takes the bounds the control kept.</summary>
		internal void ResetGroupSizeState()
		{
			SetBoundsFromControl();
		}
	}
}
