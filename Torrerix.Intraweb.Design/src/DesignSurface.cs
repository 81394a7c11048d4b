/*
 * Builds the design area from a form holder, a splitter and a component tray docked at the bottom.
 * Key presses are forwarded to the form proxy after base handling.
 */
using System.Windows.Forms;
using Torrerix.Intraweb.Design;

namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Summary description for DesignSurface.
	/// </summary>

	public class DesignSurface : System.Windows.Forms.ScrollableControl
	{
		private IWComponentTray FComponentTray; 
		private FormHolder FForm;
		private System.Windows.Forms.Splitter splitter1;
		private FormProxy FFormProxy;

		public DesignSurface(FormProxy formProxy) :	base()
		{
			// Scrolling is off, and a DockPadding of 5 keeps a margin around the docked children.
			AutoScroll = false;
			Dock = System.Windows.Forms.DockStyle.Fill;
			DockPadding.All = 5;

			SuspendLayout();
			FFormProxy = formProxy;

			FComponentTray = new IWComponentTray(formProxy.IWFormDesigner);
			FComponentTray.Height = 50;
			FComponentTray.Dock = System.Windows.Forms.DockStyle.Bottom;

			this.splitter1 = new System.Windows.Forms.Splitter();
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;

			FForm = new FormHolder(formProxy);
			this.FForm.TabIndex = 2;
			// Controls added later are docked first, so the tray takes the bottom edge and the
			// splitter docks right above it.
			Controls.Add(FForm);
			Controls.Add(this.splitter1);
			Controls.Add(FComponentTray);
			ResumeLayout(false);

		}

		public IWComponentTray ComponentTray
		{
			get { return FComponentTray; }
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			FFormProxy.doKeyPressed(e);
		}

	} // public class DesignSurface : System.Windows.Forms


} // namespace Torrerix.Intraweb.Design
