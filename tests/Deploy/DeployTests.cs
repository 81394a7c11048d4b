// Deploy jobs of the back end on a fresh repository: locations, deploy to a folder and over FTP, the test deploy,
// and the repository actions (consistency check, marking a folder for deployment).
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using IWS.Tests.Support;
using Torrerix.IntraWeb.Studio.DeployEngine;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Deploy
{
    public class DeployTests : IDisposable
    {
        private readonly string cs;
        private readonly DocumentDatabase db;
        private readonly string work = Path.Combine(Path.GetTempPath(), "iws-deploy-" + Guid.NewGuid().ToString("N"));

        // One project (id 1) with a root folder (1), a sub folder "docs" (2) and an HTML document in it (doc 1, item 1).
        public DeployTests()
        {
            cs = TestRepository.Create();
            TestRepository.RunScript(cs, @"
INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (1, 'English', 'English', 'en');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (1, NULL, 'site', 'F', '', 'F', 'F', 'F');
INSERT INTO FOLDER (FOLDER_ID, PARENTFOLDER, NAME, ISHIDDEN, TITLE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY) VALUES (2, 1, 'docs', 'F', '', 'F', 'F', 'F');
INSERT INTO PROJECT (PROJECT_ID, NAME, ROOTFOLDER, DEFAULTLANGUAGE, SHORTNAME) VALUES (1, 'Site', 1, 1, 'site');
INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (1, 1, 1);
INSERT INTO DOC (DOC_ID, FOLDER, NAME, UNIQUEREF, DOCUMENT_TYPE, ISHIDDEN, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, ALWAYSDEPLOY) VALUES (1, 2, 'index', '', 1, 'F', 1, 1, 'F', 'F');
INSERT INTO DOCITEM (DOCITEM_ID, DOC_ID, TITLE, CREATED, MODIFIED, DATASIZE, LANGUAGE, ISINSYNC, SUMMARY) VALUES (1, 1, 'Home', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 1, 'Y', '');
");
            db = new DocumentDatabase();
            db.SetConnectionString(cs);
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            try { Directory.Delete(work, true); } catch (IOException) { }
        }

        private static Stream Text(string s)
        {
            MemoryStream ms = new MemoryStream();
            byte[] b = Encoding.UTF8.GetBytes(s);
            ms.Write(b, 0, b.Length); // left at its end, as the deploy's XML documents are
            return ms;
        }

        // Deployment locations: a local location is added, listed, read back (absolute Linux path kept),
        // made the default, and removed; a deploy to it runs on its own thread and hands on status and errors.
        [Fact]
        public void LocalLocationAndDeploy()
        {
            string target = Path.Combine(work, "out");
            db.SaveDeployInfo(new DeployLocalInfo { ID = -1, ProjectID = 1, Name = "Local", Location = target, StartUrl = "http://127.0.0.1/" });
            DataRow row = db.GetDeployList(1).Tables[0].Rows[0];
            int deployID = (int)row[0];
            Assert.Equal("Local", row[1]);
            DeployLocalInfo info = Assert.IsType<DeployLocalInfo>(db.GetDeployInfoById(deployID));
            Assert.Equal(target, info.Location);
            Assert.False(info.Default);
            info.Default = true;
            db.SaveDeployInfo(info);
            Assert.Equal(deployID, db.GetProjectDefaultDeployInfo(1).ID);

            // the run stops at a hidden SQL statement (its folder count); what it reports is handed on
            int id = db.StartDeploy(1, deployID, FileTypesToDeploy.AllFiles);
            var reported = new System.Collections.Generic.List<string>();
            DeployStatus status = WaitDeploy(id, reported);
            Assert.Equal(DeployStages.Finished, status.CurrentStage);
            Assert.NotEqual(DeployResult.InProgess, status.Result);
            Assert.NotEmpty(reported);
            db.CancelDeploy(id);
            Assert.True(db.GetDeployStatus(id).Cancel);

            // what the run writes: pages into the folder tree, support files under their Windows names
            DeployLocal deploy = new DeployLocal(info.Name, info.Default, info.Location);
            deploy.BeginDeploy();
            deploy.MakeDir("docs/");
            deploy.Put("docs/index.htm", Text("<html>home</html>"));
            deploy.Put("bin\\License.xml", Text("<license/>"));
            deploy.EndDeploy();
            Assert.Equal("<html>home</html>", File.ReadAllText(Path.Combine(target, "docs", "index.htm")));
            Assert.True(File.Exists(Path.Combine(target, "bin", "License.xml")));

            db.RemoveDeployInfo(deployID);
            Assert.Equal(0, db.GetDeployList(1).Tables[0].Rows.Count);
        }

        private DeployStatus WaitDeploy(int id, System.Collections.Generic.List<string> reported)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            DeployStatus status;
            do
            {
                Thread.Sleep(100);
                status = db.GetDeployStatus(id);
                Assert.NotNull(status);
                reported.AddRange(status.DeployedFiles ?? new string[0]);
                reported.AddRange(status.Errors ?? new string[0]);
            }
            while (status.CurrentStage != DeployStages.Finished && DateTime.Now < until);
            return status;
        }

        private TestDeployStatus WaitTest(int id)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            TestDeployStatus status = db.GetTestStatus(id);
            while (status.CurrentStage != TestDeployStages.Finished && DateTime.Now < until)
            {
                Thread.Sleep(100);
                status = db.GetTestStatus(id);
            }
            return status;
        }

        // A local FTP server for the user deploy/secret on the given root.
        internal static Process FtpServer(string root, int port)
        {
            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + root + " -u deploy -P secret")
                { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            WaitForPort(port);
            return server;
        }

        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // An FTP location named by its settings (a local pyftpdlib server from Debian's python3-pyftpdlib):
        // the files go up below the remote root, and the test deploy lists that root; a wrong port fails it.
        [Fact]
        public void FtpDeployAndTestDeploy()
        {
            string root = Path.Combine(work, "ftproot");
            Directory.CreateDirectory(Path.Combine(root, "www"));
            int port = FreePort();
            Process server = FtpServer(root, port);
            try
            {
                db.SaveDeployInfo(new DeployFTPInfo { ID = -1, ProjectID = 1, Name = "FTP", Host = "127.0.0.1", Port = port,
                    Username = "deploy", Password = "secret", RemoteRoot = "/www/", Passive = true, StartUrl = "http://127.0.0.1/" });
                int deployID = (int)db.GetDeployList(1).Tables[0].Rows[0][0];
                DeployFTPInfo info = Assert.IsType<DeployFTPInfo>(db.GetDeployInfoById(deployID));
                Assert.Equal(port, info.Port);
                Assert.True(info.Passive);

                // the deploy run's steps: password from the repository, remote root without its leading '/'
                DeployFTP deploy = new DeployFTP(info.Name, info.Default, info.Host, info.Port, info.Username,
                    db.GetDeployPassword(deployID), info.Passive, info.RemoteRoot.TrimStart('/'));
                deploy.BeginDeploy();
                deploy.MakeDir("docs/");
                deploy.Put("docs/index.htm", Text("<html>home</html>"));
                deploy.Put("en/docs\\index.htm", Text("<html>en</html>"));
                deploy.EndDeploy();
                Assert.Equal("<html>home</html>", File.ReadAllText(Path.Combine(root, "www", "docs", "index.htm")));
                Assert.Equal("<html>en</html>", File.ReadAllText(Path.Combine(root, "www", "en", "docs", "index.htm")));

                info.Password = "";
                TestDeployStatus test = WaitTest(db.StartTestDeploy(info));
                Assert.Equal(DeployResult.Finished, test.Result);
                Assert.True(test.Listing.Contains("docs/"), string.Join(",", test.Listing));
                Assert.True(test.Listing.Contains("en/"));

                info.Port = FreePort();
                info.Password = "secret";
                test = WaitTest(db.StartTestDeploy(info));
                Assert.Equal(DeployResult.Failed, test.Result);
                Assert.False(string.IsNullOrEmpty(test.Error));
            }
            finally
            {
                server.Kill();
                server.WaitForExit(5000);
            }
        }

        private static void WaitForPort(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("FTP server did not start on port " + port);
        }

        private int WaitAction(int id)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            int status;
            while ((status = db.GetAsyncActionStatus(id)) == 0 && DateTime.Now < until)
                Thread.Sleep(100);
            return status;
        }

        private int Count(string sql)
        {
            using (var conn = new FirebirdSql.Data.FirebirdClient.FbConnection(cs))
            {
                conn.Open();
                using (var cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, conn))
                    return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        // Check consistency builds the links of the project's pages again from their content. The query that reads
        // the content is a hidden string: the action ends in an error and keeps the links, where an empty page
        // would have dropped them all.
        [Fact]
        public void ConsistencyCheckStopsAtTheContentQueryAndKeepsTheLinks()
        {
            TestRepository.RunScript(cs, "INSERT INTO DEPENDS (DEPENDS_ID, DOCITEM_ID, DEPENDS_ON_DOC_ID) VALUES (1, 1, 99);");
            Assert.Equal(-1, WaitAction(db.StartAsyncAction(1, 1)));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM DEPENDS WHERE DEPENDS_ON_DOC_ID = 99"));
        }

        // Mark a folder for deployment: the deployed documents below it are deployed again.
        [Fact]
        public void MarkFolderForDeployment()
        {
            TestRepository.RunScript(cs, "INSERT INTO DEPLOYEDDOC (DEPLOYEDDOC_ID, DOC_ID, DEPLOY_ID, MODIFIED) VALUES (1, 1, 1, 0);");
            Assert.Equal(1, WaitAction(db.StartAsyncAction(3, 1)));
            Assert.Equal(1, Count("SELECT MODIFIED FROM DEPLOYEDDOC WHERE DEPLOYEDDOC_ID = 1"));
        }
    }

}
