// The main window's dialogs on a fresh repository, under Xvfb: each test opens the dialog through its own entry
// point, types and clicks in it as a user would, and checks what reached the repository.
using System;
using System.Linq;
using System.Windows.Forms;
using IWS.Tests.Support;
using Torrerix.IntraWeb.Studio;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;
using static IWS.Tests.Dialogs.DialogDriver;

namespace IWS.Tests.Dialogs
{
    [Collection("DocumentDatabase")]
    public class DialogTests : IDisposable
    {
        // The dialogs are owned by the main window, as in the program.
        private readonly FormMain main = new FormMain();
        private readonly ServerProject project;
        private readonly ServerFolder root;

        // Project "Site" (English): root folder 1 with the pages a.html and b.html (documents 1, 2) and the template
        // "main" (4), sub folder "docs" (2) with about.html (3).
        // (ServerLogic.CreateProject stops at a hidden string, and creating an HTML document loops in the back end's
        // link resolving, so they are laid down here.)
        public DialogTests()
        {
            string cs = TestRepository.Create();
            TestRepository.RunScript(cs, @"
INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (1, 'English', 'English', 'EN');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (1, NULL, 'site', 'F', '', 'F', 'F', 'F');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (2, 1, 'docs', 'F', '', 'F', 'F', 'F');
INSERT INTO PROJECT (PROJECT_ID, NAME, ROOTFOLDER, DEFAULTLANGUAGE, SHORTNAME) VALUES (1, 'Site', 1, 1, 'site');
INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (1, 1, 1);
INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (1, 1, 'a.html', '', 1, 'F', 1, 1, 'F', 'F');
INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (2, 1, 'b.html', '', 1, 'F', 1, 2, 'F', 'F');
INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (3, 2, 'about.html', '', 1, 'F', 1, 1, 'F', 'F');
INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (4, 1, 'main', '', 4, 'F', 1, 3, 'F', 'F');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (1, 1, 'A', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 1, 'Y', '');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (2, 2, 'B', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 1, 'Y', '');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (3, 3, 'About', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 1, 'Y', '');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (4, 4, '', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 1, 'Y', '');
SET GENERATOR ""FOLDERGen"" TO 2;
SET GENERATOR ""PROJECTGen"" TO 1;
SET GENERATOR ""LANGUAGEGen"" TO 1;
SET GENERATOR ""PROJECTHASLANGGen"" TO 1;
SET GENERATOR ""DOCGen"" TO 4;
SET GENERATOR ""DOCITEMGen"" TO 4;
");
            SettingsManager.LastRepository = cs;
            FormMain.ConnectRepository();
            ServerLogic.ClearCaches();
            project = ServerLogic.GetProject(1);
            root = project.GetFolders();
        }

        public void Dispose()
        {
            main.Dispose();
        }

        // Folder properties: the default template picked from the project's templates (ExternalTemplatePicker).
        // (The folder's title is saved through a hidden string.)
        [Fact]
        public void FolderDefaultTemplateIsPicked()
        {
            ServerFolder folder = ServerLogic.GetServerFolder(2);
            When<PropertiesForm>(f =>
            {
                When<ExternalTemplatePicker>(p =>
                {
                    ListBox list = Field<ListBox>(p, "lstTemplates");
                    list.SelectedIndex = list.FindStringExact("main");
                    Click(p, "btnOk");
                });
                Click(f, "btnSet");
                Click(f, "button2");
            });
            PropertiesForm.Show(null, folder, project);
            Check();
            ServerLogic.ClearCaches();
            Assert.Equal(4, ServerLogic.GetServerFolder(2).GetDefaultTemplate().DocumentKey);
            // the manual page order, whose tab was not opened, is kept
            Assert.Equal(1, ServerLogic.GetServerDoc(3).GetIndex());
        }

        [Fact]
        public void ReorderPagesMovesAPageUp()
        {
            When<PropertiesForm>(f =>
            {
                Field<CheckBox>(f, "chkOrderManual").Checked = true;
                ListBox list = Field<ListBox>(f, "lstFiles");
                Assert.Equal("a.html,b.html", string.Join(",", list.Items.Cast<object>()));
                list.SetSelected(1, true);
                Click(f, "btnUp");
                Click(f, "button2");
            });
            PropertiesForm.ShowReorderPage(null, root);
            Check();
            ServerLogic.ClearCaches();
            Assert.Equal(1, ServerLogic.GetServerDoc(2).GetIndex());
            Assert.Equal(2, ServerLogic.GetServerDoc(1).GetIndex());
        }

        // New item: the dialog's type, name and position, handed on as FormMain.CreateNewItem does.
        [Fact]
        public void NewItemDialogGivesAVariable()
        {
            NewItemForm dlg = new NewItemForm();
            dlg.Folder = root;
            dlg.AllowPosition = false;
            When<NewItemForm>(f =>
            {
                Field<RadioButton>(f, "variableRadioButton").Checked = true;
                Field<TextBox>(f, "titleTextBox").Text = "footer";
                Click(f, "okButton");
            });
            Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            Check();
            Assert.Equal(FileInsertPosition.Sorted, dlg.InsertPosition);
            ServerDoc doc = root.CreateDoc(dlg.Filename, dlg.DocumentType, dlg.Title, -1);
            Assert.Equal(DocumentType.Variable, ServerLogic.GetServerDoc(doc.DocumentKey).GetDocumentType());
            Assert.Equal("footer", doc.GetName());
        }

        [Fact]
        public void OptionsAddLanguage()
        {
            When<ApplicationOptionsForm>(f =>
            {
                When<LanguageDetailForm>(d =>
                {
                    Field<TextBox>(d, "txtEnglishName").Text = "German";
                    Field<TextBox>(d, "txtNationalName").Text = "Deutsch";
                    Field<TextBox>(d, "txtISOCode").Text = "de";
                    Click(d, "btnOk");
                });
                Click(f, "btnAdd");
                Assert.Contains("German", Field<ListBox>(f, "lstLanguages").Items.Cast<object>().Select(o => o.ToString()));
                Click(f, "btnOk");
            });
            new ApplicationOptionsForm().ShowDialog();
            Check();
            Assert.Equal("DE", ServerLogic.GetLanguage(ServerLogic.GetLanguageList().GetIDByValue("German")).ISOCode);
        }

        [Fact]
        public void ExternalEditorIsAddedPerExtension()
        {
            SettingsManager.DocumentEditors.Clear();
            When<EditorsForm>(f =>
            {
                Field<TextBox>(f, "txtName").Text = ".CSS";
                Field<TextBox>(f, "txtValue").Text = "/usr/bin/gedit";
                Click(f, "btnEdit");
                Click(f, "btnRemove");
                Click(f, "btnAdd");
                Click(f, "btnOK");
            });
            new EditorsForm().ShowDialog();
            Check();
            Assert.Equal("/usr/bin/gedit", SettingsManager.GetDocumentEditor(".css"));
            Assert.Single(Field<ListView>(new EditorsForm(), "lvEditors").Items.Cast<ListViewItem>());
        }

        // The hyperlink dialog's file button picks a document of the project (ProjectFilePicker).
        [Fact]
        public void HyperlinkPicksAProjectFile()
        {
            HyperlinkWizard wizard = new HyperlinkWizard(project, root, ServerLogic.GetServerDoc(1));
            // an address opened in a new window, as the HTML editor hands it on (DataProvider.ShowHyperlinkDialog)
            wizard.Fill("http://example.org/", "_blank");
            Assert.True(wizard.InNewWindow);
            // a link whose last segment names a folder is no project file: it is taken as an address
            wizard.Fill("docs", "_blank");
            Assert.True(wizard.InNewWindow);
            wizard.Fill("", "");
            When<HyperlinkWizard>(w =>
            {
                When<ProjectFilePicker>(p =>
                {
                    TreeView tree = Field<TreeView>(p, "tvFolders");
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    ListBox files = Field<ListBox>(p, "lstFiles");
                    Assert.Equal(new[] { "about.html" }, files.Items.Cast<object>().Select(o => o.ToString()));
                    files.SelectedIndex = 0;
                    Click(p, "btnOk");
                });
                Click(w, "cmd_arch");
                Assert.Equal("docs/about.html", Field<TextBox>(w, "text_arch").Text);
                Click(w, "cmdOK");
            });
            Assert.Equal(DialogResult.OK, wizard.ShowDialog());
            Check();
            Assert.Equal(ServerLogic.GetServerDoc(3).GetIWSIdentifier(), wizard.Url);
        }

        [Fact]
        public void TipOfTheDayShowsTheNextTipAndKeepsTheChoice()
        {
            SettingsManager.LastTip = 0;
            SettingsManager.ShowTips = true;
            When<formTipDay>(f =>
            {
                Click(f, "btnNext");
                Field<CheckBox>(f, "chkShowTips").Checked = false;
                Click(f, "btnClose");
            });
            new formTipDay().ShowDialog();
            Check();
            Assert.Equal(2, SettingsManager.LastTip);
            Assert.False(SettingsManager.ShowTips);
        }
    }
}
