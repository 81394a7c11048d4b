using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using IntraWebStudio;
using Torrerix.Intraweb;
using Torrerix.Intraweb.Design;
using Xunit;

namespace IWS.Tests.WebDesign
{
    /// <summary>
    /// Tests in this collection run one at a time because they share process-wide state: the
    /// message loop, Application.Idle, open forms and the X11 keyboard table that Click writes.
    /// </summary>
    [CollectionDefinition("WebDesign", DisableParallelization = true)]
    public class WebDesignCollection { }

    /// <summary>A web form document opened in the designer host window (005) on 002's designers.</summary>
    internal sealed class WebDesignSession : IDisposable
    {
        public readonly FormDesignerHost Window;
        public readonly IDesignerHost Host;

        /// <summary>
        /// An empty content opens a new document. Content and name are set before Show so they are
        /// in place when the window loads.
        /// </summary>
        public WebDesignSession(string content = "", string name = "WebForm1")
        {
            Window = new FormDesignerHost();
            Window.InitialDocumentContent = content;
            Window.DocumentName = name;
            Window.Show();
            Application.DoEvents();
            Host = (IDesignerHost)Field(Window, "designerHost");
        }

        public static object Field(object o, string name)
        {
            // Only fields declared on the runtime type itself are found, not private fields of a
            // base class. An unknown name throws NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Call(object o, string method, params object[] args)
        {
            Type t = o.GetType();
            MethodInfo m = null;
            // The On... handlers are protected members declared on base types, so each type is
            // searched in turn. The most derived declaration wins. If no type declares the name, m
            // stays null and Invoke throws.
            for (; m == null && t != null; t = t.BaseType)
                m = t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            m.Invoke(o, args);
        }

        public static void Mouse(Control c, string what, int x, int y, MouseButtons b = MouseButtons.Left, int clicks = 1)
        {
            // The handler is called directly, so no real input is sent and Control.ModifierKeys is
            // unchanged. Click covers that.
            Call(c, "On" + what, new MouseEventArgs(b, clicks, x, y, 0));
            Application.DoEvents();
        }

        /// <summary>Clicks c with Shift or Ctrl held (Mono's X11 keyboard state, which Control.ModifierKeys reads).</summary>
        public static void Click(Control c, Keys modifier, int x = 3, int y = 3)
        {
            // This works only on Mono's X11 driver. 0x10 and 0x11 are the Windows virtual-key
            // codes for Shift and Control, and 0x80 marks a key as down. Any modifier other than
            // Shift is treated as Control.
            object kb = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] keys = (byte[])kb.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kb);
            int vk = modifier == Keys.Shift ? 0x10 : 0x11;
            keys[vk] = 0x80;
            // The finally releases the key so it is not left held for later clicks or tests.
            try { Mouse(c, "MouseDown", x, y); Mouse(c, "MouseUp", x, y); }
            finally { keys[vk] = 0; }
        }

        public IWFormDesigner Designer { get { return (IWFormDesigner)Host.GetDesigner(Host.RootComponent); } }
        public FormProxy Form { get { return Designer.FormProxy; } }
        public MarkingService Marking { get { return Form.MarkingService; } }
        public IMenuCommandService Commands { get { return (IMenuCommandService)Host.GetService(typeof(IMenuCommandService)); } }

        /// <summary>Shows the toolbox category and returns its tool check boxes by text.</summary>
        public Hashtable Tools(string category = ".HTML 4.0")
        {
            object toolbox = Field(Window, "toolbox");
            Control view = (Control)toolbox.GetType().GetProperty("View").GetValue(toolbox, null);
            foreach (Control c in view.Controls)
                if (c is Button && c.Text == category) ((Button)c).PerformClick();
            Hashtable tools = new Hashtable();
            foreach (Control c in ((Control)Field(toolbox, "arrows")).Controls)
                tools[c.Text] = c;
            return tools;
        }

        /// <summary>Picks a tool in the toolbox and clicks the container at (x, y) to place it.</summary>
        public T Place<T>(int x, int y, ContainerView into = null) where T : IComponent
        {
            // A MouseDown on the tool picks it, and a down/up on the container drops it there. A
            // null into means the form.
            Mouse((Control)Tools()[typeof(T).Name], "MouseDown", 2, 2);
            into = into ?? Form;
            Mouse(into, "MouseDown", x, y);
            Mouse(into, "MouseUp", x, y);
            // The placed component must end up as the selection.
            return (T)Marked();
        }

        public ControlView View(IComponent c)
        {
            IDesigner d = Host.GetDesigner(c);
            if (d is IWControlDesigner) return ((IWControlDesigner)d).ControlProxy;
            // A designer of any other kind throws InvalidCastException.
            return ((IWContainerDesinger)d).ContainerProxy;
        }

        public object Marked()
        {
            ICollection sel = ((ISelectionService)Host.GetService(typeof(ISelectionService))).GetSelectedComponents();
            // Returns the first selected component only, or null when nothing is selected.
            foreach (object o in sel) return o;
            return null;
        }

        public void Invoke(CommandID id)
        {
            // A command missing from the service throws NullReferenceException.
            Commands.FindCommand(id).Invoke();
            Application.DoEvents();
        }

        public void Dispose()
        {
            Window.Close();
            Window.Dispose();
        }
    }
}
