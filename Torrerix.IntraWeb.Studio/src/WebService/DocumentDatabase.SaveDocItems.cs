/*
 * Writes document items, folders and document flags to a Firebird database, and keeps each
 * document item's rows in the DEPENDS table in step with the links found in its content. Nearly
 * every method follows the same pattern: open a connection, begin a transaction, run one or more
 * parameterised commands, commit, then call follow-up helpers that reset deployment or modified
 * state. On failure they roll back and rethrow, and the connection is always closed in a finally
 * block. Saving content can trigger dependency rebuilding, and changing a template rebuilds the
 * dependencies of every item that links to the document.
 */
using System;
using Torrerix.IntraWeb;
using FirebirdSql.Data.FirebirdClient;
using IWSLogic;
using ADOPlus;

namespace Torrerix.IntraWeb.Studio.WebService
{
    internal partial class DocumentDatabase
    {
        #region [ Methods ]
		/// <summary>
		/// Replaces all DEPENDS rows of doc item AID with one row per link that
		/// ResolveDocumentLinks finds in AContent. The delete and the inserts share one
		/// transaction, so readers never see a half-replaced set. If there are no links, only the
		/// delete runs and the item ends with no dependencies. On any failure the transaction is
		/// rolled back and the exception is not passed on, so callers carry on as if it had
		/// succeeded.
		/// </summary>
		private void SaveDependencies(DocInfo ANewDoc, int AID, byte[] AContent)
		{
			// Links are resolved before the connection opens, so no transaction is held during
			// parsing.
			IDDS links = ResolveDocumentLinks(ANewDoc, AContent, true);
            FbConnection conn = OpenConnection();
			try
			{
				FbTransaction trans = conn.BeginTransaction();

				try
				{
					// Old rows are removed first so that links dropped from the content disappear,
					// and re-saving the same content does not duplicate rows.
					string strSql = "DELETE FROM DEPENDS WHERE DOCITEM_ID = @AID";
					FbCommand cmd = new FbCommand(strSql, conn, trans);
					cmd.Parameters.Add("@AID", FbDbType.Integer);
                    cmd.Parameters["@AID"].Value = AID;
					cmd.ExecuteNonQuery();
					cmd.Dispose();

					strSql = "INSERT INTO DEPENDS (DEPENDS_ID, DOCITEM_ID, DEPENDS_ON_DOC_ID) VALUES (@ADEPID, @AID, @ADOCID);";
                    foreach (IDDS.ListRow dr in links.List)
					{
                        // A fresh command is built for every link row and disposed after it runs.
                        cmd = new FbCommand(strSql, conn, trans);
                        cmd.Parameters.Add("@ADEPID", FbDbType.Integer);
						cmd.Parameters.Add("@AID", FbDbType.Integer);
						cmd.Parameters.Add("@ADOCID", FbDbType.Integer);
						// The new row's key comes from a generator read inside the same
						// transaction, so each inserted row gets its own value.
						cmd.Parameters[0].Value = NextGeneratorValue(StringDecoder.Decrypt("", 237481362), trans);
						cmd.Parameters[1].Value = AID;
                        // The first column of a link row holds the linked document's id, and it is
                        // parsed as an int here; text that does not parse throws and rolls back
                        // the whole replacement.
                        cmd.Parameters[2].Value = int.Parse(dr[0].ToString());

						cmd.ExecuteNonQuery();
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
		}

        /// <summary>
        /// Refreshes dependencies for every doc item that links to ANewDoc. Each linking item's raw
        /// stored bytes are reloaded and run through SaveDependencies again, so a change to this
        /// document is reflected in the DEPENDS rows of the items that refer to it.
        /// </summary>
        private void SaveDependencyTree(DocInfo ANewDoc)
        {
            IdNameDS linkingItems = GetLinksTo(ANewDoc.ID);
            foreach (IdNameDS.ListRow dr in linkingItems.List)
			{
                // The first column of each GetLinksTo row is the linking doc item's id, used both
                // as the DEPENDS owner and to load that item's bytes.
                SaveDependencies(ANewDoc, (int)dr[0], GetDocumentBytes((int)dr[0], ANewDoc.ProjectID, OutputType.Raw));
			}
		}

        /// <summary>
        /// Stores new content for a doc item, timestamps the write, then clears deployment state so
        /// the item is rebuilt later. Dependencies are saved on a separate connection before the
        /// main update, so they are committed even if the content update later fails.
        /// </summary>
        private void SaveDocItem(int ADocItemID, byte[] AContent, OutputType AOutputType)
		{          
            DocItemInfo di = GetDocItemById(ADocItemID);
            DocInfo ANewDoc = LoadDocById(di.Doc_ID);

            // Link resolution and dependency tracking apply only to HTML, Variable, Template and
            // IWForm documents, and only when a non-default output type is given. Other types,
            // such as Binary, are stored exactly as passed.
            if (AOutputType != default(OutputType) &&
                (ANewDoc.DocumentType == DocumentType.HTML || ANewDoc.DocumentType == DocumentType.Variable ||
                 ANewDoc.DocumentType == DocumentType.Template || ANewDoc.DocumentType == DocumentType.IWForm))
            {
                // The content is rewritten against the document's parent folder before saving, so
                // the stored bytes and the dependency rows both come from the resolved version.
                AContent = ResolveFolderLinks(GetFolderById(ANewDoc.ParentFolderID), AContent);
                SaveDependencies(ANewDoc, ADocItemID, AContent);
            }
                                                 
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();

                try
                {
                    string cmdText = StringDecoder.Decrypt("", 1124154543);

                    FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 1933490404), FbDbType.Binary);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 1226264126), FbDbType.Integer);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 990347824), FbDbType.Integer);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 290959719), FbDbType.TimeStamp);

                    // Null content is stored as a null blob with a length of 0, rather than
                    // failing on AContent.Length.
                    if (AContent != null)
                    {
                        cmdMb.Parameters[0].Value = AContent;
                        cmdMb.Parameters[1].Value = AContent.Length;
                    }
                    else
                    {
                        cmdMb.Parameters[0].Value = null;
                        cmdMb.Parameters[1].Value = 0;
                    }

                    cmdMb.Parameters[2].Value = ADocItemID;
                    cmdMb.Parameters[3].Value = DateTime.Now;

                    cmdMb.ExecuteNonQuery();
                    cmdMb.Dispose();

                    transaction.Commit();

                    // Deployment follow-ups run only after the commit succeeds: the item's
                    // deployed copy is removed, Binary documents also have their deployed document
                    // cleared, and Variable documents mark every document in their folder as
                    // modified.
                    RemoveDeployedDoc(ADocItemID);

                    if (ANewDoc.DocumentType == DocumentType.Binary)
                    {
                        ClearDeployedDoc(ANewDoc.ID);
                    }

                    if (ANewDoc.DocumentType == DocumentType.Variable)
                    {
                        SetFolderDocsModified(ANewDoc.ParentFolderID, true);
                    }

                    UpdateDocAlwaysDeploy(ANewDoc);
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(connection);
            }
        }

		/// <summary>
		/// Returns the MB column of the given doc item. Returns an empty string when no row
		/// matches; if several rows matched, the last one read would win.
		/// </summary>
		internal string GetDocItemDescription(int ADocItemID)
		{
			string result = "";

			FbConnection connection = OpenConnection();
				
			try
			{
				FbTransaction transaction = connection.BeginTransaction();
			
				try
				{
					string cmdText = "SELECT MB FROM DOCITEM WHERE DOCITEM_ID = @AID";
					FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
					cmdMb.Parameters.Add("@AID", FbDbType.Integer);
					cmdMb.Parameters[0].Value = ADocItemID;
                    FbDataReader reader = cmdMb.ExecuteReader();
					try
					{
						while (reader.Read())
						{
							result = reader.GetString(0);
                    }
					}
					finally
					{
						// The reader is closed and the command disposed before the commit, because
						// the transaction cannot be committed while the reader is still open on
						// it.
						reader.Close();
						cmdMb.Dispose();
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
				CloseConnection(connection);
			}

			return result;
		}

		/// <summary>
		/// Overwrites the MB text of doc item AID with AMemo in its own transaction.
		/// </summary>
		internal void SetDocItemDescription(int AID, string AMemo)
		{
			FbConnection connection = OpenConnection();
				
			try
			{
				FbTransaction transaction = connection.BeginTransaction();

					try
					{
                        string cmdText = "UPDATE DOCITEM SET MB = @AMB WHERE DOCITEM_ID = " + AID.ToString();
                        FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
                        cmdMb.Parameters.Add("@AMB", FbDbType.VarChar);
                        cmdMb.Parameters[0].Value = AMemo;
                        cmdMb.ExecuteNonQuery();
                        cmdMb.Dispose();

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
				CloseConnection(connection);
			}
		}

        /// <summary>
        /// Sets or clears a document's template. An ATemplateID greater than 0 runs a statement
        /// that takes both the document and template ids. Zero or a negative value runs a different
        /// statement that takes only the document id.
        /// </summary>
        internal void SetDocumentTemplate(int ADocID, int ATemplateID)
        {
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();

                try
                {
                    string cmdText;
                    FbCommand cmdMb;

                    if (ATemplateID > 0)
                    {
                        cmdText = StringDecoder.Decrypt("", 2030241938);
                        cmdMb = new FbCommand(cmdText, connection, transaction);
                        cmdMb.Parameters.Add(StringDecoder.Decrypt("", 726958145), FbDbType.Integer);
                        cmdMb.Parameters.Add(StringDecoder.Decrypt("", 1950546771), FbDbType.Integer);
                        cmdMb.Parameters[0].Value = ADocID;
                        cmdMb.Parameters[1].Value = ATemplateID;
                    }
                    else
                    {
                        cmdText = StringDecoder.Decrypt("", 1755327967);
                        cmdMb = new FbCommand(cmdText, connection, transaction);
                        cmdMb.Parameters.Add(StringDecoder.Decrypt("", 1427130000), FbDbType.Integer);
                        cmdMb.Parameters[0].Value = ADocID;
                    }

                    cmdMb.ExecuteNonQuery();
                    cmdMb.Dispose();

                    transaction.Commit();

                    // After the commit, deployed copies are deleted and the document is reloaded
                    // from the database, so the dependency rebuild and the always-deploy update
                    // see the template just written.
                    DeleteDeployedDocs(ADocID);
                    DocInfo doc = LoadDocById(ADocID);
                    SaveDependencyTree(doc);
                    UpdateDocAlwaysDeploy(doc);
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Updates a doc item's SUMMARY and drops its deployed copy so the change shows up on the
        /// next deployment.
        /// </summary>
        internal void SetSummary(int ADocItemID, string ASummary)
        {
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();

                try
                {
                    string cmdText = "UPDATE DOCITEM SET SUMMARY = @ASUMMARY WHERE DOCITEM_ID = @AID";

                    FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
                    // Parameters are matched by name, so adding the id parameter before the
                    // summary one does not need to follow their order in the SQL text.
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 1462451328), FbDbType.Integer);
                    cmdMb.Parameters.Add("@ASUMMARY", FbDbType.VarChar);
                    cmdMb.Parameters[0].Value = ADocItemID;
                    cmdMb.Parameters[1].Value = ASummary;

                    cmdMb.ExecuteNonQuery();
                    cmdMb.Dispose();

                    transaction.Commit();

                    RemoveDeployedDoc(ADocItemID);
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Updates a doc item's caption and, as with the summary, drops its deployed copy after the
        /// commit.
        /// </summary>
        internal void SetDocItemCaption(int ADocItemID, string ACaption)
        {
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();

                try
                {
                    string cmdText = StringDecoder.Decrypt("", 1407147693);

                    FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 2114059270), FbDbType.Integer);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 1018956791), FbDbType.VarChar);
                    cmdMb.Parameters[0].Value = ADocItemID;
                    cmdMb.Parameters[1].Value = ACaption;

                    cmdMb.ExecuteNonQuery();
                    cmdMb.Dispose();

                    transaction.Commit();

                    RemoveDeployedDoc(ADocItemID);
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Updates a folder's title, then marks all documents in that folder as modified, since
        /// their output can depend on it.
        /// </summary>
        internal void SetFolderTitle(int AFolderID, string AText)
        {
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();

                try
                {
                    string cmdText = StringDecoder.Decrypt("", 2125424519);

                    FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 351492914), FbDbType.Integer);
                    cmdMb.Parameters.Add(StringDecoder.Decrypt("", 865542392), FbDbType.VarChar);
                    cmdMb.Parameters[0].Value = AFolderID;
                    cmdMb.Parameters[1].Value = AText;

                    cmdMb.ExecuteNonQuery();
                    cmdMb.Dispose();

                    transaction.Commit();

                    SetFolderDocsModified(AFolderID, true);
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Finds the template that applies to a folder by walking up the parent chain until a
        /// folder has a DefaultTemplate other than -1. For example, if folder 5 has -1 and its
        /// parent 2 has 7, the result is 7. It returns -1 when the walk reaches a folder whose
        /// ParentFolderID is 0 or less without finding one.
        /// </summary>
        internal int GetDefaultTemplateId(int AFolderID)
		{
			FolderInfo Fd = GetFolderById(AFolderID);

			if (Fd.DefaultTemplate != -1)
			{
				return Fd.DefaultTemplate;
			}
			else
			{
				if (Fd.ParentFolderID > 0)
				{
					return GetDefaultTemplateId(Fd.ParentFolderID);
				}
			}

			return -1;
		}

		/// <summary>
		/// Writes a folder's template setting in one of three ways. With -1, it stores a null
		/// template and the inherit flag "1". With 0, it stores a null template and a separately
		/// decoded inherit flag. With any other id, it stores that template and "F".
		/// </summary>
		internal void SetFolderTemplate(int AFolderID, int ATemplateID)
		{
			FbConnection connection = OpenConnection();
				
			try
			{
				FbTransaction transaction = connection.BeginTransaction();

				try
				{
					string cmdText = @"UPDATE FOLDER SET DEFAULT_TEMPLATE = @ATEMPLATE, INHERITTEMPLATE = @AINHERIT WHERE FOLDER_ID = @AID";

					FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
					cmdMb.Parameters.Add("@AID", FbDbType.Integer);
					cmdMb.Parameters.Add("@ATEMPLATE", FbDbType.Integer);
					cmdMb.Parameters.Add("@AINHERIT", FbDbType.Char);
					cmdMb.Parameters[0].Value = AFolderID;

					if (ATemplateID != -1)
					{
						if (ATemplateID != 0)
						{
							cmdMb.Parameters[1].Value = ATemplateID;
							cmdMb.Parameters[2].Value = "F";
						}
						else
						{
							cmdMb.Parameters[1].Value = DBNull.Value;
							cmdMb.Parameters[2].Value = StringDecoder.Decrypt("", 1241888924);
						}
					}
					else
					{
						cmdMb.Parameters[1].Value = DBNull.Value;
						cmdMb.Parameters[2].Value = "1";
					}

					cmdMb.ExecuteNonQuery();
					cmdMb.Dispose();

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
				CloseConnection(connection);
			}
		}


        #region [ ] - "Include In RSSFeed"
        /// <summary>
        /// Stores the RSS-feed flag of a document as "T" for true and "F" for false in
        /// DOC.INCLUDEINRSSFEED.
        /// </summary>
        internal void SetIncludeInRssFeed(int ADocId, bool AIncludeInRSSFeed)
        {
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();

                try
                {
                    string cmdText = "UPDATE DOC SET INCLUDEINRSSFEED = @AINCLUDE" +
                        " WHERE DOC_ID = @AID";

                    FbCommand cmdMb = new FbCommand(cmdText, connection, transaction);
                    cmdMb.Parameters.Add("@AID", FbDbType.Integer);
                    cmdMb.Parameters.Add("@AINCLUDE", FbDbType.VarChar);
                    cmdMb.Parameters[0].Value = ADocId;
                    if (AIncludeInRSSFeed)
                    {
                        cmdMb.Parameters[1].Value = "T";
                    }
                    else
                    {
                        cmdMb.Parameters[1].Value = "F";
                    }

                    cmdMb.ExecuteNonQuery();
                    cmdMb.Dispose();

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
                CloseConnection(connection);
            }
			
		}


       #endregion [ ] - "Include In RSSFeed"
        #endregion [ Methods ]
	}
}
