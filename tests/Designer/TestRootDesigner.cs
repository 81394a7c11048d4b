using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IWS.Tests.Designer
{
    /// <summary>
    /// Root designer for the tests, in the place of 002's web-form designer: it offers a tool, places it, and adds the
    /// Copy, Paste and Delete commands through the host's own services (toolbox, menu commands, serialization).
    /// </summary>
    public class TestRootDesigner : ComponentDesigner, IRootDesigner, IToolboxUser
    {
        private readonly Panel view = new Panel();
        private object copied;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            ((IToolboxService)GetService(typeof(IToolboxService))).AddToolboxItem(new ToolboxItem(typeof(Timer)), "Components");
            IMenuCommandService commands = (IMenuCommandService)GetService(typeof(IMenuCommandService));
            // Copy keeps the serialized selection; Paste deserializes it again each time, so every
            // paste adds fresh components.
            commands.AddCommand(new MenuCommand(delegate { copied = Serializer.Serialize(Selection.GetSelectedComponents()); }, StandardCommands.Copy));
            commands.AddCommand(new MenuCommand(delegate { foreach (IComponent c in Serializer.Deserialize(copied)) Host.Container.Add(c); }, StandardCommands.Paste));
            // The selection is copied first because destroying a component changes the selection
            // during the loop.
            commands.AddCommand(new MenuCommand(delegate { foreach (IComponent c in new ArrayList(Selection.GetSelectedComponents())) Host.DestroyComponent(c); }, StandardCommands.Delete));
        }

        private IDesignerHost Host { get { return (IDesignerHost)GetService(typeof(IDesignerHost)); } }
        private ISelectionService Selection { get { return (ISelectionService)GetService(typeof(ISelectionService)); } }
        private IDesignerSerializationService Serializer { get { return (IDesignerSerializationService)GetService(typeof(IDesignerSerializationService)); } }

        public object GetView(ViewTechnology technology) { return view; }
        public ViewTechnology[] SupportedTechnologies { get { return new ViewTechnology[] { ViewTechnology.WindowsForms }; } }
        public bool GetToolSupported(ToolboxItem tool) { return true; }
        /// <summary>
        /// Creating through the host sites the new component and gives it a name such as timer1.
        /// </summary>
        public void ToolPicked(ToolboxItem tool) { tool.CreateComponents(Host); }
    }
}
