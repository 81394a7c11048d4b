using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IntraWebStudio;
using Torrerix.Intraweb;
using Torrerix.Intraweb.Design;
using Xunit;

namespace IWS.Tests.WebDesign
{
    [Collection("WebDesign")]
    public class WebFormDesignerTests
    {
        [Fact]
        public void NewDocumentOpensOnTheWebSurfaceAndTheToolboxListsTheWebControls()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                Assert.IsType<IWAppForm>(s.Host.RootComponent);
                Assert.IsType<FormDesigner>(s.Designer);
                Assert.IsType<Torrerix.Intraweb.Design.DesignSurface>(s.Designer.GetView(ViewTechnology.WindowsForms));
                Assert.True(s.Designer.DesignSurface.IsHandleCreated);
                Hashtable tools = s.Tools();
                foreach (string name in new string[] { "IWButton", "IWLabel", "IWEdit", "IWListbox", "IWRegion", "IWLayoutMgrHTML" })
                    Assert.True(tools.ContainsKey(name), name);
                Assert.True(((IWAppForm)s.Host.RootComponent).IsLoaded);
            }
        }

        [Fact]
        public void ToolboxPickPlacesAControlOnTheGridAndATrayDropAComponent()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                IWButton b = s.Place<IWButton>(21, 30);
                Assert.Same(s.Host.RootComponent, b.Parent);
                Assert.Equal(new Point(24, 32), b.Location);
                Assert.Same(s.Form, s.View(b).Parent);

                IWRegion r = s.Place<IWRegion>(100, 100);
                IWLabel l = s.Place<IWLabel>(10, 10, s.View(r) as ContainerView);
                Assert.Same(r, l.Parent);

                WebDesignSession.Mouse((Control)s.Tools()["IWEdit"], "MouseDown", 2, 2, MouseButtons.Left, 2);
                IWEdit edit = Assert.IsType<IWEdit>(s.Marked());
                Assert.Same(s.Host.RootComponent, edit.Parent);

                WebDesignSession.Mouse((Control)s.Tools()["IWLayoutMgrHTML"], "MouseDown", 2, 2);
                IWComponentTray tray = s.Designer.DesignSurface.ComponentTray;
                WebDesignSession.Mouse(tray, "MouseMove", 5, 5, MouseButtons.None);
                WebDesignSession.Mouse(tray, "MouseUp", 5, 5);
                IWLayoutMgrHTML m = Assert.IsType<IWLayoutMgrHTML>(s.Marked());
                Assert.Contains(tray.Controls.Cast<Control>(), c => ((ComponentProxy)c).Component == m);
                s.Designer.Dispose();   // as at exit: the designer takes its commands off the host's menus
            }
        }

        [Fact]
        public void ClickSelectsAndEscapeSelectsTheParent()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                IWRegion r = s.Place<IWRegion>(100, 100);
                IWButton b = s.Place<IWButton>(8, 8, (ContainerView)s.View(r));
                WebDesignSession.Mouse(s.Form, "MouseDown", 300, 250);
                Assert.Same(s.Host.RootComponent, s.Marked());
                WebDesignSession.Mouse(s.View(b), "MouseDown", 3, 3);
                WebDesignSession.Mouse(s.View(b), "MouseUp", 3, 3);
                Assert.Same(b, s.Marked());
                WebDesignSession.Click(s.View(r), Keys.Shift, 150, 100);
                Assert.Equal(2, s.Marking.getMarkedCount());
                WebDesignSession.Click(s.View(b), Keys.Control);
                Assert.Same(r, s.Marked());
                WebDesignSession.Click(s.View(b), Keys.Control);
                Assert.Equal(2, s.Marking.getMarkedCount());
                WebDesignSession.Call(s.Designer.DesignSurface, "OnKeyPress", new KeyPressEventArgs((char)27));
                Assert.Same(r, s.Marked());
                WebDesignSession.Call(s.Designer.DesignSurface, "OnKeyPress", new KeyPressEventArgs((char)27));
                Assert.Same(s.Host.RootComponent, s.Marked());
            }
        }

        [Fact]
        public void DraggingMovesAndTheHandlesResizeOnTheGrid()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                IWButton b = s.Place<IWButton>(40, 40);
                ControlView v = s.View(b);
                WebDesignSession.Mouse(v, "MouseDown", 5, 5);
                WebDesignSession.Mouse(v, "MouseMove", 18, 15);
                WebDesignSession.Mouse(v, "MouseUp", 18, 15);
                Assert.Equal(new Point(56, 48), b.Location);

                Rectangle r = v.Bounds;
                WebDesignSession.Mouse(s.Form, "MouseDown", r.Right + 2, r.Bottom + 2);
                WebDesignSession.Mouse(s.Form, "MouseMove", r.Right + 22, r.Bottom + 11);
                WebDesignSession.Mouse(s.Form, "MouseUp", r.Right + 22, r.Bottom + 11);
                Assert.Equal(new Size(96, 32), b.Size);
                Assert.Equal(new Point(56, 48), b.Location);

                // dragging the top-left handle past the far corner stops at the least size; right and bottom stay
                r = v.Bounds;
                WebDesignSession.Mouse(s.Form, "MouseDown", r.Left - 4, r.Top - 7);
                WebDesignSession.Mouse(s.Form, "MouseMove", r.Right + 50, r.Bottom + 50);
                WebDesignSession.Mouse(s.Form, "MouseUp", r.Right + 50, r.Bottom + 50);
                Assert.Equal(new Rectangle(r.Right - 5, r.Bottom - 8, 5, 8), new Rectangle(b.Location, b.Size));
            }
        }

        [Fact]
        public void DeleteCutCopyAndPasteThroughTheHostMenu()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                IWButton b = s.Place<IWButton>(16, 16);
                b.Text = "Send";
                MenuItem cut = (MenuItem)WebDesignSession.Field(s.Window, "cutMenuItem");
                MenuItem copy = (MenuItem)WebDesignSession.Field(s.Window, "copyMenuItem");
                MenuItem paste = (MenuItem)WebDesignSession.Field(s.Window, "pasteMenuItem");
                MenuItem delete = (MenuItem)WebDesignSession.Field(s.Window, "deleteMenuItem");

                s.Invoke(StandardCommands.Copy);
                s.Marking.Replace(s.Form);
                s.Invoke(StandardCommands.Paste);
                IWButton copied = Assert.IsType<IWButton>(s.Marked());
                Assert.NotSame(b, copied);
                Assert.Equal("Send", copied.Text);
                Assert.Equal(b.Size, copied.Size);
                Assert.Same(s.Host.RootComponent, copied.Parent);
                Assert.Equal(3, s.Host.Container.Components.Count);
                Assert.Equal("", ((TextBox)WebDesignSession.Field(s.Window, "messageTextBox")).Text);

                delete.PerformClick();
                Assert.Equal(2, s.Host.Container.Components.Count);
                Assert.Single(s.Form.Controls);

                // pasted into the marked container, at its centre
                IWRegion region = s.Place<IWRegion>(100, 100);
                s.Invoke(StandardCommands.Paste);
                IWButton inRegion = Assert.IsType<IWButton>(s.Marked());
                Assert.Same(region, inRegion.Parent);
                Assert.Equal(new Point(region.Width / 2, region.Height / 2), inRegion.Location);
                s.Host.DestroyComponent(inRegion);
                s.Host.DestroyComponent(region);

                s.Marking.Replace(s.View(b));
                cut.PerformClick();
                Assert.Single(s.Host.Container.Components);
                s.Marking.Replace(s.Form);
                paste.PerformClick();
                Assert.Equal("Send", Assert.IsType<IWButton>(s.Marked()).Text);

                // data of the designer's format from elsewhere: only the types that a copy writes are built
                MemoryStream foreign = new MemoryStream();
                new BinaryFormatter().Serialize(foreign, new ForeignData());
                IDesignerSerializationService ds = (IDesignerSerializationService)s.Host.GetService(typeof(IDesignerSerializationService));
                Assert.Throws<SerializationException>(() => { ds.Deserialize(foreign); });
                Assert.False(ForeignData.Built);
            }
        }

        [Serializable]
        private class ForeignData : IDeserializationCallback
        {
            public static bool Built;
            public void OnDeserialization(object sender) { Built = true; }
        }

        [Fact]
        public void AlignCenterSizeSpacingAndGridCommands()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                IWButton a = s.Place<IWButton>(16, 16);
                IWEdit e = s.Place<IWEdit>(64, 80);
                IWLabel primary = s.Place<IWLabel>(120, 40);
                s.Marking.Replace(new ArrayList { s.View(a), s.View(e), s.View(primary) });

                s.Invoke(StandardCommands.AlignLeft);
                Assert.Equal(120, a.Left);
                Assert.Equal(120, e.Left);
                s.Invoke(StandardCommands.SizeToControl);
                Assert.Equal(primary.Size, a.Size);
                Assert.Equal(primary.Size, e.Size);
                s.Invoke(StandardCommands.AlignTop);
                Assert.Equal(40, e.Top);

                s.Marking.Replace(s.View(e));
                s.Invoke(StandardCommands.CenterHorizontally);
                Assert.Equal((s.Form.Width - e.Width) / 2, e.Left);

                s.Marking.Replace(new ArrayList { s.View(a), s.View(primary) });
                a.Location = new Point(16, 16);
                primary.Location = new Point(200, 16);
                s.Invoke(StandardCommands.HorizSpaceConcatenate);
                Assert.Equal(a.Left + a.Width, primary.Left);

                // Every gap on the primary's side grows, not only the one beside it.
                s.Marking.Replace(new ArrayList { s.View(a), s.View(e), s.View(primary) });
                e.Location = new Point(s.View(a).Right + 10, 16);
                primary.Location = new Point(s.View(e).Right + 10, 16);
                s.Invoke(StandardCommands.HorizSpaceIncrease);
                Assert.Equal(15, e.Left - s.View(a).Right);
                Assert.Equal(15, primary.Left - s.View(e).Right);

                PropertyDescriptor grid = TypeDescriptor.GetProperties(s.Host.RootComponent)["GridSize"];
                grid.SetValue(s.Host.RootComponent, new Size(10, 10));
                a.Location = new Point(13, 27);
                s.Marking.Replace(s.View(a));
                s.Invoke(StandardCommands.AlignToGrid);
                Assert.Equal(new Point(10, 30), a.Location);
            }
        }

        [Fact]
        public void BringToFrontAndSendToBack()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                IWButton a = s.Place<IWButton>(16, 16);
                IWButton b = s.Place<IWButton>(24, 24);
                s.Marking.Replace(s.View(a));
                s.Invoke(StandardCommands.BringToFront);
                Assert.True(a.ZIndex > b.ZIndex);
                Assert.Equal(0, s.Form.Controls.GetChildIndex(s.View(a)));
                s.Invoke(StandardCommands.SendToBack);
                Assert.True(a.ZIndex < b.ZIndex);
            }
        }

        [Fact]
        public void PropertyEditorsOfTheWebControls()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                IWListbox list = s.Place<IWListbox>(16, 16);
                IWLabel label = s.Place<IWLabel>(16, 120);
                EditorService svc = new EditorService();

                svc.OnDropDown = c => ((CheckBox)c.Controls.Find("cbLeft", true)[0]).Checked = true;
                Assert.Equal(TAlign.Left, Edit(s, list, "Align", svc));

                svc.OnDropDown = c =>
                {
                    CheckedListBox l = (CheckedListBox)c.Controls[0];
                    WebDesignSession.Call(c, "OnLoad", EventArgs.Empty);
                    l.SetItemChecked(l.Items.IndexOf("Bold"), true);
                    l.SetItemChecked(l.Items.IndexOf("Underline"), true);
                };
                Assert.Equal(TFontStyles.Bold | TFontStyles.Underline, Edit(s, label, "FontStyle", svc));

                svc.OnDialog = f =>
                {
                    WebDesignSession.Call(f, "OnLoad", EventArgs.Empty);
                    ((TextBox)f.Controls.Find("txtText", true)[0]).Text = "red\r\ngreen";
                    ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                Edit(s, list, "Items", svc);
                Assert.Equal(new[] { "red", "green" }, list.Items.Cast<string>());

                svc.OnDialog = f =>
                {
                    WebDesignSession.Call(f, "OnLoad", EventArgs.Empty);
                    ListBox events = (ListBox)f.Controls.Find("lbEvents", true)[0];
                    events.SelectedItem = "onClick";
                    ((TextBox)f.Controls.Find("txtValue", true)[0]).Text = "alert(1);";
                };
                Edit(s, list, "ScriptEvents", svc);
                Assert.Equal("alert(1);", list.ScriptEvents.get_Values("onClick"));
                Assert.Equal(1, list.ScriptEvents.EventNamesList.Count);
            }
        }

        [Fact]
        public void AboutVerbShowsTheAboutBox()
        {
            using (WebDesignSession s = new WebDesignSession())
            {
                DesignerVerb about = null;
                foreach (DesignerVerb v in s.Designer.Verbs)
                    if (v.Enabled) about = v;
                string shown = null;
                EventHandler close = null;
                close = (o, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                        if (f is aboutForm) { shown = f.Controls.Find("Label1", true)[0].Text; f.Close(); Application.Idle -= close; return; }
                };
                Application.Idle += close;
                about.Invoke();
                Assert.Contains(aboutForm.VERSION, shown);
            }
        }

        [Fact]
        public void SaveReloadGenerateCodeAndAssembly()
        {
            string doc;
            using (WebDesignSession s = new WebDesignSession("", "Contact"))
            {
                IWRegion r = s.Place<IWRegion>(80, 80);
                IWButton b = s.Place<IWButton>(8, 16, (ContainerView)s.View(r));
                b.Text = "Send";
                IWListbox list = s.Place<IWListbox>(200, 8);
                list.Items.AddRange(new[] { "red", "green" });
                doc = s.Window.ResultDocumentContent;
                string code = ((RootDesignerLoader)WebDesignSession.Field(s.Window, "designerLoader")).ResultCSCode;
                Assert.Contains("class Contact : Torrerix.Intraweb.IWAppForm", code);
                Assert.Contains("this.iWButton1.Text = \"Send\";", code);
            }
            using (WebDesignSession s = new WebDesignSession(doc, "Contact"))
            {
                IWButton b = Assert.Single(s.Host.Container.Components.OfType<IWButton>());
                IWRegion r = Assert.Single(s.Host.Container.Components.OfType<IWRegion>());
                Assert.Same(r, b.Parent);
                Assert.Equal(new Point(8, 16), b.Location);
                Assert.Same(s.View(r), s.View(b).Parent);
                Assert.Same(s.Form, s.View(r).Parent);
                Assert.Equal(new[] { "red", "green" }, Assert.Single(s.Host.Container.Components.OfType<IWListbox>()).Items.Cast<string>());

                string dll = Path.Combine(Path.GetTempPath(), "webdesign-" + Guid.NewGuid().ToString("N") + ".dll");
                s.Window.GenerateAssembly(dll);
                Assert.True(File.Exists(dll));
                File.Delete(dll);
            }
        }

        private static object Edit(WebDesignSession s, IComponent c, string property, EditorService svc)
        {
            PropertyDescriptor p = TypeDescriptor.GetProperties(c)[property];
            UITypeEditor editor = (UITypeEditor)p.GetEditor(typeof(UITypeEditor));
            Assert.Equal("Torrerix.Intraweb.Design", editor.GetType().Assembly.GetName().Name);
            object value = editor.EditValue(new Context(c, p, s.Host), svc, p.GetValue(c));
            if (!p.IsReadOnly) p.SetValue(c, value);
            return value;
        }

        private class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            public Action<Control> OnDropDown;
            public Action<Form> OnDialog;
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(Control c)
            {
                using (Form f = new Form()) { f.Controls.Add(c); f.Show(); OnDropDown(c); f.Controls.Remove(c); }
            }
            public DialogResult ShowDialog(Form f)
            {
                f.Show(); OnDialog(f); f.Hide();
                return f.DialogResult == DialogResult.None ? DialogResult.OK : f.DialogResult;
            }
        }

        private class Context : ITypeDescriptorContext
        {
            private object m_instance; private PropertyDescriptor m_p; private IServiceProvider m_sp;
            public Context(object i, PropertyDescriptor p, IServiceProvider sp) { m_instance = i; m_p = p; m_sp = sp; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return m_instance; } }
            public PropertyDescriptor PropertyDescriptor { get { return m_p; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type t) { return m_sp.GetService(t); }
        }
    }
}
