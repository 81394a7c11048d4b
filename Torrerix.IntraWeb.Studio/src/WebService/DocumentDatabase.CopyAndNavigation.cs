/*
 * Saves developer accounts inside a Firebird transaction, copies documents under a generated name,
 * finds navigation targets among a folder's documents, and rewrites links inside message text.
 * SaveDeveloper opens a connection, writes the developer row and, in one branch, the project
 * assignments, then commits; on any exception it rolls back and rethrows, and the connection is
 * closed in finally. The first, last, previous and next lookups filter on DOCUMENT_TYPE = 1 within
 * the document's folder and sort by upper-cased name when the folder's OrderFilesByName flag is
 * set, or by positive INDEXVALUE otherwise. NavigateDocument maps a numeric direction onto these
 * lookups, and ReplaceLink uses RemoveLink to strip anchors when no target document is given.
 */
using System;

using System.Windows.Forms;

using FirebirdSql.Data.FirebirdClient;
using Indy.Sockets;

namespace Torrerix.IntraWeb.Studio.WebService
{
    internal partial class DocumentDatabase
    {
        internal void SaveDeveloper(DeveloperInfo data)
        {
            // The password check runs before a connection is opened, so input it rejects never
            // reaches the database.
            ValidatePasswordLength(data.Password);
            // A negative ID marks a record that has not been stored yet.
            bool insert = data.ID < 0;
            bool oneRepositoryAdminAccount = false;
            FbConnection connection = OpenConnection();
            try
            {
                FbTransaction fbTransaction = connection.BeginTransaction();
                try
                {
                    // When RepoOwnerExists returns 1, a new record gets its ID from the generator
                    // inside this same transaction. For any other result, the only ID accepted is
                    // the repository owner's own developer ID, and any other ID throws, which
                    // rolls back the transaction.
                    if (RepoOwnerExists() == 1)
                    {
                        oneRepositoryAdminAccount = true;
                        if (insert)
                        {
                            data.ID = NextGeneratorValue(string.Intern(StringDecoder.Decrypt("", 426747424)), fbTransaction);
                        }
                    }
                    else
                    {
                        if (data.ID != GetReposOwnerDevID())
                        {
                            throw new Exception("");
                        }
                    }
                    // One of three statements is chosen: insert or update when RepoOwnerExists
                    // returned 1, or a single fixed statement otherwise.
                    string sql = "";
                    if (oneRepositoryAdminAccount)
                    {
                        if (insert)
                            sql = string.Intern(StringDecoder.Decrypt("", 1464195945));
                        else
                            sql = string.Intern(StringDecoder.Decrypt("", 1310125709));
                    }
                    else
                    {
                        sql = string.Intern(StringDecoder.Decrypt("", 572943939));
                    }
                    using (FbCommand fbCommand = new FbCommand(sql, connection, fbTransaction))
                    {
                        // Parameters are added in this order and then filled by index 0 to 6, so
                        // the two sequences must stay in step with the placeholders in the SQL.
                        fbCommand.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1033442195)), FbDbType.Integer);
                        fbCommand.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1066114444)), FbDbType.VarChar);
                        fbCommand.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1598502212)), FbDbType.VarChar);
                        fbCommand.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 581744685)), FbDbType.VarChar);
                        fbCommand.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1214555997)), FbDbType.VarChar);
                        fbCommand.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1004936603)), FbDbType.VarChar);
                        fbCommand.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1831200600)), FbDbType.Char);
                        fbCommand.Parameters[0].Value = data.ID;
                        fbCommand.Parameters[1].Value = data.Name;
                        fbCommand.Parameters[2].Value = data.Username;
                        fbCommand.Parameters[3].Value = data.Password;
                        fbCommand.Parameters[4].Value = data.Email;
                        fbCommand.Parameters[5].Value = data.Description;
                        // The repository-admin flag is stored as one of two fixed character
                        // values, not as a boolean.
                        string str = StringDecoder.Decrypt("", 660908935);
                        if (data.IsRepositoryAdmin)
                        {
                            str = StringDecoder.Decrypt("", 794888482);
                        }
                        fbCommand.Parameters[6].Value = string.Intern(str);
                        fbCommand.ExecuteNonQuery();
                    }
                    // Project assignments are saved only in the branch where RepoOwnerExists
                    // returned 1, and only after the developer row has been written.
                    if (oneRepositoryAdminAccount)
                    {
                        SaveProjectAssignments(data.ID, data.UserOfProjects, data.ManagerOfProjects);
                    }
                    fbTransaction.Commit();
                }
                catch (Exception)
                {
                    // The rollback is followed by a bare throw, so the caller still receives the
                    // original exception with its stack trace.
                    fbTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                // The connection is closed whether the commit succeeded or the exception
                // propagated.
                CloseConnection(connection);
            }
        }

        internal RegistrationInfo SaveRegistration(string registrationCode)
        {
            return LicenseManager.SaveRegistration(registrationCode);
        }

        internal string GetEmptyValue()
        {
            return LicenseManager.GetEmptyValue();
        }

        internal void Refresh()
        {
        }

        internal void ResetFolderModified(int IntFolderID)
        {
            GetFolder(IntFolderID);

            SetFolderDocsModified(IntFolderID, false);
        }

        /// <summary>
        /// When StrName is empty, a name is generated. Copying "Home" into its own folder tries
        /// "Copy of Home", then "Copy (2) of Home", "Copy (3) of Home" and so on until no document
        /// in that folder has the name. Copying into another folder keeps "Home".
        /// </summary>
        internal DocInfo CopyDocument(int IntDocID, int IntFolderID, string StrName)
        {
            DocInfo docInfo = LoadDocById(IntDocID);
            if (StrName == "")
            {
                if (docInfo.ParentFolderID == IntFolderID)
                {
                    StrName = "Copy of " + docInfo.Name;
                    if (GetDocByFolderAndName(IntFolderID, StrName, false) != null)
                    {
                        int copyNumber = 2;
                        StrName = "Copy (" + copyNumber + ") of " + docInfo.Name;
                        while (GetDocByFolderAndName(IntFolderID, StrName, false) != null)
                        {
                            copyNumber++;
                            StrName = "Copy (" + copyNumber + ") of " + docInfo.Name;
                        }
                    }
                }
                else
                {
                    StrName = docInfo.Name;
                }
            }
            // The availability check still runs for explicit names and for original names reused
            // in another folder.
            EnsureNameAvailable(IntFolderID, StrName);
            DocInfo newDoc = AddDocument(IntFolderID, docInfo.ProjectID, StrName, docInfo.DocumentType);
            // The content is copied byte for byte in raw form from the source's default item into
            // the new document's default item.
            byte[] data = GetDocumentBytes(docInfo.DefaultDocItemID, docInfo.ProjectID, OutputType.Raw);
            SaveDocItem(newDoc.DefaultDocItemID, data, OutputType.Raw);
            // Description, template, RSS flag, always-deploy flag, item title and item summary are
            // copied by separate UPDATE statements, each reading from the source row. Any other
            // column keeps the value AddDocument gave it.
            ExecuteSql("UPDATE DOC SET DESCRIPTION = (SELECT DESCRIPTION FROM DOC WHERE DOC_ID = " + docInfo.ID + ") WHERE DOC_ID = " + newDoc.ID);
            ExecuteSql("UPDATE DOC SET TEMPLATE_ID = (SELECT TEMPLATE_ID FROM DOC WHERE DOC_ID = " + docInfo.ID + ") WHERE DOC_ID = " + newDoc.ID);
            ExecuteSql("UPDATE DOC SET INCLUDEINRSSFEED = (SELECT INCLUDEINRSSFEED FROM DOC WHERE DOC_ID = " + docInfo.ID + ") WHERE DOC_ID = " + newDoc.ID);
            ExecuteSql("UPDATE DOC SET ALWAYSDEPLOY = (SELECT ALWAYSDEPLOY FROM DOC WHERE DOC_ID = " + docInfo.ID + ") WHERE DOC_ID = " + newDoc.ID);
            ExecuteSql("UPDATE DOCITEM SET TITLE = (SELECT TITLE FROM DOCITEM WHERE DOCITEM_ID = " + docInfo.DefaultDocItemID + ") WHERE DOCITEM_ID = " + newDoc.DefaultDocItemID);
            ExecuteSql("UPDATE DOCITEM SET SUMMARY = (SELECT SUMMARY FROM DOCITEM WHERE DOCITEM_ID = " + docInfo.DefaultDocItemID + ") WHERE DOCITEM_ID = " + newDoc.DefaultDocItemID);
            return newDoc;
        }

        /// <summary>
        /// In a name-ordered folder this returns the alphabetically first document, even if that is
        /// docInfo itself.
        /// </summary>
        internal DocInfo GetFirstDocument(DocInfo docInfo)
        {
            if (docInfo == null)
            {
                return null;
            }
            if (GetFolderById(docInfo.ParentFolderID).OrderFilesByName)
            {
                return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY UPPER(DOC.NAME) ASC");
            }
            // In index order, an Index of 1 or -1 gives null. Otherwise the lowest positive
            // INDEXVALUE comes first in the ordering, and rows with zero or negative values are
            // excluded.
            if (docInfo.Index == 1 || docInfo.Index == -1)
            {
                return null;
            }
            return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND DOC.INDEXVALUE>0 AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY DOC.INDEXVALUE ASC");
        }

        /// <summary>
        /// Unlike GetFirstDocument, only an Index of -1 gives null here, so a document that is
        /// already last can come back as its own result.
        /// </summary>
        internal DocInfo GetLastDocument(DocInfo docInfo)
        {
            if (docInfo == null)
            {
                return null;
            }
            FolderInfo folderInfo = GetFolderById(docInfo.ParentFolderID);
            if (folderInfo.OrderFilesByName)
            {
                return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY UPPER(DOC.NAME) DESC");
            }
            if (docInfo.Index == -1)
            {
                return null;
            }
            return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND DOC.INDEXVALUE>0 AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY DOC.INDEXVALUE DESC");
        }

        /// <summary>
        /// docInfo is used without a null check. A folder whose ParentFolderID is -1 has no parent,
        /// so the result is null. Otherwise the lookup is a document with a fixed name in the
        /// parent folder.
        /// </summary>
        internal DocInfo GetParentDocument(DocInfo docInfo)
        {
            FolderInfo folderInfo = GetFolderById(docInfo.ParentFolderID);
            if (folderInfo != null)
            {
                if (folderInfo.ParentFolderID == -1)
                {
                    return null;
                }
                return GetDocByFolderAndName(folderInfo.ParentFolderID, string.Intern(StringDecoder.Decrypt("", 204069705)), false);
            }
            return null;
        }

        /// <summary>
        /// The lookup is the same kind of fixed-name document lookup as in GetParentDocument, but
        /// in the root folder of the document's project.
        /// </summary>
        internal DocInfo GetProjectHomeDocument(DocInfo docInfo)
        {
            ProjectInfo projectInfo = GetProject(docInfo.ProjectID);
            return GetDocByFolderAndName(projectInfo.RootFolderID, string.Intern(StringDecoder.Decrypt("", 1054590190)), false);
        }

        internal DocInfo GetPreviousDocument(DocInfo docInfo)
        {
            if (docInfo == null)
            {
                return null;
            }
            FolderInfo folderInfo = GetFolderById(docInfo.ParentFolderID);
            if (folderInfo.OrderFilesByName)
            {
                // Both sides are upper-cased, so the comparison ignores case. Single quotes are
                // doubled so that a name such as "O'Neil" becomes 'O''NEIL' inside the SQL
                // literal. Sorting descending puts the nearest smaller name first.
                return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND UPPER(DOC.NAME)<'" + docInfo.Name.ToUpper().Replace("'", "''") + "' AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY UPPER(DOC.NAME) DESC");
            }
            if (docInfo.Index == -1)
            {
                return null;
            }
            // Only positive indexes strictly below the current one qualify, and descending order
            // puts the closest one first. For example, index 5 with siblings at 2 and 4 puts 4
            // first.
            return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND DOC.INDEXVALUE>0 AND DOC.INDEXVALUE<" + docInfo.Index + " AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY DOC.INDEXVALUE DESC");
        }

        internal DocInfo GetNextDocument(DocInfo docInfo)
        {
            if (docInfo == null)
            {
                return null;
            }
            FolderInfo folderInfo = GetFolderById(docInfo.ParentFolderID);
            if (folderInfo.OrderFilesByName)
            {
                // This mirrors GetPreviousDocument: names greater than the current one, sorted
                // ascending so the nearest follows.
                return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND UPPER(DOC.NAME)>'" + docInfo.Name.ToUpper().Replace("'", "''") + "' AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY UPPER(DOC.NAME) ASC");
            }
            if (docInfo.Index == -1)
            {
                return null;
            }
            return LoadDocByCondition("DOC.DOCUMENT_TYPE = 1 AND DOC.INDEXVALUE>" + docInfo.Index + " AND DOC.FOLDER = " + docInfo.ParentFolderID + " ORDER BY DOC.INDEXVALUE ASC");
        }

        /// <summary>
        /// Direction codes: 0 first, 1 last, 2 parent, 3 project home, 4 previous, 5 next, 6 the
        /// document itself. Any other value gives null.
        /// </summary>
        private DocInfo NavigateDocument(DocInfo docInfo, int direction)
        {
            switch (direction)
            {
                case 0:
                    return GetFirstDocument(docInfo);
                case 3:
                    return GetProjectHomeDocument(docInfo);
                case 4:
                    return GetPreviousDocument(docInfo);
                case 5:
                    return GetNextDocument(docInfo);
                case 1:
                    return GetLastDocument(docInfo);
                case 2:
                    return GetParentDocument(docInfo);
                case 6:
                    return docInfo;
                default:
                    return null;
            }
        }

        private string RemoveLink(string StrMessage, int IntFoundAt)
        {
            // Searching an upper-cased copy makes the tag match ignore case, while the cut is
            // applied to the original string so its casing is kept.
            string text = StrMessage.ToUpper();
            // The cut starts at the last "<A" at or before IntFoundAt, the start of the anchor
            // that encloses the match. It runs through the single character found after the next
            // "</A".
            int linkStart = text.LastIndexOf("<A", IntFoundAt);
            int closeStart = text.IndexOf("</A", IntFoundAt);
            int linkEnd = text.IndexOf(string.Intern(StringDecoder.Decrypt("", 699288594)), closeStart);
            return StrMessage.Substring(0, linkStart) + StrMessage.Substring(linkEnd + 1);
        }

        private string ReplaceLink(string StrMessage, string StrLink, DocInfo NewDoc)
        {
            if (NewDoc != null)
            {
                // With a target document, every occurrence of StrLink becomes a placeholder built
                // from the document ID. For ID 42 it starts "{%URL.DOC.42" and ends with a fixed
                // suffix.
                return StrMessage.Replace(StrLink, "{%URL.DOC." + NewDoc.ID.ToString() + string.Intern(StringDecoder.Decrypt("", 239175423)));
            }
            int foundAt = StrMessage.IndexOf(StrLink);
            // Each removal shifts later positions, so the search starts again from the beginning
            // after every cut, until no occurrence is left.
            while (foundAt >= 0)
            {
                StrMessage = RemoveLink(StrMessage, foundAt);
                foundAt = StrMessage.IndexOf(StrLink);
            }
            return StrMessage;
        }
    }
}
