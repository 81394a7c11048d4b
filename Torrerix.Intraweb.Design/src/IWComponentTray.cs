/*
 * Scrollable strip that shows ComponentProxy controls for non-visual components. Every add, remove
 * or resize reruns a layout that places proxies left to right and wraps them onto a new row when
 * they would overflow. Toolbox items can be inserted by clicking, where a mouse move remembers the
 * selected item and a left mouse-up inserts it, or by drag and drop. Both routes call
 * FormProxy.invokeToolboxItem at (0,0).
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Security.Permissions;
using Torrerix.Intraweb.Design;
using System.Drawing;

namespace Torrerix.Intraweb.Design
{
    [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods")]
    public class IWComponentTray : ScrollableControl
    {
        /// <summary>
        /// Gap in pixels around and between proxies.
        /// </summary>
        static int HSPACE = 3;
        IWBaseDesigner iwDesigner;

        public IWComponentTray(IWBaseDesigner designer) {
            iwDesigner = designer;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.AllowDrop = true;
        }

        /// <summary>
        /// Example with a tray 200 wide and proxies 80x20: the first goes to (3,3) and the second
        /// to (86,3); the third would end at 249, so it wraps to (3,26). Every child must be a
        /// ComponentProxy, and adjustWidth runs before its width is measured.
        /// </summary>
        void ReAligin() {
            this.SuspendLayout();

            int x = HSPACE;
            int y = HSPACE;

            ComponentProxy cpxy;
            for(int i=0; i < this.Controls.Count; i++) {
                cpxy = (ComponentProxy)this.Controls[i];
                cpxy.adjustWidth();

                if (x + cpxy.Width < this.Width) {
                    cpxy.Top = y;
                    cpxy.Left = x;
                } else {
                    cpxy.Top = y + cpxy.Height + HSPACE;
                    cpxy.Left = HSPACE;
                }

                x = cpxy.Left;
                x = x + cpxy.Width + HSPACE;
                // The next row position follows the previous proxy's top, and the wrap step uses
                // the current proxy's height.
                y = cpxy.Top;
            }

            this.ResumeLayout(true);
        }

        public void addComponent(ComponentProxy proxy) {
            this.Controls.Add(proxy);
            this.ReAligin();
        }

        public void removeComponent(ComponentProxy proxy) {
            this.Controls.Remove(proxy);
            this.ReAligin();
        }

        #region Event Handlers

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only a left-button release with a remembered item inserts anything, and the item is
            // cleared so a later click does not insert it again.
            if (e.Button == MouseButtons.Left && this.selectedItem != null) {
                iwDesigner.IWFormDesigner.FormProxy.invokeToolboxItem(selectedItem, new Point(0,0));
                selectedItem = null;
            }
        }

        ToolboxItem selectedItem;
        /// <summary>
        /// Without a toolbox service, or when SetCursor returns false, the cursor is reset;
        /// otherwise the selected toolbox item is kept for the next mouse-up.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            IToolboxService ts = iwDesigner.IWFormDesigner.ToolboxService;
            if ((ts == null) || ts.SetCursor() == false)
                this.Cursor = Cursors.Default;
            else {
                selectedItem = ts.GetSelectedToolboxItem(iwDesigner.IWFormDesigner.DesignerHost);
            }
        }

        protected override void OnDragOver(DragEventArgs e) {
            IToolboxService ts = iwDesigner.IWFormDesigner.ToolboxService;
            IDesignerHost dh = iwDesigner.IWFormDesigner.DesignerHost;
            if (ts == null)
                return;

            // Only toolbox data gets the Move effect; other drags keep their current effect.
            if (ts.IsToolboxItem(e.Data, dh))
                e.Effect = DragDropEffects.Move;
        }

        protected override void OnDragDrop(DragEventArgs e) {
            IToolboxService ts = iwDesigner.IWFormDesigner.ToolboxService;
            IDesignerHost dh = iwDesigner.IWFormDesigner.DesignerHost;
            if (ts == null)
                return;

            if (!ts.IsToolboxItem(e.Data, dh))
                return;

            // The dropped data is turned back into a ToolboxItem and inserted through the form
            // proxy.
            ToolboxItem item = ts.DeserializeToolboxItem(e.Data, dh);
            iwDesigner.IWFormDesigner.FormProxy.invokeToolboxItem(item, new Point(0,0));
        }

        protected override void OnSizeChanged(EventArgs e) {
            // The base runs first, then the proxies are relaid out against the new width.
            base.OnSizeChanged(e);
            this.ReAligin();
        }

        #endregion
    }
}
