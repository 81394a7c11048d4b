// Stand-in for the IntraWeb .NET runtime (Torrerix.Intraweb, not served by any registry): a web form root and a few
// web controls for the designer's toolbox. Each paints itself plainly; the designers of 002 are named by string in
// DesignerAttribute, so they are reached at run time only, as with the runtime library.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace Torrerix.Intraweb
{
    /// <summary>Root of an HTML 4.0 web form document.</summary>
    [ToolboxItem(false)]
    [Designer("Torrerix.Intraweb.Design.FormDesigner, Torrerix.Intraweb.Design", typeof(IRootDesigner))]
    public class IWAppForm : BaseContainer, ILoading
    {
        private bool m_loaded;

        public IWAppForm()
        {
            Size = new Size(400, 300);
        }

        [Category("Appearance"), DefaultValue("")]
        public string Title { get; set; } = "";

        [Browsable(false)]
        public bool IsLoaded { get { return m_loaded; } }

        public void Loaded() { m_loaded = true; }
    }

    [ToolboxItem(true), ToolPalette(".HTML 4.0")]
    public class IWLabel : NETBaseControl, IIWHTML40Control
    {
        private TFontStyles m_fontStyle;

        [Category("Appearance"), DefaultValue(TFontStyles.None)]
        [Editor("Torrerix.Intraweb.Design.SetEditor, Torrerix.Intraweb.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public TFontStyles FontStyle { get { return m_fontStyle; } set { m_fontStyle = value; } }

        public override void PaintControl(Graphics g)
        {
            g.DrawString(Text.Length > 0 ? Text : Name, SystemFonts.DefaultFont, Brushes.Black, 0, 0);
        }
    }

    [Flags]
    public enum TFontStyles { None = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }

    [ToolboxItem(true), ToolPalette(".HTML 4.0")]
    public class IWButton : NETBaseControl, IIWHTML40Control
    {
        public IWButton() { Size = new Size(75, 25); }
    }

    [ToolboxItem(true), ToolPalette(".HTML 4.0")]
    public class IWEdit : NETBaseControl, IIWHTML40Control
    {
        public IWEdit() { Size = new Size(120, 21); }

        public override void PaintControl(Graphics g)
        {
            g.FillRectangle(Brushes.White, 0, 0, Width, Height);
            g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
            g.DrawString(Text, SystemFonts.DefaultFont, Brushes.Black, 2, 2);
        }
    }

    [ToolboxItem(true), ToolPalette(".HTML 4.0")]
    public class IWListbox : NETBaseControl, IIWHTML40Control
    {
        private TStrings m_items = new TStrings();

        public IWListbox() { Size = new Size(120, 80); }

        [Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("Torrerix.Intraweb.Design.StringListEditor, Torrerix.Intraweb.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public TStrings Items { get { return m_items; } }

        public override void PaintControl(Graphics g)
        {
            g.FillRectangle(Brushes.White, 0, 0, Width, Height);
            g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
            for (int i = 0; i < m_items.Count; i++)
                g.DrawString(m_items[i], SystemFonts.DefaultFont, Brushes.Black, 2, 2 + i * 14);
        }
    }

    /// <summary>A region of the form that holds controls.</summary>
    [ToolboxItem(true), ToolPalette(".HTML 4.0")]
    public class IWRegion : BaseContainer, IIWHTML40Control
    {
        public IWRegion() { Size = new Size(200, 120); WebColor = Color.WhiteSmoke; }
    }

    /// <summary>Lays the form out by HTML templates (non-visual, in the component tray).</summary>
    [ToolboxItem(true), ToolPalette(".HTML 4.0")]
    public class IWLayoutMgrHTML : BaseLayoutComponent
    {
        [Category("Layout"), DefaultValue("")]
        public string Template { get; set; } = "";
    }
}
