// The HTML editor's jobs from the main window's edit command (FormMain.EditDocument / OpenHtmlEditor with 008's
// DataProvider) on a fresh repository. The HTML document's rows are laid down here with SQL: creating an HTML document
// through the back end stops at hidden strings (ReplaceFolderLinks).
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using IWS.Tests.Dialogs;
using IWS.Tests.Main;
using Torrerix.IntraWeb.Studio;
using Torrerix.IntraWeb.Studio.HTMLEditor;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;
using static IWS.Tests.Editor.EditorHost;

namespace IWS.Tests.Editor
{
    [Collection("DocumentDatabase")]
    public class MainWindowEditorTests : IDisposable
    {
        private const string Page = "<html><head><title>t</title></head><body><p>Hello</p></body></html>";
        private readonly MainWindowTests main = new MainWindowTests();
        private readonly string temp = Path.Combine(Path.GetTempPath(), "iws-edmain-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public MainWindowEditorTests()
        {
            Directory.CreateDirectory(temp);
            byte[] data = Encoding.UTF8.GetBytes(Page);
            int doc = main.Insert("INSERT INTO DOC (DOC_ID, NAME, FOLDER, UNIQUEREF, PROJECT, DOCUMENT_TYPE) SELECT @ID, @P0, FOLDER_ID, @P1, @P2, 1 FROM FOLDER WHERE NAME = 'News'", "DOCGen", "page.html", "W0000099S", main.siteID);
            main.Insert("INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, DATASIZE, LANGUAGE, DATA) SELECT @ID, @P0, @P1, @P2, DEFAULTLANGUAGE, @P3 FROM PROJECT WHERE PROJECT_ID = @P4", "DOCITEMGen", doc, "page", data.Length, data, main.siteID);
            ServerLogic.ClearCaches();
            SettingsManager.LastProject = main.siteID;
            FormMain.TempDir = temp;   // CreateUserDataFolder stops at hidden strings (its environment variable names)
        }

        public void Dispose()
        {
            main.Dispose();
            Directory.Delete(temp, true);
        }

        // Starts the main window and selects News/page.html as a user does.
        private static FormMain StartOnPage(out ServerDocItem item)
        {
            FormMain form = MainWindowTests.Start();
            TreeView tree = MainWindowTests.Field<TreeView>(form, "folderTree");
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            ListView list = MainWindowTests.Field<ListView>(form, "documentList");
            foreach (ListViewItem i in list.Items)
                i.Selected = i.Text == "page.html";
            item = ((ServerDoc)typeof(FormMain).GetMethod("GetSelectedDoc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null)).GetDefaultDocItem();
            return form;
        }

        private string StoredContent()
        {
            using (var conn = new FbConnection(main.repository))
            {
                conn.Open();
                using (var cmd = new FbCommand("SELECT DATA FROM DOCITEM D JOIN DOC ON DOC.DOC_ID = D.DOC_ID WHERE DOC.NAME = @N", conn))
                {
                    cmd.Parameters.AddWithValue("@N", "page.html");
                    return Encoding.UTF8.GetString((byte[])cmd.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void EditCommand_StopsAtTheItemLockAndTheWorkingFileBeforeTheEditorOpens()
        {
            ServerDocItem item;
            using (FormMain form = StartOnPage(out item))
            {
                // EditDocument locks the item first: LockDocItem's SQL is a hidden string.
                Assert.Throws<FbException>(() => MainWindowTests.Field<MenuItem>(form, "listEditMenuItem").PerformClick());
                // OpenHtmlEditor, the step after the lock: ExportTempFile renders the item, whose content query is a hidden string.
                var e = Assert.Throws<TargetInvocationException>(() => MainWindowTests.Invoke(form, "OpenHtmlEditor", item));
                Assert.IsType<InvalidOperationException>(e.InnerException);
                Assert.Empty(form.FEditors);
                Assert.False(MainWindowTests.Field<MenuItem>(form, "windowsMenuItem").Visible);
                form.Close();
            }
        }

        [Fact]
        public void EditorOpenedAsOpenHtmlEditorDoes_RegistersWithTheMainWindowEditsSavesAndCloses()
        {
            ServerDocItem item;
            using (FormMain form = StartOnPage(out item))
            {
                // The rest of OpenHtmlEditor, on the working file that ExportTempFile would have written.
                File.WriteAllText(temp + "page.html.txt", StoredContent());
                DataProvider hep = new DataProvider(form.GetCurrentProject(), form.GetCurrentFolder(), item, temp);
                Assert.Throws<FbException>(() => item.Doc().GetPageVariables());   // GetPageVariables's SQL is a hidden string
                HTMLEditorForm.Show(hep, temp + "page.html.txt", "", form, null, item.Doc().GetBuildInVariables(), new IWSStringDictionary());
                HTMLEditorForm editor = hep.Form;
                try
                {
                    Assert.NotNull(editor);
                    Assert.Equal("Site - page", editor.Text);
                    Assert.Same(hep, Assert.Single(form.FEditors));
                    MenuItem window = Assert.Single(MainWindowTests.Field<MenuItem>(form, "windowsMenuItem").MenuItems.Cast<MenuItem>());
                    Assert.Equal(hep.GetDisplayName(), window.Text);
                    Assert.Contains("<p>Hello</p>", Html(editor).GetRawHtml());
                    Click(editor, "SourceViewItem");
                    Assert.Equal(Page, Field<QWhale.Editor.SyntaxEdit>(editor, "sourceEditor").Text);

                    const string edited = "<html><body><p>Edited</p></body></html>";
                    Field<QWhale.Editor.SyntaxEdit>(editor, "sourceEditor").Text = edited;
                    // Save goes to DataProvider.Save, SetContent, SetDocItemContent: the lock check fails, as the lock was never
                    // taken (LockDocItem), and the editor's error report stops in ReportError's hidden strings.
                    Assert.IsType<ActionRequiresLockException>(Assert.ThrowsAny<Exception>(() => hep.Save(edited)).InnerException);
                    Assert.Throws<ArgumentOutOfRangeException>(() => Click(editor, "SaveFileItem"));
                    Assert.Equal(Page, StoredContent());

                    // OK (its save fails as above), then close with the save prompt: both reach SetConfig, whose keys are hidden strings, so
                    // EditorClosing (unlock, unregister) never runs. The handler is called directly: an exception thrown
                    // in the window's own close message would end the test host.
                    editor.DialogResult = DialogResult.Yes;
                    var ok = Assert.Throws<TargetInvocationException>(() => DialogDriver.Call(editor, "HandleFormClosing", editor, new CancelEventArgs()));
                    Assert.IsType<NullReferenceException>(ok.InnerException);
                    bool asked = false;
                    DialogDriver.When(f => f.GetType().Name.Contains("MessageBox"), f => { asked = true; DialogDriver.Click(f, "No"); });
                    editor.DialogResult = DialogResult.None;
                    var close = Assert.Throws<TargetInvocationException>(() => DialogDriver.Call(editor, "HandleFormClosing", editor, new CancelEventArgs()));
                    DialogDriver.Check();
                    Assert.True(asked);
                    Assert.IsType<NullReferenceException>(close.InnerException);
                    Assert.Equal(Page, StoredContent());
                    Assert.Same(hep, Assert.Single(form.FEditors));
                }
                finally
                {
                    editor?.Dispose();
                    form.FEditors.Clear();
                }
                form.Close();
            }
        }
    }
}
