/*
 * Reads and updates documents, document items, deploy targets and languages in a Firebird
 * database, and resolves relative document paths through the folder tree. ResolveDocumentPath
 * handles one path segment per recursive call, using the folder lookups before the final
 * GetDocByFolderAndName. Each query method opens a connection, runs one command inside a
 * transaction, reads every returned row, and commits. On any exception it rolls back and rethrows,
 * and the connection is always closed in the outer finally. ReadDocItem reads columns by position,
 * so the DOCITEM selects must keep their column order, including the NULL placeholder.
 */
using System;
using System.Text;

namespace Torrerix.IntraWeb.Studio.WebService {
    internal partial class DocumentDatabase {
        /// <summary>
        /// Resolves the path against folder fi. Example: "../img/a.png" from a folder whose parent
        /// is folder 2 drops "../", recurses on folder 2 with "img/a.png", finds subfolder "img"
        /// under 2, recurses with "a.png", then looks the document up by name. A missing parent or
        /// subfolder yields null. projectID is only passed along through the recursion.
        /// </summary>
        internal DocInfo ResolveDocumentPath(int projectID, FolderInfo fi, string path) {
            // Strips any number of leading "./" prefixes, so "././x" becomes "x" before the other
            // checks.
            while (path.StartsWith("./"))
                path = path.Substring(2);
            // The check only looks for "..", but three characters are dropped, on the assumption
            // that "../" follows. When GetFolderById returns null for the parent, the path cannot
            // be resolved.
            if (path.StartsWith("..")) {
                path = path.Substring(3);
                FolderInfo parent = GetFolderById(fi.ParentFolderID);
                if (parent == null)
                    return null;
                return ResolveDocumentPath(projectID, parent, path);
            }
            // A leading slash means the rest of the path starts at the top of the tree, reached by
            // following ParentFolderID until it is not positive.
            if (path.StartsWith("/")) {
                path = path.Substring(1);
                FolderInfo root = fi;
                while (root.ParentFolderID > 0)
                    root = GetFolderById(root.ParentFolderID);
                return ResolveDocumentPath(projectID, root, path);
            }
			// Only the first segment is consumed here and the rest goes to the recursive call, so
			// "a/b/c" takes three calls before the document lookup.
			int separatorPos = path.IndexOf("/");
			if (separatorPos > -1) {
				String sFolderName = path.Substring(0, separatorPos);
				FolderInfo subFolder = null;
				subFolder = GetFolderByParentAndName(fi.ID, sFolderName);
				if (subFolder != null)
				{
					path = path.Substring(separatorPos + 1);
					return ResolveDocumentPath(projectID, subFolder, path);
				}
				return null;
			}
            // With no separator left, the remaining text is looked up as a document name in the
            // current folder.
            return GetDocByFolderAndName(fi.ID, path, false);
        }

        /// <summary>
        /// Maps one row of the DOCITEM selects below. Column 2 is never read because those queries
        /// select NULL there to keep the positions aligned. A NULL LOCKEDBY becomes an empty
        /// string. A NULL ISINSYNC counts as in sync. Otherwise the value is trimmed and
        /// upper-cased, so " y " also counts as "Y".
        /// </summary>
        internal DocItemInfo ReadDocItem(FirebirdSql.Data.FirebirdClient.FbDataReader dr) {
            DocItemInfo res = new DocItemInfo();

            res.ID = dr.GetInt32(0);
            res.Doc_ID = dr.GetInt32(1);
            res.Title = dr.GetString(3);
            res.Created = dr.GetDateTime(4);
            res.Modified = dr.GetDateTime(5);
            res.Size = dr.GetInt32(6);
            if (!dr.IsDBNull(7)) {
                res.LockedBy = dr.GetValue(7).ToString();
            } else
                res.LockedBy = "";
            res.Language = dr.GetInt32(8);
            if (!dr.IsDBNull(9)) {
                res.InSync = dr.GetString(9).Trim().ToUpper() == "Y";
            } else {
                res.InSync = true;
            }
            res.ShortDescription = dr.GetString(10);

            return res;
        }

        /// <remarks/>
        internal virtual DocItemInfo GetDocItemById(int docItemID) {
            // Returns null when no DOCITEM row has this id.
            DocItemInfo resObj = null;
            FirebirdSql.Data.FirebirdClient.FbConnection conn = OpenConnection();
            try {
                FirebirdSql.Data.FirebirdClient.FbTransaction trans = conn.BeginTransaction();
                try {
                    // The id is bound through the @AID parameter, and the column order matches the
                    // positions ReadDocItem expects.
                    string cmdText = "SELECT DOCITEM_ID, DOC_ID, NULL, TITLE, CREATED, MODIFIED, DATASIZE, LOCKEDBY, LANGUAGE, ISINSYNC, SUMMARY FROM DOCITEM WHERE DOCITEM_ID = @AID";
                    FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(cmdText, conn, trans);
                    {
                        cmd.Parameters.Add("@AID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
                        cmd.Parameters[0].Value = docItemID;
                        FirebirdSql.Data.FirebirdClient.FbDataReader dr = cmd.ExecuteReader();
                        try {
                            // If several rows matched, the last one read would be returned.
                            while (dr.Read()) {
                                resObj = ReadDocItem(dr);
                            }
                        } finally {
                            // The reader is closed and the command disposed before the commit.
                            // This also runs when reading throws, ahead of the rollback in the
                            // outer catch.
                            dr.Close();
                            cmd.Dispose();
                        }
                    }
                    trans.Commit();
                    return resObj;
                } catch {
                    // Rolls back and rethrows the original exception. The finally below still
                    // closes the connection.
                    trans.Rollback();
                    throw;
                }
            } finally {
                CloseConnection(conn);
            }
        }
        
        /// <remarks/>
        internal virtual DocItemInfo GetDocItemByDocAndLanguage(int doc_id, int lngid) {
            DocItemInfo resObj = null;
            FirebirdSql.Data.FirebirdClient.FbConnection conn = OpenConnection();
            try {
                FirebirdSql.Data.FirebirdClient.FbTransaction trans = conn.BeginTransaction();
                try {
                    // Same column list as GetDocItemById, so ReadDocItem can map rows from both
                    // queries.
                    string cmdText = "SELECT DOCITEM_ID, DOC_ID, NULL, TITLE, CREATED, MODIFIED, DATASIZE, LOCKEDBY, LANGUAGE, ISINSYNC, SUMMARY FROM DOCITEM WHERE DOC_ID = @ADOCID AND LANGUAGE = @ALANGID";
                    FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(cmdText, conn, trans);
                    {
                        cmd.Parameters.Add("@ADOCID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
                        cmd.Parameters.Add("@ALANGID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
                        // Parameters are filled by position in the order they were added, so index
                        // 0 is @ADOCID and index 1 is @ALANGID.
                        cmd.Parameters[0].Value = doc_id;
                        cmd.Parameters[1].Value = lngid;
                        FirebirdSql.Data.FirebirdClient.FbDataReader dr = cmd.ExecuteReader();
                        try {
                            while (dr.Read()) {
                                resObj = ReadDocItem(dr);
                            }
                        } finally {
                            dr.Close();
                            cmd.Dispose();
                        }
                    }
                    trans.Commit();
                    return resObj;
                } catch {
                    trans.Rollback();
                    throw;
                }
            } finally {
                CloseConnection(conn);
            }
        }

		/// <summary>
		/// Tries the requested language first, then the fallback. Example: if item 10 has no row
		/// for language 3 but has one for language 1, FindDocItem(10, 3, 1) returns the language 1
		/// item. It returns null if neither exists, and queries twice when both ids are equal.
		/// </summary>
		internal DocItemInfo FindDocItem(int docid, int lngid, int fallbackLngid) {
			DocItemInfo res = GetDocItemByDocAndLanguage(docid, lngid);

			if (res == null)
				res = GetDocItemByDocAndLanguage(docid, fallbackLngid);

			return res;
		}

        private int ToDocumentTypeCode(DocumentType dt) {
            switch (dt) {
                case DocumentType.IWForm:
                    return 2;
                case DocumentType.Binary:
                    return 3;
                case DocumentType.Template:
                    return 4;
                case DocumentType.Other:
                    return 0;
                case DocumentType.HTML:
                    return 1;
                case DocumentType.Variable:
                    return 5;
                case DocumentType.ManagedDoc:
                    return 6;
            }
            // Any enum value not listed is stored as 0, the same code as Other.
            return 0;
        }

        /// <summary>
        /// Turns a stored code back into the enum. An unknown code, such as 9, reads back as Other.
        /// </summary>
        private DocumentType ToDocumentType(int dt) {
            switch (dt) {
                case 0:
                    return DocumentType.Other;
                case 1:
                    return DocumentType.HTML;
                case 2:
                    return DocumentType.IWForm;
                case 3:
                    return DocumentType.Binary;
                case 4:
                    return DocumentType.Template;
                case 5:
                    return DocumentType.Variable;
                case 6:
                    return DocumentType.ManagedDoc;
            }
            return DocumentType.Other;
        }

        internal void UpdateDocumentType(int id, DocumentType docType) {
            // Runs before any document or folder data is read or written.
            EnsureFileUnlocked(id);

            DocInfo di = LoadDocById(id);
            bool fixIndex = false;
            bool newIndex = false;

            FolderInfo fi = GetFolderById(di.ParentFolderID);

            // Folder indexes are kept only in folders not ordered by name, and only ManagedDoc and
            // IWForm documents take part in that index.
            if (!fi.OrderFilesByName) {
                if (docType == DocumentType.ManagedDoc || docType == DocumentType.IWForm)
                    newIndex = true;
                if (di.DocumentType == DocumentType.ManagedDoc || di.DocumentType == DocumentType.IWForm)
                    fixIndex = true;
                // A change between two indexed types keeps the document's current index, so
                // neither adjustment runs.
                if (newIndex && fixIndex) {
                    fixIndex = false;
                    newIndex = false;
                }
            }

            // The numeric type code is built into the SQL text, and the document id is passed
            // through ExecuteSqlWithInt.
            ExecuteSqlWithInt("UPDATE DOC SET DOCUMENT_TYPE=" + ToDocumentTypeCode(docType).ToString() + " WHERE DOC_ID=@AID", id);

            // When a document leaves the indexed types, the gap is closed first. Example: removing
            // index 3 from a folder with indexes 1 to 5 turns 4 and 5 into 3 and 4. The document
            // itself is untouched by the shift because 3 is not greater than 3, and its index is
            // then cleared to NULL. With an index of 0 or less, neither statement runs.
            if (fixIndex && di.Index > 0) {
                object[] dvArray = new object[4];
                dvArray[0] = "UPDATE DOC SET INDEXVALUE = INDEXVALUE - 1 WHERE FOLDER = ";
                dvArray[1] = di.ParentFolderID;
                dvArray[2] = " AND INDEXVALUE > ";
                dvArray[3] = di.Index;
                ExecuteSql(string.Concat(dvArray));
                ExecuteSql("UPDATE DOC SET INDEXVALUE = NULL WHERE DOC_ID = " + di.ID);
            } else if (newIndex) {
                object[] dvArray = new object[4];
                dvArray[0] = "UPDATE DOC SET INDEXVALUE = ";
                dvArray[1] = GetNextDocIndex(di.ParentFolderID);
                dvArray[2] = " WHERE DOC_ID = ";
                dvArray[3] = di.ID;
                ExecuteSql(string.Concat(dvArray));
            }

            // Deployed copies of the document are deleted after its type changes.
            DeleteDeployedDocs(id);
        }

        /// <summary>
        /// Returns the project's deploy target marked DEPLOY_DEFAULT '1', or null if there is none.
        /// The integer project id is built into the SQL text.
        /// </summary>
        internal virtual DeployInfo GetProjectDefaultDeployInfo(int prjId) {
            DeployInfo resObj = null;
            string cmdText = "SELECT DEPLOY_TYPE, HTTPBASE, FIELD1, FIELD2, FIELD3, FIELD4, FIELD5, FIELD6, DESCRIPTION, DEPLOY_DEFAULT, DEPLOY_ID, OUTPUTTYPE, PROJECT_ID FROM DEPLOY WHERE PROJECT_ID = " + prjId.ToString() + " AND DEPLOY_DEFAULT = '1'";

            FirebirdSql.Data.FirebirdClient.FbConnection conn = OpenConnection();
            try {
                FirebirdSql.Data.FirebirdClient.FbTransaction trans = conn.BeginTransaction();
                try {
                    FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(cmdText, conn, trans);
                    FirebirdSql.Data.FirebirdClient.FbDataReader dr = cmd.ExecuteReader();
                    try {
                        // If several default rows exist, the last one read wins. A DEPLOY_TYPE
                        // other than 1 or 2 leaves resObj as it was, which is null if it is the
                        // first row.
                        while (dr.Read()) {
                            int deployType = dr.GetInt32(0);                            
                            switch (deployType) {
                                // Type 2 is an FTP target. FIELD1 is the host, FIELD2 the port,
                                // FIELD3 the user name, FIELD5 the remote root, and FIELD6 the
                                // passive flag, where only "1" means true. FIELD4 is not read, and
                                // Password is always set to empty.
                                case 2: {
                                        resObj = new DeployFTPInfo();
                                        DeployFTPInfo tobj = (DeployFTPInfo)resObj;
                                        tobj.ID = dr.GetInt32(10);
                                        tobj.Name = dr.GetString(8);
                                        tobj.Default = (dr.GetString(9).Trim() == "1");
                                        tobj.Host = dr.GetString(2);
                                        // int.Parse throws on a port that is not numeric. The
                                        // catch then rolls back and rethrows, so nothing is
                                        // returned.
                                        tobj.Port = int.Parse(dr.GetString(3));
                                        tobj.Username = dr.GetString(4);
                                        tobj.Password = "";
                                        tobj.RemoteRoot = dr.GetString(6);
                                        tobj.Passive = (dr.GetString(7) == "1");

                                        tobj.StartUrl = dr.GetString(1);
                                        tobj.ProjectID = dr.GetInt32(12);
                                        // OUTPUTTYPE 0, 1 and 2 map to Static, IWP and ASPX
                                        // output. Any other value leaves OutputType at the value
                                        // it has on the new object.
                                        switch (dr.GetInt32(11)) {
                                            case 0:
                                                tobj.OutputType = DeployOutputType.Static;
                                                break;
                                            case 1:
                                                tobj.OutputType = DeployOutputType.DynamicDotNetIWP;
                                                break;
                                            case 2:
                                                tobj.OutputType = DeployOutputType.DynamicDotNetASPX;
                                                break;
                                        }
                                        resObj = tobj;
                                        break;
                                    }

                                // Type 1 is a local target. It uses only FIELD1, as the location,
                                // besides the shared URL, project, default, id, name and output
                                // columns.
                                case 1: {
                                        resObj = new DeployLocalInfo();
                                        ((DeployLocalInfo)resObj).Location = dr.GetString(2);
                                        resObj.StartUrl = dr.GetString(1);
                                        resObj.ProjectID = dr.GetInt32(12);
                                        resObj.Default = dr.GetString(9).Trim() == "1";
                                        resObj.ID = dr.GetInt32(10);
                                        resObj.Name = dr.GetString(8);
                                        switch (dr.GetInt32(11)) {
                                            case 0:
                                                resObj.OutputType = DeployOutputType.Static;
                                                break;
                                            case 1:
                                                resObj.OutputType = DeployOutputType.DynamicDotNetIWP;
                                                break;
                                            case 2:
                                                resObj.OutputType = DeployOutputType.DynamicDotNetASPX;
                                                break;
                                        }
                                        break;
                                    }
                            }
                        }
                    } finally {
                        dr.Close();
                        cmd.Dispose();
                    }
                    trans.Commit();
                    return resObj;
                } catch {
                    trans.Rollback();
                    throw;
                }
            } finally {
                CloseConnection(conn);
            }
        }

        /// <summary>
        /// Builds the same DeployInfo objects as GetProjectDefaultDeployInfo from the same column
        /// list, selected by deploy id. A change to either mapping should be made in both, or the
        /// two lookups will return different objects for the same row. It returns null when no row
        /// matches or when DEPLOY_TYPE is not 1 or 2.
        /// </summary>
        internal DeployInfo GetDeployInfoById(int deployId) {
            DeployInfo resObj = null;
            string cmdText = "SELECT DEPLOY_TYPE, HTTPBASE, FIELD1, FIELD2, FIELD3, FIELD4, FIELD5, FIELD6, DESCRIPTION, DEPLOY_DEFAULT, DEPLOY_ID, OUTPUTTYPE, PROJECT_ID FROM DEPLOY WHERE DEPLOY_ID = " + deployId.ToString() + "";
            FirebirdSql.Data.FirebirdClient.FbConnection conn = OpenConnection();
            try {
                FirebirdSql.Data.FirebirdClient.FbTransaction trans = conn.BeginTransaction();
                try {
                    FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(cmdText, conn, trans);

                    FirebirdSql.Data.FirebirdClient.FbDataReader dr = cmd.ExecuteReader();
                    try {
                        while (dr.Read()) {
                            int deployType = dr.GetInt32(0);
                            switch (deployType) {
                                case 2: {
                                        resObj = new DeployFTPInfo();
                                        DeployFTPInfo tobj = (DeployFTPInfo)resObj;
                                        tobj.ID = dr.GetInt32(10);
                                        tobj.Name = dr.GetString(8);
                                        tobj.Default = (dr.GetString(9).Trim() == "1");
                                        tobj.Host = dr.GetString(2);
                                        tobj.Port = int.Parse(dr.GetString(3));
                                        tobj.Username = dr.GetString(4);
                                        tobj.Password = "";
                                        tobj.RemoteRoot = dr.GetString(6);
                                        tobj.Passive = (dr.GetString(7) == "1");

                                        tobj.StartUrl = dr.GetString(1);
                                        tobj.ProjectID = dr.GetInt32(12);
                                        switch (dr.GetInt32(11)) {
                                            case 0:
                                                tobj.OutputType = DeployOutputType.Static;
                                                break;
                                            case 1:
                                                tobj.OutputType = DeployOutputType.DynamicDotNetIWP;
                                                break;
                                            case 2:
                                                tobj.OutputType = DeployOutputType.DynamicDotNetASPX;
                                                break;
                                        }
                                        resObj = tobj;
                                        break;
                                    }
                                case 1: {
                                        resObj = new DeployLocalInfo();
                                        ((DeployLocalInfo)resObj).Location = dr.GetString(2);
                                        resObj.StartUrl = dr.GetString(1);
                                        resObj.ProjectID = dr.GetInt32(12);
                                        resObj.Default = dr.GetString(9).Trim() == "1";
                                        resObj.ID = dr.GetInt32(10);
                                        resObj.Name = dr.GetString(8);
                                        switch (dr.GetInt32(11)) {
                                            case 0:
                                                resObj.OutputType = DeployOutputType.Static;
                                                break;
                                            case 1:
                                                resObj.OutputType = DeployOutputType.DynamicDotNetIWP;
                                                break;
                                            case 2:
                                                resObj.OutputType = DeployOutputType.DynamicDotNetASPX;
                                                break;
                                        }
                                        break;
                                    }
                            }
                        }
                    } finally {
                        dr.Close();
                        cmd.Dispose();
                    }
                    trans.Commit();
                    return resObj;
                } catch {
                    trans.Rollback();
                    throw;
                }
            } finally {
                CloseConnection(conn);
            }
        }

        /// <remarks/>
        internal LanguageInfo GetLanguage(int langId) {
            // Stays null when no LANGUAGE row matches, and that null is returned after the
            // connection is closed.
            LanguageInfo language = null;
            FirebirdSql.Data.FirebirdClient.FbConnection conn = OpenConnection();
            try {
                FirebirdSql.Data.FirebirdClient.FbTransaction trans = conn.BeginTransaction();
                try {
                    // The alias e only qualifies the columns. The id is bound through the @ALANGID
                    // parameter.
                    string cmdText = "SELECT e.LANGUAGE_ID, e.ENGLISHNAME, e.NATIONALNAME, e.ISOCODE " + "FROM LANGUAGE e WHERE e.LANGUAGE_ID = @ALANGID";
                    FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(cmdText, conn, trans);
                    {
                        cmd.Parameters.Add("@ALANGID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
                        cmd.Parameters[0].Value = langId;
                        FirebirdSql.Data.FirebirdClient.FbDataReader dr = cmd.ExecuteReader();
                        try {
                            while (dr.Read()) {
                                // A new object is built for each row read, so if several rows
                                // matched, only the last would be returned.
                                language = new LanguageInfo();
                                language.ID = dr.GetInt32(0);
                                language.EnglishName = dr.GetString(1);
                                language.NationalName = dr.GetString(2);
                                language.ISOCode = dr.GetString(3);
                            }
                        } finally {
                            dr.Close();
                            cmd.Dispose();
                        }
                    }
                    trans.Commit();
                } catch {
                    trans.Rollback();
                    throw;
                }
            } finally {
                CloseConnection(conn);
            }
            return language;
        }
    }
}
