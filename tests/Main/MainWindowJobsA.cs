// The main window's project, folder, language and view jobs, each run through the window's own handlers (menus,
// context menus, keys, drag and drop) on a fresh repository under Xvfb; dialogs are answered from a timer.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IWS.Tests.Support;
using Torrerix.IntraWeb.Studio;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;
using static IWS.Tests.Dialogs.DialogDriver;

namespace IWS.Tests.Main
{
    [Collection("DocumentDatabase")]
    public class MainWindowJobsA : IDisposable
    {
        private readonly string settingsDir = Path.Combine(Path.GetTempPath(), "iws-jobsa-" + Guid.NewGuid().ToString("N"));
        private readonly string repository = TestRepository.Create();
        private readonly FormMain form;
        private readonly TreeView tree;
        private readonly ListView list;

        // Project "Site" (1; English and German) with its root (1), "News" (2) holding the page index.html (1, items in
        // both languages) and "Archive" (3); the template "main" (2) in the root; project "Other" (2, root 4).
        // (Creating a project or an HTML document stops at hidden strings, so the rows are laid down here.)
        public MainWindowJobsA()
        {
            TestRepository.RunScript(repository, @"
INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (1, 'English', 'English', 'EN');
INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (2, 'German', 'Deutsch', 'DE');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, INDEXVALUE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (1, NULL, 'site', 'F', '', 0, 'F', 'F', 'F');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, INDEXVALUE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (2, 1, 'News', 'F', '', 1, 'F', 'F', 'F');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, INDEXVALUE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (3, 1, 'Archive', 'F', '', 2, 'F', 'F', 'F');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, INDEXVALUE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (4, NULL, 'other', 'F', '', 0, 'F', 'F', 'F');
INSERT INTO PROJECT (PROJECT_ID, NAME, ROOTFOLDER, DEFAULTLANGUAGE, SHORTNAME) VALUES (1, 'Site', 1, 1, 'site');
INSERT INTO PROJECT (PROJECT_ID, NAME, ROOTFOLDER, DEFAULTLANGUAGE, SHORTNAME) VALUES (2, 'Other', 4, 1, 'other');
INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (1, 1, 1);
INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (2, 1, 2);
INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (3, 2, 1);
INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (1, 2, 'index', '', 1, 'F', 1, 1, 'F', 'F');
INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (2, 1, 'main', '', 4, 'F', 1, 1, 'F', 'F');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (1, 1, 'Home', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 1, 'Y', '');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (2, 1, 'Start', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 2, 'Y', '');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (3, 2, '', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 1, 'Y', '');
SET GENERATOR ""FOLDERGen"" TO 4;
SET GENERATOR ""PROJECTGen"" TO 2;
SET GENERATOR ""LANGUAGEGen"" TO 2;
SET GENERATOR ""PROJECTHASLANGGen"" TO 3;
SET GENERATOR ""DOCGen"" TO 2;
SET GENERATOR ""DOCITEMGen"" TO 3;
");
            Directory.CreateDirectory(settingsDir);
            SettingsManager.SettingsFilePath = Path.Combine(settingsDir, "Settings.xml");
            SettingsManager.LoadSettings();
            SettingsManager.LastRepository = repository;
            SettingsManager.LastProject = 1;
            SettingsManager.ShowTips = false;
            ServerLogic.ClearCaches();
            Assert.True(FormMain.ConnectRepository());
            form = new FormMain();
            form.Show();
            Application.DoEvents();
            tree = Field<TreeView>(form, "folderTree");
            list = Field<ListView>(form, "documentList");
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
            Directory.Delete(settingsDir, true);
            TestRepository.Drop(repository);
        }

        private void Invoke(string AHandler, params object[] AArgs)
        {
            MainWindowTests.Invoke(form, AHandler, AArgs);
        }

        private void Menu(string AField)
        {
            Field<MenuItem>(form, AField).PerformClick();
            Check();
        }

        // F2 on the node, the new name typed into the label's edit box, Enter.
        private void Rename(TreeNode ANode, string AName)
        {
            tree.SelectedNode = ANode;
            Invoke("HandleTreeKeyDown", tree, new KeyEventArgs(Keys.F2));
            tree.Controls.OfType<TextBox>().Single(t => t.Visible).Text = AName;
            ANode.EndEdit(false);
            Application.DoEvents();
        }

        private TreeNode Node(string AText)
        {
            return tree.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == AText);
        }

        [Fact]
        public void Projects_EditProjectsAndRenameTheProject()
        {
            When<EditProjectsForm>(f =>
            {
                Assert.Equal(new[] { "Other", "Site" }, Field<ListBox>(f, "lstProjects").Items.Cast<object>().Select(o => o.ToString()).OrderBy(s => s));
                Click(f, "btnClose");
            });
            Menu("editProjectsMenuItem");
            Assert.Equal("Site", tree.Nodes[0].Text);

            Rename(tree.Nodes[0], "Portal");
            ServerLogic.ClearCaches();
            Assert.Equal("Portal", ServerLogic.GetProject(1).GetName());
        }

        [Fact]
        public void Folders_NewRenameMoveAndDelete()
        {
            tree.SelectedNode = Node("Archive");
            When<NewFolderForm>(f =>
            {
                Field<TextBox>(f, "m_txtFilenames").Text = "2024";
                Field<RadioButton>(f, "rbLastChild").Checked = true;
                Click(f, "btnOK");
            });
            Menu("newFolderMenuItem");
            TreeNode created = Node("Archive").Nodes.Cast<TreeNode>().Single();
            Assert.Equal("2024", created.Text);

            Rename(created, "Old");
            ServerLogic.ClearCaches();
            ServerFolder old = ServerLogic.GetServerFolder(((ServerFolder)created.Tag).FolderId);
            Assert.Equal("Old", old.GetName());
            // with the tree scrolled so that "Archive" is the first visible node
            tree.Dock = DockStyle.None;
            tree.Height = tree.ItemHeight * 2;
            tree.TopNode = Node("Archive");
            Assert.Same(Node("Archive"), tree.TopNode);
            AnswerMessageBox("OK");
            Rename(Node("Archive"), "News");
            Check();
            Assert.Equal("Archive", Node("Archive").Text);
            tree.Dock = DockStyle.Left;
            tree.TopNode = tree.Nodes[0];

            // drag "Old" onto the root
            Invoke("OnTreeDragDrop", tree, DropAt(new DataObject("System.Windows.Forms.TreeNode", created), tree.Nodes[0]));
            Assert.NotNull(Node("Old"));
            Assert.Empty(Node("Archive").Nodes);

            tree.SelectedNode = Node("Old");
            AnswerMessageBox("Yes");
            Invoke("HandleTreeKeyDown", tree, new KeyEventArgs(Keys.Delete));
            Check();
            Assert.Null(Node("Old"));
            ServerLogic.ClearCaches();
            Assert.Equal(new[] { "Archive", "News" }, ServerLogic.GetProject(1).GetFolders().GetFolders().Select(r => r.Name).OrderBy(s => s));
        }

        private DragEventArgs DropAt(IDataObject AData, TreeNode ATarget)
        {
            System.Drawing.Point at = tree.PointToScreen(new System.Drawing.Point(ATarget.Bounds.X + 2, ATarget.Bounds.Y + 2));
            return new DragEventArgs(AData, 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move);
        }

        // Folder properties (default template, RSS), import of a folder tree from disk, move to another project.
        // (The title and the hidden flag are saved through hidden strings, and so is an imported file's content.)
        [Fact]
        public void Folders_PropertiesImportAndMoveToProject()
        {
            tree.SelectedNode = Node("News");
            When<PropertiesForm>(f =>
            {
                When<ExternalTemplatePicker>(p =>
                {
                    ListBox templates = Field<ListBox>(p, "lstTemplates");
                    templates.SelectedIndex = templates.FindStringExact("main");
                    Click(p, "btnOk");
                });
                Click(f, "btnSet");
                Field<CheckBox>(f, "chkDeployRSS").Checked = true;
                Field<TextBox>(f, "txtRSSDescription").Text = "Latest news";
                Click(f, "button2");
            });
            Menu("FolderOptionsMenuItem");
            ServerLogic.ClearCaches();
            ServerFolder news = ServerLogic.GetServerFolder(2);
            Assert.Equal(2, news.GetDefaultTemplate().DocumentKey);
            Assert.True(news.GetDeployRSS());
            Assert.Equal("Latest news", news.GetRSSDescription());

            string source = Path.Combine(settingsDir, "assets");
            Directory.CreateDirectory(Path.Combine(source, "css"));
            tree.SelectedNode = Node("Archive");
            When(f => f.Modal, f =>
            {
                Field<FolderBrowserDialog>(form, "ImportFolderDialog").SelectedPath = source;
                Click(f, "OK");
            });
            Menu("importFolderMenuItem");
            Assert.Equal("css", Node("Archive").Nodes.Cast<TreeNode>().Single(n => n.Text == "assets").Nodes[0].Text);

            tree.SelectedNode = Node("News");
            When<MoveFolderToProjectForm>(f =>
            {
                ComboBox projects = Field<ComboBox>(f, "cbProjects");
                projects.SelectedIndex = projects.FindStringExact("Other");
                Field<TextBox>(f, "txtName").Text = "Press";
                Click(f, "btnOk");
            });
            Menu("moveFolderToProjectMenuItem");
            Assert.Null(Node("News"));
            Assert.Same(tree.Nodes[0], tree.SelectedNode);
            ServerLogic.ClearCaches();
            Assert.NotNull(((ServerFolder)ServerLogic.GetServerFolder(3).GetObject("assets")).GetObject("css"));
            Assert.Equal("Press", ((ServerFolder)ServerLogic.GetProject(2).GetFolders().GetObject("Press")).GetName());
            Assert.Equal(2, ServerLogic.GetServerDoc(1).Project.ProjectKey);
        }

        [Fact]
        public void Languages_OptionsEditAndTheDocumentsItems()
        {
            When<ApplicationOptionsForm>(f =>
            {
                When<LanguageDetailForm>(d =>
                {
                    Assert.Equal("Deutsch", Field<TextBox>(d, "txtNationalName").Text);
                    Field<TextBox>(d, "txtNationalName").Text = "Deutsch (DE)";
                    Click(d, "btnOk");
                });
                ListBox languages = Field<ListBox>(f, "lstLanguages");
                languages.SelectedIndex = languages.FindStringExact("German");
                Click(f, "btnEdit");
                Click(f, "btnOk");
            });
            Menu("settingsMenuItem");
            Assert.Equal("Deutsch (DE)", ServerLogic.GetLanguage(2).NationalName);

            tree.SelectedNode = Node("News");
            list.Items[0].Selected = true;
            Application.DoEvents();
            ListView items = Field<ListView>(form, "FileListView");
            Assert.Equal(new[] { "Home", "Start" }, items.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).OrderBy(s => s));
        }

        [Fact]
        public void ViewsAndHelp_ModesSortToolbarTipAndAbout()
        {
            Menu("menuSmallIcons");
            Assert.Equal(View.SmallIcon, list.View);
            Menu("menuDetails");
            Assert.Equal(View.Details, list.View);

            // the whole project by type, then again in the other direction
            Menu("FlatLayoutMenuItem");
            Invoke("HandleColumnClick", list, new ColumnClickEventArgs(1));
            Assert.Equal(new[] { "News/index", "main" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            Invoke("HandleColumnClick", list, new ColumnClickEventArgs(1));
            Assert.Equal(new[] { "main", "News/index" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            Menu("TreeLayoutMenuItem");
            Menu("FlatLayoutMenuItem");
            Assert.Equal(new[] { "Template", "Document" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

            ToolBar toolbar = Field<ToolBar>(form, "MainToolBar");
            Menu("largeButtonsMenuItem");
            Assert.Same(Field<ImageList>(form, "largeImages"), toolbar.ImageList);
            Menu("smallButtonsMenuItem");
            Assert.Same(Field<ImageList>(form, "smallImages"), toolbar.ImageList);

            SettingsManager.LastTip = 0;
            When<formTipDay>(f => Click(f, "btnClose"));
            Menu("tipsMenuItem");
            When<AboutForm>(f =>
            {
                Assert.StartsWith("Edition: ", Field<Label>(f, "lblRegOrder").Text);
                Assert.StartsWith("Will expire: ", Field<Label>(f, "lblRegDate").Text);
                Click(f, "btnOK");
            });
            Menu("aboutMenuItem");
        }
    }
}
