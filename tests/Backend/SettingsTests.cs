using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Backend
{
    // Languages, developers and the deployment locations of a project.
    [Collection("DocumentDatabase")]
    public class SettingsTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture F;

        public SettingsTests(BackendFixture f) { F = f; F.Use(); }

        [Fact]
        public void Language_AddEditAndList()
        {
            // ID -1 marks a new language. SaveLanguage writes the assigned ID back into the
            // object.
            var de = new LanguageInfo { ID = -1, EnglishName = "German", NationalName = "Deutsch", ISOCode = "de" };
            F.Db.SaveLanguage(de);
            Assert.True(de.ID > 0);
            de.NationalName = "Deutsch (DE)";
            // With an ID set, the same call updates the row instead of inserting one.
            F.Db.SaveLanguage(de);
            LanguageInfo read = F.Db.GetLanguage(de.ID);
            Assert.Equal("Deutsch (DE)", read.NationalName);
            // The ISO code is stored in upper case: "de" reads back as "DE", yet lookup by "de"
            // still finds it.
            Assert.Equal("DE", read.ISOCode);
            Assert.Equal(de.ID, F.Db.GetLanguageByCode("de").ID);
            // The list's Name column is taken from EnglishName.
            Assert.Single(F.Db.GetLanguageList().List.Select("ID = " + de.ID + " AND Name = 'German'"));
            Assert.Single(F.Db.GetProjectLanguageList(F.ProjectID).List.Select("ID = " + F.LanguageID));
            // A new language is not attached to the project by saving it.
            Assert.Empty(F.Db.GetProjectLanguageList(F.ProjectID).List.Select("ID = " + de.ID));
        }

        [Fact]
        public void Developer_ListHoldsTheFirstAdmin()
        {
            F.Exec("INSERT INTO DEVELOPER (DEVELOPER_ID, NAME, USERNAME, ISDBADMIN) VALUES (GEN_ID(GDEVELOPER_ID, 1), 'Admin', 'Admin', 'F')");
            Assert.Single(F.Db.GetDeveloperList().List.Select("Name = 'Admin'"));
        }

        [Fact]
        public void DeployLocation_SaveListDefaultAndRemove()
        {
            // Default = true makes this the project's default location, checked below.
            var local = new DeployLocalInfo { ID = -1, Name = "disk", ProjectID = F.ProjectID, Default = true, Location = "/tmp/site", StartUrl = "http://localhost/" };
            F.Db.AddDeployInfo(local);
            var ftp = new DeployFTPInfo { ID = -1, Name = "ftp", ProjectID = F.ProjectID, Host = "127.0.0.1", Port = 2121, Username = "u", Password = "p", RemoteRoot = "/www", Passive = true, StartUrl = "" };
            // With ID -1, SaveDeployInfo inserts like AddDeployInfo and sets ftp.ID.
            F.Db.SaveDeployInfo(ftp);

            Assert.Equal(2, F.Db.GetDeployList(F.ProjectID).List.Count);
            var readFtp = (DeployFTPInfo)F.Db.GetDeployInfoById(ftp.ID);
            Assert.Equal(2121, readFtp.Port);
            Assert.True(readFtp.Passive);
            Assert.Equal("p", F.Db.GetDeployPassword(ftp.ID));
            Assert.Equal(local.ID, F.Db.GetProjectDefaultDeployInfo(F.ProjectID).ID);
            Assert.True((bool)F.Db.LoadProjectTree(F.ProjectID).DeploymentLocation.Select("DeploymentLocationID = " + local.ID)[0]["Default"]);

            // "******" as the password keeps the stored one unchanged, while the other fields are
            // still updated.
            ftp.Password = "******";
            ftp.RemoteRoot = "/site";
            F.Db.SaveDeployInfo(ftp);
            Assert.Equal("p", F.Db.GetDeployPassword(ftp.ID));
            Assert.Equal("/site", ((DeployFTPInfo)F.Db.GetDeployInfoById(ftp.ID)).RemoteRoot);

            F.Db.RemoveDeployInfo(ftp.ID);
            Assert.Equal(1, F.Db.GetDeployList(F.ProjectID).List.Count);
        }
    }
}
