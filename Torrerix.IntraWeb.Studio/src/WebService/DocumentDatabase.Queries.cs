namespace Torrerix.IntraWeb.Studio.WebService
{
    using System;
    using System.Data;
    using FirebirdSql.Data.FirebirdClient;

    /// <summary>
    /// Members that the other parts of DocumentDatabase and its clients call and that stand nowhere else.
    /// </summary>
    internal partial class DocumentDatabase
    {
        private static string connectionString;

        private const string FIELD_ID = "ID";
        private const string CHECKBOXON = "T";

        internal int GetCurrentUserId()
        {
            return GetAdminUserId("", "");
        }

        /// <summary>The project whose folder tree holds the folder, -1 for none.</summary>
        internal int GetFolderProjectId(int AFolderID)
        {
            int root = AFolderID;
            for (int parent = AFolderID; parent > 0; parent = QueryIntWithId("SELECT PARENTFOLDER FROM FOLDER WHERE FOLDER_ID = @AID", root))
                root = parent;
            return QueryIntWithId("SELECT PROJECT_ID FROM PROJECT WHERE ROOTFOLDER = @AID", root);
        }

        /// <summary>The subfolders (ID, NAME) of a folder, by their index when ordered.</summary>
        internal IdNameDS GetSubfolders(int AFolderID, bool AOrdered = false)
        {
            return FillIdName(new IdNameDS(), "SELECT FOLDER_ID AS ID, NAME FROM FOLDER WHERE PARENTFOLDER = @AID" + (AOrdered ? " ORDER BY INDEXVALUE, NAME" : ""), AFolderID);
        }

        /// <summary>The documents (ID, NAME) of a folder, by their index when ordered, without the hidden ones when asked.</summary>
        internal IdNameDS GetFolderDocuments(int AFolderID, bool AOrdered = false, bool AOnlyVisible = false)
        {
            return FillIdName(new IdNameDS(), "SELECT DOC_ID AS ID, NAME FROM DOC WHERE FOLDER = @AID" + (AOnlyVisible ? " AND ISHIDDEN <> 'T'" : "") + (AOrdered ? " ORDER BY INDEXVALUE, NAME" : ""), AFolderID);
        }

        /// <summary>The items (DOCITEM_ID) that link to a document, with their titles.</summary>
        internal IdNameDS GetLinksTo(int ADocID)
        {
            return FillIdName(new IdNameDS(), "SELECT DEPENDS.DOCITEM_ID AS ID, DOCITEM.TITLE AS NAME FROM DEPENDS, DOCITEM WHERE DOCITEM.DOCITEM_ID = DEPENDS.DOCITEM_ID AND DEPENDS.DEPENDS_ON_DOC_ID = @AID", ADocID);
        }

        /// <summary>The default-language items (DOCITEM_ID, NAME) of the pages (HTML and managed documents) of a project.</summary>
        internal IdNameDS PageList(int AProjectID)
        {
            return FillIdName(new IdNameDS(), "SELECT DOCITEM.DOCITEM_ID AS ID, DOC.NAME FROM DOC, DOCITEM, PROJECT WHERE DOCITEM.DOC_ID = DOC.DOC_ID AND PROJECT.PROJECT_ID = DOC.PROJECT AND DOCITEM.LANGUAGE = PROJECT.DEFAULTLANGUAGE AND DOC.PROJECT = @AID AND DOC.DOCUMENT_TYPE IN (1, 6)", AProjectID);
        }

        internal int FindProjectIdByName(string AName)
        {
            FbConnection conn = OpenConnection();
            try
            {
                FbTransaction trans = conn.BeginTransaction();
                try
                {
                    FbCommand cmd = new FbCommand("SELECT PROJECT_ID FROM PROJECT WHERE NAME = @ANAME OR SHORTNAME = @ANAME", conn, trans);
                    cmd.Parameters.Add("@ANAME", FbDbType.VarChar).Value = AName;
                    object result = cmd.ExecuteScalar();
                    cmd.Dispose();
                    trans.Commit();
                    return result == null || result == DBNull.Value ? -1 : Convert.ToInt32(result);
                }
                catch
                {
                    trans.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(conn);
            }
        }

        /// <summary>A static deploy has no server that resolves run-time tags: they come out empty.</summary>
        internal string ResolveStaticTag(string ATag)
        {
            return "";
        }

        /// <summary>A folder changed (moved, renamed): its documents are deployed again.</summary>
        internal void NotifyFolderChange(int AKind, int AFolderID, bool ARecursive)
        {
            MarkFolderTreeModified(AFolderID);
        }

        /// <summary>Nothing is cached in the plain back end; SessionDataProvider holds the caches.</summary>
        internal virtual void ClearLoadedData()
        {
        }

        /// <summary>Gives rows written before a column existed the values that new rows get.</summary>
        internal void ConvertLegacyData(bool AOnlyProjects)
        {
            ExecuteSql("UPDATE FOLDER SET ISHIDDEN = 'F' WHERE ISHIDDEN IS NULL");
            if (AOnlyProjects)
                return;
            ExecuteSql("UPDATE DOC SET ISHIDDEN = 'F' WHERE ISHIDDEN IS NULL");
        }

        internal int RepoOwnerExists()
        {
            return QueryIntNewConnection("SELECT COUNT(*) FROM DEVELOPER WHERE ISDBADMIN = 'T'");
        }

        internal int GetReposOwnerDevID()
        {
            return QueryIntNewConnection("SELECT COALESCE(MIN(DEVELOPER_ID), -1) FROM DEVELOPER WHERE ISDBADMIN = 'T'");
        }

        /// <summary>The version of the repository schema (SYSTEMINFO.SYSTEMVER).</summary>
        internal int GetSchemaVersion()
        {
            return QueryIntNewConnection("SELECT SYSTEMVER FROM SYSTEMINFO");
        }

        /// <summary>The first project (lowest id), -1 when there is none.</summary>
        internal int GetCurrentProjectId()
        {
            return QueryIntNewConnection("SELECT COALESCE(MIN(PROJECT_ID), -1) FROM PROJECT");
        }

        /// <summary>The index for a new entry of a folder: the given one, or after the last subfolder or document.</summary>
        internal int ResolveFolderIndex(int AFolderID, int AIndex, bool AFolders)
        {
            if (AIndex >= 0)
                return AIndex;
            return QueryIntWithId(AFolders
                ? "SELECT COALESCE(MAX(INDEXVALUE), 0) + 1 FROM FOLDER WHERE PARENTFOLDER = @AID"
                : "SELECT COALESCE(MAX(INDEXVALUE), 0) + 1 FROM DOC WHERE FOLDER = @AID", AFolderID);
        }

        /// <summary>The first column of the first row of a query on one id; -1 for no row or NULL.</summary>
        private int QueryIntWithId(string ASql, int AID)
        {
            DataTable table = QueryList(ASql, AID).Tables[0];
            return table.Rows.Count == 0 || table.Rows[0][0] == DBNull.Value ? -1 : Convert.ToInt32(table.Rows[0][0]);
        }

        /// <summary>The templates (DOC_ID, NAME) of a project.</summary>
        internal IdNameDS EnumTemplates(int AProjectID)
        {
            return FillIdName(new IdNameDS(), "SELECT DOC_ID AS ID, NAME FROM DOC WHERE PROJECT = @AID AND DOCUMENT_TYPE = 4 ORDER BY NAME", AProjectID);
        }

        /// <summary>The folders and documents below a folder.</summary>
        internal IWSLogic.ProjectTreeDS GetFolderTree(int AFolderID)
        {
            IWSLogic.ProjectTree tree = new IWSLogic.ProjectTree();
            using (ADOPlus.DBConnection conn = new ADOPlus.DBConnection())
            {
                tree.LoadFolder(conn, AFolderID);
            }
            return tree;
        }

        /// <summary>The document by its id; SessionDataProvider caches it under this name too.</summary>
        internal virtual DocInfo GetDocById(int ADocID)
        {
            return LoadDocById(ADocID);
        }

        internal virtual ProjectInfo GetProject(int AProjectID)
        {
            FbConnection conn = OpenConnection();
            try
            {
                FbTransaction trans = conn.BeginTransaction();
                try
                {
                    FbCommand cmd = new FbCommand("SELECT PROJECT_ID, SHORTNAME, NAME, ROOTFOLDER, DEFAULTLANGUAGE, (SELECT COUNT(*) FROM PROJECTHASLANG WHERE PROJECTHASLANG.PROJECT_ID = PROJECT.PROJECT_ID) FROM PROJECT WHERE PROJECT_ID = @AID", conn, trans);
                    cmd.Parameters.Add("@AID", FbDbType.Integer).Value = AProjectID;
                    ProjectInfo info = null;
                    using (FbDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            info = new ProjectInfo();
                            info.ID = reader.GetInt32(0);
                            info.ShortName = reader.IsDBNull(1) ? "" : reader.GetString(1);
                            info.Name = reader.GetString(2);
                            info.RootFolderID = reader.GetInt32(3);
                            info.DefaultLanguage = reader.IsDBNull(4) ? -1 : reader.GetInt32(4);
                            info.IsMultiLanguage = reader.GetInt32(5) > 1;
                        }
                    }
                    cmd.Dispose();
                    trans.Commit();
                    return info;
                }
                catch
                {
                    trans.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(conn);
            }
        }
    }
}
