/*
 * Keeps two process-wide cached datasets, a project tree and a document list, filled lazily from
 * the web service client, and wraps one project's service calls, all keyed by ProjectKey. The
 * static lookups search the cache by ID first; the folder, document and document-item lookups fall
 * back to the service and store what it returns. The Remove methods drop cached rows only.
 * Instance getters read project info through GetProjInfo, and the setters call ClearCache so that
 * the next read fetches fresh data. LoadTree and GetAllDocs merge service data into the shared
 * caches, then hand each row to ServerLogic.
 */
using System;
using System.Collections;
using System.Data;
using IWSLogic;

namespace Torrerix.IntraWeb.Studio
{
	public class ServerProject
	{
		public static ProjectTreeDS.FolderRow GetProjectTreeFolderRow(int AFolderID)
		{
			ProjectTreeDS.FolderDataTable FT = ServerProject.FProjectTree.Folder;
			// The filter is built by appending the integer ID, and only the first matching row is
			// used, so any duplicate IDs after it are ignored.
			ProjectTreeDS.FolderRow[] FRows = (ProjectTreeDS.FolderRow[])FT.Select("FolderID = " + AFolderID);
			if (FRows.Length > 0)
			{
				return FRows[0];
			}
			// On a cache miss the folder is fetched and added, then selected again so the returned
			// row is the one stored in the cache; null results only if that second select finds
			// nothing.
			WebService.FolderInfo fi = ServerLogic.serviceClient.GetFolderById(AFolderID);
			FT.AddFolderRow(fi.ID, fi.Name, fi.ParentFolderID, fi.DefaultTemplate, fi.Title, fi.DeployAsRSS, fi.RSSNumberOfDocs, fi.RSSDescription, fi.Index, fi.OrderSubfoldersByName, fi.OrderFilesByName);
			ProjectTreeDS.FolderRow[] CRows = (ProjectTreeDS.FolderRow[])FT.Select("FolderID = " + AFolderID);
			if (CRows.Length > 0)
			{
				return CRows[0];
			}
			return null;
		}

		public static ProjectTreeDS.DocumentRow GetProjectTreeDocumentRow(int ADocumentID)
		{
			ProjectTreeDS.DocumentDataTable FT = ServerProject.FProjectTree.Document;
			ProjectTreeDS.DocumentRow[] DRows = (ProjectTreeDS.DocumentRow[])FT.Select("DocumentID = " + ADocumentID);
			if (DRows.Length > 0)
			{
				return DRows[0];
			}
			WebService.DocInfo D = ServerLogic.serviceClient.LoadDocById(ADocumentID);
			// The parent folder is resolved through GetProjectTreeFolderRow, which may fetch and
			// cache the folder first, so the new document row links to a cached folder row.
			FT.AddDocumentRow(D.ID, ServerProject.GetProjectTreeFolderRow(D.ParentFolderID), D.Name, ServerFolder.DocumentTypeToInt(D.DocumentType));
			ProjectTreeDS.DocumentRow[] CRows = (ProjectTreeDS.DocumentRow[])ServerProject.FProjectTree.Document.Select("DocumentID = " + ADocumentID);
			if (CRows.Length > 0)
			{
				return CRows[0];
			}
			return null;
		}

		public static ProjectTreeDS.LanguageRow GetProjectTreeLanguageRow(int ALanguageID)
		{
			// Unlike the folder and document lookups, there is no service fallback here: a
			// language that is not cached yields null.
			ProjectTreeDS.LanguageRow[] Rows = (ProjectTreeDS.LanguageRow[])ServerProject.FProjectTree.Language.Select("LanguageID = " + ALanguageID);
			if (Rows.Length > 0)
			{
				return Rows[0];
			}
			return null;
		}

		public static void ProjectTreeRemoveDocument(int ADocumentID)
		{
			// Only the local cache changes; no service call is made, and an ID that is not cached
			// is a no-op.
			ProjectTreeDS.DocumentRow[] Rows = (ProjectTreeDS.DocumentRow[])ServerProject.FProjectTree.Document.Select("DocumentID = " + ADocumentID);
			if (Rows.Length > 0)
			{
				ServerProject.FProjectTree.Document.RemoveDocumentRow(Rows[0]);
			}
		}

		public static void ProjectTreeRemoveFolder(int AFolderID)
		{
			ProjectTreeDS.FolderDataTable FT = ServerProject.FProjectTree.Folder;
			ProjectTreeDS.FolderRow[] FRows = (ProjectTreeDS.FolderRow[])FT.Select("FolderID = " + AFolderID);
			if (FRows.Length > 0)
			{
				ServerProject.FProjectTree.Folder.RemoveFolderRow(FRows[0]);
			}
		}

		public static DocumentListDS.DocumentRow GetDocumentListDocumentRow(int ADocumentID)
		{
			DocumentListDS.DocumentDataTable FT = ServerProject.FDocumentList.Document;
			DocumentListDS.DocumentRow[] DRows = (DocumentListDS.DocumentRow[])FT.Select("DocumentID = " + ADocumentID);
			if (DRows.Length > 0)
			{
				return DRows[0];
			}
			// Every Document row of the dataset from LoadDocument is taken unfiltered. If there
			// are none, null is returned and the cache is untouched. Merge copies the rows into
			// FDocumentList, so the returned row belongs to the service's dataset, while later
			// calls return the cached copy.
			DocumentListDS.DocumentRow[] CRows = (DocumentListDS.DocumentRow[])ServerLogic.serviceClient.LoadDocument(ADocumentID, -1).Document.Select();
			if (CRows.Length <= 0)
			{
				return null;
			}
			ServerProject.FDocumentList.Merge((DataRow[])CRows);
			return CRows[0];
		}

		public static DocumentListDS.DocumentItemRow GetDocumentListDocumentItemRow(int ADocumentItemID)
		{
			DocumentListDS.DocumentItemDataTable FT = ServerProject.FDocumentList.DocumentItem;
			DocumentListDS.DocumentItemRow[] DRows = (DocumentListDS.DocumentItemRow[])FT.Select("DocumentItemID = " + ADocumentItemID);
			if (DRows.Length > 0)
			{
				return DRows[0];
			}
			// Same fallback as the document lookup: the first DocumentItem row of the service
			// result is returned after its rows are merged into the cache.
			DocumentListDS.DocumentItemRow[] CRows = (DocumentListDS.DocumentItemRow[])ServerLogic.serviceClient.LoadDocumentItems(ADocumentItemID).DocumentItem.Select();
			if (CRows.Length <= 0)
			{
				return null;
			}
			ServerProject.FDocumentList.Merge((DataRow[])CRows);
			return CRows[0];
		}

		public static void DocumentListRemoveDocument(int ADocumentID)
		{
			DocumentListDS.DocumentRow[] Rows = (DocumentListDS.DocumentRow[])ServerProject.FDocumentList.Document.Select("DocumentID = " + ADocumentID);
			if (Rows.Length > 0)
			{
				ServerProject.FDocumentList.Document.RemoveDocumentRow(Rows[0]);
			}
		}

		public static void DocumentListRemoveDocItem(int ADocumentItemID)
		{
			DocumentListDS.DocumentItemDataTable FT = ServerProject.FDocumentList.DocumentItem;
			DocumentListDS.DocumentItemRow[] Rows = (DocumentListDS.DocumentItemRow[])FT.Select("DocumentItemID = " + ADocumentItemID);
			if (Rows.Length > 0)
			{
				ServerProject.FDocumentList.DocumentItem.RemoveDocumentItemRow(Rows[0]);
			}
		}

		/// <summary>
		/// Only the per-instance project info is reset; the static tree and list caches keep their
		/// rows.
		/// </summary>
		public void ClearCache()
		{
			this.FProjInfo = null;
		}

		private WebService.ProjectInfo GetProjInfo()
		{
			// In low-speed mode project info is fetched once and reused until ClearCache.
			// Otherwise every call goes to the service and ignores FProjInfo, even when the
			// constructor set it.
			if (ServerLogic.IsLowSpeed())
			{
				if (this.FProjInfo == null)
				{
					this.FProjInfo = ServerLogic.serviceClient.GetProject(this.ProjectKey);
				}
				return this.FProjInfo;
			}
			return ServerLogic.serviceClient.GetProject(this.ProjectKey);
		}

		public ServerProject(WebService.ProjectInfo AProjectInfo)
		{
			this.ProjectKey = AProjectInfo.ID;
			// Seeding the cache lets the first low-speed read skip a service call.
			this.FProjInfo = AProjectInfo;
		}

		public void LoadTree()
		{
			ProjectTreeDS S = ServerProject.FProjectTree;
			// With preserveChanges false, incoming values overwrite cached rows with the same key.
			// The loops then pass every cached folder and document, including rows cached before
			// this call, to ServerLogic.
			S.Merge(ServerLogic.serviceClient.LoadProjectTree(this.ProjectKey), false);
			foreach (ProjectTreeDS.FolderRow TheRow in ServerProject.FProjectTree.Folder)
			{
				ServerLogic.GetServerFolder(TheRow.FolderID, TheRow.ParentFolderID);
			}
			foreach (ProjectTreeDS.DocumentRow Row in ServerProject.FProjectTree.Document)
			{
				ServerLogic.GetServerDoc(Row.DocumentID, Row.FolderID);
			}
		}

		public ServerProject(int APK, int ARootFolder)
		{
			// FProjInfo stays null, so the first GetProjInfo call fetches from the service.
			this.ProjectKey = APK;
		}

		public DocumentListDS GetAllDocs()
		{
			DocumentListDS ds = ServerLogic.serviceClient.LoadDocumentList(this.ProjectKey, -1);
			foreach (DocumentListDS.DocumentRow DRow in ds.Document)
			{
				// Documents missing from the project tree are added before the list is merged,
				// resolving each folder through GetProjectTreeFolderRow, which may call the
				// service once per uncached folder.
				if (ServerProject.FProjectTree.Document.FindByDocumentID(DRow.DocumentID) == null)
				{
					ServerProject.FProjectTree.Document.AddDocumentRow(DRow.DocumentID, ServerProject.GetProjectTreeFolderRow(DRow.FolderID), DRow.Name, DRow.DocumentType);
				}
			}
			// Incoming rows overwrite cached ones. The method returns the service dataset, not the
			// shared FDocumentList.
			ServerProject.FDocumentList.Merge(ds, false);
			foreach (DocumentListDS.DocumentRow DRow in ds.Document)
			{
				ServerLogic.GetServerDoc(DRow);
			}
			foreach (DocumentListDS.DocumentItemRow Row in ds.DocumentItem)
			{
				ServerLogic.GetServerDocItem(Row);
			}
			return ds;
		}

		public string GetName()
		{
			return this.GetProjInfo().Name;
		}

		public string GetShortName()
		{
			return this.GetProjInfo().ShortName;
		}

		public int GetDefaultLang()
		{
			return this.GetProjInfo().DefaultLanguage;
		}

		public ProjectTreeDS.FolderRow[] GetFoldersWithRSS()
		{
			// Only cached folder rows are filtered; nothing is fetched, so the result depends on
			// what LoadTree or the lookups have already cached.
			return (ProjectTreeDS.FolderRow[])ServerProject.FProjectTree.Folder.Select("PublishRSS = true");
		}

		public string GetDescription()
		{
			// The description bypasses GetProjInfo and always costs a service call.
			return ServerLogic.serviceClient.GetProjectDescription(this.ProjectKey);
		}

		public bool GetIsMultiLanguage()
		{
			return this.GetProjInfo().IsMultiLanguage;
		}

		public int GetIsBaseLanguage()
		{
			// Returns the same DefaultLanguage value as GetDefaultLang.
			return this.GetProjInfo().DefaultLanguage;
		}

		public bool IsProjectAdmin()
		{
			// The service check runs first; if it returns true, IsRepositoryAdmin is not read.
			return ServerLogic.serviceClient.IsProjectAdmin(this.ProjectKey, ServerLogic.currentUser.ID) || ServerLogic.currentUser.IsRepositoryAdmin;
		}

		public IWSStringDictionary GetLanguageList()
		{
			IWSStringDictionary Dic = new IWSStringDictionary();
			DataSet Data = ServerLogic.serviceClient.GetProjectLanguageList(this.ProjectKey);
			// Rows from every table are added, with the first column as key and the second as
			// value.
			foreach (DataTable Table in Data.Tables)
			{
				foreach (DataRow ThisRow in Table.Rows)
				{
					Dic.Add(ThisRow[0].ToString(), ThisRow[1].ToString());
				}
			}
			return Dic;
		}

		public string GetLanguageName(int ALangID)
		{
			return ServerLogic.serviceClient.GetLanguage(ALangID).EnglishName;
		}

		public void AddLanguage(int ALangID)
		{
			ServerLogic.serviceClient.AddProjectLanguage(this.ProjectKey, ALangID);
		}

		public void RemoveLanguage(int ALangID)
		{
			ServerLogic.serviceClient.RemoveProjectLanguage(this.ProjectKey, ALangID);
		}

		public void SetName(string AValue)
		{
			// The finally block clears the cache even when the update throws, so the next
			// low-speed read refetches the project info.
			try
			{
				ServerLogic.serviceClient.UpdateProjectName(this.ProjectKey, AValue);
			}
			finally
			{
				this.ClearCache();
			}
		}

		public void SetShortName(string AValue)
		{
			try
			{
				ServerLogic.serviceClient.UpdateProjectShortName(this.ProjectKey, AValue);
			}
			finally
			{
				this.ClearCache();
			}
		}

		public void SetDescription(string AValue)
		{
			try
			{
				ServerLogic.serviceClient.UpdateProjectDescription(this.ProjectKey, AValue);
			}
			finally
			{
				this.ClearCache();
			}
		}

		public ServerFolder GetFolders()
		{
			// The root folder ID comes from project info, which may be the cached copy in
			// low-speed mode.
			return ServerLogic.GetServerFolder(this.GetProjInfo().RootFolderID);
		}

		public ServerDoc GetTemplate(int ATemplateID)
		{
			return ServerLogic.GetServerDoc(ATemplateID);
		}

		public string GetHTTPRoot()
		{
			return "";
		}

		public WebService.DeployInfo GetDeploy(int ADeployID)
		{
			return ServerLogic.serviceClient.GetDeployInfoById(ADeployID);
		}

		public IWSStringDictionary GetDeployList()
		{
			IWSStringDictionary Dic = new IWSStringDictionary();
			DataSet Data = ServerLogic.serviceClient.GetDeployList(this.ProjectKey);
			foreach (DataTable Table in Data.Tables)
			{
				foreach (DataRow ThisRow in Table.Rows)
				{
					Dic.Add(ThisRow[0].ToString(), ThisRow[1].ToString());
				}
			}
			return Dic;
		}

		public void AddDeploy(WebService.DeployInfo ADeploy)
		{
			// This changes the caller's object: its ID is -1 when SaveDeploy sends it.
			ADeploy.ID = -1;
			this.SaveDeploy(ADeploy);
		}

		public void SaveDeploy(WebService.DeployInfo ADeploy)
		{
			ServerLogic.serviceClient.SaveDeployInfo(ADeploy);
		}

		public void RemoveDeploy(WebService.DeployInfo ADeploy)
		{
			ServerLogic.serviceClient.RemoveDeployInfo(ADeploy.ID);
		}

		public WebService.DeployInfo GetDefaultDeploy()
		{
			// A linear search: one service call for the list, then one GetDeploy call per entry
			// until one is marked Default; null if none is.
			IWSStringDictionary Deploys = this.GetDeployList();
			IDictionaryEnumerator E = Deploys.GetEnumerator();
			try
			{
				while (E.MoveNext())
				{
					DictionaryEntry KeyPair = (DictionaryEntry)E.Current;
					// The key must be numeric text, because int.Parse throws FormatException
					// otherwise.
					WebService.DeployInfo Deploy = this.GetDeploy(int.Parse((string)KeyPair.Key));
					if (Deploy.Default)
					{
						return Deploy;
					}
				}
			}
			finally
			{
				// The enumerator is disposed if it supports it, including after the early return
				// inside the loop.
				IDisposable D = E as IDisposable;
				if (D != null)
				{
					D.Dispose();
				}
			}
			return null;
		}

		public int StartDeploy(int ADeployID, WebService.FileTypesToDeploy ATypesToDeploy)
		{
			return ServerLogic.serviceClient.StartDeploy(this.ProjectKey, ADeployID, ATypesToDeploy);
		}

		/// <summary>
		/// Identifies this project in every service call made by the instance methods.
		/// </summary>
		public int ProjectKey;
		private WebService.ProjectInfo FProjInfo = null;
		/// <summary>
		/// Static, so every ServerProject instance reads and writes the same tree and document
		/// list.
		/// </summary>
		public static ProjectTreeDS FProjectTree = new ProjectTreeDS();
		public static DocumentListDS FDocumentList = new DocumentListDS();
	}
}
