/*
 * Shows one control at design time, sized from the control's width and height and painted by the
 * control itself. Mouse events are first offered to the parent container in the container's
 * coordinates. The proxy acts only when the container declines, and a left-button move starts a
 * drag.
 */
namespace Torrerix.Intraweb.Design
{
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Design;
	using System;

	/// <summary>
	/// Summary description for ControlProxy.
	/// </summary>
	public class ControlProxy : Torrerix.Intraweb.Design.ControlView
	{

		public ControlProxy( Torrerix.Intraweb.Design.IWBaseDesigner designer, Torrerix.Intraweb.NETBaseControl iwControl )
			: base( designer, iwControl )
		{
			this.Size = new System.Drawing.Size( iwControl.Width, iwControl.Height );
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			ContainerView c = this.Parent as ContainerView;
			// The point goes to screen and back into the container's client space, so (5,5) in a
			// proxy placed at (100,40) reaches the container as (105,45). A true result means the
			// container handled it.
			if (c.doMouseUp(new MouseEventArgs(e.Button, e.Clicks, c.PointToClient(PointToScreen(new Point(e.X, e.Y))).X, c.PointToClient(PointToScreen(new Point(e.X, e.Y))).Y, e.Delta), true)) return;
			base.OnMouseUp (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			ContainerView c = this.Parent as ContainerView;
			if (c.doMouseDown(new MouseEventArgs(e.Button, e.Clicks, c.PointToClient(PointToScreen(new Point(e.X, e.Y))).X, c.PointToClient(PointToScreen(new Point(e.X, e.Y))).Y, e.Delta), true)) return;
			base.OnMouseDown (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			ContainerView c = this.Parent as ContainerView;
			if (c.doMouseMove(new MouseEventArgs(e.Button, e.Clicks, c.PointToClient(PointToScreen(new Point(e.X, e.Y))).X, c.PointToClient(PointToScreen(new Point(e.X, e.Y))).Y, e.Delta), true)) return;
			if (e.Button == MouseButtons.Left)
			{
				c.beginDragDrop(this.PointToScreen(new Point(e.X, e.Y)));
				return;
			}
			Cursor = Cursors.SizeAll;
			base.OnMouseMove (e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Control != null) 
			{
				Control.PaintControl(e.Graphics);
			}
			ContainerView p = (Parent as ContainerView);
			int index = p.Controls.IndexOf(this);
			int max = p.Controls.Count - 1;
			// Only the last child in the parent's Controls asks the parent to draw the resize
			// frames.
			if (index == max) p.PaintResizeFrames();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
		}
	}
}
