using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Windows.Forms;
using IntraWebStudio;
using Xunit;

namespace IWS.Tests.Designer
{
    /// <summary>
    /// The designer host's jobs on a document whose root is a plain framework component (designed by TestRootDesigner),
    /// so that the compiled design needs no test assembly.
    /// </summary>
    public class FormDesignerHostTests : IDisposable
    {
        private readonly TypeDescriptionProvider provider;

        public FormDesignerHostTests()
        {
            // AddAttributes changes TypeDescriptor for the whole process. It makes
            // TestRootDesigner the root designer of BackgroundWorker until Dispose removes the
            // returned provider.
            provider = TypeDescriptor.AddAttributes(typeof(BackgroundWorker), new DesignerAttribute(typeof(TestRootDesigner), typeof(IRootDesigner)));
        }

        public void Dispose()
        {
            TypeDescriptor.RemoveProvider(provider, typeof(BackgroundWorker));
        }

        /// <summary>
        /// A document is a SOAP-serialized CodeNamespace holding Page1 (base BackgroundWorker) and
        /// an empty InitializeComponent, given as UTF-8 text.
        /// </summary>
        private static string EmptyDocument()
        {
            CodeTypeDeclaration type = new CodeTypeDeclaration("Page1");
            type.BaseTypes.Add(typeof(BackgroundWorker));
            type.Members.Add(new CodeMemberMethod { Name = "InitializeComponent" });
            CodeNamespace ns = new CodeNamespace("IntraWebStudio");
            ns.Types.Add(type);
            MemoryStream stream = new MemoryStream();
            new SoapFormatter().Serialize(stream, ns);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static FormDesignerHost Open(string content)
        {
            FormDesignerHost form = new FormDesignerHost();
            form.InitialDocumentContent = content;
            form.DocumentName = "Page1.cs";  // as the main window names it
            form.Show();
            // DoEvents runs the messages queued by Show before the test touches the form.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// GetField on the runtime type finds only non-public fields declared on that type itself,
        /// not private ones of its bases.
        /// </summary>
        private static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// The declaring type is passed because protected handlers such as OnMouseDown are looked
        /// up on the class that declares them.
        /// </summary>
        private static void Invoke(object o, Type declaring, string method, object args)
        {
            declaring.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { args });
        }

        private static Timer[] Timers(FormDesignerHost form)
        {
            return Get<DesignerHost>(form, "designerHost").Components.OfType<Timer>().ToArray();
        }

        // The toolbox's category button shows its tools; a double click on a tool places it; selection fills the grid.
        private static Timer AddTimerFromToolbox(FormDesignerHost form)
        {
            Control view = Get<Toolbox2>(form, "toolbox").View;
            view.Controls.OfType<Button>().Single(b => b.Text == "Components").PerformClick();
            CheckBox tool = view.Controls.OfType<ScrollableControl>().Single().Controls.OfType<CheckBox>().Single(c => c.Text == "Timer");
            // A click count of 2 is the double click that places the tool.
            Invoke(tool, typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
            Timer timer = Timers(form).Single();
            DesignerHost host = Get<DesignerHost>(form, "designerHost");
            ((ISelectionService)host.GetService(typeof(ISelectionService))).SetSelectedComponents(new object[] { timer }, SelectionTypes.Replace);
            // Setting the value through the property descriptor lets the designer see the change,
            // as an edit in the grid would.
            TypeDescriptor.GetProperties(timer)["Interval"].SetValue(timer, 250);
            return timer;
        }

        [Fact]
        public void AddFromToolbox_SelectAndChangeProperty()
        {
            using (FormDesignerHost form = Open(EmptyDocument()))
            {
                Timer timer = AddTimerFromToolbox(form);
                Assert.Equal("timer1", timer.Site.Name);
                Assert.Same(timer, Get<PropertyGrid>(form, "propertyGrid").SelectedObject);
                Assert.Equal(250, timer.Interval);
            }
        }

        [Fact]
        public void CopyPasteFromMenu_DeleteFromToolbar()
        {
            using (FormDesignerHost form = Open(EmptyDocument()))
            {
                AddTimerFromToolbox(form);
                Get<MenuItem>(form, "copyMenuItem").PerformClick();
                Get<MenuItem>(form, "pasteMenuItem").PerformClick();
                Timer[] timers = Timers(form);
                Assert.Equal(2, timers.Length);
                Assert.Equal(250, timers[1].Interval);
                // The pasted copy keeps Interval and gets the next free name.
                Assert.Equal("timer2", timers[1].Site.Name);

                ToolBar toolBar = Get<ToolBar>(form, "toolBar");
                // OnButtonClick is protected, so the toolbar's click is raised by reflection.
                Invoke(toolBar, typeof(ToolBar), "OnButtonClick", new ToolBarButtonClickEventArgs(Get<ToolBarButton>(form, "deleteToolBarButton")));
                Assert.Single(Timers(form));
            }
        }

        [Fact]
        public void SaveAndReload_GivesSameComponentsAndProperties()
        {
            string content;
            using (FormDesignerHost form = Open(EmptyDocument()))
            {
                AddTimerFromToolbox(form);
                // The content is read while the form is still open.
                content = form.ResultDocumentContent;
            }
            using (FormDesignerHost reloaded = Open(content))
            {
                Timer timer = Timers(reloaded).Single();
                Assert.Equal("timer1", timer.Site.Name);
                Assert.Equal(250, timer.Interval);
            }
        }

        [Fact]
        public void CodeTab_ShowsGeneratedCSharp()
        {
            using (FormDesignerHost form = Open(EmptyDocument()))
            {
                AddTimerFromToolbox(form);
                Get<TabControl>(form, "tabControl").SelectedTab = Get<TabPage>(form, "codeTabPage");
                string code = Get<TextBox>(form, "codeTextBox").Text;
                Assert.Contains("class Page1 : System.ComponentModel.BackgroundWorker", code);
                Assert.Contains("this.timer1.Interval = 250;", code);
            }
        }

        // The compiled design references the runtime library from the installation's Bin folder (here its stand-in).
        [Fact]
        public void GenerateAssembly_FromMenuAndForDeploy()
        {
            // A unique folder keeps parallel or repeated runs from sharing output.
            string dir = Path.Combine(Path.GetTempPath(), "iws-designer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The current directory is process-wide, so the finally block restores it.
            string oldDir = Environment.CurrentDirectory;
            try
            {
                string content;
                using (FormDesignerHost form = Open(EmptyDocument()))
                {
                    AddTimerFromToolbox(form);
                    content = form.ResultDocumentContent;
                    // The menu command writes Output.dll into the current directory.
                    Environment.CurrentDirectory = dir;
                    Get<MenuItem>(form, "menuItem2").PerformClick();
                    Assert.True(File.Exists(Path.Combine(dir, "Output.dll")));
                }
                string output = Path.Combine(dir, "Page1.dll");
                FormDesignerHost.GenerateAssembly(content, Path.Combine(dir, "IWLicense.xml"), output);

                // Loading from bytes leaves the file unlocked, so the folder can be deleted
                // afterwards.
                Type page = Assembly.Load(File.ReadAllBytes(output)).GetType("IntraWebStudio.Page1");
                object instance = Activator.CreateInstance(page);
                Timer timer = (Timer)page.GetField("timer1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(instance);
                Assert.Equal(250, timer.Interval);
                Assert.NotNull(page.GetMethod("InitLicense"));
            }
            finally
            {
                Environment.CurrentDirectory = oldDir;
                Directory.Delete(dir, true);
            }
        }
    }
}
