/*
 * Draws the selection frame around a ControlView in a form designer and turns mouse drags on it
 * into new bounds. doPaint paints four hatched strips and eight grab handles while the view is
 * marked. doMouseMove sets a cursor while idle and, once a resize mode is active, converts the
 * pointer into grid-snapped size and location; doMouseUp ends the drag. The handle rectangles are
 * shared state refreshed through calcGripers when bounds or grid size change, and
 * _lastMouseLocation with _lastComponentRect anchor every drag step. Redraw requests go to the
 * parent, either a FormHolder or a ContainerView's form proxy.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.Serialization.Formatters;

namespace Torrerix.Intraweb.Design
{
    public partial class ResizeFrame
    {
        
        private int _gridX;
        private int _gridY;

        /// <summary>
        /// None means idle, so doMouseMove only sets cursors; any other value makes doMouseMove
        /// resize the view on each move.
        /// </summary>
        private ResizeMode _resizeMode;
        private enum ResizeMode
        {
            None,
            Move,
            ResizeTop,
            ResizeLeftTop,
            ResizeLeft,
            ResizeLeftBottom,
            ResizeBottom,
            ResizeRightBottom,
            ResizeRight,
            ResizeRightTop
        }
        private ControlView cView;
        
        /// <summary>
        /// Smallest width a resize can produce (see GetWidth).
        /// </summary>
        private const int ResizeEdge = 5;
        /// <summary>
        /// Smallest height a resize can produce (see GetHeight).
        /// </summary>
        private const int MoveEdge = 8;

        private Rectangle _bounds;
        /// <summary>
        /// Reference pointer and view rectangle for a drag; doMouseMove keeps the pointer's offset
        /// from the dragged edge equal to the offset between these two.
        /// </summary>
        private Point _lastMouseLocation;
        private Rectangle _lastComponentRect;
        private Rectangle resizerTop;
        private Rectangle resizerTopLeft;
        private Rectangle resizerLeft;
        private Rectangle resizerLeftBottom;
        private Rectangle resizerBottom;
        private Rectangle resizerRightBottom;
        private Rectangle resizerRight;
        private Rectangle resizerRightTop;
        private Rectangle resizerGriper;
        private Rectangle resizerMoveLeft;
        private Rectangle resizerMoveRight;
        private Rectangle resizerMoveBottom;

        /// <summary>
        /// Handles show only when the view has a form proxy, its marking service has marked this
        /// view, and no edge resize is running; Move still counts as showing.
        /// </summary>
        private bool showGiper()
        {
            return (cView.FormProxy != null && cView.FormProxy.MarkingService.isMarked(cView)
                && (_resizeMode == ResizeMode.None || _resizeMode == ResizeMode.Move));
        }

        /// <summary>
        /// A FormHolder parent is repainted together with its children; any other parent is cast to
        /// ContainerView and its form proxy is told the container changed.
        /// </summary>
        public void Invalidate()
        {
            if (Parent != null)
            {
                if (Parent is FormHolder)
                    ((FormHolder)Parent).Invalidate(true);
                else
                    ((ContainerView)Parent).FormProxy.NotifyIWContainerChanged();
            }
        }

        private Control Parent
        {
            get 
            {
                return cView.Parent;
            }
        }

        /// <summary>
        /// True only when the parent is a ContainerProxy wrapping a TabControl; doMouseMove then
        /// shows the default cursor instead of resize cursors.
        /// </summary>
        private bool InsideTabControl
        {
            get
            {
                bool result = false;
                if ((Parent is ContainerProxy) && (((ContainerProxy)Parent).IWContainer is TabControl))
                    result = true;
                return result;
            }
        }

        /// <summary>
        /// Returns true only if a drag was active; resets group size state and repaints before
        /// clearing the mode, so the repaint still sees the old mode.
        /// </summary>
        public bool doMouseUp(MouseEventArgs e)
        {
            if (_resizeMode != ResizeMode.None)
            {
                cView.ResetGroupSizeState();
                Invalidate();
                this._resizeMode = ResizeMode.None;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clamps to ResizeEdge, e.g. a computed width of 2 becomes 5; a zero or negative width
        /// also becomes 5.
        /// </summary>
        private int GetWidth(int width)
        {
            return width < ResizeEdge ? ResizeEdge : width;
        }

        private int GetHeight(int height)
        {
            return height < MoveEdge ? MoveEdge : height;
        }

        /// <summary>
        /// Hit test against the three hatched move strips and the gripper only; the eight
        /// grab-handle rectangles are not tested here.
        /// </summary>
        private bool inResizeEdge(int x, int y)
        {
            return resizerMoveRight.Contains(x, y) ||
                        resizerMoveBottom.Contains(x, y) ||
                           resizerGriper.Contains(x, y) ||
                           resizerMoveLeft.Contains(x, y);
        }

        public bool doMouseMove(MouseEventArgs e)
        {
            if (_resizeMode == ResizeMode.None)
            {
                
                // Returning false when the pointer is outside the strips or the frame is hidden
                // leaves the event unhandled.
                if (inResizeEdge(e.X, e.Y) && showGiper())
                {
                    if (InsideTabControl)
                    {
                        Cursor.Current = Cursors.Default;
                        return true;
                    }

                    // Right, right-bottom and bottom are tested first; the left and top handles
                    // get resize cursors only when the parent is a ContainerView, otherwise the
                    // default cursor is shown, and the remaining area of the strips shows SizeAll.
                    if (resizerRight.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeWE;
                    else if (resizerRightBottom.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeNWSE;
                    else if (resizerBottom.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeNS;
                    else if (!(Parent is ContainerView))
                        Cursor.Current = Cursors.Default;
                    else if (resizerTopLeft.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeNWSE;
                    else if (resizerLeft.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeWE;
                    else if (resizerLeftBottom.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeNESW;
                    else if (resizerTop.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeNS;
                    else if (resizerRightTop.Contains(e.X, e.Y))
                        Cursor.Current = Cursors.SizeNESW;
                    else
                        Cursor.Current = Cursors.SizeAll;
                    return true;
                }
                else
                {
                        return false;
                }
            }

            // Offsets between the reference pointer and each edge, e.g. Right 100 with pointer X
            // 98 gives deltaX -2, so a pointer at X 120 puts the new right edge at 122.
            int deltaX = _lastMouseLocation.X - _lastComponentRect.Right;
            int deltaLeft = _lastComponentRect.Left - _lastMouseLocation.X;
            int deltaTop = _lastComponentRect.Top - _lastMouseLocation.Y;
            int deltaBottom = _lastMouseLocation.Y - _lastComponentRect.Bottom;

            int ADJmoveRight = e.X - deltaX;
            int ADJmoveLeft = e.X + deltaLeft;
            int ADJmoveTop = e.Y + deltaTop;
            int ADJmoveBottom = e.Y - deltaBottom;

            // Under a ContainerView every candidate edge is snapped to the host's grid; other
            // parents use the raw values.
            ContainerView hostControlView = Parent as ContainerView;
            if (hostControlView != null)
            {
                ADJmoveRight = hostControlView.adjustToGridX(e.X - deltaX);
                ADJmoveLeft = hostControlView.adjustToGridX(e.X + deltaLeft);
                ADJmoveTop = hostControlView.adjustToGridY(e.Y + deltaTop);
                ADJmoveBottom = hostControlView.adjustToGridY(e.Y - deltaBottom);
            }

            Size size = cView.Size;
            Point loc = cView.Location;

            // Right and bottom edges move freely from the fixed left and top; for left and top,
            // the size is taken from the fixed opposite edge, clamped, and the location recomputed
            // from that edge so it never shifts.
            switch (_resizeMode)
            {
                case ResizeMode.ResizeBottom:
                    size.Height = ADJmoveBottom - cView.Top;
                    size.Height = GetHeight(size.Height);
                    break;

                // Example: Bottom 200 and snapped top 198 give height 2, clamped to 8, so loc.Y
                // becomes 192.
                case ResizeMode.ResizeTop:
                    size.Height = cView.Bottom - ADJmoveTop;
                    size.Height = GetHeight(size.Height);
                    loc.Y = cView.Bottom - size.Height;
                    break;

                case ResizeMode.ResizeLeftBottom:
                    size.Width = cView.Right - ADJmoveLeft;
                    size.Width = GetWidth(size.Width);
                    loc.X = cView.Right - size.Width;
                    size.Height = ADJmoveBottom - cView.Top;
                    size.Height = GetHeight(size.Height);
                    break;

                case ResizeMode.ResizeLeft:
                    size.Width = cView.Right - ADJmoveLeft;
                    size.Width = GetWidth(size.Width);
                    loc.X = cView.Right - size.Width;
                    break;

                case ResizeMode.ResizeRight:
                    size.Width = ADJmoveRight - cView.Left;
                    size.Width = GetWidth(size.Width);
                    break;

                case ResizeMode.Move:
                    break;

                case ResizeMode.ResizeRightBottom:
                    size.Width = ADJmoveRight - cView.Left;
                    size.Width = GetWidth(size.Width);
                    size.Height = ADJmoveBottom - cView.Top;
                    size.Height = GetHeight(size.Height);
                    break;

                case ResizeMode.ResizeLeftTop:
                    size.Width = cView.Right - ADJmoveLeft;
                    size.Width = GetWidth(size.Width);
                    loc.X = cView.Right - size.Width;
                    size.Height = cView.Bottom - ADJmoveTop;
                    size.Height = GetHeight(size.Height);
                    loc.Y = cView.Bottom - size.Height;
                    break;
                    
                case ResizeMode.ResizeRightTop:
                    size.Width = ADJmoveRight - cView.Left;
                    size.Width = GetWidth(size.Width);
                    size.Height = cView.Bottom - ADJmoveTop;
                    size.Height = GetHeight(size.Height);
                    loc.Y = cView.Bottom - size.Height;

                    break;
            }

            // Move changes neither size nor location, but the event is still reported as handled.
            if (_resizeMode == ResizeMode.Move)
                return true;

            // Location is assigned before size; the view is then repainted.
            cView.Location = loc;
            cView.Size = size;
            cView.Invalidate();
            return true;
        }

        /// <summary>
        /// Calls calcGripers before drawing so the rectangles are current; each call allocates a
        /// new hatch brush.
        /// </summary>
        public void doPaint(Graphics g)
        {
            if (!showGiper())
                return;
            calcGripers();

            Brush hatch = new HatchBrush(HatchStyle.SmallCheckerBoard, Color.Gray, Color.DarkGray);
            g.FillRectangle(hatch, resizerGriper);
            g.FillRectangle(hatch, resizerMoveLeft);
            g.FillRectangle(hatch, resizerMoveRight);
            g.FillRectangle(hatch, resizerMoveBottom);

            ControlPaint.DrawGrabHandle(g, resizerTop, true, true);
            ControlPaint.DrawGrabHandle(g, resizerTopLeft, true, true);
            ControlPaint.DrawGrabHandle(g, resizerLeft, true, true);
            ControlPaint.DrawGrabHandle(g, resizerLeftBottom, true, true);
            ControlPaint.DrawGrabHandle(g, resizerBottom, true, true);
            ControlPaint.DrawGrabHandle(g, resizerRightTop, true, true);
            ControlPaint.DrawGrabHandle(g, resizerRight, true, true);
            ControlPaint.DrawGrabHandle(g, resizerRightBottom, true, true);
        }

        /// <summary>
        /// Recomputes handles in both branches; a repaint is requested only when a form proxy
        /// exists and the handles are visible.
        /// </summary>
        public void ControlView_BoundsChanged(object sender, EventArgs e)
        {
            if (cView.FormProxy == null)
                calcGripers();
            else
            {
                calcGripers();
                if (showGiper())
                    Invalidate();
            }
        }

        /// <summary>
        /// Grid changes follow the same recompute-then-repaint path as bounds changes.
        /// </summary>
        private void Parent_GridSizeChanged(object sender, EventArgs e)
        {
            calcGripers();
            if (showGiper())
                Invalidate();
        }
    }
}
