// The deploy dialogs under Xvfb on a fresh repository: the locations dialog (add, edit, remove, default) and a
// deploy started from DeploySelectForm, whose DeployForm shows the back end's status.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IWS.Tests.Support;
using Torrerix.IntraWeb.Studio;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;
using static IWS.Tests.Dialogs.DialogDriver;

namespace IWS.Tests.Deploy
{
    [Collection("DocumentDatabase")]
    public class DeployDialogTests
    {
        private readonly ServerProject project;
        private readonly string target = Path.Combine(Path.GetTempPath(), "iws-deploy-" + Guid.NewGuid().ToString("N"));

        public DeployDialogTests()
        {
            string cs = TestRepository.Create();
            TestRepository.RunScript(cs, @"
INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (1, 'English', 'English', 'EN');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (1, NULL, 'site', 'F', '', 'F', 'F', 'F');
INSERT INTO PROJECT (PROJECT_ID, NAME, ROOTFOLDER, DEFAULTLANGUAGE, SHORTNAME) VALUES (1, 'Site', 1, 1, 'site');
INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (1, 1, 1);
");
            SettingsManager.LastRepository = cs;
            FormMain.ConnectRepository();
            ServerLogic.ClearCaches();
            project = ServerLogic.GetProject(1);
        }

        private static void AddLocal(Form AList, string AName, string AFolder)
        {
            When<DeployConfigLocal>(c =>
            {
                Field<TextBox>(c, "txtName").Text = AName;
                Field<TextBox>(c, "txtLocation").Text = AFolder;
                Click(c, "OK");
            });
            Click(AList, "Add Local");
        }

        // Two local locations are added, one is edited (its dialog shows the saved folder) and the other removed;
        // OK saves the chosen default, which the deploy command then finds.
        [Fact]
        public void LocationsAddEditRemoveAndDefault()
        {
            When<DeploymentLocationsForm>(f =>
            {
                AddLocal(f, "A", "/tmp/a");
                AddLocal(f, "B", "/tmp/b");
                ListBox list = Field<ListBox>(f, "lstLocations");
                Assert.Equal("A,B", string.Join(",", list.Items.Cast<object>()));
                When<DeployConfigLocal>(c =>
                {
                    Assert.Equal("/tmp/b", Field<TextBox>(c, "txtLocation").Text);
                    Field<TextBox>(c, "txtName").Text = "B2";
                    Click(c, "OK");
                });
                list.SelectedItem = "B";
                Click(f, "Edit");
                list.SelectedItem = "A";
                Click(f, "Remove");
                Assert.Equal("B2", string.Join(",", list.Items.Cast<object>()));
                Field<ComboBox>(f, "cmbDefaultDeploy").SelectedItem = "B2";
                Click(f, "OK");
            });
            DeploymentLocationsForm.Show(null, project);
            Check();
            DeployLocalInfo saved = Assert.IsType<DeployLocalInfo>(project.GetDefaultDeploy());
            Assert.Equal("B2", saved.Name);
            Assert.Equal("/tmp/b", saved.Location);
            Assert.Single(project.GetDeployList());
        }

        // Test of a saved FTP location, its password masked ("******") in the dialog: it connects with the stored one.
        [Fact]
        public void TestOfSavedFtpLocationUsesStoredPassword()
        {
            Directory.CreateDirectory(Path.Combine(target, "www", "docs"));
            int port = DeployTests.FreePort();
            Process server = DeployTests.FtpServer(target, port);
            try
            {
                DeployFTPInfo info = new DeployFTPInfo { ProjectID = 1, Name = "FTP", Host = "127.0.0.1", Port = port,
                    Username = "deploy", Password = "secret", RemoteRoot = "/www/", Passive = true };
                project.AddDeploy(info);
                string listing = null;
                When<DeployConfigFTP>(c => Click(c, "Test"));
                When(f => f is DeployConfigFTP && Field<Button>(f, "btnTest").Text == "Test" && Field<ListBox>(f, "lstTest").Items.Count > 0, f =>
                {
                    listing = string.Join(",", Field<ListBox>(f, "lstTest").Items.Cast<object>());
                    Click(f, "Cancel");
                });
                new DeployConfigFTP((DeployFTPInfo)project.GetDeploy(info.ID)).ShowDialog();
                Check();
                Assert.EndsWith(",docs/", listing);
            }
            finally
            {
                server.Kill();
                server.WaitForExit(5000);
            }
        }

        // Deploy from DeploySelectForm: DeployForm starts the run and shows its status until the run is finished.
        // (The run stops at a hidden SQL string in DeployProject, so only the reported outcome is checked.)
        [Fact]
        public void DeployFormShowsTheRunsStatus()
        {
            project.AddDeploy(new DeployLocalInfo { ProjectID = 1, Name = "Local", Location = target, Default = true });
            string stage = null;
            int logLines = -1;
            When<DeploySelectForm>(s =>
            {
                When(f => f is DeployForm && Field<Button>(f, "btnCancel").Text == "Close", f =>
                {
                    stage = Field<Label>(f, "lblStage").Text;
                    logLines = Field<ListBox>(f, "lstLog").Items.Count;
                    Click(f, "Close");
                });
                Click(s, "Deploy");
            });
            DeploySelectForm.Deploy(null, project);
            Check();
            Assert.Contains(stage, Enum.GetNames(typeof(DeployResult)));
            Assert.NotEqual(DeployResult.InProgess.ToString(), stage);
            Assert.True(logLines > 0);
        }
    }
}
