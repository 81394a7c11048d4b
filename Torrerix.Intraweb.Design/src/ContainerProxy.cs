/*
 * Shows a container at design time, sized from the container's width and height and painted by the
 * container itself before base painting. Each child view loads its DFM properties before the
 * container loads its own.
 */
namespace Torrerix.Intraweb.Design
{
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Design;



	/// <summary>
	/// Summary description for ContainerProxy.
	/// </summary>
	public class ContainerProxy : Torrerix.Intraweb.Design.ContainerView
	{
		public ContainerProxy( Torrerix.Intraweb.Design.IWBaseDesigner designer, Torrerix.Intraweb.BaseContainer iwContainer ) : base(designer, iwContainer )
		{
			this.Size = new System.Drawing.Size(iwContainer.Width, iwContainer.Height);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			IWContainer.PaintControl(pe.Graphics);
			base.OnPaint (pe);
		}

		internal override void LoadDFMPropertyIntoInstance(IDesignerHost host)
		{
			// Iterates over a copy, so a child's load can change Controls without breaking the
			// enumeration.
			ArrayList al = new ArrayList(Controls);
			foreach(ControlView cv in al)
				cv.LoadDFMPropertyIntoInstance(host);
			base.LoadDFMPropertyIntoInstance (host);
		}
	}
}
