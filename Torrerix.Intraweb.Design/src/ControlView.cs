/*
 * Mirrors a NETBaseControl on the design surface as a Windows Forms control and keeps the two in
 * step in both directions. When the wrapped control's size, location, name or parent changes, the
 * matching handler reports the change to the designer's IComponentChangeService and updates the
 * view. When the user moves or resizes the view, OnMove and OnResize write the new bounds back to
 * the control. Paired flags stop each direction from echoing back into the other. Mouse handling
 * drives the form proxy's MarkingService and context menu.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

#endregion

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// This its a base class for ControlView. Need inheriting this class to create a new ControlView.
	/// </summary>
	public abstract partial class ControlView : ScrollableControl
	{
		#region Attributes

		private IWBaseDesigner FDesigner;
		private NETBaseControl FControl;
		/// <summary>
		/// Guards DestroyControlView so the control is destroyed at most once.
		/// </summary>
		private bool FIsDestroyed = false;

		/// <summary>
		/// True while OnResize writes Size to the control, so Control_BoundsChanged ignores the
		/// resulting event.
		/// </summary>
		bool FassigningSize = false;

		public ResizeFrame resizeFrame; 

		public MoveFrame moveFrame; 

		/// <summary>
		/// True while OnMove writes Location to the control, so Control_LocationChanged ignores the
		/// resulting event.
		/// </summary>
		bool FassigningLocation = false;
		/// <summary>
		/// Set while the view copies bounds from the control, so OnResize and OnMove do not push
		/// them back.
		/// </summary>
		bool dontcheckSize = false;
		bool dontcheckLocation = false;

		#endregion

		#region Constructors

		internal ControlView(IWBaseDesigner designer, NETBaseControl iwControl)
		{			
			FDesigner = designer;
			FControl = iwControl;
			

			// The frames are created before AttachEvents runs.
			resizeFrame = new ResizeFrame(this);
			moveFrame= new MoveFrame(this);

			AttachEvents();
		}

		#endregion

		#region Properties

		internal NETBaseControl Control
		{
			get { return FControl; }
		}

		internal IWBaseDesigner Designer
		{
			get { return FDesigner; }
		}
		
		/// <summary>
		/// All ControlView are in a FormProxy, this property return this FormProxy.				
		/// </summary>
		internal FormProxy FormProxy
		{
			get 
			{
				// Walks up the Parent chain; a FormProxy returns itself, and a view outside any
				// FormProxy gets null.
				Control parent = this;

				while (!(parent is FormProxy) && (parent != null))
					parent = parent.Parent;								

				return parent as FormProxy;
			}
		}

		#endregion

		#region Events

		protected override void OnMouseDown(MouseEventArgs e)
		{
			HandleMouseDown(e, false);
			base.OnMouseDown (e);
		}

		/// <summary>
		/// When parent is true the call was forwarded from an enclosing view, and both left and
		/// right clicks are left unhandled. The return value tells the caller whether this view
		/// consumed the click. Shift adds to the selection, Ctrl toggles, and a plain click
		/// replaces the selection unless this view is already marked.
		/// </summary>
		internal virtual bool HandleMouseDown(MouseEventArgs e, bool parent)
		{
			bool result = false;


			switch(e.Button)
			{
				case MouseButtons.Left:
				{
					if (parent) break;

					MarkingService m = FormProxy.MarkingService;

					if(System.Windows.Forms.Control.ModifierKeys == Keys.Shift)
					{
						m.Add(this);
					}
					else if(System.Windows.Forms.Control.ModifierKeys == Keys.Control)
					{
						if(m.isMarked(this))
						{
							m.Remove(this);
						}
						else
						{
							m.Add(this);
						}
					}
					else
					{
						if(!m.isMarked(this))
						{
							m.Replace(this);
						}
					}

					result = true;
					break;
				}

				case MouseButtons.Right:
				{
					if (!parent)
					{
						Point screenP = this.PointToScreen(new Point(e.X, e.Y));
						FormProxy.showContextMenu(screenP.X, screenP.Y);
						result = true;
					}
					break;
				}
			}

			base.OnMouseDown (e);

			return result;
		}
		
		private void ControlView_LocationChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void Control_LocationChanged(object sender, EventArgs e)
		{
            // Skips the echo of OnMove's own write, the form proxy itself, and moves that change
            // nothing.
            if (FassigningLocation) return;

			if (this is FormProxy) return;

			Point P = ((NETBaseControl)sender).Location;

			if (this.Location.Equals(P)) return;
            
			PropertyDescriptorCollection pdc = 
				System.ComponentModel.TypeDescriptor.GetProperties(sender);

			PropertyDescriptor p = 
				pdc.Find("Location", true);

			// The change is reported with the view's old location and the control's new one before
			// the view is moved.
			Designer.ComponentChangeService.OnComponentChanged(
				sender, p, this.Location, P);

			this.dontcheckLocation = true;
			this.Location = P;
		
			this.dontcheckLocation = false;
		}

		protected virtual void control_OnParentChange(System.ComponentModel.Component ASelf, System.ComponentModel.Component AOldParent, System.ComponentModel.Component ANewParent)
		{
			if (this is FormProxy) return;

            IWBaseDesigner designer = this.Designer;
			
			IDesignerHost d = designer.DesignerHost;

			// The cast assumes the current parent is a ContainerView; the view always leaves its
			// old container first.
			ContainerView cv = (ContainerView)this.Parent;

			if (cv != null)
			{	
				cv.removeControlView(this);
			}

			// A null new parent leaves the view detached.
			if (ANewParent == null)
			{
				return;
			}

			IDesigner designerParent = 
				d.GetDesigner(ANewParent);

			// A form designer takes the view into its FormProxy; any other container designer uses
			// its ContainerProxy.
			if (designerParent is IWFormDesigner)
			{
				((IWFormDesigner)designerParent).FormProxy.addControlView(this);

				return;
			}

			IWContainerDesinger cd = designerParent as IWContainerDesinger;

			if (cd != null)
				cd.ContainerProxy.addControlView(this);
		}

		private void Control_DisposeEvent(object sender, EventArgs e)
		{						
			// The parent is kept so the area left behind can be repainted after the view is gone.
			Control p = Parent;
			Parent = null;			

			this.Dispose();

			if (p != null)
				p.Invalidate();
		}

		private void Control_BoundsChanged(object sender, EventArgs e)
		{
			if (FassigningSize) return;

            Size S = ((NETBaseControl)sender).Size;

			if (Size.Equals(S)) return;

			
			PropertyDescriptorCollection pdc = 
				System.ComponentModel.TypeDescriptor.GetProperties(sender);

			PropertyDescriptor p = 
				pdc.Find("Size", true);
			

			Designer.ComponentChangeService.OnComponentChanged(
				sender, p, this.Size, S);

			dontcheckSize = true;								

			this.Size = S;

			dontcheckSize = false;
		}

		/// <summary>
		/// The change is reported with an empty old value and the view's Name as the new value.
		/// </summary>
		private void Control_NameChanged(object sender, EventArgs e)
		{
			IComponentChangeService change = Designer.ComponentChangeService;

			PropertyDescriptorCollection pdc = 
				System.ComponentModel.TypeDescriptor.GetProperties(sender);

			PropertyDescriptor p = 
				pdc.Find("Name", true);

			change.OnComponentChanged(
				sender, p, "", this.Name);
		}

		#endregion

		#region internals

		internal void SetBoundsFromControl()
		{
            // The form proxy's bounds are not copied from its control.
            if (this is FormProxy) return;

			// Both flags are set so that neither OnResize nor OnMove writes the copied values
			// back.
			dontcheckSize = true;
			dontcheckLocation = true;

			Size = Control.Size;
			Location = Control.Location;

			dontcheckSize = false;
			dontcheckLocation = false;
		}				

		#endregion

		protected override void OnResize(EventArgs e)
		{
			if (!dontcheckSize)
			{
				Size S = new Size(Width, Height);

				// Only a real difference is written to the control, with FassigningSize blocking
				// the echo from Control_BoundsChanged.
				if ((Control != null) && (!Control.Size.Equals(S)))
				{
					FassigningSize = true;
					Control.Size = S;
					FassigningSize = false;

					PropertyDescriptorCollection pdc = 
						System.ComponentModel.TypeDescriptor.GetProperties(Control);

					PropertyDescriptor p = 
						pdc.Find("Size", true);
			
					Designer.ComponentChangeService.OnComponentChanged(
						Control, p, this.Size, S);
				}
			}

			base.OnResize (e); 			
		}

		protected override void OnMove(EventArgs e)
		{
			if (!this.dontcheckLocation)
			{
				Point p;

				if(Parent == null)
					p = new Point(Left, Top);
				else
					p = new Point(this.Left, this.Top);

				// The form proxy never pushes its location to the control.
				if((Control != null) && (!(this == this.FormProxy)))
				{
					Point P = Control.Location;

					if (!P.Equals(p))
					{
						this.FassigningLocation = true;
						Control.Location = p;						
							
						PropertyDescriptorCollection pdc = 
							System.ComponentModel.TypeDescriptor.GetProperties(Control);

						PropertyDescriptor pd = 
							pdc.Find("Location", true);

						Designer.ComponentChangeService.OnComponentChanged(
							Control, pd, this.Location, p);

						this.FassigningLocation = false;
					}
				}
			}
			base.OnMove (e);
		}

		#region OnDoubleClick

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);	
			Designer.DoDefaultAction();
		}

		#endregion

		protected virtual bool setCursor()
		{
			this.Cursor = Cursors.Default;
			return true;
		}

		#region internals

		internal virtual void DestroyControlView(IDesignerHost d)
		{
			if (!FIsDestroyed)
			{			
				if (Control != null)
				{
					// The control is detached from its parent before the host destroys it.
					if (Control.Parent != null)
						Control.Parent = null;
				}

				d.DestroyComponent(Control);

				FIsDestroyed = true;
			}
		}
		
		#endregion
	}
}
