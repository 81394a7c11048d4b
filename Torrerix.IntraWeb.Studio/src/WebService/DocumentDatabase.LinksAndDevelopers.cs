/*
 * Reads and writes rows of a Firebird database for two jobs: scanning a document's text for
 * embedded link markers to collect the ids it refers to, and loading or saving developer and
 * project-assignment records. The ResolveDocumentLinks overloads all end in the string version,
 * which fills an IDDS list that callers receive unchanged. Each database method opens its own
 * connection and transaction, commits on success, rolls back and rethrows on any exception, and
 * always closes the connection in finally. Several methods call GetSchemaVersion and
 * GetCurrentProjectId to decide which row id to use.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml.Serialization;
using System.Text;
using FirebirdSql.Data.FirebirdClient;

namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class DocumentDatabase
	{
		#region Document info (Methods for DOCUMENT table)
		/// <summary>
		/// Collects linked ids in two passes, {%TEXT. markers resolved through FindFolderIdByName
		/// and {%URL.DOC. markers parsed as numbers, then appends the document's template. A true
		/// exCaseSensitive skips the Resources.SelectedDoc filter, so every marker counts; no
		/// duplicate check is made, so repeated markers add repeated rows.
		/// </summary>
		internal IDDS ResolveDocumentLinks(DocInfo di, string DocText, bool exCaseSensitive)
		{
			int i = 0,
				j;
			string text=DocText;
			IDDS idds = new IDDS();
			// i is the search start; each iteration moves it past the marker just handled, so the
			// loop ends when no later marker exists.
			for (j = text.IndexOf(string.Intern("{%TEXT."), i); j != -1; j = text.IndexOf(string.Intern("{%TEXT."), i))
			{
				// The character three places after the marker's dot must equal a decoded string;
				// otherwise the scan only steps two characters ahead and the marker is ignored.
				if (text.Substring(j + 9, 1) == string.Intern(StringDecoder.Decrypt("", 1973746665)))
				{
					// The filter value runs from just after the last separator before the marker
					// up to the next closing brace; if no separator precedes j, LastIndexOf gives
					// -1 and the value starts at the text's beginning.
					string val = text.Substring(text.LastIndexOf(string.Intern(StringDecoder.Decrypt("", 996058498)), j) + 1);
					val = val.Substring(0, val.IndexOf(string.Intern("}")));
					if (exCaseSensitive || val.ToUpper() == Resources.SelectedDoc.ToUpper())
					{
						// The lookup key is the ten characters starting at the marker itself,
						// brace included; only positive ids are kept.
						int num = FindFolderIdByName(text.Substring(j, 10));
						if (num > 0)
							idds.List.AddListRow(num);
					}
					i = j + 10;
				}
				else
					i = j + 2;
			}

			i = 0;
			// For example, "{%URL.DOC.42}" found at j=5 has its brace at end=17, so the id text is
			// Substring(15, 17-5-10=2), which is "42".
			for (j = text.IndexOf("{%URL.DOC.", i); j != -1; j = text.IndexOf("{%URL.DOC.", i))
			{
				int end = text.IndexOf(string.Intern("}"), j);
				try
				{
					// The filter value here is whatever follows the last "=" before the marker,
					// cut at the next closing brace.
					string url = text.Substring(text.LastIndexOf(string.Intern("="), j) + 1);
					url = url.Substring(0, url.IndexOf(string.Intern("}")));

					if (exCaseSensitive || url.ToUpper() == Resources.SelectedDoc.ToUpper())
					{
						string str = text.Substring(j + 10, end - j - 10);
						try
						{
							// A non-numeric id is swallowed by the inner catch and simply skipped.
							int docId = int.Parse(str);
							if (docId > 0)
								idds.List.AddListRow(docId);
						}
						catch
						{
						}
					}
					// The outer catch covers failures such as a marker with no closing brace (end
					// is -1, so Substring throws); either way the scan resumes ten characters past
					// the marker.
					i = j + 10;
				}
				catch
				{
					i = j + 10;
				}
			}

			// A positive template id is always added, even if no markers were found.
			if (di.Template > 0)
				idds.List.AddListRow(di.Template);
			return idds;
		}

		/// <summary>
		/// Decodes the bytes as UTF-8 and applies the SelectedDoc filter, because exCaseSensitive
		/// is false.
		/// </summary>
		internal IDDS ResolveDocumentLinks(DocInfo di, byte[] DocText)
		{
			return ResolveDocumentLinks(di, DecodeUtf8(DocText), false);
		}

		internal IDDS ResolveDocumentLinks(DocInfo di, byte[] DocText, bool exCaseSensitive)
		{
			return ResolveDocumentLinks(di, DecodeUtf8(DocText), exCaseSensitive);
		}

		/// <summary>
		/// Loads the DocInfo through the item's Doc_ID and reads the raw bytes by the item id
		/// itself, then resolves with the filter on.
		/// </summary>
		internal IDDS ResolveDocumentLinksById(int id)
		{
			return ResolveDocumentLinks(LoadDocById(GetDocItemById(id).Doc_ID), GetRawDocumentBytes(id));
		}
		#endregion

		#region Developer info (Methods for DEVELOPER table)
        /// <summary>
        /// Writes one developer row using a decoded SQL text with the values bound as parameters,
        /// choosing insert-style or update-style SQL by whether a new id was generated. Returns
        /// true whenever no exception escapes.
        /// </summary>
        internal bool SaveDeveloper(string user, string pass, string server, string database, string description, string sversion, int developer)
        {
            int id = -1;
            bool isNew = false;
            FbConnection cn = OpenConnection();

            try
            {
                FbTransaction trn = cn.BeginTransaction();
                try
                {
                    string strselectdb;

                    // Under schema version 1, a positive developer is used as is, -100 takes a
                    // fresh generator value, and -1 means the current project; any other value
                    // leaves id at -1. Other schema versions always use the current project id.
                    if (GetSchemaVersion() == 1)
                    {
                        if (developer > 0)
                            id = developer;
                        else if (developer == -100)
                        {
                            id = NextGeneratorValue(string.Intern(StringDecoder.Decrypt("", 478314608)), trn);
                            isNew = true;
                        }
                        else if (developer == -1)
                            id = GetCurrentProjectId();
                    }
                    else
                        id = GetCurrentProjectId();

                    // The id is concatenated into the SQL text rather than bound, while the six
                    // field values go through parameters.
                    if (isNew)
                        strselectdb = string.Intern(StringDecoder.Decrypt("", 2131295539)) + id.ToString() + string.Intern(StringDecoder.Decrypt("", 374345968));
                    else
                        strselectdb = string.Intern(StringDecoder.Decrypt("", 1577169691)) + id;

                    FbCommand cmd;

                    cmd = new FbCommand(strselectdb, cn, trn);
                    cmd.Parameters.Add("@user", FbDbType.VarChar);
                    cmd.Parameters.Add("@pass", FbDbType.VarChar);
                    cmd.Parameters.Add("@server", FbDbType.VarChar);
                    cmd.Parameters.Add("@database", FbDbType.VarChar);
                    cmd.Parameters.Add("@description", FbDbType.VarChar);
                    cmd.Parameters.Add("@sversion", FbDbType.Char);
                    cmd.Parameters["@user"].Value = user;
                    cmd.Parameters["@pass"].Value = pass;
                    cmd.Parameters["@server"].Value = server;
                    cmd.Parameters["@database"].Value = database;
                    cmd.Parameters["@description"].Value = description;
                    cmd.Parameters["@sversion"].Value = sversion;

                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    // Commit happens only after the single statement runs; any failure above
                    // reaches the catch and is rolled back.
                    trn.Commit();
                }
                catch
                {
                    trn.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(cn);
            }

            return true;
        }

        /// <summary>
        /// Fills the ref arguments from the projects row matching the resolved id; if no row
        /// matches they keep the caller's values, and if several match the last one read wins.
        /// </summary>
        internal void LoadDeveloper(ref string user, ref string pass, ref string server, ref string database, ref string description, ref string sversion, int developer)
        {
            int id = -1;

            FbConnection cn = OpenConnection();
            try
            {
                FbTransaction trn = cn.BeginTransaction();
                try
                {
                    // -1 or a schema version other than 1 falls back to the current project id.
                    if(developer != -1)
                    {
                        if (GetSchemaVersion() == 1)
                            id = developer;
                        else
                            id = GetCurrentProjectId();
                    }
                    else id = GetCurrentProjectId();

                    string sql = "select user_name, pass, server_name, database_name, description, setupversion, version from projects where database_id=";
                    // The seventh selected column, version, is not read into any argument.
                    FbCommand cmd = new FbCommand(string.Intern(sql) + id.ToString(), cn, trn);
                    FbDataReader dr = cmd.ExecuteReader();
                    try
                    {
                        while (dr.Read())
                        {
                            user = dr.GetString(0);
                            pass = dr.GetString(1);
                            server = dr.GetString(2);
                            database = dr.GetString(3);
                            description = dr.GetString(4);
                            sversion = dr.GetString(5);
                        }
                    }
                    finally
                    {
                        dr.Close();
                        cmd.Dispose();
                    }
                    trn.Commit();
                }
                catch
                {
                    trn.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(cn);
            }
        }

        /// <summary>
        /// Returns the database ids assigned to a developer in projects_assistance. With
        /// mandatory_for_compile true only type "M" rows count; otherwise every type except "S"
        /// counts. No rows yield an empty array.
        /// </summary>
        internal int[] GetDeveloperProjectIds(int iDeveloper, bool mandatory_for_compile)
        {
            ArrayList result = new ArrayList();

            FbConnection cn = OpenConnection();
            try
            {
                FbTransaction trn = cn.BeginTransaction();
                try
                {
                    FbCommand cmd = new FbCommand("select database_id, type_assistance from projects_assistance where developer_id=@developer", cn, trn);
                    cmd.Parameters.Add("@developer", FbDbType.Integer);
                    cmd.Parameters[0].Value = iDeveloper;
                    FbDataReader dr = cmd.ExecuteReader();
                    try
                    {
                        while (dr.Read())
                        {
                            if (mandatory_for_compile)
                            {
                                // Trim removes padding from the fixed-width type value so it
                                // compares equal to the one-letter codes.
                                if (dr.GetString(1).Trim() == "M")
                                    result.Add(dr.GetInt32(0));
                            }
                            else
                            {
                                if (dr.GetString(1).Trim() != "S")
                                    result.Add(dr.GetInt32(0));
                            }
                        }
                    }
                    finally
                    {
                        dr.Close();
                        cmd.Dispose();
                    }
                    trn.Commit();
                }
                catch
                {
                    trn.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(cn);
            }

            return (int[])result.ToArray(typeof(int));
        }

        /// <summary>
        /// Resets the dbsaved and changed flags on the developer's projects rows, then for each id
        /// in updateList deletes its "M" or "N" assignment rows, and for each id in delList inserts
        /// a new "M" row. Null lists are skipped, and because all steps share one transaction a
        /// failure undoes the flag reset too.
        /// </summary>
        internal void SaveProjectAssignments(int iCurrentProject, int[] updateList, int[] delList)
        {
            FbConnection cn = OpenConnection();
            try
            {
                FbTransaction trn = cn.BeginTransaction();
                try
                {
                    string sql = string.Intern("update projects set dbsaved='F', changed='F' where developer_id=");
                    int currentid = iCurrentProject;

                    int i;
                    FbCommand cmda;

                    cmda = new FbCommand(sql + currentid, cn, trn);
                    cmda.ExecuteNonQuery();
                    cmda.Dispose();

                    if (updateList != null)
                    {
                        for (i = 0; i < updateList.Length; i++)
                        {
                            int n = updateList[i];
                            FbCommand cmd = new FbCommand("delete from projects_assistance where developer_id=@developer and database_id=@database and (type_assistance='M' or type_assistance='N')", cn, trn);
                            cmd.Parameters.Add("@developer", FbDbType.Integer).Value = currentid;
                            cmd.Parameters.Add("@database", FbDbType.Integer).Value = n;

                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }

                    if (delList != null)
                    {
                        for (i = 0; i < delList.Length; i++)
                        {
                            int n = delList[i];
                            // A duplicate id in delList issues a second insert for the same pair.
                            FbCommand cmd = new FbCommand("insert into projects_assistance (developer_id, database_id, type_assistance) values(@developer, @database, 'M')", cn, trn);
                            cmd.Parameters.Add("@developer", FbDbType.Integer).Value = currentid;
                            cmd.Parameters.Add("@database", FbDbType.Integer).Value = n;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }
                    trn.Commit();
                }
                catch
                {
                    trn.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection(cn);
            }
        }

		/// <summary>
		/// Builds a DeveloperInfo for the resolved id, or returns null when no projects row
		/// matches; with several rows the last one read is returned.
		/// </summary>
		internal DeveloperInfo GetDeveloper(int developer)
		{
			DeveloperInfo di = null;
            // The substituted id is also what the two assignment lookups below receive.
            if (developer == -1 || GetSchemaVersion() != 1)
                developer = GetCurrentProjectId();

			FbConnection cn = OpenConnection();
			try
			{
				FbTransaction trn = cn.BeginTransaction();
				try
				{
                    string sql = "select database_id, description, user_name, pass from projects where database_id=@database_id";
					FbCommand cmd = new FbCommand(sql, cn, trn);
					cmd.Parameters.Add("@database_id", FbDbType.Integer);
					cmd.Parameters[0].Value = developer;
					FbDataReader dr = cmd.ExecuteReader();
					try
					{
						while(dr.Read())
						{
						    di = new DeveloperInfo();
						    di.ID = dr.GetInt32(0);
							di.Name = dr.GetString(1);
							di.Username = dr.GetString(2);
							di.Password = dr.GetString(3);
							di.Email = dr.GetString(4);
							di.Description = dr.GetString(5);
                            // Repository-admin status is true only when the trimmed value is "T";
                            // CannotChangePassword is always set to false here.
                            di.IsRepositoryAdmin = dr.GetString(6).Trim() == "T";
                            di.CannotChangePassword = false;

                            // Each lookup opens its own connection and transaction while this
                            // reader stays open; the user list excludes only "S" assignments, and
                            // the manager list keeps only "M".
                            di.UserOfProjects = GetDeveloperProjectIds(developer, false);
                            di.ManagerOfProjects = GetDeveloperProjectIds(developer, true);
						}
					}
					finally
					{
						dr.Close();
						cmd.Dispose();
					}
					trn.Commit();
				}
				catch
				{
					trn.Rollback();
					throw;
				}
			}
			finally
			{
				CloseConnection(cn);
			}
			
			return di;
		}
		#endregion  
	}
}
