/*
 * Stores deployment targets in the DEPLOY table and flags rows in DEPLOYEDDOC as modified when
 * documents, their dependents, folders or whole projects change. It also sets folder ordering
 * flags and looks up per-document always-deploy settings. SaveDeployInfo writes one FTP or local
 * deployment inside its own transaction. After committing, it calls MarkProjectModified, which
 * resolves the project's root folder and walks the folder tree through SetFolderDocsModified and
 * GetSubfolders. Most single-statement updates go through ExecuteSqlWithInt, which binds one
 * integer to @AID.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class DocumentDatabase
	{
		#region Deploy

		/// <summary>
		/// An ID of zero or less inserts a new row under a generator ID, and any other ID updates
		/// the existing row. On any exception the transaction is rolled back and the exception
		/// rethrown, and the connection is always closed in the finally block.
		/// </summary>
		internal void SaveDeployInfo(DeployInfo deployInfo) {
			string sql = String.Empty;	
			FbConnection conn = OpenConnection();

			try {
				FbTransaction tran = conn.BeginTransaction();

				try {
					// This is computed before the ID is overwritten, so the later branches still
					// follow the original insert or update choice.
					bool isNew = deployInfo.ID <= 0;

					// The mask value "******" is the placeholder for an unchanged password, so it
					// is swapped for the stored one before the update writes FIELD4.
					if (!isNew) {
						//UPDATE password if "******"
						if (deployInfo is DeployFTPInfo && ((DeployFTPInfo)deployInfo).Password == "******") {
							((DeployFTPInfo)deployInfo).Password = GetDeployPassword(deployInfo.ID);
						}

						//delete all files of that deployment
						{ 
							string c = "DELETE FROM DEPLOYEDDOC WHERE DEPLOY_ID = @AID";
							FbCommand cmdc = new FbCommand(c,conn,tran);
							cmdc.Parameters.Add("@AID",FbDbType.Integer).Value = deployInfo.ID;
							cmdc.ExecuteNonQuery();
                            cmdc.Dispose();
						}

						FbCommand cmd1 = new FbCommand(@"UPDATE DEPLOYEDDOC SET DEPLOY_ID = NULL
												WHERE DEPLOY_ID = @AID",conn,tran);
						cmd1.Parameters.Add("@AID",FbDbType.Integer).Value = deployInfo.ID;

						cmd1.ExecuteNonQuery();
                        cmd1.Dispose();
					}
					else {
						// The generator runs inside this transaction. The new ID stays on the
						// object even if a later step rolls back, so calling again takes the
						// update path.
						deployInfo.ID = NextGeneratorValue("DEPLOY_ID",tran);
					}

					sql = "";

					if (!isNew) {
						
						// FTP column mapping: FIELD1 holds the host, FIELD2 the port, FIELD3 the
						// username, FIELD4 the password, FIELD5 the remote root and FIELD6 the
						// passive flag. Booleans are stored as '1' or '0'.
						if (deployInfo is DeployFTPInfo) {
							DeployFTPInfo di = deployInfo as DeployFTPInfo;


							sql = "UPDATE DEPLOY SET " +
								" DESCRIPTION = @NAME, " +
								" FIELD5 = @REMOTEROOT, " +
								" FIELD1 = @HOST, " +
								" FIELD2 = '" + di.Port + "', " +
								" FIELD3 = @USERNAME, " +
								" FIELD4 = @PASSWORD, " +
                                " HTTPBASE = @STARTURL, " +
								" PROJECT_ID = " + di.ProjectID + ", " +
								" DEPLOY_DEFAULT = " + (deployInfo.Default ? "'1'" : "'0'") + ", " +
								" OUTPUTTYPE = " + GetOutputTypeAsString(deployInfo.OutputType) + ", " +
								" FIELD6 = " + (di.Passive ? "'1'" : "'0'") +

								" WHERE DEPLOY_ID = @AID";
						}

						// Local deployments keep their location in FIELD1. If the object is
						// neither type, sql stays an empty string.
						if (deployInfo is DeployLocalInfo) {
							DeployLocalInfo di = deployInfo as DeployLocalInfo;


							sql = "UPDATE DEPLOY SET " +
								" DESCRIPTION = @NAME, " +
		                          
								" FIELD1 = @LOCALROOT, " +
                                " HTTPBASE = @STARTURL, " +
								" PROJECT_ID = " + di.ProjectID + ", " +
								" DEPLOY_DEFAULT = " + (deployInfo.Default ? "'1'" : "'0'") + ", " +
								" OUTPUTTYPE = " + GetOutputTypeAsString(deployInfo.OutputType) + " " +

								" WHERE DEPLOY_ID = @AID";
						}
					}
					else {
						
						if (deployInfo is DeployFTPInfo) {
							
							DeployFTPInfo di = deployInfo as DeployFTPInfo;
							// FTP rows are inserted with DEPLOY_TYPE 2, and local rows with 1 in
							// the statement below. The update statements never set DEPLOY_TYPE, so
							// the type stays as first inserted.
							sql = @"INSERT INTO DEPLOY (DEPLOY_ID, DESCRIPTION, FIELD5, FIELD1, FIELD2, FIELD3, FIELD4, 
											HTTPBASE, PROJECT_ID, DEPLOY_TYPE, DEPLOYSUPPORTFILES, DEPLOY_DEFAULT, OUTPUTTYPE, FIELD6) VALUES 
											(@AID, @NAME, @REMOTEROOT, @HOST, '" + di.Port + "', @USERNAME, @PASSWORD, @STARTURL, " + 
								di.ProjectID + ", " + " 2, 'T', " +
								(deployInfo.Default ? "'1'" : "'0'") + "," + GetOutputTypeAsString(deployInfo.OutputType) + "," +
								(di.Passive ? "'1'" : "'0'") + ")";

						}

						if (deployInfo is DeployLocalInfo) {
							
							DeployLocalInfo di = deployInfo as DeployLocalInfo;
							sql = @"INSERT INTO DEPLOY (DEPLOY_ID, DESCRIPTION, FIELD1, 
											HTTPBASE, PROJECT_ID, DEPLOY_TYPE, DEPLOYSUPPORTFILES, DEPLOY_DEFAULT, OUTPUTTYPE) VALUES 
											(@AID, @NAME, @LOCALROOT, @STARTURL, " + 
								di.ProjectID + ", " + " 1, 'T', " +
								(deployInfo.Default ? "'1'" : "'0'") + "," + GetOutputTypeAsString(deployInfo.OutputType) 
								+ ")";

						}
					}

					{		
						// Each branch adds exactly the placeholders its insert and update
						// statements use, and null strings are bound as empty strings.
						FbCommand cmd = new FbCommand(sql,conn,tran);
						cmd.Parameters.Add("@AID",FbDbType.Integer).Value = deployInfo.ID;

						if (deployInfo is DeployLocalInfo) {
							DeployLocalInfo di = deployInfo as DeployLocalInfo;
							cmd.Parameters.Add("@NAME",FbDbType.VarChar).Value = di.Name ?? String.Empty;
							cmd.Parameters.Add("@LOCALROOT",FbDbType.VarChar).Value = di.Location ?? String.Empty;
							cmd.Parameters.Add("@STARTURL",FbDbType.VarChar).Value = di.StartUrl ?? String.Empty;
						}
						else if (deployInfo is DeployFTPInfo) {
							DeployFTPInfo di = deployInfo as DeployFTPInfo;
							cmd.Parameters.Add("@NAME",FbDbType.VarChar).Value = di.Name ?? String.Empty;
							cmd.Parameters.Add("@REMOTEROOT",FbDbType.VarChar).Value = di.RemoteRoot ?? String.Empty;
							cmd.Parameters.Add("@HOST",FbDbType.VarChar).Value = di.Host ?? String.Empty;
							cmd.Parameters.Add("@USERNAME",FbDbType.VarChar).Value = di.Username ?? String.Empty;
							cmd.Parameters.Add("@PASSWORD",FbDbType.VarChar).Value = di.Password ?? String.Empty;
							cmd.Parameters.Add("@STARTURL",FbDbType.VarChar).Value = di.StartUrl ?? String.Empty;
						}

						cmd.ExecuteNonQuery();
                        cmd.Dispose();
					} 

					tran.Commit();

				}
				catch {
					tran.Rollback();
					throw;
				}

				// This runs only after a successful commit. If it throws, the deployment row is
				// already saved.
				MarkProjectModified(deployInfo.ProjectID);
            }
			finally {
				CloseConnection(conn);
			}
		}

		/// <summary>
		/// Forcing the ID to -1 sends even a previously saved object down the insert path, so it
		/// gets a new row and a new ID.
		/// </summary>
		internal void AddDeployInfo(DeployInfo deployInfo) {
			deployInfo.ID = -1;
			SaveDeployInfo(deployInfo);
		}

		#endregion

		#region Deployed Doc

		/// <summary>
		/// The rows are flagged rather than removed. This issues the same statement as
		/// ClearDeployedDoc.
		/// </summary>
		internal void DeleteDeployedDocs(int deployID) {
			
			ExecuteSqlWithInt("UPDATE DEPLOYEDDOC SET MODIFIED = 1 WHERE DEPLOY_ID = @AID",deployID);
		}
		
		/// <summary>
		/// Only the dependents are flagged. Example: if document items of docs 3 and 9 depend on
		/// doc 7, passing 7 flags the rows of docs 3 and 9 in every deployment, but not those of
		/// doc 7.
		/// </summary>
		internal void MarkDependentsModified(int docID) {
			
			ExecuteSqlWithInt(@"UPDATE DEPLOYEDDOC SET MODIFIED = 1 WHERE DOC_ID IN
				( SELECT DOC_ID FROM DOCITEM WHERE DOCITEM_ID IN
					( SELECT DOCITEM_ID FROM DEPENDS WHERE DEPENDS_ON_DOC_ID = @AID ))
					",docID);
		}
		
		/// <summary>
		/// Flags the document's row in every deployment that holds it.
		/// </summary>
		internal void RemoveDeployedDoc(int docID) {
			
			ExecuteSqlWithInt(@"UPDATE DEPLOYEDDOC SET MODIFIED = 1 
				WHERE DOC_ID = @AID",docID);
		}
		
		/// <summary>
		/// Flags the dependents of every document in this folder, then recurses into each
		/// subfolder. This issues one statement per folder, and the recursion goes as deep as the
		/// folders are nested.
		/// </summary>
		internal void MarkFolderTreeModified(int folderID) {
			
			string sql = @"UPDATE DEPLOYEDDOC SET MODIFIED = 1 
				WHERE DOC_ID IN ( SELECT DOC_ID FROM DOCITEM WHERE 
					DOCITEM_ID IN ( SELECT DOCITEM_ID FROM DEPENDS WHERE DEPENDS_ON_DOC_ID IN
					(SELECT DOC_ID FROM DOC WHERE FOLDER = @AID )))";
			
			
			ExecuteSqlWithInt(sql, folderID);
			
			IdNameDS list = GetSubfolders(folderID);
			foreach (DataRow row in list.List) {
				// Subfolder IDs are read as text from the FIELD_ID column and parsed back to
				// integers.
				MarkFolderTreeModified(int.Parse(row[FIELD_ID].ToString()));
			}
		}
		
		/// <summary>
		/// When the flag is true, only documents of DOCUMENT_TYPE 1 or 6 are flagged. The same flag
		/// is passed unchanged to every subfolder.
		/// </summary>
		internal void SetFolderDocsModified(int folderID,bool UpdateOnlyDeployableFolders) {
			
			if ( UpdateOnlyDeployableFolders ) {
				
				ExecuteSqlWithInt(@"UPDATE DEPLOYEDDOC SET MODIFIED = 1 WHERE DOC_ID in 
				( SELECT DOC_ID FROM DOC WHERE FOLDER = @AID AND (DOCUMENT_TYPE=1 OR DOCUMENT_TYPE=6 ) )",folderID);	
			}
			else {
				
				ExecuteSqlWithInt(@"UPDATE DEPLOYEDDOC SET MODIFIED = 1 WHERE DOC_ID in 
				( SELECT DOC_ID FROM DOC WHERE FOLDER = @AID )",folderID);
			}
			
			IdNameDS list = GetSubfolders(folderID);
			foreach (DataRow row in list.List) {
				SetFolderDocsModified(int.Parse(row[FIELD_ID].ToString()), UpdateOnlyDeployableFolders);
			}
		}
		
		/// <summary>
		/// Flags documents of every type from the project's root folder down through all its
		/// subfolders.
		/// </summary>
		internal void MarkProjectModified(int ProjectID) {
			ProjectInfo pi = GetProject(ProjectID);
			
			SetFolderDocsModified(pi.RootFolderID, false);
		}
		
		internal void ClearDeployedDoc(int DeployID) {
			
			ExecuteSqlWithInt(@"UPDATE DEPLOYEDDOC SET MODIFIED = 1 WHERE DEPLOY_ID = @AID",DeployID);
		}

		internal void UpdateDocumentLink(int sourceID, int targetID) {
			FbConnection conn = OpenConnection();
			try {
				FbTransaction tran = conn.BeginTransaction();
				try {
					string sql = "";
					FbCommand cmd = new FbCommand(sql,conn,tran);
					cmd.Parameters.Add("",FbDbType.Integer);
					cmd.Parameters.Add("",FbDbType.Integer);
					cmd.Parameters[0].Value = sourceID;
					cmd.Parameters[1].Value = targetID;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					sql = "";
					cmd = new FbCommand(sql,conn,tran);
					cmd.Parameters.Add("",FbDbType.Integer);
					cmd.Parameters.Add("",FbDbType.Integer);
					cmd.Parameters.Add("",FbDbType.Integer);
					cmd.Parameters[0].Value = NextGeneratorValue("",tran);
					cmd.Parameters[1].Value = sourceID;
					cmd.Parameters[2].Value = targetID;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					tran.Commit();
				}
				catch {
					tran.Rollback();
					throw;
				}
			}
			finally {
				CloseConnection(conn);
			}
		}
		
		internal int[] GetDeployedDocIds(int deployID) {
			return null;
		}
		
		internal void SetDeployPath(int docID, int deployID, string path) {
		}
		#endregion

        #region Folder

        /// <summary>
        /// Folder flags are stored as 'T' or 'F', unlike the '1' or '0' flags used in DEPLOY.
        /// </summary>
        internal void SetOrderSubfoldersByName(int folderID, bool value) {
			if (value) {
				ExecuteSqlWithInt("UPDATE FOLDER SET ORDERSUBFOLDERSBYNAME = 'T' WHERE FOLDER_ID = @AID",folderID);
			}
			else {
				ExecuteSqlWithInt("UPDATE FOLDER SET ORDERSUBFOLDERSBYNAME = 'F' WHERE FOLDER_ID = @AID",folderID);
			}

		}

		internal void SetOrderFilesByName(int folderID, bool value) {
			if (value) {
				ExecuteSqlWithInt("UPDATE FOLDER SET ORDERFILESBYNAME = 'T' WHERE FOLDER_ID = @AID",folderID);
				
			}
			else {
				ExecuteSqlWithInt("UPDATE FOLDER SET ORDERFILESBYNAME = 'F' WHERE FOLDER_ID = @AID",folderID);			 
			}
		}

		#endregion

		#region Doc
		/// <summary>
		/// The document-level flag is checked first on a separate connection. If it equals
		/// CHECKBOXON the method returns true without opening the transaction; otherwise the
		/// per-deployment value decides.
		/// </summary>
		internal bool IsAlwaysDeploy(int docID, int deployID)
		{
			// This stays true when no DEPLOYEDDOC row matches, because the WHERE condition on
			// DEPLOYEDDOC.DEPLOY_ID drops documents that have no row for this deployment.
			bool result = true;
			{
				string sql = "SELECT ALWAYSDEPLOY FROM DOC WHERE DOC_ID = " + docID;
				if (QueryStringNewConnection(sql) == CHECKBOXON)
				{
					return true;
				}
			}

			FbConnection conn = OpenConnection();
			try 
			{
				FbTransaction tran = conn.BeginTransaction();
				try
				{
                    string sql = "SELECT DEPLOYEDDOC.ALWAYSDEPLOY FROM DOC LEFT JOIN DEPLOYEDDOC ON DOC.DOC_ID = DEPLOYEDDOC.DOC_ID WHERE DOC.DOC_ID = @AID1 AND DEPLOYEDDOC.DEPLOY_ID = @AID2";
					FbCommand cmd = new FbCommand(sql,conn,tran);
					
					cmd.Parameters.Add("@AID1",FbDbType.Integer).Value = docID;
					cmd.Parameters.Add("@AID2",FbDbType.Integer).Value = deployID;
					FbDataReader dr = cmd.ExecuteReader();
					try 
					{
						while (dr.Read()) 
						{
							// Only the value 1 counts as always-deploy, and if several rows match,
							// the last one read decides.
							result = (dr.GetInt32(0) == 1);
						}
					}
					finally 
					{
						dr.Close();
                        cmd.Dispose();
					}
				
					tran.Commit();
				}
				catch 
				{
					tran.Rollback();
					throw;
				}
			}
			finally 
			{ 
				CloseConnection(conn);
			}
			return result;
		}
        #endregion

        #region Snippet
        /// <summary>
        /// Forwards to the three-argument overload with -1 as its third argument.
        /// </summary>
        internal FolderInfo AddFolder(int parentFolderId, string folderName)
        {
            return AddFolder(parentFolderId, folderName, -1);
        }
        #endregion

    }
}
