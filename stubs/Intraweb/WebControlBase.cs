// Stand-in for the IntraWeb .NET runtime (Torrerix.Intraweb, not served by any registry): the base classes of its web
// controls as the designers in 002 call them. A control keeps its bounds, parent, z-order and name, tells listeners of
// changes, and paints itself plainly (a frame and its text) where the runtime would render HTML.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;

namespace Torrerix.Intraweb
{
    public delegate void TParentChangeEvent(Component ASelf, Component AOldParent, Component ANewParent);

    public enum TAlign { None, Client, Left, Right, Top, Bottom }

    /// <summary>Palette (toolbox tab) a control is listed under.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ToolPalette : Attribute
    {
        private string m_name;
        public ToolPalette(string name) { m_name = name; }
        public string ToolPaletteName { get { return m_name; } }
    }

    /// <summary>Told by the form designer once a document has loaded.</summary>
    public interface ILoading
    {
        void Loaded();
    }

    // Markers by which the form designers pick the controls of their HTML flavour.
    public interface IIWHTML40Control { }
    public interface IIWHTML40Component { }
    public interface IIWHTML32Control { }
    public interface IIWHTML32Component { }
    public interface IIWBaseWAPControl { }
    public interface IIWBaseWAPComponent { }

    /// <summary>Delphi-style string list.</summary>
    public class TStrings : StringCollection
    {
        public string get_Strings(int index) { return this[index]; }
    }

    public class TPlatformComponent : Component
    {
        private string m_name;

        public event EventHandler NameChanged;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Name
        {
            get { return m_name != null || Site == null ? m_name : Site.Name; }
            set
            {
                m_name = value;
                if (NameChanged != null) NameChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Non-visual components that lay a form out (shown in the component tray).</summary>
    [Designer("Torrerix.Intraweb.Design.IWComponentDesigner, Torrerix.Intraweb.Design")]
    public class BaseLayoutComponent : TPlatformComponent
    {
    }

    /// <summary>Client-side script of a control: event name to JavaScript text.</summary>
    public class ScriptEvents
    {
        private object m_owner;
        private Hashtable m_values = new Hashtable();
        private TStrings m_names = new TStrings();

        public ScriptEvents(object owner) { m_owner = owner; }

        public TStrings EventNamesList { get { return m_names; } }

        public string get_Values(string name)
        {
            string v = (string)m_values[name];
            return v == null ? "" : v;
        }

        public void set_Values(string name, string value)
        {
            if (value == null || value.Length == 0)
            {
                m_values.Remove(name);
                m_names.Remove(name);
                return;
            }
            m_values[name] = value;
            if (!m_names.Contains(name)) m_names.Add(name);
        }

        public void Assign(ScriptEvents source)
        {
            Destroy();
            if (source == null) return;
            foreach (string name in source.m_names)
                set_Values(name, source.get_Values(name));
        }

        public void Destroy()
        {
            m_values.Clear();
            m_names.Clear();
        }

        public override string ToString() { return "(ScriptEvents)"; }
    }

    [DesignTimeVisible(true), ToolboxItem(false)]
    [Designer("Torrerix.Intraweb.Design.IWControlDesigner, Torrerix.Intraweb.Design")]
    public class NETBaseControl : TPlatformComponent
    {
        private Rectangle m_bounds = new Rectangle(0, 0, 100, 25);
        private NETBaseControl m_parent;
        private int m_zIndex;
        private TAlign m_align;
        private string m_text = "";
        private ScriptEvents m_scriptEvents;

        public event EventHandler LocationChanged;
        public event EventHandler SizeChanged;
        public event TParentChangeEvent OnParentChange;

        public NETBaseControl() { m_scriptEvents = new ScriptEvents(this); }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Left { get { return m_bounds.X; } set { Location = new Point(value, m_bounds.Y); } }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Top { get { return m_bounds.Y; } set { Location = new Point(m_bounds.X, value); } }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Width { get { return m_bounds.Width; } set { Size = new Size(value, m_bounds.Height); } }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Height { get { return m_bounds.Height; } set { Size = new Size(m_bounds.Width, value); } }

        [Category("Layout")]
        public Point Location
        {
            get { return m_bounds.Location; }
            set
            {
                if (m_bounds.Location == value) return;
                m_bounds.Location = value;
                if (LocationChanged != null) LocationChanged(this, EventArgs.Empty);
            }
        }

        [Category("Layout")]
        public Size Size
        {
            get { return m_bounds.Size; }
            set
            {
                if (m_bounds.Size == value) return;
                m_bounds.Size = value;
                if (SizeChanged != null) SizeChanged(this, EventArgs.Empty);
            }
        }

        [Browsable(false), DefaultValue(null)]
        public NETBaseControl Parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent == value) return;
                NETBaseControl old = m_parent;
                m_parent = value;
                if (OnParentChange != null) OnParentChange(this, old, value);
            }
        }

        [Category("Layout"), DefaultValue(0)]
        public int ZIndex { get { return m_zIndex; } set { m_zIndex = value; } }

        [Category("Layout"), DefaultValue(TAlign.None)]
        [Editor("Torrerix.Intraweb.Design.DockEditor, Torrerix.Intraweb.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public TAlign Align { get { return m_align; } set { m_align = value; } }

        [Category("Appearance"), DefaultValue("")]
        public string Text { get { return m_text; } set { m_text = value == null ? "" : value; } }

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor("Torrerix.Intraweb.Design.ScriptEventsEditor, Torrerix.Intraweb.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public ScriptEvents ScriptEvents { get { return m_scriptEvents; } }

        /// <summary>Draws the control at (0,0) of the given surface.</summary>
        public virtual void PaintControl(Graphics g)
        {
            g.FillRectangle(SystemBrushes.Control, 0, 0, Width, Height);
            g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            g.DrawString(Text.Length > 0 ? Text : Name, SystemFonts.DefaultFont, Brushes.Black, 3, 3);
        }
    }

    /// <summary>A control that holds other controls.</summary>
    [Designer("Torrerix.Intraweb.Design.IWContainerDesinger, Torrerix.Intraweb.Design")]
    public class BaseContainer : NETBaseControl
    {
        private Color m_webColor = Color.White;

        [Category("Appearance")]
        public Color WebColor { get { return m_webColor; } set { m_webColor = value; } }

        public override void PaintControl(Graphics g)
        {
            using (Brush b = new SolidBrush(WebColor)) g.FillRectangle(b, 0, 0, Width, Height);
            g.DrawRectangle(Pens.DarkGray, 0, 0, Width - 1, Height - 1);
        }
    }
}
