using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio.WebService
{
    partial class DocumentDatabase
    {
        internal string ExpandFolderTemplate(int folderId, string filter, string prefix, string path, string docName, string template)
        {
            string result = "";
            DocInfo doc = this.GetDocByFolderAndName(folderId, docName, false);
            if (doc != null)
            {
                FolderInfo folder = this.GetFolderById(folderId);
                string title = folder.Title;
                if (title == "")
                {
                    title = folder.Name;
                }
                result = template;
                string tag = prefix;
                if (tag != "")
                {
                    tag += StringDecoder.Decrypt("", 912920929);
                }
                result = result.Replace(StringDecoder.Decrypt("", 581971645) + tag + "ID%}", doc.ID.ToString());
                result = result.Replace(StringDecoder.Decrypt("", 759973977) + tag + "DISPLAY_NAME%}", title);
                result = result.Replace(StringDecoder.Decrypt("", 183239265) + tag + "DISPLAY_URL%}", "{%URL.DOC." + doc.ID.ToString() + StringDecoder.Decrypt("", 2078201690));
                result = result.Replace(StringDecoder.Decrypt("", 52140784) + tag + "PATH%}", path);
                result = result.Replace(StringDecoder.Decrypt("", 162684061) + tag + "NAME%}", title);
                result = result.Replace(StringDecoder.Decrypt("", 468921463) + tag + "URL%}", "{%URL.DOC." + doc.ID.ToString() + StringDecoder.Decrypt("", 668461672));
                result = result.Replace(StringDecoder.Decrypt("", 1494801020) + tag + "TITLE%}", title);
            }
            IdNameDS subfolders = this.GetSubfolders(folderId);
            foreach (IdNameDS.ListRow row in subfolders.List)
            {
                result = result + this.ExpandFolderTemplate(row.ID, filter, prefix, path + row.Name + StringDecoder.Decrypt("", 850974428), docName, template);
            }
            return result;
        }

        internal string BuildRssItems(int folderId, string filter, string prefix, bool recursive, string path, string template, int currentDocId, bool includeCurrent, int language, bool rssOnly, bool showAll)
        {
            string result = "";
            IdNameDS docs = this.GetFolderDocuments(folderId, true, !showAll);
            System.Text.RegularExpressions.Regex regex = null;
            if (filter != "")
            {
                regex = new System.Text.RegularExpressions.Regex(filter);
            }
            foreach (IdNameDS.ListRow row in docs.List)
            {
                if (regex != null && !regex.IsMatch(row.Name))
                {
                    continue;
                }
                if ((row.ID == currentDocId) && !includeCurrent)
                {
                    continue;
                }
                if (rssOnly)
                {
                    if (this.LoadDocById(row.ID).DocumentType != DocumentType.HTML || !this.LoadDocById(row.ID).IncludeInRSSFeed)
                    {
                        continue;
                    }
                }
                result = result + this.ReplaceDocumentPlaceholders(row.ID, path, prefix, template, language);
            }
            if (recursive)
            {
                IdNameDS subfolders = this.GetSubfolders(folderId);
                foreach (IdNameDS.ListRow folder in subfolders.List)
                {
                    result = result + this.BuildRssItems(folder.ID, filter, prefix, recursive, path + folder.Name + StringDecoder.Decrypt("", 234272969), template, currentDocId, includeCurrent, language, rssOnly, showAll);
                }
            }
            return result;
        }

        internal string FilterFolderLinks(int folderId, string filter, string prefix, bool recursive, string path, string template)
        {
            string result = "";
            IdNameDS subfolders = this.GetSubfolders(folderId, true);
            if (filter != "")
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(filter);
                foreach (IdNameDS.ListRow row in subfolders.List)
                {
                    if (!regex.IsMatch(row.Name))
                    {
                        continue;
                    }
                    result = result + this.ReplaceFolderPlaceholders(row.ID, path, prefix, template);
                    if (!recursive)
                    {
                        continue;
                    }
                    result = result + this.FilterFolderLinks(row.ID, filter, prefix, recursive, path + row.Name + StringDecoder.Decrypt("", 1780400895), template);
                }
            }
            else
            {
                foreach (IdNameDS.ListRow row in subfolders.List)
                {
                    result = result + this.ReplaceFolderPlaceholders(row.ID, path, prefix, template);
                    if (!recursive)
                    {
                        continue;
                    }
                    result = result + this.FilterFolderLinks(row.ID, filter, prefix, recursive, path + row.Name + StringDecoder.Decrypt("", 1799302340), template);
                }
            }
            return result;
        }
        private string FormatShortDate(DateTime date, int language)
        {
            return date.ToShortDateString();
        }
        internal string ReplaceDocumentPlaceholders(int docId, string path, string prefix, string template, int language)
        {
            DocInfo doc = this.LoadDocById(docId);
            if (doc.DocumentType != DocumentType.HTML && doc.DocumentType != DocumentType.ManagedDoc)
            {
                return "";
            }
            ProjectInfo project = this.GetProject(doc.ProjectID);
            DocItemInfo item = this.FindDocItem(doc.ID, language, project.DefaultLanguage);
            if (prefix != "")
                prefix += StringDecoder.Decrypt("", 1878996700);
            string displayName = item.Title;
            if (displayName == "")
            {
                displayName = doc.Name;
            }
            template = template.Replace(StringDecoder.Decrypt("", 386664032) + prefix + "DISPLAY_NAME%}", displayName);
            template = template.Replace(StringDecoder.Decrypt("", 453667083) + prefix + "DISPLAY_URL%}", "{%URL.DOC." + doc.ID.ToString() + StringDecoder.Decrypt("", 1149371683));
            template = template.Replace(StringDecoder.Decrypt("", 618860838) + prefix + "ID%}", doc.ID.ToString());
            template = template.Replace(StringDecoder.Decrypt("", 1619365716) + prefix + "PATH%}", path);
            template = template.Replace(StringDecoder.Decrypt("", 481294913) + prefix + "NAME%}", doc.Name);
            template = template.Replace(StringDecoder.Decrypt("", 942443709) + prefix + "URL%}", "{%URL.DOC." + doc.ID.ToString() + StringDecoder.Decrypt("", 590157434));
            template = template.Replace(StringDecoder.Decrypt("", 908195090) + prefix + "TITLE%}", item.Title);
            template = template.Replace(StringDecoder.Decrypt("", 284126161) + prefix + "SUMMARY%}", item.ShortDescription);
            template = template.Replace(StringDecoder.Decrypt("", 369969749) + prefix + "CREATED_DATE%}", this.FormatShortDate(item.Created, item.Language));
            template = template.Replace(StringDecoder.Decrypt("", 261434897) + prefix + "MODIFIED_DATE%}", this.FormatShortDate(item.Modified, item.Language));
            return template;
        }
        internal string ReplaceFolderPlaceholders(int folderId, string path, string prefix, string template)
        {
            FolderInfo fo = this.GetFolderById(folderId);
            if (prefix != "")
            {
                prefix += StringDecoder.Decrypt("", 795303890);
            }
            string displayName = fo.Title;
            if (displayName == "")
            {
                displayName = fo.Name;
            }
            template = template.Replace(StringDecoder.Decrypt("", 1042085412) + prefix + "ID%}", fo.ID.ToString());
            template = template.Replace(StringDecoder.Decrypt("", 814876219) + prefix + "PATH%}", path);
            template = template.Replace(StringDecoder.Decrypt("", 910906081) + prefix + "NAME%}", fo.Name);
            template = template.Replace(StringDecoder.Decrypt("", 1450905459) + prefix + "DISPLAY_NAME%}", displayName);
            template = template.Replace(StringDecoder.Decrypt("", 886006751) + prefix + "TITLE%}", fo.Title);
            template = template.Replace(StringDecoder.Decrypt("", 796825986) + prefix + "SUMMARY%}", "");
            DocInfo d = this.GetDocByFolderAndName(folderId, StringDecoder.Decrypt("", 701498895), false);
            if (d == null && !fo.OrderFilesByName)
            {
                int docId = this.QueryIntNewConnection("SELECT DOC_ID FROM DOC WHERE FOLDER = " + folderId + " AND INDEXVALUE = 1");
                if (docId != -1)
                {
                    d = this.LoadDocById(docId);
                }
            }
            if (d == null)
            {
                return "";
            }
            template = template.Replace(StringDecoder.Decrypt("", 570740418) + prefix + "DISPLAY_URL%}", "{%URL.DOC." + d.ID.ToString() + StringDecoder.Decrypt("", 171055104));
            template = template.Replace(StringDecoder.Decrypt("", 1474592836) + prefix + "URL%}", "{%URL.DOC." + d.ID.ToString() + StringDecoder.Decrypt("", 1579471747));
            return template;
        }
        internal void AddProjectLanguage(int docId, int folderId)
		{
			CheckLanguageLicense(docId, true);
            FbConnection connection;
            connection = OpenConnection();
            try
            {
                FbTransaction transaction;
                transaction = connection.BeginTransaction();
                try
                {
                    int count = NextGeneratorValue(StringDecoder.Decrypt("", 1661348689), transaction);
                    FbCommand command = new FbCommand(StringDecoder.Decrypt("", 1662253515), connection, transaction);
                    command.Parameters.Add(StringDecoder.Decrypt("", 1506675006), FbDbType.Integer);
                    command.Parameters.Add(StringDecoder.Decrypt("", 617559540), FbDbType.Integer);
                    command.Parameters.Add(StringDecoder.Decrypt("", 1781650055), FbDbType.Integer);
                    command.Parameters[0].Value = count;
                    command.Parameters[1].Value = folderId;
                    command.Parameters[2].Value = docId;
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
        internal void RemoveProjectLanguage(int projectId, int languageId)
		{
            FbTransaction transaction;
            FbConnection connection;
            connection = OpenConnection();
            try
            {
                FbCommand command;
                transaction = connection.BeginTransaction();
                try
                {
                    string sql;
                    sql = StringDecoder.Decrypt("", 472102709);
                    command = new FbCommand(sql, connection, transaction);
                    command.Parameters.Add(StringDecoder.Decrypt("", 2134880984), FbDbType.Integer);
                    command.Parameters.Add(StringDecoder.Decrypt("", 1463127589), FbDbType.Integer);
                    command.Parameters[0].Value = languageId;
                    command.Parameters[1].Value = projectId;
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
        internal UserInfo Login( string username , string password )
        {
            UserInfo user;
            LicenseManager.Initialize();
            user = new UserInfo();
            user.ID = 1;
            user.Username = StringDecoder.Decrypt("", 2001760961);
            user.IsRepositoryAdmin = true;
            user.CannotChangePassword = false;
            return user;
        }
        internal int GetAdminUserId( string username , string password )
        {
            UserInfo user = this.Login(username, password);
            if (user == null)
            {
                return -1;
            }
            return user.ID;
        }
        internal void ResetLoadedState()
        {
            this.ClearLoadedData();
        }
        protected virtual void InitForProjectDeployment(int AProjectID)
        {
        }
        internal bool HasNavigationPlaceholders(int c)
        {
            IdNameDS pages = PageList(c);
            string content;
            foreach (DataRow page in pages.List.Rows)
            {
                content = DecodeUtf8(GetRawDocumentBytes((int)page[0]));
                content = ResolveVariables(content);
                if(content.IndexOf("{%ITERATOR") > -1
                    || content.IndexOf("{%NEXT") > -1
                    || content.IndexOf("{%URL.NEXT") > -1
                    || content.IndexOf("{%PREVIOUS") > -1
                    || content.IndexOf("{%URL.PREVIOUS") > -1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
