using FirebirdSql.Data.FirebirdClient;
using IWSLogic;

namespace Torrerix.IntraWeb.Studio.WebService
{

    internal partial class DocumentDatabase
    {
        internal void UpdateProjectName(int aProjectID, string aName)
        {
            this.ValidateName(aName, true);
            FbConnection db = this.OpenConnection();
            try
            {
                FbTransaction transaction = db.BeginTransaction();
                try
                {
                    string str;
                    FbCommand command;
                    str = "UPDATE PROJECT SET NAME = @ANAME WHERE PROJECT_ID = " + aProjectID.ToString();
                    command = new FbCommand(str, db, transaction);
                    command.Parameters.Add("ANAME", FbDbType.VarChar);
                    command.Parameters[0].Value = aName;
                    command.ExecuteNonQuery();
                    command.Dispose();
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                this.CloseConnection(db);
            }
        }

        internal void UpdateProjectShortName(int aProjectID, string aName)
        {
            this.ValidateName(aName, false);
            FbConnection db = this.OpenConnection();
            try
            {
                FbTransaction transaction = db.BeginTransaction();
                try
                {
                    string str;
                    FbCommand command;
                    str = "UPDATE PROJECT SET SHORTNAME = @ASHORTNAME WHERE PROJECT_ID = " + aProjectID.ToString();
                    command = new FbCommand(str, db, transaction);
                    command.Parameters.Add("ASHORTNAME", FbDbType.VarChar);
                    command.Parameters[0].Value = aName;
                    command.ExecuteNonQuery();
                    command.Dispose();
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                this.CloseConnection(db);
            }
        }

        internal void UpdateProjectDescription(int aProjectID, string aDescription)
        {
            FbConnection db = this.OpenConnection();
            try
            {
                FbTransaction transaction = db.BeginTransaction();
                try
                {
                    string str;
                    FbCommand command;
                    str = "UPDATE PROJECT SET EXPORTDIRECTORY = @AFILENAME WHERE PROJECT_ID = " + aProjectID.ToString();
                    command = new FbCommand(str, db, transaction);
                    command.Parameters.Add("AFILENAME", FbDbType.VarChar);
                    command.Parameters[0].Value = aDescription;
                    command.ExecuteNonQuery();
                    command.Dispose();
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                this.CloseConnection(db);
            }
        }

        internal int GetProjectRootFolderId(int aProjectID)
        {
            return GetProject(aProjectID).RootFolderID;
        }

        internal void DeleteProject(int aProjectID)
        {
            ProjectInfo P = GetProject(aProjectID);
            FbConnection FDB = OpenConnection();
            try
            {
                FbTransaction FT = FDB.BeginTransaction();
                try
                {
                    #region delete DeployedDoc

                    //'Clear the DeployedDoc table
                    string SQL = "";
                    SQL = "DELETE FROM " +
                            "  DEPLOYEDDOC " +
                            "WHERE DEPLOY_ID IN (SELECT DEPLOY_ID FROM DEPLOY WHERE PROJECT_ID = @APROJECT)";
                    FbCommand C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = "DELETE FROM DEPLOYEDDOC WHERE DOC_ID IN ( SELECT DOC_ID FROM DOC WHERE PROJECT = @APROJECT )";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();
                    #endregion

                    SQL = StringDecoder.Decrypt("", 1389142947);
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add(StringDecoder.Decrypt("", 1387444272), FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = StringDecoder.Decrypt("", 1426979725);
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add(StringDecoder.Decrypt("", 2066749327), FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = StringDecoder.Decrypt("", 1554915690);
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add(StringDecoder.Decrypt("", 1886598645), FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = "DELETE FROM DEPENDS WHERE DOCITEM_ID IN ( SELECT DOCITEM_ID FROM DOCITEM WHERE DOC_ID IN ( SELECT DOC_ID FROM DOC WHERE PROJECT = @APROJECT ))";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = "DELETE FROM DEPENDS WHERE DEPENDS_ON_DOC_ID IN ( SELECT DOC_ID FROM DOC WHERE PROJECT = @APROJECT )";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    #region reset links
                    SQL = "UPDATE DOC SET TEMPLATE_ID = NULL WHERE TEMPLATE_ID IN (SELECT DOC_ID FROM DOC WHERE PROJECT = @APROJECT)";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = "UPDATE FOLDER SET DEFAULT_TEMPLATE = NULL, INHERITTEMPLATE = 'T' WHERE DEFAULT_TEMPLATE IN (SELECT DOC_ID FROM DOC WHERE PROJECT = @APROJECT)";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();
                    #endregion

                    #region delete Docitems/docs

                    SQL = "DELETE FROM DOCITEM WHERE DOC_ID IN ( SELECT DOC_ID FROM DOC WHERE PROJECT = @APROJECT )";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = "DELETE FROM DOC WHERE PROJECT = @APROJECT";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT", FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    #endregion

                    SQL = StringDecoder.Decrypt("", 922601380);
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add(StringDecoder.Decrypt("", 138423208), FbDbType.Integer);
                    C.Parameters[0].Value = aProjectID;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    FT.Commit();
                }
                catch
                {
                    FT.Rollback();
                    throw;
                }
                RemoveFolder(P.RootFolderID);
            }
            finally
            {
                CloseConnection(FDB);
            }
        }

        internal ProjectInfo CreateProject(string aProjectName, string aShortName, int aLanguageID)
        {
            ValidateName(aProjectName, true);
            ValidateName(aShortName, false);
            CheckWebsiteLicense(true);

            ProjectInfo ret = new ProjectInfo();
            ret.Name = aProjectName;
            ret.ShortName = aShortName;
            ret.DefaultLanguage = aLanguageID;
            ret.IsMultiLanguage = false;

            FbConnection FDB = OpenConnection();
            try
            {
                FbTransaction FT = FDB.BeginTransaction();
                try
                {
                    ret.RootFolderID = NextGeneratorValue("GEN_FOLDER_ID", FT);
                    string SQL = "INSERT INTO FOLDER(FOLDER_ID, NAME, PARENTFOLDER, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME) VALUES " +
                                "(@AID, @ANAME, NULL,'T','T')";

                    FbCommand C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("AID", FbDbType.Integer);
                    C.Parameters.Add("ANAME", FbDbType.VarChar);
                    C.Parameters[0].Value = ret.RootFolderID;
                    C.Parameters[1].Value = aProjectName + "_Root";
                    C.ExecuteNonQuery();
                    C.Dispose();

                    ret.ID = NextGeneratorValue("GEN_PROJECT_ID", FT);
                    SQL = "INSERT INTO PROJECT(" +
                             "PROJECT_ID, " +
                             "ROOTFOLDER, " +
                             "NAME, " +
                             "SHORTNAME, " +
                             "DEFAULTLANGUAGE, " +
                             "SOURCECONVERSION, " +
                             "EXPORTMULTISTRINGS, " +
                             "EXPORTFORMATTING," +
                             "ESCAPEXMLCONTENTS" +
                           ") VALUES (" +
                             "@APROJECT_ID, " +
                             "@APROJECTROOTFOLDER, " +
                             "@ANAME, " +
                             "@ASHORTNAME, " +
                             "@ADEFAULTLANGUAGE, " +
                             "'UTF-8'," +    //default values for these
                             "'T'," +
                             "'NONE'," +
                             "'T'" +
                             ")";
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add("APROJECT_ID", FbDbType.Integer);
                    C.Parameters.Add("ANAME", FbDbType.VarChar);
                    C.Parameters.Add("APROJECTROOTFOLDER", FbDbType.Integer);
                    C.Parameters.Add("ADEFAULTLANGUAGE", FbDbType.Integer);
                    C.Parameters.Add("ASHORTNAME", FbDbType.VarChar);
                    C.Parameters[0].Value = ret.ID;
                    C.Parameters[1].Value = ret.Name;
                    C.Parameters[2].Value = ret.RootFolderID;
                    C.Parameters[3].Value = aLanguageID;
                    C.Parameters[4].Value = ret.ShortName;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    SQL = StringDecoder.Decrypt("", 885963663);
                    C = new FbCommand(SQL, FDB, FT);
                    C.Parameters.Add(StringDecoder.Decrypt("", 1198367889), FbDbType.Integer);
                    C.Parameters.Add(StringDecoder.Decrypt("", 858763463), FbDbType.Integer);
                    C.Parameters.Add(StringDecoder.Decrypt("", 1451781148), FbDbType.Integer);
                    C.Parameters[0].Value = NextGeneratorValue(StringDecoder.Decrypt("", 554161634), FT);
                    C.Parameters[1].Value = ret.ID;
                    C.Parameters[2].Value = ret.DefaultLanguage;
                    C.ExecuteNonQuery();
                    C.Dispose();

                    FT.Commit();
                    return ret;
                }
                catch
                {
                    FT.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(FDB);
            }
        }

        internal string GetProjectDescription(int aProjectID)
        {
            return this.QueryStringNewConnection(StringDecoder.Decrypt("", 1315319949) + aProjectID.ToString());
        }

        internal IDDS OpenDocument(DocInfo doc, string aStringID)
        {
            return this.ResolveDocumentLinks(doc, aStringID, false);
        }
    }
}
