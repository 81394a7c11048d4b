/*
 * Reads and writes project-administration data in a Firebird database: GLOBAL flags and rows keyed
 * by a rule id, project-admin checks, and id/name lists of projects, users, developers, deploys
 * and languages. Each command-based method opens a connection with OpenConnection and runs one
 * parameterized command in its own transaction. It commits on success, rolls back and rethrows on
 * any exception, and releases the connection through CloseConnection in a finally block. List
 * methods build a SQL text, pass it to QueryIdNameList and return its IdNameDS. Several methods
 * first consult GetSchemaVersion and either skip the work or return false or null when the version
 * does not fit.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Torrerix.Base;
    using FirebirdSql.Data;
    using FirebirdSql.Data.FirebirdClient;

    internal partial class DocumentDatabase
    {
        /// <summary>
        /// When GetSchemaVersion is zero or negative this returns false without touching the
        /// database; otherwise it sets GLOBAL to 1 on rows with this id and returns true, even if
        /// no row matched.
        /// </summary>
        internal bool DeleteById(int id)
        {
            if (GetSchemaVersion() <= 0)
            {
                return false;
            }
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FbCommand command = new FbCommand(string.Intern("UPDATE INC_PROJECTADMINISTRATORS SET GLOBAL = 1 WHERE IDRules = @IDRules"), connection, transaction);
                    command.Parameters.Add(string.Intern("@IDRules"), FbDbType.Integer);
                    // Index 0 is @IDRules, the only parameter added to this command.
                    command.Parameters[0].Value = id;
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
                CloseConnection(connection);
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the PROJECTHASDEVELOPER row for this project and developer pair
        /// holds exactly the string "T" in ISPROJECTADMIN; a missing row or any other value gives
        /// false.
        /// </summary>
        internal bool IsProjectAdmin(int projectId, int developerId)
        {
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    bool flag = false;
                    // The placeholder names are reused: @IDUSERS receives the project id and
                    // @IDRULES the developer id. Because @IDRULES is added first, index 0 is the
                    // developer and index 1 the project.
                    FbCommand command = new FbCommand(string.Intern("SELECT ISPROJECTADMIN FROM PROJECTHASDEVELOPER WHERE PROJECT_ID = @IDUSERS AND DEVELOPER_ID = @IDRULES"), connection, transaction);
                    command.Parameters.Add(string.Intern("@IDRULES"), FbDbType.Integer);
                    command.Parameters.Add(string.Intern("@IDUSERS"), FbDbType.Integer);
                    command.Parameters[0].Value = developerId;
                    command.Parameters[1].Value = projectId;
                    FbDataReader reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        // The comparison is ordinal and case-sensitive, so a value of "t" would
                        // read as false; only the first returned row is looked at.
                        flag = reader.GetString(0) == string.Intern("T");
                    }
                    command.Dispose();
                    transaction.Commit();
                    return flag;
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
        /// Returns whether v1 + v2 for the rule's row is positive. For example, v1 = 0 and v2 = 2
        /// gives true, while v1 = 0 and v2 = 0, or no row at all, gives false.
        /// </summary>
        internal bool HasRowsAbove(int viewId, int ruleId)
        {
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    FbCommand command = new FbCommand(string.Intern("SELECT v1 + v2 FROM @VIEW WHERE IDRules = @IDRules"), connection, transaction);
                    command.Parameters.Add(string.Intern("@IDRules"), FbDbType.Integer);
                    command.Parameters.Add(string.Intern("@VIEW"), FbDbType.Integer);
                    command.Parameters[0].Value = ruleId;
                    command.Parameters[1].Value = viewId;
                    FbDataReader reader = command.ExecuteReader();
                    // The finally disposes the command and commits on both return paths before the
                    // result leaves the method. If the commit throws, the outer catch rolls back
                    // and rethrows.
                    try
                    {
                        if (reader.Read())
                        {
                            return (reader.GetInt32(0) > 0);
                        }
                        return false;
                    }
                    finally
                    {
                        command.Dispose();
                        transaction.Commit();
                    }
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
        /// Acts only when the schema version is exactly 1; any other version returns without error
        /// and without a write. It stores the caller's value in GLOBAL, whereas DeleteById always
        /// writes 1 and runs for any positive version.
        /// </summary>
        internal void SetFlagValue(int value, int ruleId)
        {
            if (GetSchemaVersion() == 1)
            {
                FbConnection connection = OpenConnection();
                try
                {
                    FbTransaction transaction = connection.BeginTransaction();
                    try
                    {
                        FbCommand command = new FbCommand(string.Intern("UPDATE INC_PROJECTADMINISTRATORS SET GLOBAL = @GLOBAL WHERE IDRULES = @IDRULES"), connection, transaction);
                        command.Parameters.Add(string.Intern("@IDRULES"), FbDbType.Integer);
                        command.Parameters.Add(string.Intern("@GLOBAL"), FbDbType.Integer);
                        command.Parameters[0].Value = ruleId;
                        command.Parameters[1].Value = value;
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
                    CloseConnection(connection);
                }
            }
        }

        /// <summary>
        /// Runs only for schema version 1. It gives the rule's row a fresh V1 value taken from
        /// NextGeneratorValue.
        /// </summary>
        internal void UpdateNameRow(int viewId, int ruleId)
        {
            if (GetSchemaVersion() == 1)
            {
                FbConnection connection = OpenConnection();
                try
                {
                    FbTransaction transaction = connection.BeginTransaction();
                    try
                    {
                        FbCommand command = new FbCommand(string.Intern("UPDATE @VIEW SET V1 = @V1 WHERE IDRULES = @IDRULES"), connection, transaction);
                        command.Parameters.Add(string.Intern("@V1"), FbDbType.Integer);
                        command.Parameters.Add(string.Intern("@IDRULES"), FbDbType.Integer);
                        command.Parameters.Add(string.Intern("@VIEW"), FbDbType.Integer);
                        // Parameter order is @V1 at index 0, @IDRULES at 1 and @VIEW at 2,
                        // matching the index-based assignments below.
                        FbParameter parameter = command.Parameters[0];
                        // The generator value is fetched with the same transaction object as the
                        // update, so both run before the single commit.
                        parameter.Value = NextGeneratorValue(string.Intern("_girl"), transaction);
                        command.Parameters[1].Value = ruleId;
                        command.Parameters[2].Value = viewId;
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
                    CloseConnection(connection);
                }
            }
        }

        /// <summary>
        /// Runs only for schema version 1. It inserts one row carrying the rule id, the viewId as
        /// IDPROJECTS, a mode string chosen by isPrimary, and a literal 1 in the last column.
        /// </summary>
        internal void InsertNameRow(int viewId, int ruleId, bool isPrimary)
        {
            // Default INLINE_MODE value for non-primary rows; it is set before the version check
            // but only used inside it.
            string str = string.Intern("_others");
            if (GetSchemaVersion() == 1)
            {
                FbConnection connection = OpenConnection();
                try
                {
                    FbTransaction transaction = connection.BeginTransaction();
                    try
                    {
                        FbCommand command = new FbCommand(string.Intern("INSERT INTO @VIEW (IDRULES, IDPROJECTS, INLINE_MODE, @MODE) VALUES (@IDRULES, @IDPROJECTS, @INLINE_MODE, 1)"), connection, transaction);
                        command.Parameters.Add(string.Intern("@INLINE_MODE"), FbDbType.Char);
                        command.Parameters.Add(string.Intern("@IDRULES"), FbDbType.Integer);
                        command.Parameters.Add(string.Intern("@IDPROJECTS"), FbDbType.Integer);
                        if (isPrimary)
                        {
                            // isPrimary swaps the default for the other interned mode string.
                            str = string.Intern("_saw");
                        }
                        command.Parameters[0].Value = str;
                        command.Parameters[1].Value = ruleId;
                        // The viewId argument is bound to the @IDPROJECTS placeholder.
                        command.Parameters[2].Value = viewId;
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
                    CloseConnection(connection);
                }
            }
        }

        /// <summary>
        /// Mode 1 lists the ids and user names of users joined to INC_PROJECTADMINISTRATORS for the
        /// project, sorted by name. Every other mode calls the INC_PROJECTADMIN_LISTUSERS procedure
        /// with the same project id.
        /// </summary>
        internal IdNameDS BuildIdNameKey(int mode, int projectId)
        {
            if (mode == 1)
            {
                return QueryIdNameList(string.Intern(" SELECT INC_USERS.IDUSERS, INC_USERS.INLINE_USERNAME FROM INC_USERS INNER JOIN INC_PROJECTADMINISTRATORS ON INC_USERS.IDUSERS = INC_PROJECTADMINISTRATORS.IDUSERS WHERE INC_PROJECTADMINISTRATORS.IDPROJECTS = ") + projectId.ToString() + string.Intern(" ORDER BY INC_USERS.INLINE_USERNAME"));
            }
            return QueryIdNameList(string.Intern("CALL INC_PROJECTADMIN_LISTUSERS(") + projectId.ToString() + string.Intern(") AS LIST"));
        }

        /// <summary>
        /// The current project id is read first even though code 0 does not use it. Code 3 picks a
        /// branch by schema version: above 0 it becomes 0, otherwise 1. For example, code 3 with
        /// version 2 becomes code 0 and returns the PROJECT list ordered by name.
        /// </summary>
        internal IdNameDS GetProjectList(int code)
        {
            int projectId = GetCurrentProjectId();
            if (code == 3)
            {
                code = (GetSchemaVersion() > 0) ? 0 : 1;
            }
            if (code == 0)
            {
                // After the code 3 mapping this check can fail only when a caller passes 0
                // directly while the schema version is zero or negative; the method then returns
                // null.
                if (GetSchemaVersion() <= 0)
                {
                    return null;
                }
                return QueryIdNameList(string.Intern("SELECT PROJECT_ID, NAME FROM PROJECT ORDER BY NAME"));
            }
            if (code == 1)
            {
                // Code 1 hands QueryIdNameList a text that starts with an AND condition on the
                // current project and ends with GROUP BY and ORDER BY on the user name.
                return QueryIdNameList(string.Intern(" AND INC_PROJECTS.IDHC_PROJECTS = ") + projectId.ToString() + string.Intern(" GROUP BY INC_USERS.INLINE_USERNAME ORDER BY INC_USERS.INLINE_USERNAME"));
            }
            // Any code other than 0, 1 or 3 calls the INC_PROJECTADMIN_LISTPROJ_ADMINS procedure
            // with the current project id cast to INTEGER.
            return QueryIdNameList(string.Intern("CALL INC_PROJECTADMIN_LISTPROJ_ADMINS(CAST(") + projectId.ToString() + string.Intern(" AS INTEGER)) AS LIST ORDER BY INC_USERS.INLINE_USERNAME"));
        }

        /// <summary>
        /// Loads every SHORTNAME and compares each one trimmed and upper-cased against the argument
        /// treated the same way, stopping at the first hit. For example, " abc " matches a stored
        /// "ABC".
        /// </summary>
        internal bool ShortProjectExists(string name)
        {
            name = name.Trim().ToUpper();
            IdNameDS ds = QueryIdNameList(string.Intern("SELECT PROJECT_ID, SHORTNAME FROM PROJECT"));
            foreach (DataRow current in ds.List.Rows)
            {
                if (current[1].ToString().Trim().ToUpper() == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as ShortProjectExists but against the NAME column, so it reads every project
        /// row on each call.
        /// </summary>
        internal bool ProjectExists(string name)
        {
            name = name.Trim().ToUpper();
            IdNameDS ds = QueryIdNameList(string.Intern("SELECT PROJECT_ID, NAME FROM PROJECT"));
            foreach (DataRow current in ds.List.Rows)
            {
                if (current[1].ToString().Trim().ToUpper() == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null instead of an empty list when the schema version is zero or negative.
        /// </summary>
        internal IdNameDS GetDeveloperList()
        {
            if (GetSchemaVersion() <= 0)
            {
                return null;
            }
            return QueryIdNameList(string.Intern("SELECT DEVELOPER_ID, NAME FROM DEVELOPER ORDER BY NAME"));
        }

        /// <summary>
        /// Lists the deploys of one project as id and description pairs, ordered by description.
        /// </summary>
        internal IdNameDS GetDeployList(int projectId)
        {
            return QueryIdNameList((string.Intern("SELECT DEPLOY_ID, DESCRIPTION FROM DEPLOY WHERE PROJECT_ID = ") + projectId.ToString()) + string.Intern(" ORDER BY DESCRIPTION"));
        }

        /// <summary>
        /// Joins LANGUAGE with PROJECTHASLANG to list the project's languages as id and
        /// English-name pairs, ordered by that name.
        /// </summary>
        internal IdNameDS GetProjectLanguageList(int projectId)
        {
            return QueryIdNameList((string.Intern("SELECT LANGUAGE.LANGUAGE_ID, LANGUAGE.ENGLISHNAME FROM LANGUAGE, PROJECTHASLANG WHERE PROJECTHASLANG.LANGUAGE_ID = LANGUAGE.LANGUAGE_ID AND PROJECTHASLANG.PROJECT_ID = ") + projectId.ToString()) + string.Intern(" ORDER BY LANGUAGE.ENGLISHNAME"));
        }
    }
}
