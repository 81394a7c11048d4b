/*
 * Hosts the form proxy in a padded, scrolling panel that fills its parent, and hands painting and
 * mouse input to the proxy's resize frame.
 */
namespace Torrerix.Intraweb.Design
{
  using System;
  using System.Windows.Forms;

  public class FormHolder : ScrollableControl
  {
		FormProxy aproxy;

		public FormHolder(FormProxy formProxy)
		{
			aproxy = formProxy;
			DockPadding.All = 10;
			AutoScroll = true;        
			Dock = DockStyle.Fill;
			Controls.Add(aproxy);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			aproxy.resizeFrame.doPaint(pe.Graphics);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// When doMouseMove returns false, the cursor goes back to the default, and is set only
			// when it differs.
			bool selHandle = aproxy.resizeFrame.doMouseMove(e);
			if (!selHandle)
				if (Cursor != Cursors.Default)
				Cursor = Cursors.Default;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			aproxy.resizeFrame.doMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			aproxy.resizeFrame.doMouseUp(e);
		}
	    
		/// <summary>
		/// Without a base call, the DragOver and DragLeave events are not raised for this panel.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
		}

		protected override void OnDragLeave(EventArgs e)
		{
		}
  }
}
