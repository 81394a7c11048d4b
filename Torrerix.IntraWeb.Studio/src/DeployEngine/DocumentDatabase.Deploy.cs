using System;
using System.Collections;
using System.Data;
using System.Threading;
using FirebirdSql.Data.FirebirdClient;

namespace Torrerix.IntraWeb.Studio.WebService
{
	// The starters of the back end's background jobs (a deploy, and the repository actions of the main window) and
	// the lists those jobs read. Each job runs on a DocumentDatabase of its own, so that the state it keeps in its
	// fields (deployStatus, deployedFiles, errors, actionStatus) is not shared with the caller's.
	internal partial class DocumentDatabase
	{
		/// <summary>Starts deploying a project to one of its locations; GetDeployStatus and CancelDeploy take the id returned.</summary>
		internal int StartDeploy(int projectID, int deployID, FileTypesToDeploy fileTypes)
		{
			DocumentDatabase worker = new DocumentDatabase();
			worker.deployId = deployID;
			worker.deployProjectId = projectID;
			worker.fileTypesToDeploy = fileTypes;
			worker.deployStatus = new DeployStatus();
			worker.deployedFiles = new ArrayList();
			worker.errors = new ArrayList();

			InternalDeployStatus info = new InternalDeployStatus();
			info.DeployStatus = worker.deployStatus;
			info.DeployedFiles = worker.deployedFiles;
			info.DeployedErrors = worker.errors;
			lock (deployStatusList.SyncRoot)
				deployStatusList.Add(info);

			Thread deployThread = new Thread(new ThreadStart(worker.DeployProject));
			deployThread.IsBackground = true;
			deployThread.Start();
			return info.GetHashCode();
		}

		internal int CountFilesToDeploy(int projectID, int deployID, FileTypesToDeploy fileTypes)
		{
			string sql = "SELECT COUNT(*) FROM DOC WHERE PROJECT = @APROJECT AND DOCUMENT_TYPE <> 4 AND DOCUMENT_TYPE <> 5";
			if (fileTypes == FileTypesToDeploy.OnlyModified)
				sql += " AND ((ALWAYSDEPLOY='T') OR (DOC_ID NOT IN (SELECT DOC_ID FROM DEPLOYEDDOC WHERE MODIFIED = 0 AND DEPLOY_ID = @ADEPLOY)))";
			else if (fileTypes == FileTypesToDeploy.AllDocuments)
				sql += " AND ((DOCUMENT_TYPE = 1) OR (DOCUMENT_TYPE = 6) OR (ALWAYSDEPLOY='T') OR (DOC_ID NOT IN (SELECT DOC_ID FROM DEPLOYEDDOC WHERE MODIFIED = 0 AND DEPLOY_ID = @ADEPLOY)))";

			FbConnection conn = OpenConnection();
			try
			{
				FbTransaction tr = conn.BeginTransaction();
				try
				{
					FbCommand cmd = new FbCommand(sql, conn, tr);
					cmd.Parameters.Add("@APROJECT", FbDbType.Integer).Value = projectID;
					if (fileTypes != FileTypesToDeploy.AllFiles)
						cmd.Parameters.Add("@ADEPLOY", FbDbType.Integer).Value = deployID;
					int count = Convert.ToInt32(cmd.ExecuteScalar());
					cmd.Dispose();
					tr.Commit();
					return count;
				}
				catch
				{
					tr.Rollback();
					throw;
				}
			}
			finally
			{
				CloseConnection(conn);
			}
		}

		/// <summary>
		/// Starts a repository action of the main window: 1 checks the consistency of a project (its published links are
		/// built again), 2 fixes the repository errors of a project (its documents are relinked), 3 marks a folder tree
		/// for deployment. GetAsyncActionStatus takes the id returned: 0 while running, 1 when done, -1 when it failed.
		/// </summary>
		internal int StartAsyncAction(int action, int id)
		{
			DocumentDatabase worker = new DocumentDatabase();
			worker.actionStatus = new AsyncActionStatus();
			worker.actionStatus.Project = id;
			ThreadStart job;
			switch (action)
			{
				case 1: job = new ThreadStart(worker.BuildProjectLinks); break;
				case 2: job = new ThreadStart(worker.RelinkProject); break;
				case 3: job = new ThreadStart(worker.MarkFolderTreeForDeploy); break;
				default: throw new ArgumentOutOfRangeException("action");
			}
			lock (statusList.SyncRoot)
				statusList.Add(worker.actionStatus);

			Thread actionThread = new Thread(delegate()
			{
				try
				{
					job();
				}
				catch (Exception)
				{
					worker.actionStatus.Status = -1;
				}
			});
			actionThread.IsBackground = true;
			actionThread.Start();
			return worker.actionStatus.GetHashCode();
		}

		/// <summary>Builds the links (DEPENDS) of every document item of a project again from its content.</summary>
		internal void BuildPublishedLinks(int projectID)
		{
			DataSet items = QueryList("SELECT DI.DOCITEM_ID, DI.DOC_ID FROM DOCITEM DI JOIN DOC D ON D.DOC_ID = DI.DOC_ID WHERE D.PROJECT = @AID", projectID);
			foreach (DataRow row in items.Tables[0].Rows)
			{
				int docItemID = Convert.ToInt32(row[0]);
				SaveDependencies(LoadDocById(Convert.ToInt32(row[1])), docItemID, GetDocumentBytes(docItemID, projectID, OutputType.Raw));
			}
		}

		/// <summary>Turns the repository's own indexes (not those of its keys) off, or on again, which builds them anew.</summary>
		internal void SetIndexesActive(bool active)
		{
			DataSet indexes = QueryList("SELECT TRIM(RDB$INDEX_NAME) FROM RDB$INDICES WHERE COALESCE(RDB$SYSTEM_FLAG, 0) = 0 AND RDB$INDEX_NAME NOT IN (SELECT RDB$INDEX_NAME FROM RDB$RELATION_CONSTRAINTS WHERE RDB$INDEX_NAME IS NOT NULL) AND @AID = @AID", 0);
			foreach (DataRow row in indexes.Tables[0].Rows)
				ExecuteSql("ALTER INDEX \"" + row[0].ToString().Replace("\"", "\"\"") + "\"" + (active ? " ACTIVE" : " INACTIVE"));
		}

		// The lists that RelinkFolderTree walks: ID and Name, and the key under its column name as well.
		internal IdNameDS GetDocItemInfoList(int folderID)
		{
			return FillIdName(new IdNameDS(), "SELECT DOC_ID AS ID, NAME, DOC_ID FROM DOC WHERE FOLDER = @AID", folderID);
		}

		internal IdNameDS GetDocItemIDList(int docID)
		{
			return FillIdName(new IdNameDS(), "SELECT DOCITEM_ID AS ID, TITLE AS NAME, DOCITEM_ID FROM DOCITEM WHERE DOC_ID = @AID", docID);
		}

		internal IdNameDS GetFolderInfoIDList(int folderID)
		{
			return FillIdName(new IdNameDS(), "SELECT FOLDER_ID AS ID, NAME, FOLDER_ID FROM FOLDER WHERE PARENTFOLDER = @AID", folderID);
		}

		/// <summary>The documents of a folder (ID and name), which the marking of always deployed documents walks.</summary>
		internal IdNameDS GetFolderContents(int folderID)
		{
			return FillIdName(new IdNameDS(), "SELECT DOC_ID AS ID, NAME FROM DOC WHERE FOLDER = @AID", folderID);
		}

		/// <summary>The OUTPUTTYPE column's value of a deployment's output type.</summary>
		internal string GetOutputTypeAsString(DeployOutputType outputType)
		{
			return ((int)outputType).ToString();
		}

		private DataSet QueryList(string sql, int id)
		{
			return FillIdName(new DataSet(), sql, id);
		}

		private T FillIdName<T>(T ds, string sql, int id) where T : DataSet
		{
			FbConnection conn = OpenConnection();
			try
			{
				FbTransaction tr = conn.BeginTransaction();
				try
				{
					FbCommand cmd = new FbCommand(sql, conn, tr);
					cmd.Parameters.Add("@AID", FbDbType.Integer).Value = id;
					FbDataAdapter adapter = new FbDataAdapter(cmd);
					if (ds is IdNameDS)
						adapter.Fill(ds, "List");
					else
						adapter.Fill(ds);
					cmd.Dispose();
					tr.Commit();
				}
				catch
				{
					tr.Rollback();
					throw;
				}
			}
			finally
			{
				CloseConnection(conn);
			}
			return ds;
		}
	}
}
