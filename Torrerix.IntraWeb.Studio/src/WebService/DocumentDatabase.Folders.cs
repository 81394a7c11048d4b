/*
 * Folder-tree maintenance over a Firebird database: lookups, recursive counting and deletion,
 * moving, renaming, and deploy-record cleanup. Public operations open their own connection and
 * transaction, commit on success, and roll back and rethrow on failure. The connection is always
 * closed in a finally block. Recursive helpers walk the tree through GetSubfolders and
 * GetFolderDocuments, reading the id from the first column of each row. Deletion and moving also
 * keep sibling INDEXVALUE numbering free of gaps under the old parent. They do this by
 * decrementing every higher index.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class DocumentDatabase
	{
		internal int FindFolderIdByName(string name)
		{
			// Stays -1 when no row matches. If several rows match, the loop leaves the CODE of the
			// last row read.
			int num = -1;
			FbConnection connection = this.OpenConnection();
			try
			{
				FbTransaction transaction = connection.BeginTransaction();
				try
				{
					string text = string.Intern("SELECT CODE FROM USERS WHERE USERNAME = @AUSERNAME");
					FbCommand fbCommand = new FbCommand(text, connection, transaction);
					fbCommand.Parameters.Add(string.Intern("@AUSERNAME"), FbDbType.VarChar);
					fbCommand.Parameters[0].Value = name;
					FbDataReader fbDataReader = fbCommand.ExecuteReader();
					try
					{
						while (fbDataReader.Read())
						{
							num = fbDataReader.GetInt32(0);
						}
					}
					finally
					{
						fbDataReader.Close();
						fbCommand.Dispose();
					}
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
				this.CloseConnection(connection);
			}
			return num;
		}

		/// <summary>
		/// Despite the name, the total counts only document rows, summed over this folder and every
		/// descendant, not the subfolders themselves. For example, a folder with 2 documents and
		/// one subfolder holding 3 documents returns 5. An empty tree returns 0.
		/// </summary>
		internal int CountSubfolders(int folderId)
		{
			int num = 0;
			DataSet dataSet = this.GetSubfolders(folderId);
			foreach (DataTable table in dataSet.Tables)
			{
				foreach (DataRow row in table.Rows)
				{
					num += this.CountSubfolders(int.Parse(row[0].ToString()));
				}
			}
			dataSet = this.GetFolderDocuments(folderId);
			foreach (DataTable table in dataSet.Tables)
			{
				num += table.Rows.Count;
			}
			return num;
		}

		/// <summary>
		/// Runs entirely inside the caller's transaction and never commits, so the caller decides
		/// whether the whole subtree removal sticks.
		/// </summary>
		internal void DeleteFolderTree(int folderId, FbTransaction transaction)
		{
			// The folder's info is read before anything is deleted, because its index and parent
			// are needed after the row is gone.
			FolderInfo folderInfo = this.GetFolderById(folderId);
			DataSet dataSet = this.GetFolderDocuments(folderId);
			foreach (DataTable table in dataSet.Tables)
			{
				foreach (DataRow row in table.Rows)
				{
					// Documents are deleted first, then subfolders depth-first, and the folder row
					// last.
					this.DeleteDocument(int.Parse(row[0].ToString()), transaction);
				}
			}
			dataSet = this.GetSubfolders(folderId);
			foreach (DataTable table in dataSet.Tables)
			{
				foreach (DataRow row in table.Rows)
				{
					this.DeleteFolderTree(int.Parse(row[0].ToString()), transaction);
				}
			}
			string cmdText = string.Intern("DELETE FROM FOLDER WHERE FOLDER_ID=@AFOLDERID AND INDEXVALUE IS NOT DISTINCT FROM @AINDEX");
			FbCommand fbCommand = new FbCommand(cmdText, transaction.Connection, transaction);
			fbCommand.Parameters.Add(string.Intern("@AFOLDERID"), FbDbType.Integer);
			fbCommand.Parameters[0].Value = folderId;
			// A negative index is sent as NULL, and IS NOT DISTINCT FROM then matches a row whose
			// INDEXVALUE is NULL.
			fbCommand.Parameters.Add("@AINDEX", FbDbType.Integer).Value = folderInfo.Index >= 0 ? (object)folderInfo.Index : DBNull.Value;
			fbCommand.ExecuteNonQuery();
			fbCommand.Dispose();
			// This closes the gap left among the former siblings. For example, deleting the folder
			// at index 2 turns siblings 3 and 4 into 2 and 3. It runs only when the deleted
			// folder's index is positive.
			if (folderInfo.Index > 0)
			{
				cmdText = "UPDATE FOLDER SET INDEXVALUE = INDEXVALUE - 1 WHERE PARENTFOLDER = @AFOLDERID AND INDEXVALUE > @AINDEX";
				fbCommand = new FbCommand(cmdText, transaction.Connection, transaction);
				fbCommand.Parameters.Add(string.Intern("@AFOLDERID"), FbDbType.Integer);
				fbCommand.Parameters.Add("@AINDEX", FbDbType.Integer);
				fbCommand.Parameters[0].Value = folderInfo.ParentFolderID;
				fbCommand.Parameters[1].Value = folderInfo.Index;
				fbCommand.ExecuteNonQuery();
				fbCommand.Dispose();
			}
		}

		internal void RemoveFolder(int folderId)
		{
			// The lock check happens before any connection is opened. If it throws, nothing is
			// touched.
			this.CheckFolderTreeLocks(folderId);
			FbConnection fbConnection = this.OpenConnection();
			try
			{
				FbTransaction fbTransaction = fbConnection.BeginTransaction();
				try
				{
					this.DeleteFolderTree(folderId, fbTransaction);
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
				this.CloseConnection(fbConnection);
			}
		}

		internal void MoveFolder(int folderId, int newParentId)
		{
			this.CheckFolderTreeLocks(folderId);
			// The self-parent check comes after the lock check, so a locked tree is reported
			// first.
			if (folderId == newParentId)
			{
				throw new Exception(string.Intern("Internal error!"));
			}
			FbConnection fbConnection = this.OpenConnection();
			try
			{
				FbTransaction fbTransaction = fbConnection.BeginTransaction();
				try
				{
					FolderInfo newParent = this.GetFolderById(newParentId);
					FolderInfo folder = this.GetFolderById(folderId);
					string cmdText = "UPDATE FOLDER SET PARENTFOLDER=@APARENT, INDEXVALUE = @AINDEX WHERE FOLDER_ID=@AID";
					FbCommand fbCommand = new FbCommand(cmdText, fbConnection, fbTransaction);
					fbCommand.Parameters.Add(string.Intern("@APARENT"), FbDbType.Integer);
					fbCommand.Parameters.Add(string.Intern("@AID"), FbDbType.Integer);
					fbCommand.Parameters.Add("@AINDEX", FbDbType.Integer);
					fbCommand.Parameters[0].Value = newParentId;
					fbCommand.Parameters[1].Value = folderId;
					// When the new parent orders subfolders by name, the index parameter is given
					// no value. Otherwise the folder is appended at the parent's next index.
					if (!newParent.OrderSubfoldersByName)
					{
						fbCommand.Parameters[2].Value = this.GetNextFolderIndex(newParentId);
					}
					fbCommand.ExecuteNonQuery();
					fbCommand.Dispose();
					// The renumbering uses the old parent and old index read before the update. It
					// depends on the new parent's ordering mode, not the old one's.
					if (!newParent.OrderSubfoldersByName && folder.Index > 0)
					{
						string cmdText3 = "UPDATE FOLDER SET INDEXVALUE = INDEXVALUE - 1 WHERE PARENTFOLDER = @AFOLDERID AND INDEXVALUE > @AINDEX";
						fbCommand = new FbCommand(cmdText3, fbConnection, fbTransaction);
						fbCommand.Parameters.Add(string.Intern("@AFOLDERID"), FbDbType.Integer);
						fbCommand.Parameters.Add("@AINDEX", FbDbType.Integer);
						fbCommand.Parameters[0].Value = folder.ParentFolderID;
						fbCommand.Parameters[1].Value = folder.Index;
						fbCommand.ExecuteNonQuery();
						fbCommand.Dispose();
					}
					fbTransaction.Commit();
					// The change notification is sent only after a successful commit.
					this.NotifyFolderChange(4, folderId, false);
				}
				catch
				{
					fbTransaction.Rollback();
					throw;
				}
			}
			finally
			{
				this.CloseConnection(fbConnection);
			}
		}

		// Moves a folder, its subfolders and their documents under the root folder of another project, renamed when a
		// new name is given.
		internal void MoveFolderToProject(int folderId, int projectId, string newName)
		{
			// The move, rename and project update each run on their own connection, so they commit
			// separately. A failure in a later step does not undo the earlier ones.
			this.MoveFolder(folderId, this.GetProjectRootFolderId(projectId));
			if (newName != "")
				this.RenameFolder(folderId, newName);
			this.SetFolderTreeProject(folderId, projectId);
		}

		/// <summary>
		/// Sets PROJECT on the documents of this folder, then recurses into each subfolder. It uses
		/// no explicit transaction.
		/// </summary>
		private void SetFolderTreeProject(int folderId, int projectId)
		{
			FbConnection fbConnection = this.OpenConnection();
			try
			{
				FbCommand fbCommand = new FbCommand("UPDATE DOC SET PROJECT = @APROJECT WHERE FOLDER = @AID", fbConnection);
				fbCommand.Parameters.Add("@APROJECT", FbDbType.Integer).Value = projectId;
				fbCommand.Parameters.Add("@AID", FbDbType.Integer).Value = folderId;
				fbCommand.ExecuteNonQuery();
				fbCommand.Dispose();
			}
			finally
			{
				this.CloseConnection(fbConnection);
			}
			// The recursion starts only after this level's connection is closed, so deep trees do
			// not hold one open connection per level.
			foreach (DataTable table in this.GetSubfolders(folderId).Tables)
				foreach (DataRow row in table.Rows)
					this.SetFolderTreeProject(Convert.ToInt32(row[0]), projectId);
		}

		internal void RenameFolder(int folderId, string newName)
		{
			FolderInfo folderInfo = this.GetFolder(folderId);
			this.CheckFolderTreeLocks(folderId);
			this.ValidateName(newName, true);
			// The comparison ignores case. A rename that only changes letter case therefore skips
			// the availability check under the parent.
			if (folderInfo.Name.ToUpper() != newName.ToUpper())
			{
				this.EnsureNameAvailable(folderInfo.ParentFolderID, newName);
			}
			FbConnection fbConnection = this.OpenConnection();
			try
			{
				FbTransaction fbTransaction = fbConnection.BeginTransaction();
				try
				{
					string cmdText = string.Intern("UPDATE FOLDER SET NAME=@ANAME WHERE FOLDER_ID=");
					// The id is an int, so concatenating it yields only digits. The name itself
					// goes through a parameter.
					string cmdText2 = cmdText + folderId.ToString();
					FbCommand fbCommand = new FbCommand(cmdText2, fbConnection, fbTransaction);
					fbCommand.Parameters.Add("@ANAME", FbDbType.VarChar);
					fbCommand.Parameters[0].Value = newName;
					fbCommand.ExecuteNonQuery();
					fbCommand.Dispose();
					fbTransaction.Commit();
					// After the commit, the folder tree and its documents are flagged as modified.
					this.MarkFolderTreeModified(folderId);
					this.SetFolderDocsModified(folderId, false);
				}
				catch
				{
					fbTransaction.Rollback();
					throw;
				}
			}
			finally
			{
				this.CloseConnection(fbConnection);
			}
		}

		internal void RemoveDeployInfo(int deployId)
		{
			FbConnection fbConnection = this.OpenConnection();
			try
			{
				FbTransaction fbTransaction = fbConnection.BeginTransaction();
				try
				{
					string text = string.Intern("DELETE FROM DEPLOY WHERE DEPLOY_ID=");
					// A missing id deletes nothing and does not throw here.
					string cmdText = text + deployId.ToString();
					FbCommand fbCommand = new FbCommand(cmdText, fbConnection, fbTransaction);
					fbCommand.ExecuteNonQuery();
					fbCommand.Dispose();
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
				this.CloseConnection(fbConnection);
			}
		}

		internal string GetDeployPassword(int deployId)
		{
			string text = string.Intern("SELECT FIELD4 FROM DEPLOY WHERE DEPLOY_ID=");
			// Returns the FIELD4 column of the deploy row, read on a fresh connection.
			return this.QueryStringNewConnection(text + deployId.ToString());
		}
	}
}
