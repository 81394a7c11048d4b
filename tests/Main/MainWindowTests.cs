using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using IWS.Tests.Support;
using Torrerix.IntraWeb.Studio;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Main
{
    // The main window started as Main starts it (settings, repository from the LastRepository setting, login, FormMain)
    // on a fresh repository. The back end keeps its connection in statics, so these run with the back-end tests' collection.
    [Collection("DocumentDatabase")]
    public class MainWindowTests : IDisposable
    {
        private readonly string settingsDir = Path.Combine(Path.GetTempPath(), "iws-main-" + Guid.NewGuid().ToString("N"));
        internal readonly string repository = TestRepository.Create();
        internal int siteID, otherID;

        public MainWindowTests()
        {
            Directory.CreateDirectory(settingsDir);
            SettingsManager.SettingsFilePath = Path.Combine(settingsDir, "Settings.xml");
            SettingsManager.LoadSettings();
            SettingsManager.LastRepository = repository;
            // -1 names no project, so each test sets the one it starts with.
            SettingsManager.LastProject = -1;
            // Keeps the tip dialog from blocking the start; only the start-up test turns it on.
            SettingsManager.ShowTips = false;
            ServerLogic.ClearCaches();
            // The back end needs this connection before the folder and document below are created
            // through it.
            Assert.True(FormMain.ConnectRepository());

            // CreateProject stops at hidden strings (its PROJECTHASLANG insert), so the projects' rows are written here
            // as the back-end tests write them; their folders and documents come through the program's classes (an HTML
            // document's first content stops at hidden strings too, in ReplaceFolderLinks, so the document is a plain file).
            int language = Insert("INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (@ID, 'English', 'English', 'en')", "LANGUAGEGen");
            siteID = NewProject("Site", "site", language);
            otherID = NewProject("Other", "other", language);
            ServerFolder news = ServerLogic.GetProject(siteID).GetFolders().CreateFolder("News");
            news.CreateDoc("index.html", DocumentType.Other);
            // Cleared so the window reads the rows from the database.
            ServerLogic.ClearCaches();
        }

        // Inserts a row whose key @ID comes from the generator; gives the key.
        internal int Insert(string sql, string generator, params object[] values)
        {
            // Each call opens its own connection, apart from the back end's static one.
            using (var conn = new FbConnection(repository))
            {
                conn.Open();
                int id;
                // The generator name is quoted because it is mixed case; unquoted, Firebird would
                // look for an upper-case name. RDB$DATABASE has one row, so exactly one key is
                // drawn and the sequence advances past it.
                using (var gen = new FbCommand("SELECT GEN_ID(\"" + generator + "\", 1) FROM RDB$DATABASE", conn))
                    id = Convert.ToInt32(gen.ExecuteScalar());
                using (var cmd = new FbCommand(sql, conn))
                {
                    // @ID is the drawn key, and the values bind as @P0, @P1 and so on, in order.
                    cmd.Parameters.AddWithValue("@ID", id);
                    for (int i = 0; i < values.Length; i++)
                        cmd.Parameters.AddWithValue("@P" + i, values[i]);
                    cmd.ExecuteNonQuery();
                }
                return id;
            }
        }

        private int NewProject(string name, string shortName, int language)
        {
            // Every project's root row has this same name; the project's name is kept in PROJECT.
            int root = Insert("INSERT INTO FOLDER (FOLDER_ID, NAME, PARENTFOLDER, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME) VALUES (@ID, 'Site_Root', NULL, 'F', 'F')", "FOLDERGen");
            int project = Insert("INSERT INTO PROJECT (PROJECT_ID, NAME, SHORTNAME, ROOTFOLDER, DEFAULTLANGUAGE) VALUES (@ID, @P0, @P1, @P2, @P3)", "PROJECTGen", name, shortName, root, language);
            Insert("INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (@ID, @P0, @P1)", "PROJECTHASLANGGen", project, language);
            return project;
        }

        public void Dispose()
        {
            Directory.Delete(settingsDir, true);
            TestRepository.Drop(repository);
        }

        internal static T Field<T>(FormMain form, string name)
        {
            // GetField gives null for an unknown name, so a wrong name fails here with a
            // NullReferenceException.
            return (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        internal static FormMain Start()
        {
            FormMain form = new FormMain();
            form.Show();
            // Lets the load handlers run before the caller looks at the window.
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Start_ShowsProjectTreeAndTheSelectedFolderDocuments()
        {
            SettingsManager.LastProject = siteID;
            SettingsManager.ShowTips = true;
            bool tip = false;
            // Registered before Start because the tip dialog opens during start-up.
            Dialogs.DialogDriver.When<formTipDay>(f => { tip = true; f.Close(); });
            using (FormMain form = Start())
            {
                Assert.True(tip);
                TreeView tree = Field<TreeView>(form, "folderTree");
                ListView list = Field<ListView>(form, "documentList");
                Assert.Equal("Site", tree.Nodes[0].Text);
                Assert.Equal("Site", Field<StatusBarPanel>(form, "statusNamePanel").Text);
                TreeNode news = tree.Nodes[0].Nodes[0];
                Assert.Equal("News", news.Text);
                // Nothing is listed until a folder is selected.
                Assert.Empty(list.Items);

                tree.SelectedNode = news;
                Assert.Equal("index.html", ((ListViewItem)Assert.Single(list.Items)).Text);
                Assert.Equal("HTML File", list.Items[0].SubItems[1].Text);
                form.Close();
            }
        }

        [Fact]
        public void ChooseAnotherProject_ShowsItsTree()
        {
            SettingsManager.LastProject = siteID;
            using (FormMain form = Start())
            {
                // Other is made the last project first, and the assertions expect SelectProject to
                // come back with Other.
                SettingsManager.LastProject = otherID;
                form.SetCurrentProject(SelectProjectForm.SelectProject(form));
                TreeView tree = Field<TreeView>(form, "folderTree");
                Assert.Equal("Other", ((TreeNode)Assert.Single(tree.Nodes)).Text);
                Assert.Empty(tree.Nodes[0].Nodes);
                Assert.Empty(Field<ListView>(form, "documentList").Items);
                form.Close();
            }
        }

        [Fact]
        public void Close_SavesTheSettingsAndTheNextStartRestoresThem()
        {
            SettingsManager.LastProject = otherID;
            using (FormMain form = Start())
            {
                // In the normal state, the width set next is the window's own and is the one that
                // gets saved.
                form.WindowState = FormWindowState.Normal;
                form.Width = 700;
                Field<TreeView>(form, "folderTree").Width = 180;
                Field<ListView>(form, "documentList").Columns[2].Width = 77;
                // Switches the list to List view, which the next start must restore.
                Field<MenuItem>(form, "menuList").PerformClick();
                form.Close();
            }
            Assert.True(File.Exists(SettingsManager.SettingsFilePath));

            // The values are reset before reloading, so the ones asserted below can only come from
            // the saved file.
            SettingsManager.LastProject = -1;
            SettingsManager.FolderTreeWidth = 0;
            SettingsManager.LoadSettings();
            // The reloaded settings name the repository, which is connected again before the next
            // window starts.
            Assert.True(FormMain.ConnectRepository());
            using (FormMain form = Start())
            {
                Assert.Equal("Other", Field<TreeView>(form, "folderTree").Nodes[0].Text);
                Assert.Equal(180, Field<TreeView>(form, "folderTree").Width);
                Assert.Equal(700, form.Width);
                Assert.Equal(77, Field<ListView>(form, "documentList").Columns[2].Width);
                Assert.Equal(View.List, Field<ListView>(form, "documentList").View);
                form.Close();
            }
        }

        internal static void Invoke(FormMain form, string handler, params object[] args)
        {
            // Exceptions from the handler arrive wrapped in a TargetInvocationException.
            typeof(FormMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        [Fact]
        public void FlatLayout_ListsTheWholeProjectByPath()
        {
            SettingsManager.LastProject = siteID;
            using (FormMain form = Start())
            {
                Field<MenuItem>(form, "FlatLayoutMenuItem").PerformClick();
                ListView list = Field<ListView>(form, "documentList");
                // The flat layout hides the tree and lists documents by their path.
                Assert.False(Field<TreeView>(form, "folderTree").Visible);
                Assert.Equal("News/index.html", ((ListViewItem)Assert.Single(list.Items)).Text);
                Field<MenuItem>(form, "TreeLayoutMenuItem").PerformClick();
                // Back in the tree layout, the list stays empty until a folder is selected.
                Assert.Empty(list.Items);
                form.Close();
            }
        }

        [Fact]
        public void DragDocument_ToAnotherFolder()
        {
            SettingsManager.LastProject = siteID;
            using (FormMain form = Start())
            {
                TreeView tree = Field<TreeView>(form, "folderTree");
                ListView list = Field<ListView>(form, "documentList");
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                list.Items[0].Selected = true;
                TreeNode root = tree.Nodes[0];
                Point at = tree.PointToScreen(new Point(root.Bounds.X + 2, root.Bounds.Y + 2));
                // The list's drag data is its ListViewItem under the "IWSPendingList" format,
                // dropped on the root node.
                Invoke(form, "OnTreeDragDrop", tree, new DragEventArgs(new DataObject("IWSPendingList", list.Items[0]), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move));
                Assert.Empty(list.Items);
                tree.SelectedNode = root;
                Assert.Equal("index.html", ((ListViewItem)Assert.Single(list.Items)).Text);
                form.Close();
            }
        }

        [Fact]
        public void ListContextMenu_OffersFolderOrDocumentCommands()
        {
            SettingsManager.LastProject = siteID;
            using (FormMain form = Start())
            {
                Field<TreeView>(form, "folderTree").SelectedNode = Field<TreeView>(form, "folderTree").Nodes[0].Nodes[0];
                Invoke(form, "UpdateMenuState", form, EventArgs.Empty);
                // With a folder and no document selected, folder commands show, and selecting a
                // document swaps them.
                Assert.True(Field<MenuItem>(form, "importMenuItem").Visible);
                Assert.False(Field<MenuItem>(form, "listEditMenuItem").Visible);

                Field<ListView>(form, "documentList").Items[0].Selected = true;
                Invoke(form, "UpdateMenuState", form, EventArgs.Empty);
                Assert.False(Field<MenuItem>(form, "importMenuItem").Visible);
                Assert.True(Field<MenuItem>(form, "listEditMenuItem").Visible);
                // index.html was created as DocumentType.Other, so that type is the one checked.
                Assert.True(Field<MenuItem>(form, "typeOtherMenuItem").Checked);
                form.Close();
            }
        }
    }
}
