using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Base of the proxies that hold other ControlViews (the form and the containers): the grid, the
	/// mouse routing to the children's resize frames, dragging of the marked controls, z-order and
	/// placing of toolbox items.
	/// </summary>
	public abstract class ContainerView : ControlView
	{
		private bool FSnapToGrid = true;
		private Size FGridSize = new Size(8, 8);
		private Point FMouseDownScreenLocation;

		public event EventHandler GridSizeChanged;

		internal ContainerView(IWBaseDesigner designer, BaseContainer iwContainer) : base(designer, iwContainer)
		{
		}

		public BaseContainer IWContainer
		{
			get { return (BaseContainer)Control; }
		}

		public bool SnapToGrid
		{
			get { return FSnapToGrid; }
			set { FSnapToGrid = value; Invalidate(); }
		}

		public Size GridSize
		{
			get { return FGridSize; }
			set
			{
				FGridSize = value;
				if (GridSizeChanged != null) GridSizeChanged(this, EventArgs.Empty);
				Invalidate();
			}
		}

		public int adjustToGridX(int x)
		{
			if (!FSnapToGrid || FGridSize.Width <= 1) return x;
			return (int)Math.Round((double)x / FGridSize.Width) * FGridSize.Width;
		}

		public int adjustToGridY(int y)
		{
			if (!FSnapToGrid || FGridSize.Height <= 1) return y;
			return (int)Math.Round((double)y / FGridSize.Height) * FGridSize.Height;
		}

		/// <summary>
		/// A mouse button went down at e (in this container's coordinates), on the container itself
		/// or, when child is true, on one of its children. True when a child's resize frame took it.
		/// </summary>
		internal bool doMouseDown(MouseEventArgs e, bool child)
		{
			FMouseDownScreenLocation = PointToScreen(new Point(e.X, e.Y));
			foreach (ControlView cv in Controls)
				if (cv.resizeFrame.doMouseDown(e)) return true;
			return false;
		}

		internal bool doMouseMove(MouseEventArgs e, bool child)
		{
			foreach (ControlView cv in Controls)
				if (cv.resizeFrame.doMouseMove(e)) return true;
			return false;
		}

		/// <summary>Ends a resize or a drag of the marked controls; true when one was in progress.</summary>
		internal bool doMouseUp(MouseEventArgs e, bool child)
		{
			bool result = false;
			foreach (ControlView cv in Controls)
				if (cv.resizeFrame.doMouseUp(e)) result = true;

			FormProxy fp = FormProxy;
			DragObject drag = fp == null ? null : fp.DragObject;
			if (drag != null)
			{
				fp.DragObject = null;
				Point p = PointToScreen(new Point(e.X, e.Y));
				Size div = new Size(p.X - drag.InitialScreenMouseLocation.X, p.Y - drag.InitialScreenMouseLocation.Y);
				foreach (ControlView cv in drag.ControlViews)
					if (div.IsEmpty) cv.moveFrame.doClear(); else cv.moveFrame.doMoveCeased(div);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The left button moves over a child at screenLocation: starts dragging the marked controls
		/// of this container from where the button went down, or moves their frames.
		/// </summary>
		internal void beginDragDrop(Point screenLocation)
		{
			FormProxy fp = FormProxy;
			if (fp.DragObject == null)
			{
				ArrayList views = new ArrayList();
				foreach (Control c in fp.MarkingService.getAllMarkedWithoutForm())
					if (c is ControlView && c.Parent == this) views.Add(c);
				fp.DragObject = new DragObject(views);
				fp.DragObject.InitialScreenMouseLocation = FMouseDownScreenLocation;
				fp.DragObject.SourceContainer = this;
			}
			Size div = new Size(screenLocation.X - fp.DragObject.InitialScreenMouseLocation.X, screenLocation.Y - fp.DragObject.InitialScreenMouseLocation.Y);
			foreach (ControlView cv in fp.DragObject.ControlViews)
				cv.moveFrame.doPaint(PointToScreen(cv.Location + div));
		}

		/// <summary>Draws the resize frames of the marked children over them, once all are painted.</summary>
		internal void PaintResizeFrames()
		{
			using (Graphics g = CreateGraphics())
				foreach (ControlView cv in Controls)
					cv.resizeFrame.doPaint(g);
		}

		internal void addControlView(ControlView cv)
		{
			cv.SetBoundsFromControl();
			Controls.Add(cv);
			Repaint();
		}

		internal void removeControlView(ControlView cv)
		{
			Controls.Remove(cv);
			Repaint();
		}

		public void Repaint()
		{
			Invalidate(true);
			if (Parent != null) Parent.Invalidate();
		}

		internal void bringControlToFront(ControlView cv)
		{
			int z = 0;
			foreach (ControlView c in Controls)
				if (c != cv) z = Math.Max(z, c.Control.ZIndex + 1);
			SetZIndex(cv, z);
			cv.BringToFront();
			Repaint();
		}

		internal void bringControlToBack(ControlView cv)
		{
			int z = 0;
			foreach (ControlView c in Controls)
				if (c != cv) z = Math.Min(z, c.Control.ZIndex - 1);
			SetZIndex(cv, z);
			cv.SendToBack();
			Repaint();
		}

		private void SetZIndex(ControlView cv, int z)
		{
			PropertyDescriptor p = TypeDescriptor.GetProperties(cv.Control).Find("ZIndex", true);
			if (p == null) return;
			object old = p.GetValue(cv.Control);
			p.SetValue(cv.Control, z);
			Designer.ComponentChangeService.OnComponentChanged(cv.Control, p, old, z);
		}

		/// <summary>
		/// Creates the components of a toolbox item in the designer host and puts the controls among
		/// them into this container at location (snapped to the grid).
		/// </summary>
		public void invokeToolboxItem(ToolboxItem tool, Point location)
		{
			IDesignerHost host = Designer.DesignerHost;
			IComponent[] comps;
			using (DesignerTransaction tx = host.CreateTransaction("Creating " + tool.DisplayName))
			{
				comps = tool.CreateComponents(host);
				foreach (IComponent c in comps)
				{
					NETBaseControl ctrl = c as NETBaseControl;
					if (ctrl == null || ctrl.Parent != null) continue;
					ctrl.Location = new Point(adjustToGridX(location.X), adjustToGridY(location.Y));
					ctrl.Parent = IWContainer;
				}
				tx.Commit();
			}
			IToolboxService ts = (IToolboxService)Designer.GetService(typeof(IToolboxService));
			if (ts != null) ts.SelectedToolboxItemUsed();

			foreach (IComponent c in comps)
			{
				IDesigner d = host.GetDesigner(c);
				if (d is IWControlDesigner) FormProxy.MarkingService.Replace(((IWControlDesigner)d).ControlProxy);
				else if (d is IWContainerDesinger) FormProxy.MarkingService.Replace(((IWContainerDesinger)d).ContainerProxy);
				else if (d is IWComponentDesigner) FormProxy.MarkingService.Replace(((IWComponentDesigner)d).ComponentProxy);
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			if (FSnapToGrid && FGridSize.Width > 1 && FGridSize.Height > 1)
				for (int x = 0; x < Width; x += FGridSize.Width)
					for (int y = 0; y < Height; y += FGridSize.Height)
						pe.Graphics.FillRectangle(Brushes.Gray, x, y, 1, 1);
			foreach (ControlView cv in Controls)
				cv.resizeFrame.doPaint(pe.Graphics);
			base.OnPaint(pe);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (doMouseDown(e, false)) return;
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!doMouseMove(e, false) && Cursor != Cursors.Default) Cursor = Cursors.Default;
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (doMouseUp(e, false)) return;
			IToolboxService ts = (IToolboxService)Designer.GetService(typeof(IToolboxService));
			if (e.Button == MouseButtons.Left && ts != null)
			{
				ToolboxItem tool = ts.GetSelectedToolboxItem(Designer.DesignerHost);
				if (tool != null)
				{
					invokeToolboxItem(tool, new Point(e.X, e.Y));
					return;
				}
			}
			base.OnMouseUp(e);
		}
	}
}
