/*
 * Carries one drag: copies of the dragged views, their source container and the mouse's starting
 * screen position.
 */
using System.Drawing;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Summary description for DragObject.
	/// </summary>
	public class DragObject
	{
		public Point InitialScreenMouseLocation;
		public ContainerView SourceContainer;
		public System.Collections.IList ControlViews;
		public DragObject(System.Collections.IList controlViews)
		{
			ControlViews = new System.Collections.ArrayList(controlViews);
		}
	}
}
