// The main window's document and editing jobs, each run through the window's own handlers (menus, context menus, keys)
// on the fresh repository of MainWindowTests (project "Site", folder "News" holding the plain file index.html) under
// Xvfb; dialogs are answered from a timer. Jobs that stop at hidden strings (new HTML document, rename, delete, content
// of an import, template, lock/unlock/commit, the designer's and external editor's way in) have no test here.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio;
using Xunit;
using static IWS.Tests.Dialogs.DialogDriver;

namespace IWS.Tests.Main
{
    [Collection("DocumentDatabase")]
    public class MainWindowJobsB : IDisposable
    {
        /// <summary>
        /// The MainWindowTests constructor lays down the repository, the projects Site and Other,
        /// and News with index.html. It is disposed last.
        /// </summary>
        private readonly MainWindowTests main = new MainWindowTests();
        private readonly FormMain form;
        private readonly TreeView tree;
        private readonly ListView list;

        public MainWindowJobsB()
        {
            // The fixture leaves LastProject at -1, so Site is named before the window starts.
            SettingsManager.LastProject = main.siteID;
            form = MainWindowTests.Start();
            tree = MainWindowTests.Field<TreeView>(form, "folderTree");
            list = MainWindowTests.Field<ListView>(form, "documentList");
            // News is selected so the list shows its documents.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
            // Disposed after the window, because closing saves the settings into its directory.
            main.Dispose();
        }

        // Lays down a document in News with its default item (documents with content can't be written through the
        // back end: its content save stops at hidden strings); optionally locked by a developer.
        private int Doc(string AName, int AType, int AIndex, string AContent, int ALockedBy = 0)
        {
            int folder = ((ServerFolder)tree.Nodes[0].Nodes[0].Tag).FolderId;
            // Keys come from the generators, so they can't clash with rows the program writes
            // later.
            int doc = main.Insert("INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (@ID, @P0, @P1, '', @P2, 'F', @P3, @P4, 'F', 'F')",
                "DOCGen", folder, AName, AType, main.siteID, AIndex);
            // With no content, DATA is null and DATASIZE is 0.
            byte[] data = AContent == null ? null : Encoding.UTF8.GetBytes(AContent);
            // The item takes the project's default language. A lock of 0 is written as NULL,
            // meaning no one holds it.
            main.Insert("INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY, DATA, LOCKEDBY) VALUES (@ID, @P0, '', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, @P1, (SELECT DEFAULTLANGUAGE FROM PROJECT WHERE PROJECT_ID = @P2), 'Y', '', @P3, @P4)",
                "DOCITEMGen", doc, data == null ? 0 : data.Length, main.siteID, data, ALockedBy == 0 ? (object)DBNull.Value : ALockedBy);
            return doc;
        }

        private void Reload()
        {
            // Rows written straight to the database show only after the caches are cleared and the
            // tree is rebuilt. News is selected again because the rebuild replaces the nodes.
            ServerLogic.ClearCaches();
            form.SetCurrentProject(ServerLogic.GetProject(main.siteID));
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
        }

        private void Menu(string AField)
        {
            MainWindowTests.Field<MenuItem>(form, AField).PerformClick();
            Check();
        }

        private ListViewItem Item(string AText)
        {
            return list.Items.Cast<ListViewItem>().Single(i => i.Text == AText);
        }

        private void Select(string AText)
        {
            // Every other item is deselected, so at most one item is selected.
            foreach (ListViewItem item in list.Items)
                item.Selected = item.Text == AText;
        }

        private string[] Names()
        {
            // Ordinal order puts capitals first: "New HTML File.html" sorts before "greeting"
            // because 'N' is 78 and 'g' is 103.
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void Documents_NewHtmlFileAndNewItems()
        {
            Menu("newHtmlMenuItem");
            Assert.Equal("HTML File", Item("New HTML File.html").SubItems[1].Text);

            When<NewItemForm>(f =>
            {
                Field<RadioButton>(f, "variableRadioButton").Checked = true;
                Field<TextBox>(f, "titleTextBox").Text = "greeting";
                Click(f, "okButton");
            });
            // The main menu and the list's context menu each add one item.
            Menu("newItemMenuItem");
            When<NewItemForm>(f =>
            {
                Field<RadioButton>(f, "iwFormRadioButton").Checked = true;
                Field<TextBox>(f, "titleTextBox").Text = "order";
                Click(f, "okButton");
            });
            Menu("listNewItemMenuItem");
            Assert.True(Item("greeting").Selected || Item("order").Selected);

            Reload();
            Assert.Equal(new[] { "New HTML File.html", "greeting", "index.html", "order" }, Names());
            Assert.Equal("Variable", Item("greeting").SubItems[1].Text);
            Assert.Equal("Form", Item("order").SubItems[1].Text);
        }

        [Fact]
        public void Documents_SearchThenMoveToTheCurrentFolder()
        {
            Doc("page.php", 6, 1, "<p>Hello world</p>");
            Doc("other.php", 6, 2, "<p>Goodbye</p>");
            // The search starts from the project root.
            Reload();
            tree.SelectedNode = tree.Nodes[0];

            When<InputBox>(f => { Field<TextBox>(f, "txtValue").Text = "hello"; Click(f, "OK"); });
            Menu("listSearchMenuItem");
            // "hello" found the page holding "Hello", and the result is listed with its folder
            // path.
            Assert.Equal(new[] { "News/page.php" }, Names());

            Select("News/page.php");
            // Visibility is set in the menu's update handler, so the handler runs before the flag
            // is read.
            MainWindowTests.Invoke(form, "UpdateMenuState", form, EventArgs.Empty);
            Assert.True(Field<MenuItem>(form, "moveToCurrentFolderMenuItem").Visible);
            // Moves page.php into the current folder, the root.
            Menu("moveToCurrentFolderMenuItem");
            Assert.Equal(new[] { "page.php" }, Names());
            Menu("TreeLayoutMenuItem");
            Reload();
            Assert.Equal(new[] { "index.html", "other.php" }, Names());
            tree.SelectedNode = tree.Nodes[0];
            Assert.Equal(new[] { "page.php" }, Names());
        }

        [Fact]
        public void Documents_PropertiesAndReorderPages()
        {
            Doc("first.php", 6, 1, "<p>1</p>");
            Doc("second.php", 6, 2, "<p>2</p>");
            Reload();

            MainWindowTests.Invoke(form, "UpdateEditMenuState", form, EventArgs.Empty);
            Select("index.html");
            When<PropertiesForm>(f =>
            {
                Assert.Equal("News/index.html", Field<Label>(f, "lblHTTPRef").Text);
                Field<TextBox>(f, "txtDescription").Text = "The start page";
                Click(f, "OK");
            });
            Call(Field<ToolBar>(form, "MainToolBar"), "OnButtonClick", new ToolBarButtonClickEventArgs(Field<ToolBarButton>(form, "propertiesButton")));
            Check();
            Reload();
            Assert.Equal("The start page", ((ServerDoc)Item("index.html").Tag).GetDescription());

            When<PropertiesForm>(f =>
            {
                ListBox files = Field<ListBox>(f, "lstFiles");
                // Only the two documents laid down here are listed, not index.html.
                Assert.Equal(new[] { "first.php", "second.php" }, files.Items.Cast<object>().Select(o => o.ToString()));
                files.SetSelected(1, true);
                // second.php moves above first.php, so their index values in column 3 become 1 and
                // 2.
                Call(f, "btnFileUp_Click", null, null);
                Click(f, "OK");
            });
            Menu("reorderPagesMenuItem");
            Reload();
            Assert.Equal("1", Item("second.php").SubItems[3].Text);
            Assert.Equal("2", Item("first.php").SubItems[3].Text);
        }

        // What force unlock and the rename guard read: who holds an item's lock.
        [Fact]
        public void Editing_TheListShowsWhoLockedAnItem()
        {
            // An item with content and no lock is free; one that another user locked shows that user.
            int bob = main.Insert("INSERT INTO DEVELOPER (DEVELOPER_ID, NAME, DESCRIPTION, USERNAME, USERPASS, EMAIL, ISDBADMIN, ISACTIVE) VALUES (@ID, 'Bob', '', 'bob', 'x', 'bob@example.org', 'F', 'T')", "DEVELOPERGen");
            Doc("site.css", 0, 0, "body { color: red }");
            Doc("menu.js", 0, 0, "var menu;", bob);
            Reload();
            // Column 5 names the holder of the lock, and image 1 marks a locked item.
            Assert.Equal("", Item("site.css").SubItems[5].Text);
            Assert.Equal(0, Item("site.css").ImageIndex);
            Assert.Equal("bob", Item("menu.js").SubItems[5].Text);
            Assert.Equal(1, Item("menu.js").ImageIndex);

            // F2 on the locked item is refused with a word to the user.
            Select("menu.js");
            bool told = false;
            // The message box is matched by its type name and closed, and the flag shows it
            // appeared.
            When(f => f.GetType().Name.Contains("MessageBox"), f => { told = true; f.Close(); });
            MainWindowTests.Invoke(form, "HandleListKeyDown", list, new KeyEventArgs(Keys.F2));
            Check();
            Assert.True(told);
        }
    }
}
