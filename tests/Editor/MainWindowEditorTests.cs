// The editor opened from the main window's Edit command on a real document item, with 008's DataProvider.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using IWS.Tests.Support;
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
        private readonly string settingsDir = Path.Combine(Path.GetTempPath(), "iws-editor-main-" + Guid.NewGuid().ToString("N"));
        private readonly string repository = TestRepository.Create();
        private readonly int siteID;
        private readonly ServerDoc page;

        public MainWindowEditorTests()
        {
            Directory.CreateDirectory(settingsDir);
            SettingsManager.SettingsFilePath = Path.Combine(settingsDir, "Settings.xml");
            SettingsManager.LoadSettings();
            SettingsManager.LastRepository = repository;
            ServerLogic.ClearCaches();
            Assert.True(FormMain.ConnectRepository());
            // the project's rows as the main-window tests write them (CreateProject stops at hidden strings)
            int language = Insert("INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (@ID, 'English', 'English', 'en')", "LANGUAGEGen");
            int root = Insert("INSERT INTO FOLDER (FOLDER_ID, NAME, PARENTFOLDER, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME) VALUES (@ID, 'Site_Root', NULL, 'F', 'F')", "FOLDERGen");
            siteID = Insert("INSERT INTO PROJECT (PROJECT_ID, NAME, SHORTNAME, ROOTFOLDER, DEFAULTLANGUAGE) VALUES (@ID, 'Site', 'site', @P0, @P1)", "PROJECTGen", root, language);
            Insert("INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (@ID, @P0, @P1)", "PROJECTHASLANGGen", siteID, language);
            ServerFolder news = ServerLogic.GetProject(siteID).GetFolders().CreateFolder("News");
            page = news.CreateDoc("index.html", DocumentType.HTML);
            ServerLogic.ClearCaches();
        }

        private int Insert(string sql, string generator, params object[] values)
        {
            using (var conn = new FbConnection(repository))
            {
                conn.Open();
                int id;
                using (var gen = new FbCommand("SELECT GEN_ID(\"" + generator + "\", 1) FROM RDB$DATABASE", conn))
                    id = Convert.ToInt32(gen.ExecuteScalar());
                using (var cmd = new FbCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    for (int i = 0; i < values.Length; i++)
                        cmd.Parameters.AddWithValue("@P" + i, values[i]);
                    cmd.ExecuteNonQuery();
                }
                return id;
            }
        }

        public void Dispose()
        {
            Directory.Delete(settingsDir, true);
            TestRepository.Drop(repository);
        }

        private static T MainField<T>(FormMain form, string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void EditCommandOpensTheItemAndSaveStoresItsContent()
        {
            SettingsManager.LastProject = siteID;
            FormMain main = new FormMain();
            main.Show();
            Application.DoEvents();
            HTMLEditorForm editor = null;
            try
            {
                TreeView tree = MainField<TreeView>(main, "folderTree");
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                MainField<ListView>(main, "documentList").Items[0].Selected = true;
                MainField<MenuItem>(main, "runMenuItem").PerformClick();

                DataProvider provider = (DataProvider)Assert.Single(main.FEditors);
                editor = provider.Form;
                Assert.Equal("Site - index", editor.Text);
                Click(editor, "InsertHorizontalRuleItem");
                Click(editor, "SaveFileItem");
                Assert.Equal(Html(editor).GetRawHtml(), Encoding.UTF8.GetString(page.GetDefaultDocItem().GetContent(OutputType.Edit)));
                Assert.Contains("<hr>", Html(editor).GetRawHtml());
            }
            finally
            {
                if (editor != null) editor.Dispose();
                main.Dispose();
            }
        }
    }
}
