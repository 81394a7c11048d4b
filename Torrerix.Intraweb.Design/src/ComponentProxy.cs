/*
 * Shows a non-visual component on the design surface as a small control with an icon and the
 * component's name. The icon comes from the component type's ToolboxBitmapAttribute, or else from
 * the toolbox item whose type name matches. Clicks change the selection held by the form proxy's
 * MarkingService, a right click opens the form proxy's context menu, and a double click runs the
 * designer's default action. When the component is disposed, the proxy removes itself from its
 * parent and disposes itself.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Reflection;

#endregion
namespace Torrerix.Intraweb.Design
{
	/// <summary>
	/// Summary description for ComponentProxy.
	/// </summary>
	public class ComponentProxy : Control
	{
		private Image FImage;
		private IWFormDesigner FFormDesigner;	
		private IDesigner FDesigner;
		private IComponent FComponent;
		private string FName = "";
		private Font f = new Font("Arial", 10);
		private Brush b = new SolidBrush(Color.Black);

		private const int leftOff = 7;
		private const int topOff = 16;
		private const int padding = 4;

		/// <summary>
		/// Starts at 100x34 until adjustWidth sizes it to the name. The Disposed subscription is
		/// what lets the proxy follow the component's lifetime.
		/// </summary>
		public ComponentProxy(IWFormDesigner formDesigner, IDesigner designer, IComponent component) : base()
		{
			this.Width = 100;
			this.Height = 34;

			FDesigner = designer;
			FComponent = component;           
			FFormDesigner = formDesigner;

            FComponent.Disposed += new EventHandler(FComponent_Disposed);

            object[] o = component.GetType().GetCustomAttributes(typeof(ToolboxBitmapAttribute), false);
			
			foreach(object attr in o) 
			{
				ToolboxBitmapAttribute toolbox = attr as ToolboxBitmapAttribute;

				if (toolbox != null)
				{					
					// Asks for the large variant of the bitmap; the first attribute that yields a
					// non-null image ends the search.
					FImage = toolbox.GetImage(component, true);
					break;
				}
			}

			// A found attribute image skips the toolbox lookup entirely.
			if (FImage != null)
				return;

			IToolboxService ts = formDesigner.ToolboxService;
            
			ToolboxItemCollection tic = ts.GetToolboxItems(formDesigner.DesignerHost);
			
			string typeName = component.GetType().FullName;
			
			// There is no break here, so if several toolbox items share the type name, the last
			// one wins; with no match FImage stays null and OnPaint draws only the name.
			foreach(ToolboxItem tbm in tic) 
			{
				if (tbm.TypeName == typeName)
				{
					FImage = tbm.Bitmap;
				}
			}
		}

		/// <summary>
		/// The name comes from the site, falling back to the type's short name when there is no
		/// site or its name is empty. Width is the measured text plus 16 for the icon plus 12 of
		/// margin; for example, 60-pixel text gives 88.
		/// </summary>
		public void adjustWidth()
		{
            if (Component.Site != null) FName = Component.Site.Name;
			if (String.Empty == FName) FName = Component.GetType().Name;

			Graphics gr;

			gr =  Graphics.FromHwnd(this.Handle);
			if (gr == null) 
			{
				// Fixed width used when no Graphics is available to measure the text.
				this.Width = 150;
				return;
			}
			
			SizeF position = gr.MeasureString(FName, this.f);
			int firstPart = (int)position.Width;
			int secondPart = 16;					

			this.Width = firstPart + secondPart + 12;					
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// A marked proxy gets four 7-pixel hatched strips along its top, left, right and
			// bottom edges, forming a frame.
			if(MarkingService.isMarked(this))
			{
				Rectangle bounds = new Rectangle(new Point(0, 0), this.Size);
				Brush hatch = new HatchBrush(HatchStyle.SmallCheckerBoard, Color.Gray, Color.DarkGray);

				Rectangle rect = new Rectangle(bounds.X, bounds.Y, bounds.Width, 7);

				e.Graphics.FillRectangle(hatch, rect);

				rect.Width = 7;
				rect.Height = bounds.Height;

				e.Graphics.FillRectangle(hatch, rect);

				rect.X = bounds.X  + ( bounds.Width - 7);
				rect.Y = bounds.Y;
				rect.Width = 7;
				rect.Height = bounds.Height;

				e.Graphics.FillRectangle(hatch, rect);

				rect.X = bounds.X;
				rect.Y = bounds.Y + (bounds.Height - 7);
				rect.Width = bounds.Width;
				rect.Height = 7;

				e.Graphics.FillRectangle(hatch, rect);
			}


			if (FImage != null)
			{
				// The icon sits at (9, 9) in a 16x16 box; the name starts at x = 7 + 16 + 4 - 1 =
				// 26.
				Point p = new Point(leftOff + 2, topOff - 7);
				Rectangle r = new Rectangle(p, new Size(16, 16));
				e.Graphics.DrawImage(FImage, r);
			}
			
			e.Graphics.DrawString(this.FName, this.f, this.b, new Point(leftOff + 16 + padding - 1, 10));
		}

		protected MarkingService MarkingService
		{
			get
			{
				return FFormDesigner.FormProxy.MarkingService;
			}
		}

		public IComponent Component
		{
			get
			{
				return FComponent;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			switch(e.Button)
			{
				case MouseButtons.Left:
				{
					MarkingService m = MarkingService;

					// ModifierKeys is compared exactly, so Shift+Ctrl falls through to the
					// plain-click branch.
					if(Control.ModifierKeys == Keys.Shift)
					{
						m.Add(this);
					}
					else if(Control.ModifierKeys == Keys.Control)
					{
						if(m.isMarked(this))
						{
							m.Remove(this);
						}
						else
						{
							m.Add(this);
						}
					}
					else
					{
						// A plain click on an already marked proxy keeps the current
						// multi-selection instead of replacing it.
						if(!m.isMarked(this))
						{
							m.Replace(this);
						}
					}


					break;
				}

				case MouseButtons.Right:
				{
					Point screenP = this.PointToScreen(new Point(e.X, e.Y));
					FFormDesigner.FormProxy.showContextMenu(screenP.X, screenP.Y);					
					break;
				}

			}

			base.OnMouseDown (e);
		}

		private void FComponent_Disposed(object sender, EventArgs e)
		{
            // The parent is cast to IWComponentTray, so this assumes the proxy only lives in such
            // a container.
            if (this.Parent != null) ((IWComponentTray)this.Parent).removeComponent(this);

			Dispose();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);	

			FDesigner.DoDefaultAction();
		}

		/// <summary>
		/// If the host disposes the component, FComponent_Disposed then removes and disposes this
		/// proxy.
		/// </summary>
		internal void DestroyComponent(IDesignerHost d)
		{			
			d.DestroyComponent(Component);
		}
	}
}
