/*
 * A control that shows a root designer's Windows Forms view, docked to fill its whole area.
 */
using System.Windows.Forms;

using System.ComponentModel.Design;



namespace IntraWebStudio
{
	public class DocumentWindow : System.Windows.Forms.Control
	{

		public DocumentWindow()
		{
		}
		
		public void SetDesigner(IRootDesigner rootDesigner)
		{
			// The cast requires that the designer's Windows Forms view is a Control.
			Control view = (Control)rootDesigner.GetView(ViewTechnology.WindowsForms);
			this.Controls.Add(view);
			view.Dock = DockStyle.Fill;
		}
	}
}
