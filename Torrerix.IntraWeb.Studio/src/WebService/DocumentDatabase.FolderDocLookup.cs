/*
 * Reads folders and documents from a Firebird database and turns their rows into FolderInfo and
 * DocInfo objects. Most lookups open their own connection and transaction, run a parameterised
 * SELECT, and map each row through MapFolder or MapDoc. On success they commit; on any exception
 * they roll back and rethrow, and CloseConnection releases the connection in every case. MapFolder
 * and MapDoc read columns by position, so each SELECT must list its columns in the order those
 * mappers expect. ListChildren gathers a folder's subfolders, documents and document items in one
 * transaction, and ResolvePath walks a relative or rooted path string through repeated folder
 * lookups.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio.WebService
{
    internal partial class DocumentDatabase
    {
        /// <summary>
        /// Returns id and name pairs for every language, sorted by English name; the query itself
        /// is run by QueryIdNameList.
        /// </summary>
        internal IdNameDS GetLanguageList()
        {
            return QueryIdNameList(string.Intern("SELECT LANGUAGE_ID, ENGLISHNAME FROM LANGUAGE ORDER BY ENGLISHNAME"));
        }
        /// <summary>
        /// Looks up one folder by its id inside its own short transaction and returns null when no
        /// row matches.
        /// </summary>
        internal virtual FolderInfo GetFolderById(int AID)
        {
            FolderInfo folderInfo = null;
            FbConnection fbConnection = OpenConnection();
            try
            {
                FbTransaction fbTransaction = fbConnection.BeginTransaction();
                try
                {
                    String commandText = @"SELECT FOLDER_ID, NAME, PARENTFOLDER, ISHIDDEN, TITLE, DEFAULT_TEMPLATE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY, RSSNUMBEROFDOCSTOSHOW, RSSDESCRIPTION, INDEXVALUE, INHERITTEMPLATE FROM FOLDER WHERE FOLDER_ID = @AID";
                    FbCommand fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                    FbParameter fbParameter = fbCommand.Parameters.Add(string.Intern(@"" + "AID" + @""), FbDbType.Integer);
                    fbCommand.Parameters[0].Value = AID;
                    FbDataReader fbDataReader = fbCommand.ExecuteReader();
                    try
                    {
                        // Each row overwrites folderInfo, so if more than one row came back, the
                        // last one would be returned.
                        while (fbDataReader.Read())
                        {
                            folderInfo = MapFolder(fbDataReader);
                        }
                    }
                    finally{
                        // Closing the reader before Commit lets the transaction end with no open
                        // cursor, and this finally block runs even when mapping throws.
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    fbTransaction.Commit();
                }
                catch
                {
                    // Rolling back and then rethrowing lets callers see the original exception,
                    // while the outer finally still closes the connection.
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(fbConnection);
            }
            return folderInfo;
		}
		/// <summary>
		/// Finds a child folder by name under a given parent. UPPER on both sides makes the match
		/// ignore case, so Images finds a folder stored as IMAGES.
		/// </summary>
		internal virtual FolderInfo GetFolderByParentAndName(int AParentFolderID,string AName)
		{
            FolderInfo result = null;
            FbConnection fbConnection = OpenConnection();
			try
			{
				FbTransaction fbTransaction = fbConnection.BeginTransaction();
				try
				{
					String commandText = @"SELECT FOLDER_ID, NAME, PARENTFOLDER, ISHIDDEN, TITLE, DEFAULT_TEMPLATE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY, RSSNUMBEROFDOCSTOSHOW, RSSDESCRIPTION, INDEXVALUE, INHERITTEMPLATE FROM FOLDER WHERE PARENTFOLDER = @APARENTFOLDERID AND UPPER(NAME) = UPPER(@ANAME)";
                    FbCommand fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                    FbParameter fbParameter = fbCommand.Parameters.Add(string.Intern(@"" + "APARENTFOLDERID" + @""), FbDbType.Integer);
					FbParameter fbParameter2 = fbCommand.Parameters.Add(string.Intern(@"" + "ANAME" + @""), FbDbType.VarChar);
					// Values are set by position, so their order must match the Add calls: index 0
					// is the parent id and index 1 is the name.
					fbCommand.Parameters[0].Value = AParentFolderID;
					fbCommand.Parameters[1].Value = AName;
                    FbDataReader fbDataReader = fbCommand.ExecuteReader();
                    try
                    {
                        while (fbDataReader.Read())
                        {
                            result = MapFolder(fbDataReader);
                        }
                    }
                    finally
                    {
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    fbTransaction.Commit();
                }
                catch
                {
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(fbConnection);
            }
            return result;
        }
        /// <summary>
        /// Finds a document in a folder by name, either exactly or ignoring case, depending on
        /// ACaseSensitive. The sixth selected column is the literal NULL, so MapDoc leaves
        /// DefaultDocItemID unset for results returned from here.
        /// </summary>
        internal virtual DocInfo GetDocByFolderAndName(int AFolderID, String AName, bool ACaseSensitive)
        {
            DocInfo result = null;
            FbConnection fbConnection = OpenConnection();
            try
            {
                FbTransaction fbTransaction = fbConnection.BeginTransaction();
                try
                {
                    FbDataReader fbDataReader;
                    FbCommand fbCommand;
                    String commandText;
                    // The two branches differ only in the WHERE clause: an exact NAME compare in
                    // one, and UPPER on both sides in the other.
                    if (ACaseSensitive)
                    {
                        commandText = @"SELECT DOC_ID, NAME, FOLDER, UNIQUEREF, DOCUMENT_TYPE, NULL, DESCRIPTION, ISHIDDEN, TEMPLATE_ID, PROJECT, INDEXVALUE, INCLUDEINRSSFEED FROM DOC WHERE FOLDER = @AFOLDERID AND NAME = @ANAME";
                        fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                        FbParameterCollection fbParameters = fbCommand.Parameters;
                        String str;
                        str = string.Intern(@"" + "AFOLDERID" + @"");
                        fbParameters.Add(str, FbDbType.Integer);
                        FbParameter fbParameter = fbCommand.Parameters.Add(string.Intern(@"" + "ANAME" + @""), FbDbType.VarChar);
                        fbCommand.Parameters[0].Value = AFolderID;
                        fbCommand.Parameters[1].Value = AName;
                        fbDataReader = fbCommand.ExecuteReader();
                    }
                    else
                    {
                        commandText = @"SELECT DOC_ID, NAME, FOLDER, UNIQUEREF, DOCUMENT_TYPE, NULL, DESCRIPTION, ISHIDDEN, TEMPLATE_ID, PROJECT, INDEXVALUE, INCLUDEINRSSFEED FROM DOC WHERE FOLDER = @AFOLDERID AND UPPER(NAME) = UPPER(@ANAME)";
                        fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                        FbParameterCollection fbParameters = fbCommand.Parameters;
                        String str;
                        str = string.Intern(@"" + "AFOLDERID" + @"");
                        fbParameters.Add(str, FbDbType.Integer);
                        FbParameter fbParameter2 = fbCommand.Parameters.Add(string.Intern(@"" + "ANAME" + @""), FbDbType.VarChar);
                        fbCommand.Parameters[0].Value = AFolderID;
                        fbCommand.Parameters[1].Value = AName;
                        fbDataReader = fbCommand.ExecuteReader();
                    }
                    try
                    {
                        // Only the first matching row is mapped; any further rows are ignored.
                        if (fbDataReader.Read())
                        {
                            result = MapDoc(fbDataReader);
                        }
                    }
                    finally
                    {
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    fbTransaction.Commit();
                }
                catch
                {
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(fbConnection);
            }
            return result;
        }
        /// <summary>
        /// Loads a document inside a transaction owned by the caller: it neither commits nor closes
        /// anything, so the caller must do both. The join with DOCITEM and PROJECT keeps only the
        /// item in the project's default language, which fills DefaultDocItemID. A document with no
        /// item in that language, or with no matching project, yields null.
        /// </summary>
        internal virtual DocInfo LoadDocInTransaction(int ADocID, FbTransaction ATransaction)
        {
            DocInfo docInfo = null;
            String commandText = @"SELECT DOC.DOC_ID, DOC.NAME, DOC.FOLDER, DOC.UNIQUEREF, DOC.DOCUMENT_TYPE, DOCITEM.DOCITEM_ID, DOC.DESCRIPTION, DOC.ISHIDDEN, DOC.TEMPLATE_ID, DOC.PROJECT, DOC.INDEXVALUE, DOC.INCLUDEINRSSFEED FROM DOC, DOCITEM, PROJECT WHERE DOC.DOC_ID = @AID AND DOC.DOC_ID = DOCITEM.DOC_ID AND DOCITEM.LANGUAGE = PROJECT.DEFAULTLANGUAGE AND PROJECT.PROJECT_ID = DOC.PROJECT";
            FbCommand fbCommand = new FbCommand(commandText, ATransaction.Connection, ATransaction);
            FbParameter fbParameter = fbCommand.Parameters.Add(string.Intern(@"" + "AID" + @""), FbDbType.Integer);
            fbCommand.Parameters[0].Value = ADocID;
            FbDataReader fbDataReader = fbCommand.ExecuteReader();
            try
            {
                if (fbDataReader.Read())
                {
                    docInfo = MapDoc(fbDataReader);
                }
            }
            finally
            {
                fbDataReader.Close();
                fbCommand.Dispose();
            }
            return docInfo;
        }
        /// <summary>
        /// Wraps LoadDocInTransaction in its own connection and transaction, for callers that have
        /// none open.
        /// </summary>
        internal virtual DocInfo LoadDocById(int ADocID)
        {
            DocInfo result = null;
            FbConnection fbConnection = OpenConnection();
            try
            {
                FbTransaction fbTransaction = fbConnection.BeginTransaction();
                try
                {
                    result = LoadDocInTransaction(ADocID, fbTransaction);
                    fbTransaction.Commit();
                }
                catch
                {
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(fbConnection);
            }
            return result;
        }
        /// <summary>
        /// Uses the same default-language join as LoadDocInTransaction, with ACondition appended
        /// after a final AND as raw SQL text. ACondition must be a complete boolean expression that
        /// may refer to the DOC, DOCITEM and PROJECT tables, for example DOC.UNIQUEREF = 'x'.
        /// </summary>
        internal virtual DocInfo LoadDocByCondition(String ACondition)
        {
            DocInfo result = null;
            FbConnection fbConnection = OpenConnection();
            try
            {
                FbTransaction fbTransaction = fbConnection.BeginTransaction();
                try
                {
                    String commandText = @"SELECT DOC.DOC_ID, DOC.NAME, DOC.FOLDER, DOC.UNIQUEREF, DOC.DOCUMENT_TYPE, DOCITEM.DOCITEM_ID, DOC.DESCRIPTION, DOC.ISHIDDEN, DOC.TEMPLATE_ID, DOC.PROJECT, DOC.INDEXVALUE, DOC.INCLUDEINRSSFEED FROM DOC, DOCITEM, PROJECT WHERE DOC.DOC_ID = DOCITEM.DOC_ID AND DOCITEM.LANGUAGE = PROJECT.DEFAULTLANGUAGE AND PROJECT.PROJECT_ID = DOC.PROJECT AND " + ACondition;
                    FbCommand fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                    // No parameters are bound, so every value must already be written inside
                    // ACondition.
                    FbDataReader fbDataReader = fbCommand.ExecuteReader();
                    try
                    {
                        // Only the first row is used, so a condition that matches many documents
                        // returns whichever row comes first.
                        if (fbDataReader.Read())
                        {
                            result = MapDoc(fbDataReader);
                        }
                    }
                    finally
                    {
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    fbTransaction.Commit();
                }
                catch
                {
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(fbConnection);
            }
            return result;
        }
        /// <summary>
        /// Loads a document by id from DOC alone, without the DOCITEM and PROJECT join, so it also
        /// finds documents that have no default-language item. The NULL sixth column leaves
        /// DefaultDocItemID unset.
        /// </summary>
        internal virtual DocInfo PVT_GetDoc(int ADocID)
        {
            DocInfo result = null;
            FbConnection fbConnection = OpenConnection();
            try
            {
                FbTransaction fbTransaction = fbConnection.BeginTransaction();
                try
                {
                    String commandText = @"SELECT DOC.DOC_ID, DOC.NAME, DOC.FOLDER, DOC.UNIQUEREF, DOC.DOCUMENT_TYPE, NULL, DOC.DESCRIPTION, DOC.ISHIDDEN, DOC.TEMPLATE_ID, DOC.PROJECT, DOC.INDEXVALUE, DOC.INCLUDEINRSSFEED FROM DOC WHERE DOC.DOC_ID = @AID";
                    FbCommand fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                    FbParameter fbParameter = fbCommand.Parameters.Add(string.Intern(@"" + "AID" + @""), FbDbType.Integer);
                    fbCommand.Parameters[0].Value = ADocID;
                    FbDataReader fbDataReader = fbCommand.ExecuteReader();
                    try
                    {
                        if (fbDataReader.Read())
                        {
                            result = MapDoc(fbDataReader);
                        }
                    }
                    finally
                    {
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    fbTransaction.Commit();
                }
                catch
                {
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(fbConnection);
            }
            return result;
        }
        /// <summary>
        /// Builds a FolderInfo from a row whose columns follow the FOLDER SELECT order used
        /// throughout this class, running from 0 for FOLDER_ID up to 12 for INHERITTEMPLATE.
        /// </summary>
        internal FolderInfo MapFolder(FbDataReader dr)
        {
            FolderInfo folder=new FolderInfo();
            folder.ID = dr.GetInt32(0);
            folder.Name = dr.GetString(1);
            // A null parent marks a top-level folder and becomes -1, which ResolvePath relies on
            // when it climbs to the root.
            if (dr.IsDBNull(2))
            {
                folder.ParentFolderID = -1;
            }
            else
            {
                folder.ParentFolderID = dr.GetInt32(2);
            }
            // Flags are stored as one-character text. IsHidden and DeployAsRSS are true only for
            // exactly T, while the two ordering flags are true for anything except F.
            folder.IsHidden = dr.GetString(3) == string.Intern(@"" + "T" + @"");
            folder.Title = dr.GetString(4);
            // Set to true for every folder, without checking the database.
            folder.HasSubFolders = true;
            folder.OrderSubfoldersByName = dr.GetString(6) != string.Intern(@"" + "F" + @"");
            folder.OrderFilesByName = dr.GetString(7) != string.Intern(@"" + "F" + @"");
            folder.DeployAsRSS = dr.GetString(8) == string.Intern(@"" + "T" + @"");
            if (dr.IsDBNull(5))
            {
                folder.DefaultTemplate = 0;//No Default Template ID
            }
            else
            {
                folder.DefaultTemplate = dr.GetInt32(5);
            }
            if (dr.IsDBNull(9))
            {
                // A missing RSS count defaults to 20 documents.
                folder.RSSNumberOfDocs= 20;
            }
            else
            {
                folder.RSSNumberOfDocs=dr.GetInt32(9);
            }
            folder.RSSDescription= dr.GetString(10);
            if (!dr.IsDBNull(11))
            {
                folder.Index= dr.GetInt32(11);
            }
            else
            {
                folder.Index = -1;
            }


            // Null, or any value other than F, counts as inheriting. For example, DEFAULT_TEMPLATE
            // 7 with INHERITTEMPLATE F keeps 7; the same row with INHERITTEMPLATE null or T gives
            // -1; and DEFAULT_TEMPLATE null with F gives 0.
            bool inheritTemplate = true;
            if (!dr.IsDBNull(12))
            {
                inheritTemplate = dr.GetString(12) != string.Intern(@"" + "F" + @"");
            }
            if (inheritTemplate)
            {
                // This overrides the value read from column 5, so -1 means the template is
                // inherited and 0 means the folder has no template of its own.
                folder.DefaultTemplate = -1;
            }
            return folder;
        }
        /// <summary>
        /// Builds a DocInfo from a row in the DOC column order shared by the document queries here;
        /// column 5 is either DOCITEM_ID or a literal NULL, depending on the query.
        /// </summary>
        internal DocInfo MapDoc(FbDataReader dr)
        {
            DocInfo doc = new DocInfo();
            doc.ID=dr.GetInt32(0);
            doc.Name = dr.GetString(1);
            doc.ParentFolderID= dr.GetInt32(2);
            doc.UniqueRef= dr.GetString(3);
            if (!dr.IsDBNull(4))
            {
                doc.DocumentType= ToDocumentType(dr.GetInt32(4));
            }
            else
            {
                doc.DocumentType=DocumentType.HTML;
            }
            // When the value is null, the field is left untouched, so DocInfo keeps whatever value
            // it starts with.
            if (!dr.IsDBNull(5))
            {
                doc.DefaultDocItemID= dr.GetInt32(5);
            }
            if (!dr.IsDBNull(6))
            {
                doc.ShortDescription= dr.GetString(6);
                // Descriptions are cut to 50 characters, so an 80-character description keeps only
                // characters 0 to 49.
                if (doc.ShortDescription.Length > 50)
                {
                    doc.ShortDescription= doc.ShortDescription.Substring(0, 50);
                }
            }
            doc.IsHidden= dr.GetString(7) == string.Intern(@"" + "T" + @"");
            // A null template, project or index each maps to -1.
            if (dr.IsDBNull(8))
            {
                doc.Template= -1;
            }
            else
            {
                doc.Template=dr.GetInt32(8);
            }
            if (dr.IsDBNull(9))
            {
                doc.ProjectID= -1;
            }
            else
            {
                doc.ProjectID= dr.GetInt32(9);
            }
            if (dr.IsDBNull(10))
            {
                doc.Index = -1;
            }
            else
            {
                doc.Index= dr.GetInt32(10);
            }

            // Always set to true here, whatever the row contains.
            doc.ShouldBeDeployed = true;
            // Null counts as included; only exactly F leaves the document out of the feed.
            if (dr.IsDBNull(11))
            {
                doc.IncludeInRSSFeed = true;
            }
            else
            {
                doc.IncludeInRSSFeed= dr.GetString(11) != string.Intern(@"" + "F" + @"");
            }
            return doc;
        }
        /// <summary>
        /// Collects the contents of one folder in a single transaction and returns them as one
        /// mixed array. Subfolders (FolderInfo) come first, then documents (DocInfo), then the
        /// document items built by ReadDocItem. It returns null when all three queries find
        /// nothing.
        /// </summary>
        internal object[] ListChildren(int ALanguageId, int AParentFolderID)
        {
            ArrayList list = new ArrayList();
            FbConnection fbConnection = OpenConnection();
            try
            {
                FbTransaction fbTransaction = fbConnection.BeginTransaction();
                try
                {
                    // Subfolders are sorted by name, ignoring case.
                    String commandText = @"SELECT FOLDER_ID, NAME, PARENTFOLDER, ISHIDDEN, TITLE, DEFAULT_TEMPLATE, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, RSSDEPLOY, RSSNUMBEROFDOCSTOSHOW, RSSDESCRIPTION, INDEXVALUE, INHERITTEMPLATE FROM FOLDER WHERE PARENTFOLDER = @AID ORDER BY UPPER(NAME)";
                    FbCommand fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                    FbParameter fbParameter = fbCommand.Parameters.Add(string.Intern(@"" + "AID" + @""), FbDbType.Integer);
                    fbCommand.Parameters[0].Value = AParentFolderID;
                    FbDataReader fbDataReader = fbCommand.ExecuteReader();
                    try
                    {
                        while (fbDataReader.Read())
                        {
                            list.Add(MapFolder(fbDataReader));
                        }
                    }
                    finally
                    {
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    // Only documents that have an item in their project's default language appear
                    // here, sorted by name and ignoring case.
                    commandText = @"SELECT DOC.DOC_ID, DOC.NAME, DOC.FOLDER, DOC.UNIQUEREF, DOC.DOCUMENT_TYPE, DOCITEM.DOCITEM_ID, DOC.DESCRIPTION, DOC.ISHIDDEN, DOC.TEMPLATE_ID, DOC.PROJECT, DOC.INDEXVALUE, DOC.INCLUDEINRSSFEED FROM DOC, DOCITEM, PROJECT WHERE DOC.FOLDER = @AID AND DOC.DOC_ID = DOCITEM.DOC_ID AND DOCITEM.LANGUAGE = PROJECT.DEFAULTLANGUAGE AND PROJECT.PROJECT_ID = DOC.PROJECT  ORDER BY UPPER(DOC.NAME)";
                    // The same variable is reused for each command; the previous command was
                    // already disposed in its finally block.
                    fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                    FbParameter fbParameter3 = fbCommand.Parameters.Add(string.Intern(@"" + "AID" + @""), FbDbType.Integer);
                    fbCommand.Parameters[0].Value = AParentFolderID;
                    fbDataReader = fbCommand.ExecuteReader();
                    try
                    {
                        while (fbDataReader.Read())
                        {
                            list.Add(MapDoc(fbDataReader));
                        }
                    }
                    finally
                    {
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    // Unlike the document query, this one returns items in every language, in no
                    // set order, for all documents in the folder. An item can therefore appear
                    // whose document was not listed above, because that document has no
                    // default-language item.
                    commandText = @"SELECT DOCITEM.DOCITEM_ID, DOCITEM.DOC_ID, NULL, DOCITEM.TITLE, DOCITEM.CREATED, DOCITEM.MODIFIED, DOCITEM.DATASIZE, DOCITEM.LOCKEDBY, DOCITEM.LANGUAGE, DOCITEM.ISINSYNC, DOCITEM.SUMMARY FROM DOCITEM,DOC WHERE DOCITEM.DOC_ID = DOC.DOC_ID AND DOC.FOLDER = @AID";
                    fbCommand = new FbCommand(commandText, fbConnection, fbTransaction);
                    FbParameter fbParameter4 = fbCommand.Parameters.Add(string.Intern(@"" + "AID" + @""), FbDbType.Integer);
                    fbCommand.Parameters[0].Value = AParentFolderID;
                    fbDataReader = fbCommand.ExecuteReader();
                    try
                    {
                        while (fbDataReader.Read())
                        {
                            list.Add(ReadDocItem(fbDataReader));
                        }
                    }
                    finally
                    {
                        fbDataReader.Close();
                        fbCommand.Dispose();
                    }
                    fbTransaction.Commit();
                }
                catch
                {
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(fbConnection);
            }
            // An empty folder yields null rather than an empty array, so callers must check for
            // null.
            if (list.Count > 0)
            {
                return (object[])(list.ToArray(typeof(object)));
            }
            return null;
        }
        /// <summary>
        /// Resolves a folder path relative to AParent, handling one segment per recursive call. It
        /// returns the folder named by the last segment, or null when any step is missing. For
        /// example, from folder 12 whose parent is 5, ../img/icons loads folder 5, finds the
        /// subfolder img under it, and returns the folder named icons under img.
        /// </summary>
        internal FolderInfo ResolvePath(int ADocID, FolderInfo AParent, string APath)
        {
            string path = APath;
            // Leading ./ segments are dropped repeatedly, so ././a becomes a.
            while (path.StartsWith("./"))
            {
                path = path.Substring(2);
            }
            // Only one ../ is removed here; the recursive call handles any further ones, so
            // ../../a climbs two levels.
            if (path.StartsWith("../"))
            {
                path = path.Substring(3);
                FolderInfo parentFolder = GetFolderById(AParent.ParentFolderID);
                // If the parent lookup finds no folder, resolution stops with null.
                if (parentFolder == null)
                {
                    return null;
                }
                return ResolvePath(ADocID, parentFolder, path);
            }
            if (path.StartsWith("/"))
            {
                path = path.Substring(1);
                FolderInfo rootFolder = AParent;
                // Climbs until it reaches a folder whose parent id is zero or less, which
                // MapFolder produces as -1 for a null parent, then resolves the rest of the path
                // from there.
                while (rootFolder.ParentFolderID > 0)
                {
                    rootFolder = GetFolderById(rootFolder.ParentFolderID);
                }
                return ResolvePath(ADocID, rootFolder, path);
            }
            // When a separator is present, the part before it names a subfolder, matched ignoring
            // case, and the remainder is resolved from that subfolder.
            int separatorPos = path.IndexOf("/");
            if (separatorPos > -1)
            {
                FolderInfo subFolder = GetFolderByParentAndName(AParent.ID, path.Substring(0, separatorPos));
                if (subFolder == null)
                {
                    return null;
                }
                path = path.Substring(separatorPos + 1);
                return ResolvePath(ADocID, subFolder, path);
            }
            // The final segment is looked up as a folder, not a document, under the current
            // folder.
            return GetFolderByParentAndName(AParent.ID, path);
        }
	}
}
