/*
 * Wraps DocumentDatabase with per-instance caches, so repeated reads of folders, documents,
 * document items and projects are served from memory instead of the database. Each overridden
 * getter first checks its HybridDictionary. On a miss it calls the base implementation and stores
 * whatever comes back, including null. InitForProjectDeployment fills the folder, document and
 * item caches in bulk from three queries run in one transaction, so later calls find many entries
 * already present. Three getters also remember a null result and return it without asking the base
 * class again.
 */
using System;
using System.Collections.Specialized;

namespace Torrerix.IntraWeb.Studio.WebService {
	
	internal class SessionDataProvider : DocumentDatabase {
	
		/// <summary>
		/// The ID caches are keyed by boxed ints. The name and language caches use string keys that
		/// join an ID, a decoded string and a name or language.
		/// </summary>
		private HybridDictionary folders = new HybridDictionary();
		private HybridDictionary loadedDocs = new HybridDictionary();
		private HybridDictionary docItems = new HybridDictionary();
		private HybridDictionary docItemsByLanguage = new HybridDictionary();
		private HybridDictionary projects = new HybridDictionary();
		private HybridDictionary docs = new HybridDictionary();
		private HybridDictionary docsByName = new HybridDictionary();
		private HybridDictionary foldersByName = new HybridDictionary();
	
		internal SessionDataProvider(String ASessionID) : base(ASessionID) {
		}
	
		internal SessionDataProvider() {
		}
	
		/// <summary>
		/// Runs three reads on one connection and transaction: folders that directly hold at least
		/// one document of the project, the project's documents that have an item in its default
		/// language, and every item of the project's documents. A folder holding only subfolders,
		/// or a document with no default-language item, is not preloaded and is fetched through the
		/// base class on first request. Any failure rolls the transaction back and rethrows, and
		/// the connection is closed in every case.
		/// </summary>
		protected override void InitForProjectDeployment(int AProjectID) {
			FirebirdSql.Data.FirebirdClient.FbConnection connection = OpenConnection();
			try {
				FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
				try {
					FirebirdSql.Data.FirebirdClient.FbCommand command;
					FirebirdSql.Data.FirebirdClient.FbDataReader OReader;
					string StrSQL = "SELECT distinct FOLDER.FOLDER_ID, FOLDER.NAME, FOLDER.PARENTFOLDER, FOLDER.ISHIDDEN, FOLDER.TITLE, FOLDER.DEFAULT_TEMPLATE, FOLDER.ORDERSUBFOLDERSBYNAME, FOLDER.ORDERFILESBYNAME, FOLDER.RSSDEPLOY, FOLDER.RSSNUMBEROFDOCSTOSHOW, FOLDER.RSSDESCRIPTION, FOLDER.INDEXVALUE, FOLDER.INHERITTEMPLATE FROM FOLDER,DOC WHERE DOC.FOLDER = FOLDER.FOLDER_ID AND DOC.PROJECT = @AID";
					command = new FirebirdSql.Data.FirebirdClient.FbCommand(StrSQL, connection, transaction);
					command.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 180728265)), FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
					// The parameter is set by position, at index 0, to the project ID.
					command.Parameters[0].Value = AProjectID;
					OReader = command.ExecuteReader();
					try {
						while (OReader.Read()) {
							FolderInfo oFolder = this.MapFolder(OReader);
							this.folders[oFolder.ID] = oFolder;
							// A null folder Name makes ToLower throw here, which rolls back and
							// aborts the whole preload.
							this.foldersByName[((oFolder.ParentFolderID + string.Intern(StringDecoder.Decrypt("\u000B", 1483535320))) 
										+ oFolder.Name.ToLower())] = oFolder;
						}
					}
					finally {
						OReader.Close();
						command.Dispose();
					}
					StrSQL = "SELECT DOC.DOC_ID, DOC.NAME, DOC.FOLDER, DOC.UNIQUEREF, DOC.DOCUMENT_TYPE, DOCITEM.DOCITEM_ID, DOC.DESCRIPTION, DOC.ISHIDDEN, DOC.TEMPLATE_ID, DOC.PROJECT, DOC.INDEXVALUE, DOC.INCLUDEINRSSFEED FROM DOC, DOCITEM, PROJECT WHERE PROJECT.PROJECT_ID = @AID AND DOC.DOC_ID = DOCITEM.DOC_ID AND DOCITEM.LANGUAGE = PROJECT.DEFAULTLANGUAGE AND PROJECT.PROJECT_ID = DOC.PROJECT";
					command = new FirebirdSql.Data.FirebirdClient.FbCommand(StrSQL, connection, transaction);
					command.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 411983097)), FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
					command.Parameters[0].Value = AProjectID;
					OReader = command.ExecuteReader();
					try {
						while (OReader.Read()) {
							DocInfo oDoc = this.MapDoc(OReader);
							// Storing each document in both loadedDocs and docs lets LoadDocById
							// and GetDocById both be served from this preload.
							this.loadedDocs[oDoc.ID] = oDoc;
							this.docs[oDoc.ID] = oDoc;
							this.docsByName[((oDoc.ParentFolderID + string.Intern(StringDecoder.Decrypt("\u0017", 456806348))) 
										+ oDoc.Name.ToUpper())] = oDoc;
						}
					}
					finally {
						OReader.Close();
						command.Dispose();
					}
					StrSQL = "SELECT DOCITEM.DOCITEM_ID, DOCITEM.DOC_ID, NULL, DOCITEM.TITLE, DOCITEM.CREATED, DOCITEM.MODIFIED, DOCITEM.DATASIZE, DOCITEM.LOCKEDBY, DOCITEM.LANGUAGE, DOCITEM.ISINSYNC, DOCITEM.SUMMARY FROM DOCITEM,DOC WHERE DOCITEM.DOC_ID = DOC.DOC_ID AND DOC.PROJECT = @AID";
					command = new FirebirdSql.Data.FirebirdClient.FbCommand(StrSQL, connection, transaction);
					command.Parameters.Add(string.Intern(StringDecoder.Decrypt("\u0004", 1899116353)), FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
					command.Parameters[0].Value = AProjectID;
					OReader = command.ExecuteReader();
					try {
						while (OReader.Read()) {
							DocItemInfo oItem = this.ReadDocItem(OReader);
							this.docItems[oItem.ID] = oItem;
							this.docItemsByLanguage[((oItem.Doc_ID + string.Intern(StringDecoder.Decrypt("\u0008", 192672287))) 
										+ oItem.Language)] = oItem;
						}
					}
					finally {
						OReader.Close();
						command.Dispose();
					}
					transaction.Commit();
				}
				catch {
					transaction.Rollback();
					throw ;
				}
			}
			finally {
				this.CloseConnection(connection);
			}
		}
	
		/// <summary>
		/// A stored null means the base lookup already returned null, so Contains separates that
		/// case from a key never seen and skips a second database call.
		/// </summary>
		internal override FolderInfo GetFolderById(int id) {
			FolderInfo result = ((FolderInfo)this.folders[id]);
			if (result == null) {
				if (this.folders.Contains(id)) {
					return null;
				}
				result = base.GetFolderById(id);
				this.folders[id] = result;
			}
			return result;
		}
	
		/// <summary>
		/// With no Contains check, a stored null reads as a miss, so an ID the base class cannot
		/// find is queried again on every call.
		/// </summary>
		internal override DocInfo LoadDocById(int id) {
			DocInfo result = ((DocInfo)this.loadedDocs[id]);
			if (result == null) {
				result = base.LoadDocById(id);
				this.loadedDocs[id] = result;
			}
			return result;
		}
	
		/// <summary>
		/// Same pattern as LoadDocById: only non-null results save a database call.
		/// </summary>
		internal override DocItemInfo GetDocItemById(int id) {
			DocItemInfo result = ((DocItemInfo)this.docItems[id]);
			if (result == null) {
				result = base.GetDocItemById(id);
				this.docItems[id] = result;
			}
			return result;
		}
	
		internal override DocItemInfo GetDocItemByDocAndLanguage(int docId, int language) {
			string key = ((docId + string.Intern(StringDecoder.Decrypt("\n", 142088248))) 
					+ language);
			DocItemInfo result = ((DocItemInfo)this.docItemsByLanguage[key]);
			if (result == null) {
				if (this.docItemsByLanguage.Contains(key)) {
					return null;
				}
				result = base.GetDocItemByDocAndLanguage(docId, language);
				this.docItemsByLanguage[key] = result;
			}
			return result;
		}
	
		internal override ProjectInfo GetProject(int id) {
			ProjectInfo result = ((ProjectInfo)this.projects[id]);
			if (result == null) {
				result = base.GetProject(id);
				this.projects[id] = result;
			}
			return result;
		}
	
		internal override DocInfo GetDocById(int id) {
			DocInfo result = ((DocInfo)this.docs[id]);
			if (result == null) {
				result = base.GetDocById(id);
				this.docs[id] = result;
			}
			return result;
		}
	
		/// <summary>
		/// The name is lower-cased for the key, so names that differ only in case share one entry;
		/// whatever the base class returned for the first spelling is reused for the others.
		/// </summary>
		internal override FolderInfo GetFolderByParentAndName(int parentId, string name) {
			FolderInfo result = ((FolderInfo)this.foldersByName[((parentId + string.Intern(StringDecoder.Decrypt("\u001C", 1555265209))) 
					+ name.ToLower())]);
			if (result == null) {
				if (this.foldersByName.Contains(((parentId + string.Intern(StringDecoder.Decrypt("\r", 1084266815))) 
						+ name.ToLower()))) {
					return null;
				}
				result = base.GetFolderByParentAndName(parentId, name);
				this.foldersByName[((parentId + string.Intern(StringDecoder.Decrypt("\u000F", 1974461292))) 
						+ name.ToLower())] = result;
			}
			return result;
		}
	
		/// <summary>
		/// The key holds the upper-cased name but not caseSensitive, so a cached result for a
		/// folder and name is returned whatever caseSensitive value a later call passes.
		/// </summary>
		internal override DocInfo GetDocByFolderAndName(int folderId, string name, bool caseSensitive) {
			DocInfo result = ((DocInfo)this.docsByName[((folderId + string.Intern(StringDecoder.Decrypt("\u0005", 1609590840))) 
					+ name.ToUpper())]);
			if (result == null) {
				if (this.docsByName.Contains(((folderId + string.Intern(StringDecoder.Decrypt("\n", 111724322))) 
						+ name.ToUpper()))) {
					return null;
				}
				result = base.GetDocByFolderAndName(folderId, name, caseSensitive);
				this.docsByName[((folderId + string.Intern(StringDecoder.Decrypt("\u0002", 1841450687))) 
						+ name.ToUpper())] = result;
			}
			return result;
		}
	}
}
