using System;
using FirebirdSql.Data.FirebirdClient;
using IWS.Tests.Support;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Backend
{
    // DocumentDatabase keeps its connection string in a static, as the program does: the back-end tests run one at a time.
    [CollectionDefinition("DocumentDatabase", DisableParallelization = true)]
    public class DocumentDatabaseCollection { }

    // A fresh repository from the shipped schema with one project (root folder, English as its language),
    // made the way the program makes them, and a DocumentDatabase on it.
    public class BackendFixture : IDisposable
    {
        public readonly string ConnectionString = TestRepository.Create();
        internal readonly DocumentDatabase Db = new DocumentDatabase();
        public readonly int LanguageID, ProjectID, RootFolderID;

        public BackendFixture()
        {
            Use();
            LanguageID = Scalar("SELECT GEN_ID(\"LANGUAGEGen\", 1) FROM RDB$DATABASE");
            Exec("INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (" + LanguageID + ", 'English', 'English', 'en')");
            ProjectID = Scalar("SELECT GEN_ID(\"PROJECTGen\", 1) FROM RDB$DATABASE");
            RootFolderID = Scalar("SELECT GEN_ID(\"FOLDERGen\", 1) FROM RDB$DATABASE");
            Exec("INSERT INTO FOLDER (FOLDER_ID, NAME, PARENTFOLDER, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME) VALUES (" + RootFolderID + ", 'Site_Root', NULL, 'F', 'F')");
            Exec("INSERT INTO PROJECT (PROJECT_ID, NAME, SHORTNAME, ROOTFOLDER, DEFAULTLANGUAGE) VALUES (" + ProjectID + ", 'Site', 'site', " + RootFolderID + ", " + LanguageID + ")");
            Exec("INSERT INTO PROJECTHASLANG (PROJECTHASLANG_ID, PROJECT_ID, LANGUAGE_ID) VALUES (GEN_ID(\"PROJECTHASLANGGen\", 1), " + ProjectID + ", " + LanguageID + ")");
        }

        // Points the back end at this repository (the connection string is static).
        public void Use()
        {
            Db.SetConnectionString(ConnectionString);
        }

        public void Exec(string sql)
        {
            TestRepository.RunScript(ConnectionString, sql + ";");
        }

        public int Scalar(string sql)
        {
            using (var conn = new FbConnection(ConnectionString))
            {
                conn.Open();
                using (var cmd = new FbCommand(sql, conn))
                {
                    object o = cmd.ExecuteScalar();
                    return o == null || o == DBNull.Value ? -1 : Convert.ToInt32(o);
                }
            }
        }

        public string Text(string sql)
        {
            using (var conn = new FbConnection(ConnectionString))
            {
                conn.Open();
                using (var cmd = new FbCommand(sql, conn))
                {
                    object o = cmd.ExecuteScalar();
                    return o == null || o == DBNull.Value ? null : o.ToString();
                }
            }
        }

        public void Dispose()
        {
            TestRepository.Drop(ConnectionString);
        }
    }
}
