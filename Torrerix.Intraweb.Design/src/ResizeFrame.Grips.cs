using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.Intraweb.Design
{
    public partial class ResizeFrame
    {
        public ResizeFrame(ControlView controlView)
        {
            cView = controlView;
            // The handle rectangles follow every move or resize of the control.
            cView.LocationChanged += new EventHandler(ControlView_BoundsChanged);
            cView.SizeChanged += new EventHandler(ControlView_BoundsChanged);
            cView.ParentChanged += new EventHandler(ControlView_ParentChanged);
        }

        private void ControlView_ParentChanged(object sender, EventArgs e)
        {
            ContainerView parent = Parent as ContainerView;
            if (parent != null)
            {
                // Removing before adding keeps a single subscription when the same parent reports
                // a change again.
                parent.GridSizeChanged -= new EventHandler(Parent_GridSizeChanged);
                parent.GridSizeChanged += new EventHandler(Parent_GridSizeChanged);
            }
            calcGripers();
        }

        /// <summary>
        /// A press on the hatched border of a marked control starts a resize by the handle under the
        /// mouse, or a move elsewhere on the border. True when the frame took the press.
        /// </summary>
        public bool doMouseDown(MouseEventArgs e)
        {
            // Recomputed first so the hit tests use the control's current bounds.
            calcGripers();
            if (e.Button != MouseButtons.Left || !showGiper() || !inResizeEdge(e.X, e.Y))
                return false;

            // Left and top handles work only on a control placed directly in a container view
            // outside a tab control; right and bottom handles always work. Where handles overlap
            // on a small control, the earlier test wins.
            bool any = Parent is ContainerView && !InsideTabControl;
            if (resizerRight.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeRight;
            else if (resizerRightBottom.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeRightBottom;
            else if (resizerBottom.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeBottom;
            else if (any && resizerTopLeft.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeLeftTop;
            else if (any && resizerLeft.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeLeft;
            else if (any && resizerLeftBottom.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeLeftBottom;
            else if (any && resizerTop.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeTop;
            else if (any && resizerRightTop.Contains(e.X, e.Y)) _resizeMode = ResizeMode.ResizeRightTop;
            else _resizeMode = ResizeMode.Move;
            // Inside a tab control a press only moves, whatever handle was hit.
            if (InsideTabControl) _resizeMode = ResizeMode.Move;

            // Mouse position and bounds at the press are the baseline for the drag that follows.
            _lastMouseLocation = new Point(e.X, e.Y);
            _lastComponentRect = cView.Bounds;
            return true;
        }

        /// <summary>
        /// Places the hatched border (a grip strip above the control, strips left, right and below)
        /// and the eight grab handles on it, in the parent's coordinates.
        /// </summary>
        private void calcGripers()
        {
            _bounds = cView.Bounds;
            Rectangle b = _bounds;
            resizerGriper = new Rectangle(b.Left - ResizeEdge, b.Top - MoveEdge, b.Width + 2 * ResizeEdge, MoveEdge);
            resizerMoveLeft = new Rectangle(b.Left - ResizeEdge, b.Top, ResizeEdge, b.Height);
            resizerMoveRight = new Rectangle(b.Right, b.Top, ResizeEdge, b.Height);
            resizerMoveBottom = new Rectangle(b.Left - ResizeEdge, b.Bottom, b.Width + 2 * ResizeEdge, ResizeEdge);

            // Centres the middle handles: with Left 100, Width 80 and a ResizeEdge of 6, cx is 100
            // + 40 - 3 = 137, so the handle spans 137 to 143 around 140.
            int cx = b.Left + b.Width / 2 - ResizeEdge / 2;
            int cy = b.Top + b.Height / 2 - ResizeEdge / 2;
            // Top handles sit in the grip strip above the control, left handles in the strip to
            // its left.
            int top = b.Top - MoveEdge, left = b.Left - ResizeEdge;
            resizerTopLeft = new Rectangle(left, top, ResizeEdge, ResizeEdge);
            resizerTop = new Rectangle(cx, top, ResizeEdge, ResizeEdge);
            resizerRightTop = new Rectangle(b.Right, top, ResizeEdge, ResizeEdge);
            resizerLeft = new Rectangle(left, cy, ResizeEdge, ResizeEdge);
            resizerRight = new Rectangle(b.Right, cy, ResizeEdge, ResizeEdge);
            resizerLeftBottom = new Rectangle(left, b.Bottom, ResizeEdge, ResizeEdge);
            resizerBottom = new Rectangle(cx, b.Bottom, ResizeEdge, ResizeEdge);
            resizerRightBottom = new Rectangle(b.Right, b.Bottom, ResizeEdge, ResizeEdge);

            // Without a container view parent, the previous grid size stays in use.
            ContainerView parent = Parent as ContainerView;
            if (parent != null)
            {
                _gridX = parent.GridSize.Width;
                _gridY = parent.GridSize.Height;
            }
        }
    }
}
