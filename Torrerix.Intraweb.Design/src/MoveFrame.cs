/*
 * Shows a moving control view's outline as a reversible screen frame during a drag, then places
 * the view on the container's grid when the drag ends. Drawing the same frame twice erases it, so
 * modified records whether rc is currently on screen and must be erased before the next draw.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Class takes care of moving frame now.
	/// </summary>
	public class MoveFrame
	{
		private ControlView controlView = null;
		private ContainerView containerView
		{
			get {return (ContainerView)controlView.Parent;}
		}
		private Rectangle rc;
		private bool modified = false;

		public MoveFrame(ControlView view)
		{
			controlView = view;
		}

		#region Public methods

		public void doMoveCeased(Size div)
		{
			if (modified)
			{
				ControlPaint.DrawReversibleFrame(rc, containerView.BackColor, FrameStyle.Thick);
				modified = false;
			}
			// Each coordinate is the current position plus the drag offset, snapped by the
			// container: Left 10 with div.Width 23 passes 33 to adjustToGridX.
			controlView.Location = new Point(containerView.adjustToGridX(controlView.Left + div.Width), containerView.adjustToGridY(controlView.Top + div.Height));
		}

		public void doClear()
		{
			if (modified)
			{
				ControlPaint.DrawReversibleFrame(rc, containerView.BackColor, FrameStyle.Thick);
				modified = false;
			}
		}

		public void doPaint(Point screenLocation)
		{
			if (modified)
			{
				ControlPaint.DrawReversibleFrame(rc, containerView.BackColor, FrameStyle.Thick);
			}
			rc.Location = screenLocation;
			rc.Width = controlView.Width;
			rc.Height = controlView.Height;
			ControlPaint.DrawReversibleFrame(rc, containerView.BackColor, FrameStyle.Thick);
			modified = true;
		}

		#endregion
	}
}
