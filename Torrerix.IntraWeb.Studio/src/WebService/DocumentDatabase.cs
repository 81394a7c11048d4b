/*
 * Provides Firebird data access and guard checks for a store of documents, folders and projects.
 * Most query helpers call OpenConnection, run one statement in their own transaction, commit or
 * roll back, and close through CloseConnection; QueryInt, QueryString and NextGeneratorValue
 * instead run on a transaction the caller owns. The first OpenConnection that finds
 * databaseChecked unset reads SYSTEMINFO. If the schema is older than DBChecker expects, or
 * absent, it backs up, upgrades and seeds the database before handing out connections. The guard
 * and license methods count rows through QueryIntNewConnection and throw typed exceptions when an
 * action is ruled out; a LicenseManager limit of -1 switches that limit off.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
    using Torrerix.IntraWeb.Studio.DBCheck;
    using System;
    using System.Data;

    internal partial class DocumentDatabase
    {
        private const string AppName = "IntraWeb Studio";
        public const int SessionTimeoutInMinutes = 44640;
        private AsyncActionStatus actionStatus;
        private int deployId;
        private int deployProjectId;
        private FileTypesToDeploy fileTypesToDeploy;
        private DeployStatus deployStatus;
        private System.Collections.ArrayList deployedFiles;
        private System.Collections.ArrayList errors;
        private DeployFTPInfo ftpInfo;
        private TestDeployStatus testDeployStatus;
        private const string ProjectPrefix = "PROJECT.";
        private const string EmptyValue = "";
        private const string ProjectPrefixAlt = "PROJECT.";
        private const string CookiePrefix = "COOKIE.";
        private const string SetLanguagePrefix = "SETLANGUAGE.";
        private const int MaxNameLength = 10;
        private const bool EnableLogging = true;
        private const bool DisableLogging = false;
        private const int MinPasswordLength = 8;
        /// <summary>
        /// The initializer value is always overwritten: the empty-code and parameterless paths set
        /// -1, and a lookup stores SESSION_ID, which is also -1 when no session row matches,
        /// because QueryIntNewConnection returns -1 on an empty result.
        /// </summary>
        private int sessionRowId = -2;
        private string sessionKey = "";

        /// <summary>
        /// Resolves a session code to its SESSION row id, querying the database only when the code
        /// is non-empty.
        /// </summary>
        internal DocumentDatabase(string ASessionID)
        {
            this.sessionKey = "";
            // Only the exact empty string skips the query. A null code is not equal to "", so it
            // takes the lookup branch.
            if (ASessionID == "")
            {
                this.sessionRowId = -1;
            }
            else
            {
                // Single quotes are doubled for the SQL literal: ab'c is sent as 'ab''c'. A null
                // code is queried as the empty string through the ?? fallback.
                this.sessionRowId = this.QueryIntNewConnection("SELECT SESSION_ID FROM SESSION WHERE SESSIONCODE = '" + (ASessionID ?? "").Replace("'", "''") + "'");
            }
            // sessionKey keeps the caller's value unchanged, null included, while sessionRowId
            // holds the database key found for it.
            this.sessionKey = ASessionID;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure throws InvalidNameException. The
        /// order is characters from StringTable.InvalidNameChars, then control characters, then
        /// emptiness, then, for files only, a test against StringTable.ExtensionChars.
        /// </summary>
        private void ValidateName(string name, bool isFolder)
        {
            if (name.IndexOfAny(StringTable.InvalidNameChars.ToCharArray()) != -1)
            {
                throw new InvalidNameException("The specified name contains invalid characters.");
            }
            foreach (char ch in name)
            {
                // Any character below U+0020, such as tab or newline, is rejected even if
                // InvalidNameChars does not list it.
                if (ch < ' ')
                {
                    throw new InvalidNameException("The specified name contains invalid characters.");
                }
            }
            // An empty name passes both character checks trivially and is caught here.
            if ((name == null) || (name == ""))
            {
                throw new InvalidNameException("The specified name is too short.");
            }
            if (!isFolder && (name.IndexOfAny(StringTable.ExtensionChars.ToCharArray()) != -1))
            {
                throw new InvalidNameException("The specified name must contain a file extension.");
            }
        }

        /// <summary>
        /// A document counts as locked when any of its DOCITEM rows has LOCKEDBY set, whoever holds
        /// the lock, so the current user's own lock blocks the action as well.
        /// </summary>
        private void EnsureFileUnlocked(int docId)
        {
            if (this.QueryIntNewConnection("SELECT COUNT(*) FROM DOCITEM WHERE DOC_ID = " + docId + " AND LOCKEDBY IS NOT NULL") > 0)
            {
                throw new ActionNotPossibleOnLockedFileException("This action is not possible, because the document is locked.");
            }
        }

        /// <summary>
        /// Looks only at the folder's own FOLDERITEM rows. Locks on documents inside the folder are
        /// checked by CheckFolderTreeLocks.
        /// </summary>
        private void EnsureNoLockedItems(int folderId)
        {
            if (this.QueryIntNewConnection("SELECT COUNT(*) FROM FOLDERITEM WHERE FOLDER_ID = " + folderId + " AND LOCKEDBY IS NOT NULL") > 0)
            {
                throw new ActionNotPossibleOnLockedFileException("This action is not possible, because the folder is locked.");
            }
        }

        /// <summary>
        /// Blocks when any DEPENDS row names this document in DEPENDS_ON_DOC_ID, that is, when
        /// another document depends on it. Dependencies this document has on others do not count.
        /// </summary>
        private void EnsureDocumentNotReferenced(int docId)
        {
            if (this.QueryIntNewConnection("SELECT COUNT(*) FROM DEPENDS WHERE DEPENDS_ON_DOC_ID = " + docId) > 0)
            {
                throw new ActionNotPossibleOnReferencedDocException("This action is not possible, because there are other documents referencing this document.");
            }
        }

        /// <summary>
        /// Turns a null from LoadDocById into InvalidItemException, so callers can use the result
        /// without a null check.
        /// </summary>
        private DocInfo GetDocument(int docId)
        {
            DocInfo info = this.LoadDocById(docId);
            if (info == null)
            {
                throw new InvalidItemException("The specified document does not exist.");
            }
            return info;
        }

        /// <summary>
        /// Same pattern as GetDocument, for folders through GetFolderById.
        /// </summary>
        private FolderInfo GetFolder(int folderId)
        {
            FolderInfo info = this.GetFolderById(folderId);
            if (info == null)
            {
                throw new InvalidItemException("The specified folder does not exist.");
            }
            return info;
        }

        /// <summary>
        /// Walks the folder tree depth-first. It counts locked DOCITEM rows of documents placed
        /// directly in folderId, then recurses into each subfolder id returned by GetSubfolders,
        /// across every table of that DataSet. The first locked document found anywhere throws and
        /// ends the walk. Every level opens new connections, so deep trees cost many round trips.
        /// </summary>
        private void CheckFolderTreeLocks(int folderId)
        {
            if (this.QueryIntNewConnection("SELECT COUNT(DOC.DOC_ID) FROM DOCITEM, DOC WHERE DOC.DOC_ID = DOCITEM.DOC_ID AND DOC.FOLDER = " + folderId + " AND DOCITEM.LOCKEDBY IS NOT NULL") > 0)
            {
                throw new ActionNotPossibleOnLockedFileException("This action is not possible, because there are locked documents in this folder.");
            }
            foreach (DataTable table in this.GetSubfolders(folderId).Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    // The subfolder id is read from the first column as text and parsed, so that
                    // column must hold an integer value.
                    this.CheckFolderTreeLocks(int.Parse(row[0].ToString()));
                }
            }
        }

        /// <summary>
        /// Requires a DOCITEM row of this document locked by GetCurrentUserId(). A lock held by
        /// another user fails exactly like no lock at all.
        /// </summary>
        private void EnsureLockHeld(int docId)
        {
            if (this.QueryIntNewConnection("SELECT COUNT(*) FROM DOCITEM WHERE DOC_ID = " + docId + " AND LOCKEDBY = " + this.GetCurrentUserId()) == 0)
            {
                throw new ActionRequiresLockException("This action requires the document to be locked.");
            }
        }

        /// <summary>
        /// Compares against MinPasswordLength, 8: a 7-character password throws and an 8-character
        /// one passes.
        /// </summary>
        private void ValidatePasswordLength(string password)
        {
            if (password.Length < MinPasswordLength)
            {
                throw new InvalidNewPasswordException("The password must have at least 6 characters.");
            }
        }

        /// <summary>
        /// Files and folders share one namespace per parent. A name is taken if either a document
        /// or a subfolder of folderId already uses it.
        /// </summary>
        private void EnsureNameAvailable(int folderId, string name)
        {
            if ((this.GetDocByFolderAndName(folderId, name, false) != null) || (this.GetFolderByParentAndName(folderId, name) != null))
            {
                throw new ObjectAlreadyExistsException("The specified file or directory already exists.");
            }
        }

        /// <summary>
        /// Passes only when GetFolderProjectId(folderId) equals parentId exactly; any other value
        /// throws IllegalParamsException.
        /// </summary>
        private void ValidateFolderParent(int folderId, int parentId)
        {
            if (this.GetFolderProjectId(folderId) != parentId)
            {
                throw new IllegalParamsException("The specified folder is invalid");
            }
        }

        /// <summary>
        /// Skipped when LicenseManager.MaxVersion is -1. Otherwise it counts distinct LANG_ID
        /// values over PROJLANG rows whose PROJECT has EXPARTHATCH equal to projectId, adds one
        /// when a language is being added, and throws once the total exceeds the limit. Example:
        /// with limit 3 and 3 languages present, adding gives 4 &gt; 3 and throws, while a plain
        /// check gives 3 and passes.
        /// </summary>
        private void CheckLanguageLicense(int projectId, bool adding)
        {
            if (LicenseManager.MaxVersion != -1)
            {
                int num = this.QueryIntNewConnection("SELECT COUNT(DISTINCT PROJLANG.LANG_ID) FROM PROJLANG, PROJECT WHERE PROJLANG.PROJ_ID = PROJECT.PROJ_ID AND PROJECT.EXPARTHATCH = " + projectId);
                if (adding)
                {
                    num++;
                }
                if (num > LicenseManager.MaxVersion)
                {
                    throw new LicenseException(NO_LICENSE);
                }
            }
        }

        /// <summary>
        /// Uses the same pattern against LicenseManager.MinVersion, counting DOC rows whose
        /// EXPARTHATCH equals projectId. A value of -1 disables it, and adding counts the new
        /// document in advance.
        /// </summary>
        private void CheckDocumentLicense(int projectId, bool adding)
        {
            if (LicenseManager.MinVersion != -1)
            {
                int num = this.QueryIntNewConnection("SELECT COUNT(DOC_ID) FROM DOC WHERE EXPARTHATCH = " + projectId);
                if (adding)
                {
                    num++;
                }
                if (num > LicenseManager.MinVersion)
                {
                    throw new LicenseException(NO_LICENSE);
                }
            }
        }

        /// <summary>
        /// Counts every PROJECT row regardless of project, so the LicenseManager.SeatCount limit
        /// applies to the whole database.
        /// </summary>
        private void CheckWebsiteLicense(bool adding)
        {
            if (LicenseManager.SeatCount != -1)
            {
                int num = this.QueryIntNewConnection("SELECT COUNT(PROJ_ID) FROM PROJECT");
                if (adding)
                {
                    num++;
                }
                if (num > LicenseManager.SeatCount)
                {
                    throw new LicenseException(NO_LICENSE);
                }
            }
        }

        /// <summary>
        /// A non-empty LicenseManager.StatusMessage stops deployment at once with that text.
        /// Otherwise the three limit checks run with adding false, so only the existing counts are
        /// compared. Each check is caught separately so that one failure does not hide the others.
        /// </summary>
        private void CheckDeployLicense(int projectId)
        {
            if (!string.IsNullOrEmpty(LicenseManager.StatusMessage))
            {
                throw new LicenseException("You cannot deploy, because: " + LicenseManager.StatusMessage);
            }
            System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
            try
            {
                this.CheckLanguageLicense(projectId, false);
            }
            catch
            {
                strings.Add("Maximum number of allowed languages exceeded.");
            }
            try
            {
                this.CheckDocumentLicense(projectId, false);
            }
            catch
            {
                strings.Add("Maximum number of allowed documents exceeded.");
            }
            try
            {
                this.CheckWebsiteLicense(false);
            }
            catch
            {
                strings.Add("Maximum number of allowed websites exceeded.");
            }
            if (strings.Count > 0)
            {
                // Example: if the language and website limits are both exceeded, the message is
                // this header, a blank line, then those two lines in check order, each ending in a
                // newline.
                string message = "You cannot deploy, because one or more terms of the license are violated:\n\n";
                foreach (string str2 in strings)
                {
                    message = message + str2 + "\n";
                }
                throw new LicenseException(message);
            }
        }

        /// <summary>
        /// Updates both connectionString, which OpenConnection and the static Try methods read, and
        /// ADOPlus.DBConnection.ConnectionString, so both access paths use the same value.
        /// </summary>
        internal void SetConnectionString(string value)
        {
            connectionString = value;
            ADOPlus.DBConnection.ConnectionString = value;
        }

        /// <summary>
        /// Creates an instance with no session. sessionRowId -1 matches the empty-code case of the
        /// other constructor, and no query runs.
        /// </summary>
        internal DocumentDatabase()
        {
            this.sessionKey = "";
            this.sessionRowId = -1;
        }

        /// <summary>
        /// Runs one statement on its own connection and transaction. It commits on success and
        /// rolls back then rethrows on failure; the connection is closed in every case through the
        /// finally block.
        /// </summary>
        internal void ExecuteSql(string sql)
        {
            FirebirdSql.Data.FirebirdClient.FbConnection connection = this.OpenConnection();
            try
            {
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection, transaction);
                    command.ExecuteNonQuery();
                    command.Dispose();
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
        }

        internal void ExecuteSqlWithInt(string sql, int value)
        {
            FirebirdSql.Data.FirebirdClient.FbConnection connection = this.OpenConnection();
            try
            {
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection, transaction);
                    {
                        command.Parameters.Add("@AID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = value;
                    }
                    command.ExecuteNonQuery();
                    command.Dispose();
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
        }

        internal void ExecuteSqlWithDate(string sql, DateTime value)
        {
            FirebirdSql.Data.FirebirdClient.FbConnection connection = this.OpenConnection();
            try
            {
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection, transaction);
                    {
                        command.Parameters.Add("@dp", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp);
                        command.Parameters[0].Value = value;
                        command.ExecuteNonQuery();
                    }
                    command.Dispose();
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
        }

        /// <summary>
        /// Runs on the caller's transaction and connection and leaves commit, rollback and closing
        /// to the caller. It returns -1 when no row comes back or the first value is NULL, for
        /// example SELECT MAX(...) over an empty table. Otherwise it returns the first column of
        /// the first row as Int32.
        /// </summary>
        internal int QueryInt(string sql, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            int num = -1;
            FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, transaction.Connection, transaction);
            FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
            try
            {
                // Reads the value only when a row exists and its first column is not NULL.
                if (!(!reader.Read() || reader.IsDBNull(0)))
                {
                    num = reader.GetInt32(0);
                }
            }
            finally
            {
                reader.Close();
                command.Dispose();
            }
            return num;
        }

        /// <summary>
        /// Self-contained counterpart of QueryInt with its own connection and transaction,
        /// returning -1 when the query yields no row. Every guard and license check above goes
        /// through it, so each check costs a separate connection. COUNT queries always return a
        /// row, so -1 shows up for them only if the count itself is -1, which cannot happen.
        /// </summary>
        internal int QueryIntNewConnection(string sql)
        {
            int num = -1;
            FirebirdSql.Data.FirebirdClient.FbConnection connection = this.OpenConnection();
            try
            {
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection, transaction);
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
                    try
                    {
                        if (reader.Read())
                        {
                            num = reader.GetInt32(0);
                        }
                    }
                    finally
                    {
                        reader.Close();
                        command.Dispose();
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
        /// Runs on the caller's transaction. It returns an empty string when no row comes back;
        /// otherwise it returns the first column of the first row as a string.
        /// </summary>
        internal string QueryString(string sql, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            string str = "";
            FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, transaction.Connection, transaction);
            FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
            try
            {
                if (reader.Read())
                {
                    str = reader.GetString(0);
                }
            }
            finally
            {
                reader.Close();
                command.Dispose();
            }
            return str;
        }

        /// <summary>
        /// Counterpart of QueryString with its own connection and transaction. An empty result
        /// string comes back both when there is no row and when the first column holds an empty
        /// string, so callers cannot tell these apart.
        /// </summary>
        internal string QueryStringNewConnection(string sql)
        {
            string str = "";
            FirebirdSql.Data.FirebirdClient.FbConnection connection = this.OpenConnection();
            try
            {
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection, transaction);
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
                    try
                    {
                        if (reader.Read())
                        {
                            str = reader.GetString(0);
                        }
                    }
                    finally
                    {
                        reader.Close();
                        command.Dispose();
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
            return str;
        }

        /// <summary>
        /// Copies every row into the List table of an IdNameDS, as an Int32 id from the first
        /// column and a string from the second, in the order the query returns them. No rows gives
        /// an empty list. The data set is returned only after the commit; on failure the exception
        /// propagates instead.
        /// </summary>
        internal IdNameDS QueryIdNameList(string sql)
        {
            FirebirdSql.Data.FirebirdClient.FbConnection connection = this.OpenConnection();
            try
            {
                IdNameDS dsw = new IdNameDS();
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection, transaction);
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
                    try
                    {
                        while (reader.Read())
                        {
                            dsw.List.AddListRow(reader.GetInt32(0), reader.GetString(1));
                        }
                    }
                    finally
                    {
                        reader.Close();
                        command.Dispose();
                    }
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
                return dsw;
            }
            finally
            {
                this.CloseConnection(connection);
            }
        }

        /// <summary>
        /// Works like QueryIdNameList but keeps only the first column, read as Int32 and widened to
        /// long for the list row.
        /// </summary>
        internal IDDS QueryIdList(string sql)
        {
            FirebirdSql.Data.FirebirdClient.FbConnection connection = this.OpenConnection();
            try
            {
                IDDS idds = new IDDS();
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, connection, transaction);
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
                    try
                    {
                        while (reader.Read())
                        {
                            idds.List.AddListRow((long)reader.GetInt32(0));
                        }
                    }
                    finally
                    {
                        reader.Close();
                        command.Dispose();
                    }
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
                return idds;
            }
            finally
            {
                this.CloseConnection(connection);
            }
        }

        /// <summary>
        /// Builds the generator name from keyName: a leading GEN_ and one trailing _ID are
        /// stripped, then ADOPlus.DBConnection.GeneratorSuffix is appended. For example, GEN_DOC_ID
        /// becomes DOC plus the suffix. A null keyName leaves only the suffix. The name is
        /// double-quoted, so Firebird matches it case-sensitively. GEN_ID with step 1 returns the
        /// incremented value on the caller's transaction.
        /// </summary>
        internal static int NextGeneratorValue(string keyName, FirebirdSql.Data.FirebirdClient.FbTransaction transaction)
        {
            int num;
            string entity = (keyName ?? "").StartsWith("GEN_") ? keyName.Substring(4) : (keyName ?? "");
            // Only one _ID is removed: DOC_ID_ID becomes DOC_ID.
            entity = entity.EndsWith("_ID") ? entity.Substring(0, entity.Length - 3) : entity;
            FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand("SELECT GEN_ID(\"" + entity + ADOPlus.DBConnection.GeneratorSuffix + "\", 1) FROM RDB$DATABASE", transaction.Connection, transaction);
            FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
            try
            {
                reader.Read();
                num = reader.GetInt32(0);
            }
            finally
            {
                reader.Close();
                command.Dispose();
            }
            return num;
        }

        /// <summary>
        /// Maps a bool to the single-letter T/F flag form, the same form the seeded DEVELOPER row
        /// below uses for ISDBADMIN and ISACTIVE.
        /// </summary>
        internal static string BoolToFlag(bool orderByName)
        {
            return orderByName ? "T" : "F";
        }

        /// <summary>
        /// Being static, it skips OpenConnection and its schema check and opens a connection
        /// directly from connectionString. On success it returns true with the oldest
        /// DEVELOPER.CREATED. Any exception, including failure to connect, returns false and leaves
        /// created at today's date. The read-only transaction is rolled back in the finally block
        /// after the return value is set.
        /// </summary>
        internal static bool TryGetEarliestCreated(out DateTime created)
        {
            created = DateTime.Today;
            try
            {
                FirebirdSql.Data.FirebirdClient.FbConnection connection = new FirebirdSql.Data.FirebirdClient.FbConnection(connectionString);
                connection.Open();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand("SELECT MIN(CREATED) FROM DEVELOPER", connection, transaction);
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
                    try
                    {
                        if (reader.Read())
                        {
                            created = reader.GetDateTime(0);
                            return true;
                        }
                        return false;
                    }
                    finally
                    {
                        reader.Close();
                        command.Dispose();
                        transaction.Rollback();
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// first comes from MIN(CREATED) in column 0 and last from MAX(MODIFIED) in column 3. As in
        /// TryGetEarliestCreated, any exception returns false with both values at today's date.
        /// </summary>
        internal static bool TryGetCreatedRange(out DateTime first, out DateTime last)
        {
            first = DateTime.Today;
            last = DateTime.Today;
            try
            {
                FirebirdSql.Data.FirebirdClient.FbConnection connection = new FirebirdSql.Data.FirebirdClient.FbConnection(connectionString);
                connection.Open();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand("SELECT MIN(CREATED), MIN(MODIFIED), MAX(CREATED), MAX(MODIFIED) FROM DOCITEM", connection, transaction);
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
                    try
                    {
                        if (!reader.Read())
                        {
                            return false;
                        }
                        first = reader.GetDateTime(0);
                        DateTime dateTime = reader.GetDateTime(3);
                        last = dateTime;
                        return true;
                    }
                    finally
                    {
                        reader.Close();
                        command.Dispose();
                        transaction.Rollback();
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a connection from connectionString. Any open failure is rethrown as
        /// DBConnectionException carrying only the original message.
        /// </summary>
        internal FirebirdSql.Data.FirebirdClient.FbConnection OpenConnection()
        {
            FirebirdSql.Data.FirebirdClient.FbConnection connection;
            try
            {
                connection = new FirebirdSql.Data.FirebirdClient.FbConnection(connectionString);
                connection.Open();
            }
            catch (Exception exception)
            {
                throw new DBConnectionException(exception.Message);
            }
            // databaseChecked is set before the check runs. QueryIntNewConnection and ExecuteSql
            // further down call OpenConnection again, and with the flag already set they skip this
            // block instead of recursing into it.
            if (!databaseChecked)
            {
                databaseChecked = true;
                bool needsUpgrade = false;
                int version = 0;
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand("SELECT SYSTEMVER FROM SYSTEMINFO", connection, transaction);
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader();
                    try
                    {
                        if (reader.Read())
                        {
                            version = reader.GetInt32(0);
                            // version and needsUpgrade stay at 0 and false when SYSTEMINFO has no
                            // row, so an empty table is treated as current.
                            needsUpgrade = version < DBChecker.ExpectedDBVersion;
                        }
                    }
                    finally
                    {
                        reader.Close();
                        command.Dispose();
                    }
                    transaction.Commit();
                }
                catch (FirebirdSql.Data.FirebirdClient.FbException exception)
                {
                    transaction.Rollback();
                    // A new, empty database has no SYSTEMINFO yet (table unknown): DBChecker gives it the schema.
                    bool tableUnknown = false;
                    foreach (FirebirdSql.Data.FirebirdClient.FbError error in exception.Errors)
                        tableUnknown |= error.Number == 335544580;
                    // Any Firebird error other than an unknown table propagates to the caller.
                    if (!tableUnknown)
                        throw;
                    needsUpgrade = true;
                }
                // When the schema is current, the same open connection is returned, so the first
                // call costs only the extra version query.
                if (!needsUpgrade)
                {
                    return connection;
                }
                // The connection used for the version read is closed before the backup, and a new
                // one is opened afterwards for DBChecker.
                connection.Close();
                connection = null;
                try
                {
                    // A failed backup is ignored, and the upgrade continues without one.
                    DBChecker.CreateBackup(connectionString);
                }
                catch
                {
                }
                connection = new FirebirdSql.Data.FirebirdClient.FbConnection(connectionString);
                connection.Open();
                try
                {
                    // Follow-up work runs only when DBChecker.Execute returns true. An empty
                    // DEVELOPER table gets one seeded row with ISDBADMIN and ISACTIVE both F, and
                    // a database read below version 27 goes through ConvertLegacyData(false). A
                    // brand-new database arrives with version 0, so it gets both steps.
                    if (new DBChecker().Execute(connection))
                    {
                        if (this.QueryIntNewConnection("SELECT COUNT(*) FROM DEVELOPER") == 0)
                        {
                            this.ExecuteSql("INSERT INTO DEVELOPER (DEVELOPER_ID,NAME,DESCRIPTION,USERNAME,USERPASS,EMAIL,ISDBADMIN,ISACTIVE)VALUES(GEN_ID(GDEVELOPER_ID,1),'Admin','','Admin','Admin','Admin','F','F')");
                        }
                        if (version < 27)
                        {
                            this.ConvertLegacyData(false);
                        }
                    }
                }
                catch
                {
                    // Any failure during the upgrade or the follow-up steps clears
                    // databaseChecked, so the next OpenConnection call repeats the whole check,
                    // and the exception still propagates.
                    databaseChecked = false;
                    throw;
                }
                if (connection != null)
                {
                    connection.Close();
                    connection = null;
                }
                // After an upgrade the caller receives a fresh connection opened once all schema
                // changes are done, not the one DBChecker used.
                connection = new FirebirdSql.Data.FirebirdClient.FbConnection(connectionString);
                connection.Open();
            }
            return connection;
        }

        /// <summary>
        /// Swallows every exception from Close, including the NullReferenceException a null
        /// connection raises. This lets it sit in finally blocks without replacing an exception
        /// that is already propagating.
        /// </summary>
        internal void CloseConnection(FirebirdSql.Data.FirebirdClient.FbConnection connection)
        {
            try
            {
                connection.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
