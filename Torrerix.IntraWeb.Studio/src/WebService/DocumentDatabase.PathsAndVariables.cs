/*
 * Renames documents, sets lock and sync flags on document items, rewrites variable and tag markers
 * in text, and builds deploy file names, folder paths and URLs for documents kept in a Firebird
 * database. The methods that change data each open a connection, run one parameterized command in
 * a transaction, commit, roll back and rethrow on error, and close the connection in a finally
 * block. The path methods build on each other: GetFolderPath climbs parent folders recursively,
 * GetDocumentPath appends the result of GetDeployFileName, and the relative-path and URL methods
 * trim or prefix those strings. The text methods scan with IndexOf in a loop and move a cursor
 * past each marker they handle, so rewritten text is not scanned again.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
    using FirebirdSql.Data.FirebirdClient;
    using System;
    using System.Collections;
    using System.Data;

    internal partial class DocumentDatabase
    {
        internal void RenameDocument(int itemID, string newName)
        {
            // Lookup, name validation, the lock check and the clash check all run before a
            // connection is opened, so a failure here throws without touching the database.
            DocInfo document = this.GetDocument(itemID);
            this.ValidateName(newName, true);
            this.EnsureFileUnlocked(itemID);
            string oldName = document.Name;
            // The comparison ignores case, so a case-only rename such as 'page' to 'Page' skips
            // the availability check.
            if (oldName.ToUpper() != newName.ToUpper())
            {
                this.EnsureNameAvailable(document.ParentFolderID, newName);
            }
            FbConnection connection = this.OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    string CommandText = string.Intern(@"SD]Ö\Ø]\ÛØÝ]ÙH[\]ÙÞYÙÛÈ[\]ÙÞYÙÛÐÛÙç_HY[°[Û[][Ø]H[øÙHÙ\Û\ÈX]YI]ÜÙBç_IÜÛÙèÈ8[\]ÙÞYÙÛÈ[\]ÙÞYÙÛÐÛÙç_HY[°[Û[][Ø]H[øÙH\]]ÝJÛØ^\]X]YIÝ[&ÙÜÛÙèÈ8[\]ÙÞYÙÛÈ[\]ÙÞYÙÛÐÛÙç_HY[°[Û[][Ø]H[øÙH	ÛÝÜ\]X]YIÝ[ÀÜÛÙèÈ8[\]ÙÞYÙÛÈ[\]ÙÞYÙÛÐÛÙç_HY[°[Û[][Ø]H[øÙH	Ý]\ÜÙL]ÝÜÙJÜÈXÝ]ÈÝ\ÜÙL]ÝÜÙQ°]Õ");
                    FbCommand command = new FbCommand(CommandText, connection, transaction);
                    command.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 890949665)), FbDbType.VarChar);
                    command.Parameters.Add("AID", FbDbType.Integer);
                    // Parameters are filled by position, so index 0 (the new name) and index 1
                    // (the item id) must follow the order of the Add calls above.
                    command.Parameters[0].Value = newName;
                    command.Parameters[1].Value = itemID;
                    command.ExecuteNonQuery();
                    command.Dispose();
                    transaction.Commit();
                    // Marking dependents, removing deployed copies and the RSS change run only
                    // after the rename is committed.
                    this.MarkDependentsModified(itemID);
                    this.DeleteDeployedDocs(itemID);
                    // Only the names 'index' and 'default', in any case, clear the RSS feed flag;
                    // a rename to any other name leaves the flag as it was.
                    if ((newName.ToLower() == "index") || (newName.ToLower() == "default"))
                    {
                        this.SetIncludeInRssFeed(itemID, false);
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
                this.CloseConnection(connection);
            }
        }

        internal void SetDocItemInSync(int itemID)
        {
            // Runs one fixed statement through ExecuteSqlWithInt, with the item id as its only
            // integer argument.
            this.ExecuteSqlWithInt(string.Intern(@"SD]Ö\Ø]\ÛØÝ]ÙH[\]ÙÞYÙÛÈ[\]ÙÞYÙÛÐÛÙç_HY[°[Û[][Ø]H[øÙH	Û[ÜÙÜ[\]Øã"), itemID);
        }

        internal void SetDocItemOutOfSync(int itemID)
        {
            // Same path as SetDocItemInSync, using a different fixed statement.
            this.ExecuteSqlWithInt(string.Intern(@"SD]Ö\Ø]\ÛØÝ]ÙH[\]ÙÞYÙÛÈ[\]ÙÞYÙÛÐÛÙç_HY[°[Û[][Ø]H[øÙH	Ý\ÌØ[\]Øã"), itemID);
        }

        internal bool LockDocItem(int itemID)
        {
            FbConnection connection = this.OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    string CommandText = string.Intern(@"SD]Ö\Ø]\ÛØÝ]ÙH[\]ÙÞYÙÛÈ[\]ÙÞYÙÛÐÛÙç_HY[°[Û[][Ø]H[øÙH\°ÜÚ\Ø]È²YØÜ\ÙK\ÛØYÉYHÝH]\ÙHÝYYÝK]YJYÛÚ]YXØÝ[ÔY[ØÛÛ]ÎÚ][ÛÜÚ]Z[Ø]J");
                    FbCommand command = new FbCommand(CommandText, connection, transaction);
                    command.Parameters.Add("ID", FbDbType.Integer);
                    command.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1314780797)), FbDbType.Integer);
                    command.Parameters[0].Value = itemID;
                    // The second positional parameter takes the caller's user id from
                    // GetCurrentUserId.
                    command.Parameters[1].Value = this.GetCurrentUserId();
                    int rowsAffected = command.ExecuteNonQuery();
                    command.Dispose();
                    transaction.Commit();
                    // Commit comes before the row count is tested; the result is true only when
                    // exactly one row changed, and zero rows gives false rather than an exception.
                    return (rowsAffected == 1);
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

        internal void UnlockDocItem(int itemID)
        {
            FbConnection connection = this.OpenConnection();
            try
            {
                FbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Clears LOCKEDBY for the given id whoever holds the lock, and checks no row
                    // count, so an unknown id completes without error.
                    string CommandText = "UPDATE DOCITEM SET LOCKEDBY = NULL WHERE DOCITEM_ID = @AID";
                    FbCommand command = new FbCommand(CommandText, connection, transaction);
                    command.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 1656663276)), FbDbType.Integer);
                    command.Parameters[0].Value = itemID;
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

        /// <summary>
        /// Rewrites each marked variable so that the key part is trimmed and uppercased and the
        /// part after the separator is trimmed, leaving the text outside the markers unchanged; for
        /// example a key ' page title ' becomes 'PAGE TITLE'.
        /// </summary>
        internal string ResolveVariables(string sPath)
        {
            string newValue = sPath;
            int currIndex = 0;
            int startPos = newValue.IndexOf(string.Intern(@"ß"), currIndex);
            while (startPos != -1)
            {
                // The opening marker is two characters long, so startPos now points at the first
                // character inside it.
                startPos += 2;
                int endPos = newValue.IndexOf(string.Intern(@"KÚ]]X\Ù"), startPos);
                if (newValue.Substring(startPos, 1) != string.Intern(@"Ë[ÛÚ]\Ø\"))
                {
                    if (endPos == -1)
                    {
                        // The error excerpt starts at the opening marker and is cut to at most 16
                        // characters, or to whatever is left of the string if that is shorter.
                        int length = newValue.Length - (startPos - 2);
                        if (length > 0x10)
                        {
                            length = 0x10;
                        }
                        throw new Exception("An error occurred when parsing a variable, near: " + newValue.Substring(startPos - 2, length));
                    }
                    int separatorPos = newValue.IndexOf(string.Intern(@"]KÜÙK"), startPos);
                    // With no separator, or one that lies past this variable's end, the whole body
                    // is treated as the key and rest comes out empty.
                    if ((separatorPos > endPos) || (separatorPos == -1))
                    {
                        separatorPos = endPos;
                    }
                    string key = newValue.Substring(startPos, separatorPos - startPos).Trim().ToUpper();
                    string rest = newValue.Substring(separatorPos, endPos - separatorPos).Trim();
                    newValue = newValue.Substring(0, startPos) + key + rest + newValue.Substring(endPos);
                    // The cursor moves past the rewritten key and rest, so the next search starts
                    // at this variable's closing marker.
                    currIndex = startPos + key.Length + rest.Length;
                    startPos = newValue.IndexOf(string.Intern(@"LKÝNÙË"), currIndex);
                }
                else
                {
                    currIndex = startPos;
                    startPos = newValue.IndexOf(string.Intern(@"]KÛÙ\Ù"), currIndex);
                }
            }
            return newValue;
        }

        internal string ExtractTagValue(string sVariableExpression, string type)
        {
            // Searching runs on an uppercased copy, which makes matching case-insensitive, while
            // the returned substring is cut from the original text and keeps its case.
            string str = sVariableExpression.ToUpper();
            int startPos = str.IndexOf(string.Intern(@"""KÙ]ÈÙ") + type, 0);
            if (startPos == -1)
            {
                // When the opening pattern is missing, the whole input is returned unchanged
                // rather than an empty string; the same happens below when no closing pattern
                // follows.
                return sVariableExpression;
            }
            // Moves forward from the start of the match to the first character equal to the
            // literal, then one step past it, so the value begins right after that character.
            while (str.Substring(startPos, 1) != string.Intern(@"ß"))
            {
                startPos++;
            }
            startPos++;
            int endPos = str.IndexOf(string.Intern(@"ØÛØ]\") + type, startPos);
            if (endPos == -1)
            {
                return sVariableExpression;
            }
            return sVariableExpression.Substring(startPos, endPos - startPos);
        }

        /// <summary>
        /// Drops every tag between markers whose trimmed, uppercased text does not start with one
        /// of four prefixes (one of them "URL."); tags that match are left as written.
        /// </summary>
        internal string NormalizeUrlTags(string text)
        {
            int currIndex = 0;
            int startPos = text.IndexOf(string.Intern(StringDecoder.Decrypt("", 306560052)), currIndex);
            while (startPos != -1)
            {
                startPos += 2;
                if (text.Substring(startPos, 1) != string.Intern(StringDecoder.Decrypt("", 114852922)))
                {
                    int endPos = text.IndexOf(string.Intern(StringDecoder.Decrypt("", 295214667)), startPos);
                    string tag = text.Substring(startPos, endPos - startPos).Trim().ToUpper();
                    if (tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 1418381986)))
                        || tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 218556550)))
                        || tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 1893161782)))
                        || tag.StartsWith("URL."))
                    {
                        // A kept tag is not changed, and scanning resumes at its closing marker.
                        currIndex = endPos;
                    }
                    else
                    {
                        // The cut removes the two-character opening marker, the tag and two
                        // characters from endPos on, and scanning resumes from startPos in the
                        // shortened text.
                        text = text.Substring(0, startPos - 2) + text.Substring(endPos + 2);
                        currIndex = startPos;
                    }
                }
                else
                {
                    currIndex = startPos;
                }
                startPos = text.IndexOf(string.Intern(StringDecoder.Decrypt("", 1260385666)), currIndex);
            }
            return text;
        }

        /// <summary>
        /// Non-deploy targets get the bare name; for Deploy, ASPX output adds ".aspx", IWP adds
        /// ".iwp" and Static adds nothing before the document-type rules below run.
        /// </summary>
        internal string GetDeployFileName(DocInfo doc, DeployOutputType outputType, OutputType target)
        {
            if (target != OutputType.Deploy)
            {
                return doc.Name;
            }
            string extension = "";
            switch (outputType)
            {
                case DeployOutputType.DynamicDotNetASPX:
                    extension = ".aspx";
                    break;

                case DeployOutputType.Static:
                    extension = "";
                    break;

                case DeployOutputType.DynamicDotNetIWP:
                    extension = ".iwp";
                    break;
            }
            if (doc.DocumentType == DocumentType.HTML)
            {
                // With static output an HTML name without '#' gets ".htm": "about" becomes
                // "about.htm", while "about#top" stays as it is.
                if (extension == "")
                {
                    int index = doc.Name.IndexOf(@"#");
                    if (index == -1)
                    {
                        extension = ".htm";
                    }
                }
                return (doc.Name + extension);
            }
            if (doc.DocumentType == DocumentType.IWForm)
            {
                // A form deployed as static output gets a fixed suffix; with ASPX or IWP output it
                // keeps that extension. Document types other than HTML and IWForm always return
                // the bare name.
                if (extension == "")
                {
                    extension = string.Intern(@"ß.iwml");
                }
                return (doc.Name + extension);
            }
            return doc.Name;
        }

        /// <summary>
        /// Works like GetDeployFileName but ignores output type: an HTML name gets a suffix only
        /// when it lacks a certain substring, a form name always gets one, and other types are
        /// returned unchanged.
        /// </summary>
        internal string GetDocumentFileName(DocumentType type, string name)
        {
            if (type == DocumentType.HTML)
            {
                if (name.IndexOf(string.Intern(StringDecoder.Decrypt("", 124698150))) == -1)
                {
                    return name + string.Intern(StringDecoder.Decrypt("", 1101045082));
                }
                return name;
            }
            if (type == DocumentType.IWForm)
            {
                return name + string.Intern(StringDecoder.Decrypt("", 1640362112));
            }
            return name;
        }

        internal string GetDocumentFileName(DocInfo doc)
        {
            return this.GetDocumentFileName(doc.DocumentType, doc.Name);
        }

        internal string GetDocumentPath(int ID, DeployOutputType outputType, OutputType target)
        {
            DocInfo doc = this.LoadDocById(ID);
            // The result is relative to the project root with no leading separator, because
            // GetFolderPath returns an empty string for the root.
            return (this.GetFolderPath(doc.ParentFolderID) + this.GetDeployFileName(doc, outputType, target));
        }

        /// <summary>
        /// Recursion stops at a folder whose parent id is zero or less, and that folder adds
        /// nothing; every folder below it adds its name and '/'. Example: root, then Docs, then Img
        /// gives "Docs/Img/".
        /// </summary>
        internal string GetFolderPath(int ID)
        {
            FolderInfo folderByID = this.GetFolderById(ID);
            if (folderByID.ParentFolderID <= 0)
            {
                return "";
            }
            string folderFullPath = this.GetFolderPath(folderByID.ParentFolderID);
            return string.Concat(new object[] { folderFullPath, folderByID.Name, '/' });
        }

        internal string GetRelativeDocumentPath(int itemID, int topFolderId, DeployOutputType outputType, OutputType target)
        {
            string docPath = this.GetDocumentPath(itemID, outputType, target);
            string folderPath = this.GetFolderPath(topFolderId);
            // When the document lies under the top folder, that folder's path prefix is stripped
            // from the document path.
            if (docPath.StartsWith(folderPath))
            {
                return docPath.Substring(folderPath.Length);
            }
            FolderInfo info = this.GetFolderById(topFolderId);
            // Otherwise one fixed prefix is added and the check is repeated from the top folder's
            // parent, so each level climbed adds one prefix. Example: top "A/B/" and document
            // "A/C/x.htm" climb once to "A/" and yield the prefix followed by "C/x.htm".
            return (string.Intern(@"^½") + this.GetRelativeDocumentPath(itemID, info.ParentFolderID, outputType, target));
        }

        internal string GetDeployUrl(int folderId, int projectId)
        {
            DeployInfo deployInfo = this.GetProjectDefaultDeployInfo(projectId);
            if (deployInfo == null)
            {
                // A project with no default deploy settings yields an empty URL, not an exception.
                return "";
            }
            string folderPath = this.GetFolderPath(folderId);
            string startUrl = deployInfo.StartUrl.TrimEnd(string.Intern(StringDecoder.Decrypt("", 1019156551)).ToCharArray());
            // ToCharArray makes TrimStart remove any leading run of the literal's characters, in
            // any order, not the literal as a whole string.
            string relativePath = folderPath.TrimStart(@"/^½".ToCharArray());
            return (startUrl + @"/^½" + relativePath);
        }

        internal string GetProjectDeployUrl(int itemID)
        {
            DeployInfo deployInfo = this.GetProjectDefaultDeployInfo(this.LoadDocById(itemID).ProjectID);
            if (deployInfo == null)
            {
                return "";
            }
            // The project's own output type and the Deploy target are used, so the file name gets
            // the extension that GetDeployFileName picks for that output.
            string docPath = this.GetDocumentPath(itemID, deployInfo.OutputType, OutputType.Deploy);
            string startUrl = deployInfo.StartUrl.TrimEnd(string.Intern(StringDecoder.Decrypt("", 531701694)).ToCharArray());
            docPath = docPath.TrimStart(string.Intern(StringDecoder.Decrypt("", 2140416977)).ToCharArray());
            return (startUrl + string.Intern(StringDecoder.Decrypt("", 863600564)) + docPath);
        }

        internal string GetRelativeFolderPath(int ID, int topFolderId)
        {
            string folderPath = this.GetFolderPath(ID);
            string topPath = this.GetFolderPath(topFolderId);
            if (folderPath.StartsWith(topPath))
            {
                return folderPath.Substring(topPath.Length);
            }
            FolderInfo info = this.GetFolderById(topFolderId);
            // Climbs parent folders the same way as GetRelativeDocumentPath, adding this fixed
            // prefix once for each level climbed.
            return (@"ß//" + this.GetRelativeFolderPath(ID, info.ParentFolderID));
        }

        internal ArrayList ParseUrlTags(string expression)
        {
            ArrayList tags = new ArrayList();
            // Variables are resolved first, so tag text is compared in the form that
            // ResolveVariables produces.
            expression = this.ResolveVariables(expression);
            int startPos = 0;
            int index = expression.IndexOf(@"@", startPos);
            while (index != -1)
            {
                index += 2;
                if (expression.Substring(index, 1) != "@")
                {
                    int endPos = expression.IndexOf("ß", index);
                    string tag = expression.Substring(index, endPos - index);
                    // Each distinct tag is taken at most once, and tags starting with the excluded
                    // prefixes are dropped, except "URL.RSS", which is kept even though it starts
                    // with "URL.". These comparisons are case-sensitive.
                    if (tags.IndexOf(tag) < 0)
                    {
                        if (!tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 1388491948)))
                            && !tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 465364519))))
                        {
                            if (!tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 853559157))) && !tag.StartsWith("URL."))
                            {
                                tags.Add(tag);
                            }
                        }
                        if (tag == "URL.RSS")
                        {
                            tags.Add(tag);
                        }
                    }
                    startPos = index + tag.Length;
                }
                else
                {
                    startPos = index;
                }
                index = expression.IndexOf("@", startPos);
            }
            // Two fixed index-page entries are always dropped, and a list left empty comes back as
            // null, so callers must check for null rather than for Count being zero.
            tags.Remove("/DEFAULT.IWML");
            tags.Remove("/INDEX.IWML");
            if (tags.Count == 0)
            {
                return null;
            }
            return tags;
        }

        internal DocInfo FindVariable(DocInfo doc, string name, bool searchParents)
        {
            int folderId = doc.ParentFolderID;
            DocInfo variable = null;
            // The search stops only at a negative id, so folder 0 is searched too. A document with
            // the same name that is not a Variable does not end the search; when searchParents is
            // true the search goes on to the parent folder.
            while (folderId >= 0)
            {
                variable = this.GetDocByFolderAndName(folderId, name, false);
                if ((variable != null) && (variable.DocumentType == DocumentType.Variable))
                {
                    return variable;
                }
                if (!searchParents)
                {
                    return null;
                }
                folderId = this.GetFolderById(folderId).ParentFolderID;
            }
            return null;
        }

        internal DocInfo FindVariable(int projectId, string name)
        {
            // Only the project's root folder is checked; subfolders are never searched.
            int rootFolderId = this.GetProject(projectId).RootFolderID;
            DocInfo variable = this.GetDocByFolderAndName(rootFolderId, name, false);
            if ((variable != null) && (variable.DocumentType == DocumentType.Variable))
            {
                return variable;
            }
            return null;
        }

        internal ContentDataSet GetPageVariables(int docId)
        {
            ContentDataSet data = new ContentDataSet();
            int folderId = this.LoadDocById(docId).ParentFolderID;
            // Folders are walked from the document's own folder upward while the id is positive,
            // so folder 0 is not queried here, unlike in FindVariable. A name defined in several
            // folders gives one row per folder, with nearer folders first.
            while (folderId > 0)
            {
                IdNameDS list = this.QueryIdNameList(string.Intern(StringDecoder.Decrypt("", 818448394)) + folderId.ToString());
                foreach (DataRow row in list.List.Rows)
                {
                    // Column 1 of each row is used both as the entry's name and, behind a fixed
                    // prefix, as its second value.
                    data.List.AddListRow(row[1].ToString(), string.Intern(StringDecoder.Decrypt("", 547601199)) + row[1].ToString());
                }
                folderId = this.GetFolderById(folderId).ParentFolderID;
            }
            return data;
        }
    }
}
