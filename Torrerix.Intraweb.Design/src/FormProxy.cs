/*
 * Acts as the design-surface view of the root form, providing clipboard and delete commands for
 * the controls and components marked on it. The constructor creates a MarkingService over this
 * view and hands it to RootDesignerMenuCommands, so it must run before AttachMenuCommands
 * registers the handlers that read it. Copy serializes the underlying components of the marked
 * items through IDesignerSerializationService and puts them on the clipboard under a custom format
 * key. Paste reads that key back, adds the components to the host container, repositions and
 * reparents them into the last selected container, then marks their proxies. Cut runs copy and
 * then delete inside one transaction.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using Torrerix.Intraweb.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace Torrerix.Intraweb.Design
{
    /// <summary>
    /// Root view of the form being designed, holding the marking state and the menu commands that
    /// act on it.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods")]
    public class FormProxy : ContainerView
    {
        public FormProxy(IWFormDesigner designer, BaseContainer iwForm) : base(designer, iwForm)
        {
            doPaint = true;
            // The marking service is created before RootDesignerMenuCommands because that object
            // receives it, and the view starts at the designed form's size.
            markingService = new MarkingService(this);
            Size = iwForm.Size;
            rootDesignerMenuCommands = new RootDesignerMenuCommands(this, markingService);
        }

        /// <summary>
        /// Backing flag for doPaint; when false, OnPaint skips the background fill and the border
        /// but still runs base painting.
        /// </summary>
        private bool paintEnabled = true;
        public bool doPaint
        {
            get { return paintEnabled; }
            set { paintEnabled = value; }
        }

        /// <summary>
        /// Handles the standard Cut command.
        /// </summary>
        protected void OnMenuCut(object sender, EventArgs e)
        {
            IDesignerHost host = Designer.DesignerHost;

            if (host != null)
            {
                // Nothing besides the form is marked, so no transaction is opened and the
                // clipboard is left untouched.
                if (MarkingService.getAllMarkedWithoutForm().Count <= 0)
                    return;

                using (DesignerTransaction tx = host.CreateTransaction("Cuting " + MarkingService.getAllMarkedWithoutForm().Count + " objects"))
                {
                    // Copy runs before delete so the components are serialized while they still
                    // exist; both steps sit inside one host transaction.
                    OnMenuCopy(sender, e);
                    OnMenuDelete(sender, e);
                    tx.Commit();
                }
            }
        }

        /// <summary>
        /// Handles Copy. When the host offers no serialization service, nothing is written to the
        /// clipboard.
        /// </summary>
        protected void OnMenuCopy(object sender, EventArgs e)
        {
            IDesignerSerializationService ds =
                (IDesignerSerializationService)Designer.GetService(typeof(IDesignerSerializationService));

            if (ds != null)
            {
                ICollection selComps = MarkingService.getAllMarkedWithoutForm();
                IList toSerialize = new ArrayList();

                // Each marked item is cast to Control. A ControlView contributes its wrapped
                // Control, a ComponentProxy its Component, and any other item is left out of the
                // serialized set.
                foreach (Control c in selComps)
                {
                    if (c is ControlView)
                    {
                        toSerialize.Add(((ControlView) c).Control);
                    }
                    else if (c is ComponentProxy)
                    {
                        toSerialize.Add(((ComponentProxy) c).Component);
                    }
                }

                object data = ds.Serialize(toSerialize);

                DataObject o = new DataObject();
                // Stored only under the IWData format, with autoConvert false, so only readers
                // that ask for that exact key see the data.
                o.SetData(IWData, false, data);
                // Passing true keeps the data on the clipboard after this application exits.
                Clipboard.SetDataObject(o, true);
            }
        }

        /// <summary>
        /// Clipboard format name shared by copy, paste and the paste status handler.
        /// </summary>
        const string IWData = "IntraWebData";

        /// <summary>
        /// Status handler for the Paste command, wired in AttachMenuCommands; it enables Paste only
        /// while the clipboard holds IWData content.
        /// </summary>
        void mc_pasteComp(object sender, EventArgs e)
        {
            MenuCommand mc = (MenuCommand)sender;
            bool result = false;

            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(IWData))
                {
                    result = true;
                }
            }

            mc.Enabled = result;
        }

        /// <summary>
        /// Handles Paste, doing all the insertion inside one designer transaction and marking the
        /// new proxies after the commit.
        /// </summary>
        protected void OnMenuPaste(object sender, EventArgs e)
        {
            IDesignerHost h = Designer.DesignerHost;
            // Stays null when nothing was deserialized, which makes the post-commit marking loop
            // skip.
            ICollection deserializedData = null;
            if (h != null)
            {
                using (DesignerTransaction tx = h.CreateTransaction("Pasting objects"))
                {
                    IDesignerSerializationService ds =
                        (IDesignerSerializationService)Designer.GetService(typeof(IDesignerSerializationService));

                    if (ds != null)
                    {
                        IDataObject dobj = Clipboard.GetDataObject();
                        if (dobj != null && dobj.GetDataPresent(IWData))
                        {
                            object data = dobj.GetData(IWData, false);
                            deserializedData = ds.Deserialize(data);

                            // Half the size of the pasted group's bounding box; it stays empty for
                            // a single item, which then lands directly at the insert point.
                            Size tornSize = Size.Empty;
                            // The insert point is the centre of the last selected container, e.g.
                            // a 400x300 container gives (200,150).
                            int insertX = MarkingService.getLastSelectedContainer().IWContainer.Width / 2;
                            int insertY = MarkingService.getLastSelectedContainer().IWContainer.Height / 2;

                            int n = deserializedData.Count;
                            // A bounding box is computed only when more than one object was
                            // pasted.
                            if (n > 1)
                            {
                                Point minPoint = Point.Empty;
                                Point maxPoint = Point.Empty;

                                foreach (Object toInsert in deserializedData)
                                {
                                    if (toInsert is NETBaseControl)
                                    {
                                        bool isInsertedAlready = false;

                                        Point location;

                                        // An item whose Parent is also in the pasted set is left
                                        // out of the box, so only the outermost pasted controls
                                        // define it.
                                        foreach (Object insertAlready in deserializedData)
                                        {
                                            if ((object)((NETBaseControl)toInsert).Parent == insertAlready)
                                            {
                                                isInsertedAlready = true;
                                                break;
                                            }
                                        }
                                        if (!isInsertedAlready)
                                        {
                                            location = ((NETBaseControl)toInsert).Location;
                                            // An empty point is the "not yet set" mark, so the
                                            // first contributing control seeds both corners.
                                            if (minPoint.IsEmpty)
                                                minPoint = location;
                                            if (location.X < minPoint.X)
                                                minPoint.X = location.X;
                                            if (location.Y < minPoint.Y)
                                                minPoint.Y = location.Y;

                                            // Adding the size turns the location into the
                                            // bottom-right corner for the maximum.
                                            location += ((NETBaseControl) toInsert).Size;

                                            if (maxPoint.IsEmpty)
                                                maxPoint = location;
                                            if (location.X > maxPoint.X)
                                                maxPoint.X = location.X;
                                            if (location.Y > maxPoint.Y)
                                                maxPoint.Y = location.Y;
                                        }
                                    }
                                }
                                // Example: controls at (10,20) sized 50x30 and at (100,40) sized
                                // 20x20 give min (10,20), max (120,60) and tornSize (55,20); with
                                // insert point (200,150) they are placed at (155,150) and
                                // (245,170).
                                tornSize.Width = (maxPoint.X - minPoint.X) / 2;
                                tornSize.Height = (maxPoint.Y - minPoint.Y) / 2;
                            }
                            foreach (Object toInsert in deserializedData)
                            {
                                if (toInsert is IComponent)
                                {
                                    // Name and Location are read before h.Container.Add and Name
                                    // is written back after it, so the pasted control keeps the
                                    // name it was serialized with.
                                    string oldName = "";
                                    Point oldLocation = new Point(0, 0);
                                    if (toInsert is NETBaseControl)
                                    {
                                        oldName = ((TPlatformComponent) toInsert).Name;
                                        oldLocation = ((NETBaseControl) toInsert).Location;
                                    }

                                    // Adding to the host container is what puts the deserialized
                                    // object into the designed document.
                                    h.Container.Add((IComponent)toInsert);

                                    if (toInsert is NETBaseControl)
                                    {
                                        ((TPlatformComponent)toInsert).Name = oldName;
                                        if (!tornSize.IsEmpty)
                                        {
                                            ((NETBaseControl)toInsert).Left = oldLocation.X - tornSize.Width + insertX;
                                            ((NETBaseControl)toInsert).Top = oldLocation.Y - tornSize.Height + insertY;
                                        }
                                        else
                                        {
                                            ((NETBaseControl)toInsert).Left = insertX;
                                            ((NETBaseControl)toInsert).Top = insertY;
                                        }
                                    }

                                    // Parent is cleared before being set, detaching the control
                                    // from any deserialized parent before it moves into the last
                                    // selected container.
                                    if (toInsert is NETBaseControl)
                                    {
                                        ((NETBaseControl)toInsert).Parent = null;
                                        ((NETBaseControl)toInsert).Parent = MarkingService.getLastSelectedContainer().IWContainer;
                                    }

                                    if (toInsert is BaseContainer)
                                    {
                                        ((NETBaseControl)toInsert).Parent = null;
                                        ((NETBaseControl)toInsert).Parent = MarkingService.getLastSelectedContainer().IWContainer;
                                    }
                                }
                            }
                        }
                    }

                    // Committed before marking, so selection changes happen outside the paste
                    // transaction.
                    tx.Commit();

                    if (deserializedData != null)
                    {
                        foreach (Object toInsert in deserializedData)
                        {
                            // Only objects whose designer is a control or container designer have
                            // a proxy to mark; others leave the marking unchanged.
                            IDesigner iDsn = Designer.DesignerHost.GetDesigner((IComponent)toInsert);

                            if (iDsn is IWControlDesigner)
                            {
                                ControlProxy cpx = ((IWControlDesigner)iDsn).ControlProxy;
                                MarkingService.Replace(cpx);
                            }
                            else if (iDsn is IWContainerDesinger)
                            {
                                ContainerProxy cpx = ((IWContainerDesinger) iDsn).ContainerProxy;
                                MarkingService.Replace(cpx);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles Delete, also called by OnMenuCut.
        /// </summary>
        protected void OnMenuDelete(object sender, EventArgs e)
        {
            MarkingService ms = MarkingService;
            ICollection markedAll = ms.getAllMarkedWithoutForm();

            // With nothing marked, no transaction is opened and no repaint is requested.
            if (markedAll.Count == 0)
                return;

            IDesignerHost host = Designer.DesignerHost;
            using (DesignerTransaction tx = host.CreateTransaction("Deleting " + markedAll.Count + " objects"))
            {
                foreach (Control mc in markedAll)
                {
                    // Each proxy is removed from the marking service before its view or component
                    // is destroyed through the host.
                    if (mc is ContainerProxy || mc is ControlProxy)
                    {
                        ControlView gmc = (ControlView)mc;
                        MarkingService.Remove(gmc);
                        gmc.DestroyControlView(host);
                    }
                    else if (mc is ComponentProxy)
                    {
                        ComponentProxy cm = (ComponentProxy)mc;
                        MarkingService.Remove(cm);
                        cm.DestroyComponent(host);
                    }
                }
                tx.Commit();
            }
            // Repaints after the commit so the removed views disappear from the surface.
            this.Invalidate();
        }

        /// <summary>
        /// Adds cut, copy, paste and delete of the marked controls and the root designer's commands.
        /// </summary>
        public void AttachMenuCommands(IMenuCommandService mcs)
        {
            cutMenuCommand = new MenuCommand(new EventHandler(OnMenuCut), StandardCommands.Cut);
            copyMenuCommand = new MenuCommand(new EventHandler(OnMenuCopy), StandardCommands.Copy);
            // Paste has a status handler that tracks the clipboard; Delete has none.
            pasteMenuCommand = new StatusMenuCommand(new EventHandler(mc_pasteComp), new EventHandler(OnMenuPaste), StandardCommands.Paste);
            deleteMenuCommand = new StatusMenuCommand(null, new EventHandler(OnMenuDelete), StandardCommands.Delete);
            mcs.AddCommand(cutMenuCommand);
            mcs.AddCommand(copyMenuCommand);
            mcs.AddCommand(pasteMenuCommand);
            mcs.AddCommand(deleteMenuCommand);
            rootDesignerMenuCommands.AttachMenuCommands(mcs);
        }

        /// <summary>
        /// Removes the same instances stored by AttachMenuCommands, so attaching must have happened
        /// first.
        /// </summary>
        public void DetachMenuCommands(IMenuCommandService mcs)
        {
            mcs.RemoveCommand(pasteMenuCommand);
            mcs.RemoveCommand(cutMenuCommand);
            mcs.RemoveCommand(copyMenuCommand);
            mcs.RemoveCommand(deleteMenuCommand);
            rootDesignerMenuCommands.DetachMenuCommands(mcs);
        }

        /// <summary>
        /// Paints in three layers: the WebColor background before base painting, then base content,
        /// then the gray border on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (doPaint)
                pe.Graphics.FillRectangle(new SolidBrush(IWContainer.WebColor), 0, 0, Width, Height);

            base.OnPaint(pe);

            if (!doPaint)
                return;

            // Width - 1 and Height - 1 keep the right and bottom edges of the outline inside the
            // client area.
            pe.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
        }

        /// <summary>
        /// Enables Delete before showing the selection context menu at the given coordinates, so
        /// the menu always offers it.
        /// </summary>
        public void showContextMenu(int x, int y)
        {
            IMenuCommandService mcs = this.IWFormDesigner.MenuCommandService;

            MenuCommand mc = mcs.FindCommand(StandardCommands.Delete);
            if (mc != null)
                mc.Enabled = true;

            mcs.ShowContextMenu(MenuCommands.SelectionMenu, x, y);
        }

        #region Accesores

        /// <summary>
        /// Yields null when the designer is not an IWFormDesigner.
        /// </summary>
        public IWFormDesigner IWFormDesigner
        {
            get { return this.Designer as IWFormDesigner; }
        }

        public MarkingService MarkingService
        {
            get { return this.markingService; }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Only Escape is handled; it is forwarded to the marking service and other keys are
        /// ignored.
        /// </summary>
        public void doKeyPressed(KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
                this.markingService.doEscape();
        }

        #endregion

        public DragObject DragObject;
        private MarkingService markingService;
        private MenuCommand copyMenuCommand;
        private MenuCommand cutMenuCommand;
        private MenuCommand pasteMenuCommand;
        private StatusMenuCommand deleteMenuCommand;
        private RootDesignerMenuCommands rootDesignerMenuCommands;

        /// <summary>
        /// Invalidates the parent together with its children so the whole surrounding view
        /// repaints; it does nothing while the view has no parent.
        /// </summary>
        internal void NotifyIWContainerChanged()
        {
            if (this.Parent != null) Parent.Invalidate(true);
        }
    }
}
