/*
 * Deletes, moves and copies documents held in a Firebird database, reads and writes language rows,
 * and lists which documents depend on which. Most entry points open their own connection, begin a
 * transaction, do the work, commit, and on failure roll back and rethrow, with the connection
 * closed in a finally block. DeleteDocument does the cascade inside a transaction the caller
 * supplies. It clears each item's dependency rows, then the deployed-file rows and folder template
 * references, then the document's items. It then closes the gap in the folder's INDEXVALUE
 * ordering before deleting the DOC row. The dependents queries return id/name lists whose name
 * column is overwritten with each document's raw static path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Runtime.Remoting;
using Torrerix.IntraWeb.Studio.DBHelper;
using Torrerix.IntraWeb.Studio.DeployCore;

namespace Torrerix.IntraWeb.Studio.WebService
{
  internal partial class DocumentDatabase
  {
    /// <summary>
    /// A code with no matching row gives null. Errors inside the transaction are rolled back and
    /// not rethrown, so a failed query also reaches the caller as null or as whatever was read
    /// before the failure.
    /// </summary>
    internal LanguageInfo GetLanguageByCode(string aIsoCode)
    {
      LanguageInfo result = null;
      FbConnection conn;

      conn = OpenConnection();

      try
      {
        FbTransaction trans;

        trans = conn.BeginTransaction();

        try
        {
          string strSql;
          FbCommand cmd;

          strSql = "SELECT LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE FROM LANGUAGE WHERE ISOCODE = @AISOCODE";

          cmd = new FbCommand(strSql, conn, trans);
          cmd.Parameters.Add("@AISOCODE", FbDbType.VarChar);

          // A null code throws here, and the catch below turns that into the null result.
          cmd.Parameters[0].Value = aIsoCode.ToUpper(); //Important: must be in Upper case.

          FbDataReader dataReader = cmd.ExecuteReader();
          try
          {
            // If several rows share the code, each one overwrites result, so the last row read is
            // returned.
            while (dataReader.Read())
            {
              result = new LanguageInfo();
              result.ID = dataReader.GetInt32(0);
              result.EnglishName = dataReader.GetString(1);
              result.NationalName = dataReader.GetString(2);
              result.ISOCode = dataReader.GetString(3);
            }
          }
          finally
          {
            dataReader.Close();
            cmd.Dispose();
          }
          trans.Commit();
        }
        catch
        {
          trans.Rollback();
        }
      }
      finally
      {
        CloseConnection(conn);
      }
      return result;
    }

    /// <summary>
    /// An ID greater than zero updates the existing row. Zero or a negative ID inserts a new row
    /// under an ID drawn from the LANGUAGE_ID generator, and that ID is written back onto the
    /// passed object so the caller can see it.
    /// </summary>
    internal void SaveLanguage(LanguageInfo aLanguage)
    {
      FbConnection conn = OpenConnection();

      try
      {
        FbTransaction trans = conn.BeginTransaction();

        try
        {
          int id = aLanguage.ID;

          string strSql;

          if (id > 0)
          {
            strSql = "UPDATE LANGUAGE SET ENGLISHNAME = @ANAME, NATIONALNAME = @ANATIONALNAME, ISOCODE = @AISOCODE WHERE LANGUAGE_ID = @AID";
          }
          else
          {
            strSql = "INSERT INTO LANGUAGE (LANGUAGE_ID, ENGLISHNAME, NATIONALNAME, ISOCODE) VALUES (@AID, @ANAME, @ANATIONALNAME, @AISOCODE)";
            // The generator is read before the parameters are bound, so parameter 0 below picks up
            // the new ID rather than the old zero.
            aLanguage.ID = NextGeneratorValue("LANGUAGE_ID", trans);
          }

          FbCommand cmd = new FbCommand(strSql, conn, trans);

          cmd.Parameters.Add("@AID", FbDbType.Integer);
          cmd.Parameters.Add("@ANAME", FbDbType.VarChar);
          cmd.Parameters.Add("@ANATIONALNAME", FbDbType.VarChar);
          cmd.Parameters.Add("@AISOCODE", FbDbType.VarChar);

          // Parameters are bound by index, so these positions must match the order of the Add
          // calls above, not the order of the names in the SQL text.
          cmd.Parameters[0].Value = aLanguage.ID;
          cmd.Parameters[1].Value = aLanguage.EnglishName;
          cmd.Parameters[2].Value = aLanguage.NationalName;
          cmd.Parameters[3].Value = aLanguage.ISOCode.ToUpper(); //Important: must be in Upper case.

          cmd.ExecuteNonQuery();
          cmd.Dispose();

          trans.Commit();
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

    internal void DoNothing(int aFolderID)
    {
      //Do nothing...
    }

    /// <summary>
    /// Runs entirely in the caller's transaction and never commits or rolls back, so callers can
    /// delete several documents atomically. The document is loaded first because its name, index
    /// and folder are still needed after its rows start disappearing.
    /// </summary>
    internal void DeleteDocument(int aDocId, FbTransaction trans)
    {
      DocInfo DocInfo;
      string strSql;
      FbCommand cmd;

      DocInfo = LoadDocInTransaction(aDocId, trans);

      // Each item's dependency rows are removed before the DOCITEM rows themselves are deleted
      // further down. Column 0 of each row is cast directly to int.
      foreach (DataRow row in GetDocItemIDList(aDocId).List.Rows)
      {
        DeleteDocItemDepends((int)row[0], trans);
      }
      //We must remove all deployed files manually
      strSql = "DELETE FROM DEPLOYEDDOC WHERE DOC_ID = @AID";

      cmd = new FbCommand(strSql, trans.Connection, trans);

      cmd.Parameters.Add("@AID", FbDbType.Integer);

      cmd.Parameters[0].Value = aDocId;

      cmd.ExecuteNonQuery();
      cmd.Dispose();

      // Folders that used this document as their default template are switched back to inheriting
      // one, so no folder keeps pointing at the deleted row.
      strSql = "UPDATE FOLDER SET DEFAULT_TEMPLATE = NULL, INHERITTEMPLATE = 'T' WHERE DEFAULT_TEMPLATE = @AID";

      cmd = new FbCommand(strSql, trans.Connection, trans);

      cmd.Parameters.Add("@AID", FbDbType.Integer);

      cmd.Parameters[0].Value = aDocId;

      cmd.ExecuteNonQuery();
      cmd.Dispose();

      // Any failure of this delete, whatever its cause, is reported as a referenced-document
      // exception naming the document.
      try
      {
        strSql = "DELETE FROM DOCITEM WHERE DOC_ID = @AID";
        cmd = new FbCommand(strSql, trans.Connection, trans);

        cmd.Parameters.Add("@AID", FbDbType.Integer);

        cmd.Parameters[0].Value = aDocId;

        cmd.ExecuteNonQuery();
        cmd.Dispose();
      }
      catch
      {
        throw new ActionNotPossibleOnReferencedDocException("This action is not possible, because there are other documents referencing this document ( " + DocInfo.Name + " ).");
      }

      //Lets re-indexize it!
      if (DocInfo.Index > 0)
      {
        // Closes the gap left in the folder's manual order. For example, deleting the document at
        // index 3 from a folder indexed 1 to 5 shifts 4 and 5 down to 3 and 4. Documents with
        // index 0 or less skip this step.
        strSql = "UPDATE DOC SET INDEXVALUE = INDEXVALUE - 1 WHERE FOLDER = @AFOLDERID AND INDEXVALUE > @AINDEX";

        cmd = new FbCommand(strSql, trans.Connection, trans);

        cmd.Parameters.Add("@AFOLDERID", FbDbType.Integer);
        cmd.Parameters.Add("@AINDEX", FbDbType.Integer);

        cmd.Parameters[0].Value = DocInfo.ParentFolderID;
        cmd.Parameters[1].Value = DocInfo.Index;

        cmd.ExecuteNonQuery();
        cmd.Dispose();
      }

      strSql = "DELETE FROM DOC WHERE DOC_ID = @AID";

      cmd = new FbCommand(strSql, trans.Connection, trans);

      cmd.Parameters.Add("@AID", FbDbType.Integer);

      cmd.Parameters[0].Value = aDocId;

      cmd.ExecuteNonQuery();
      cmd.Dispose();
    }

    /// <summary>
    /// All deletions share one transaction, so if any document fails, every deletion in the call is
    /// rolled back. Unlike RemoveDocument, this method runs no lock or reference checks first.
    /// </summary>
    internal void DeleteDocuments(int[] aDocIds)
    {
      FbConnection conn;

      conn = OpenConnection();

      try
      {

        FbTransaction trans = conn.BeginTransaction();

        try
        {
          foreach (int id in aDocIds)
            DeleteDocument(id, trans);

          trans.Commit();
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

    /// <summary>
    /// Each move opens its own transaction, so a failure partway through leaves the earlier moves
    /// committed.
    /// </summary>
    internal void MoveDocuments(int[] aDocIds, int aFolderId)
    {
      foreach (int id in aDocIds)
        MoveDocument(id, aFolderId);
    }

    /// <summary>
    /// Copies one document at a time into the target folder, passing an empty string as the third
    /// argument of each call.
    /// </summary>
    internal void CopyDocuments(int[] aDocIds, int aFolderId)
    {
      foreach (int id in aDocIds)
        CopyDocument(id, aFolderId, "");
    }

    /// <summary>
    /// The lock and reference checks run before any connection is opened, so they stay outside the
    /// delete transaction.
    /// </summary>
    internal void RemoveDocument(int docid)
    {
      EnsureFileUnlocked(docid);
      EnsureDocumentNotReferenced(docid);


      FbConnection conn;

      conn = OpenConnection();

      try
      {
        FbTransaction trans = conn.BeginTransaction();

        try
        {
          DeleteDocument(docid, trans);
          trans.Commit();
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

    /// <summary>
    /// Lists the documents that own an item depending on document aId.
    /// </summary>
    internal IdNameDS GetDocumentDependents(int aId)
    {
      IdNameDS result;

      result = QueryIdNameList("SELECT DISTINCT DOC.DOC_ID, DOC.NAME FROM DOC, DOCITEM, DEPENDS WHERE " +
        " DOC.DOC_ID = DOCITEM.DOC_ID AND DEPENDS.DOCITEM_ID = DOCITEM.DOCITEM_ID AND DEPENDS.DEPENDS_ON_DOC_ID = " + aId.ToString());

      foreach (DataRow row in result.List.Rows)
      {
        // The name column is replaced with the document's static raw path. The ID is parsed
        // through its string form.
        row[1] = GetDocumentPath(int.Parse(row[0].ToString()), DeployOutputType.Static, OutputType.Raw);
      }

      return result;
    }

    /// <summary>
    /// Lists the documents that any item of document aId depends on.
    /// </summary>
    internal IdNameDS GetDocItemDependents(int aId)
    {
      IdNameDS result;

      string strSql;

      strSql = "SELECT DISTINCT DOC.DOC_ID, DOC.NAME FROM DOC, DOCITEM, DEPENDS WHERE DOC.DOC_ID = DEPENDS.DEPENDS_ON_DOC_ID AND DOCITEM.DOC_ID = ";

      result = QueryIdNameList(strSql + aId.ToString() + " AND DEPENDS.DOCITEM_ID = DOCITEM.DOCITEM_ID");

      foreach (DataRow row in result.List.Rows)
      {
        row[1] = GetDocumentPath(int.Parse(row[0].ToString()), DeployOutputType.Static, OutputType.Raw);
      }

      return result;
    }

    /// <summary>
    /// Lists the documents that the single item aId depends on.
    /// </summary>
    internal IdNameDS GetItemDependents(int aId)
    {
      IdNameDS result;

      result = QueryIdNameList("SELECT DISTINCT DOC.DOC_ID, DOC.NAME FROM DOC, DEPENDS WHERE DOC.DOC_ID = DEPENDS.DEPENDS_ON_DOC_ID AND DEPENDS.DOCITEM_ID = " + aId.ToString());

      foreach (DataRow row in result.List.Rows)
      {
        row[1] = GetDocumentPath(int.Parse(row[0].ToString()), DeployOutputType.Static, OutputType.Raw);
      }

      return result;

    }

#region PRIVATE METHODS

    /// <summary>
    /// Deletes the item's DEPENDS rows, then runs a second statement bound to the same item ID,
    /// both in the caller's transaction.
    /// </summary>
    internal void DeleteDocItemDepends(int aDocItemId, FbTransaction trans)
    {
      string strSql;
      FbCommand cmd;

      strSql = "DELETE FROM DEPENDS WHERE DOCITEM_ID = @ADOCITEMID";

      cmd = new FbCommand(strSql, trans.Connection, trans);

      cmd.Parameters.Add("@ADOCITEMID", FbDbType.Integer);

      cmd.Parameters[0].Value = aDocItemId;

      cmd.ExecuteNonQuery();

      cmd.Dispose();

      strSql = "<unreadable>";

      cmd = new FbCommand(strSql, trans.Connection, trans);

      cmd.Parameters.Add("<unreadable>", FbDbType.Integer);

      cmd.Parameters[0].Value = aDocItemId;

      cmd.ExecuteNonQuery();

      cmd.Dispose();
    }

    /// <summary>
    /// Locked items are checked for before the transaction opens. The work itself is delegated to
    /// DeleteDocItemDepends in a transaction owned by this method.
    /// </summary>
    internal void DeleteDocItem(int aDocItemId)
    {
      EnsureNoLockedItems(aDocItemId);

      FbConnection conn;

      conn = OpenConnection();

      try
      {

        FbTransaction trans = conn.BeginTransaction();

        try
        {
          DeleteDocItemDepends(aDocItemId, trans);

          trans.Commit();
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

    /// <summary>
    /// Returns one more than the highest INDEXVALUE in the folder. An empty folder yields a NULL
    /// maximum, which stays 0 and gives 1; a maximum of 4 gives 5. The method uses its own
    /// connection and transaction, separate from any caller's.
    /// </summary>
    private int GetNextDocIndex(int folderId)
    {
      FbConnection conn;

      conn = OpenConnection();

      try
      {

        FbTransaction trans = conn.BeginTransaction();

        try
        {
          int newIndex = 0;

          FbCommand cmd = new FbCommand("SELECT MAX(INDEXVALUE) FROM DOC WHERE FOLDER = " + folderId, conn, trans);

          FbDataReader reader = cmd.ExecuteReader();
          if (reader.Read())
          {
            if (!reader.IsDBNull(0))
              newIndex = reader.GetInt32(0);
          }
          reader.Close();
          cmd.Dispose();

          return newIndex + 1;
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

    /// <summary>
    /// Same computation as GetNextDocIndex, but over the child folders of aParentId.
    /// </summary>
    private int GetNextFolderIndex(int aParentId)
    {
      FbConnection conn;

      conn = OpenConnection();

      try
      {

        FbTransaction trans = conn.BeginTransaction();

        try
        {
          int newIndex = 0;

          String strSql = "SELECT MAX(INDEXVALUE) FROM FOLDER WHERE PARENTFOLDER = " + aParentId;

          FbCommand cmd = new FbCommand(strSql, conn, trans);

          FbDataReader reader = cmd.ExecuteReader();

          if (reader.Read())
          {
            if (!reader.IsDBNull(0))
              newIndex = reader.GetInt32(0);
          }

          reader.Close();
          cmd.Dispose();

          return newIndex + 1;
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

    /// <summary>
    /// The lock check, the document and folder loads and the name check in the target folder all
    /// run before the update transaction opens. Moving a document re-slots its INDEXVALUE in both
    /// folders.
    /// </summary>
    internal void MoveDocument(int docid, int newFolderId)
    {
      DocInfo docInfo;
      FolderInfo newFolder;
      FolderInfo oldFolder;
      FbConnection conn;

      EnsureFileUnlocked(docid);

      docInfo = LoadDocById(docid);
      newFolder = GetFolderById(newFolderId);
      oldFolder = GetFolderById(docInfo.ParentFolderID);

      EnsureNameAvailable(newFolderId, docInfo.Name);

      conn = OpenConnection();

      try
      {
        FbTransaction trans = conn.BeginTransaction();

        try
        {
          String strSql;
          FbCommand cmd;

          strSql = "UPDATE DOC SET FOLDER = @APARENT, INDEXVALUE = @AINDEX WHERE DOC_ID = @AID";

          cmd = new FbCommand(strSql, conn, trans);

          cmd.Parameters.Add("@APARENT", FbDbType.Integer);
          cmd.Parameters.Add("@AID", FbDbType.Integer);
          cmd.Parameters.Add("@AINDEX", FbDbType.Integer);

          cmd.Parameters[0].Value = newFolderId;
          cmd.Parameters[1].Value = docid;

          // Only a target folder ordered manually gets a computed index, placing the document at
          // the end. For example, a folder whose highest index is 7 gives it 8.
          if (!newFolder.OrderFilesByName)
            cmd.Parameters[2].Value = GetNextDocIndex(newFolderId);

          cmd.ExecuteNonQuery();
          cmd.Dispose();

          //Update the index of the old folder
          if (!oldFolder.OrderFilesByName && docInfo.Index > 0)
          {
            strSql = "UPDATE DOC SET INDEXVALUE = INDEXVALUE - 1 WHERE FOLDER = @AFOLDERID AND INDEXVALUE > @AINDEX";

            cmd = new FbCommand(strSql, conn, trans);

            cmd.Parameters.Add("@AFOLDERID", FbDbType.Integer);
            cmd.Parameters.Add("@AINDEX", FbDbType.Integer);

            cmd.Parameters[0].Value = oldFolder.ID;
            cmd.Parameters[1].Value = docInfo.Index;

            cmd.ExecuteNonQuery();
            cmd.Dispose();
          }

          trans.Commit();

          // Marking dependents and removing deployed files happen only after the commit, outside
          // the update transaction.
          MarkDependentsModified(docid);
          DeleteDeployedDocs(docid);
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
#endregion

  }
}
