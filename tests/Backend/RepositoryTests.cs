using System;
using FirebirdSql.Data.FirebirdClient;
using Torrerix.IntraWeb.Studio.DBCheck;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Backend
{
    [Collection("DocumentDatabase")]
    public class RepositoryTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture F;

        public RepositoryTests(BackendFixture f) { F = f; F.Use(); }

        [Fact]
        public void OpenConnection_GivesAnEmptyDatabaseTheSchemaAndItsFirstDeveloper()
        {
            var csb = new FbConnectionStringBuilder(F.ConnectionString);
            // A separate file next to the fixture's database: "x.fdb" becomes "xempty.fdb".
            csb.Database = csb.Database.Replace(".fdb", "empty.fdb");
            string cs = csb.ToString();
            // Page size 8192, forced writes off, and any leftover file from an earlier run is
            // overwritten.
            FbConnection.CreateDatabase(cs, 8192, false, true);
            try
            {
                var db = new DocumentDatabase();
                db.SetConnectionString(cs);
                // The flag is static. Resetting it makes the next OpenConnection check and build
                // the schema of the new database rather than skip the check.
                DocumentDatabase.databaseChecked = false;
                db.CloseConnection(db.OpenConnection());
                // Schema creation must leave the expected version, one developer and the single
                // row of "Dual".
                Assert.Equal(DBChecker.ExpectedDBVersion, db.QueryIntNewConnection("SELECT SYSTEMVER FROM SYSTEMINFO"));
                Assert.Equal(1, db.QueryIntNewConnection("SELECT COUNT(*) FROM DEVELOPER"));
                Assert.Equal(1, db.QueryIntNewConnection("SELECT COUNT(*) FROM \"Dual\""));
            }
            finally
            {
                // Reset again so the check also runs against the fixture's database, then F.Use()
                // runs again as in the constructor.
                DocumentDatabase.databaseChecked = false;
                FbConnection.DropDatabase(cs);
                F.Use();
            }
        }

        [Fact]
        public void OpenConnection_UpgradesAnOlderRepository()
        {
            // Dropping MB and lowering the version makes the repository look like an older one.
            F.Exec("ALTER TABLE DOCITEM DROP MB");
            F.Exec("UPDATE SYSTEMINFO SET SYSTEMVER = 26");
            // Without this reset, OpenConnection would skip the upgrade.
            DocumentDatabase.databaseChecked = false;
            F.Db.CloseConnection(F.Db.OpenConnection());
            // Firebird keeps the column list in RDB$RELATION_FIELDS with upper-case names. The
            // upgrade must add MB back.
            Assert.Equal(1, F.Scalar("SELECT COUNT(*) FROM RDB$RELATION_FIELDS WHERE RDB$RELATION_NAME = 'DOCITEM' AND RDB$FIELD_NAME = 'MB'"));
            Assert.Equal(DBChecker.ExpectedDBVersion, F.Scalar("SELECT SYSTEMVER FROM SYSTEMINFO"));
        }

        [Fact]
        public void Login_RunsAsAnUnregisteredCopy()
        {
            UserInfo user = F.Db.Login("Admin", "Admin");
            Assert.True(user.IsRepositoryAdmin);
            RegistrationInfo reg = F.Db.GetRegistration();
            // Without a registration the copy runs as "Desktop", and the days left are never
            // negative.
            Assert.Equal("Desktop", reg.Edition);
            Assert.False(LicenseManager.HasRegistration());
            Assert.True(reg.DaysUntilExpired >= 0);
            Assert.False(string.IsNullOrEmpty(F.Db.GetVersionString()));
        }
    }
}
