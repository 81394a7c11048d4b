/*
 * Deploys a project's documents to an FTP or local target by walking its folder tree from the
 * root. DeployProject resets the shared deployStatus, estimates ProgressMax from count queries,
 * builds the DeployBase target, and brackets the work with BeginDeploy and EndDeploy. DeployFolder
 * then recurses through the folders: it reads each folder's documents in a transaction, deploys
 * each one by its type, and records it when it fully succeeds. Failures are added to the shared
 * errors list under its SyncRoot lock instead of stopping the run, and deployStatus.Cancel is
 * checked after each document and subfolder.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
    using System;
    using System.Data;
    using FirebirdSql.Data.FirebirdClient;
    using Torrerix.IntraWeb.Studio.DeployEngine;

    internal partial class DocumentDatabase
    {
        /// <summary>
        /// Deploys one folder and then, recursively, all of its subfolders; parentPath is the
        /// target-relative path of the parent and always ends in "/" unless it is the root's empty
        /// path. Any exception that reaches the outer catch stops only this folder and the
        /// subfolders not yet visited; the caller's loop over its own subfolders goes on.
        /// </summary>
        internal void DeployFolder(DeployBase deploy, DeployInfo deployInfo, ProjectInfo project, int folderId, string parentPath, LanguageInfo language, IdNameDS languages)
        {
            FolderInfo folder;
            string path;
            FbConnection connection;
            FbTransaction transaction;
            string sql;
            FbCommand command;
            FbDataReader reader;
            int docId;
            string docName;
            DocumentType docType;
            bool deployed;
            DocItemInfo docItem;
            string fileName;
            string extension;
            string formFileName;
            int languageId;
            string languageCode;
            string languageFileName;
            int docItemId;
            DataSet subFolders;

            try
            {
                folder = GetFolderById(folderId);
                // The root folder (ParentFolderID of zero or less) maps to the empty path, so its
                // files land directly in the target root. For a folder "img" under parentPath
                // "docs/", the path becomes "docs/img/".
                path = "";
                if (folder.ParentFolderID > 0)
                {
                    path = parentPath + folder.Name + "/";
                }
                deployStatus.CurrentFolder = path;
                // The directory is created before any document query runs, so even a folder with
                // no deployable documents still exists on the target.
                deploy.MakeDir(path);
                connection = OpenConnection();
                try
                {
                    transaction = connection.BeginTransaction();
                    try
                    {
                        sql = "";
                        // The filter depends on fileTypesToDeploy. AllFiles takes every document
                        // in the folder. OnlyModified keeps documents flagged ALWAYSDEPLOY='T' or
                        // not listed in DEPLOYEDDOC as unmodified for this deploy ID. AllDocuments
                        // also always includes types 1 and 6. For any other enum value, sql stays
                        // empty.
                        switch (fileTypesToDeploy)
                        {
                            case FileTypesToDeploy.AllDocuments:
                                // The text after the decoded prefix must match the column layout
                                // the reader loop expects: id, name, then the numeric document
                                // type.
                                sql = StringDecoder.Decrypt("", 631463501) + folderId.ToString() + " AND ((DOC.DOCUMENT_TYPE = 1) OR (DOC.DOCUMENT_TYPE = 6) OR (ALWAYSDEPLOY='T') OR (DOC_ID NOT IN (SELECT DOC_ID FROM DEPLOYEDDOC WHERE MODIFIED = 0 AND DEPLOY_ID = " + deployInfo.ID.ToString() + ")))";
                                break;
                            case FileTypesToDeploy.OnlyModified:
                                sql = StringDecoder.Decrypt("", 1765088402) + folderId.ToString() + " AND ((ALWAYSDEPLOY='T') OR (DOC_ID NOT IN (SELECT DOC_ID FROM DEPLOYEDDOC WHERE MODIFIED = 0 AND DEPLOY_ID = " + deployInfo.ID.ToString() + ")))";
                                break;
                            case FileTypesToDeploy.AllFiles:
                                sql = StringDecoder.Decrypt("", 1128684563) + folderId.ToString();
                                break;
                        }
                        // The command, and the reader opened on it, are both released in the
                        // finally below, even when the loop returns early on cancel.
                        command = new FbCommand(sql, connection, transaction);
                        reader = command.ExecuteReader();
                        try
                        {
                            while (reader.Read())
                            {
                                docId = reader.GetInt32(0);
                                docName = reader.GetString(1);
                                docType = ToDocumentType(reader.GetInt32(2));
                                // deployed gates UpdateDocumentLink below, so it is true only when
                                // every output file of the document was written.
                                deployed = false;
                                // Templates and variables never produce files of their own; they
                                // are skipped and never reach UpdateDocumentLink.
                                if ((docType != DocumentType.Template) && (docType != DocumentType.Variable))
                                {
                                    if ((docType == DocumentType.Other) || (docType == DocumentType.ManagedDoc))
                                    {
                                        try
                                        {
                                            // Binary-style documents are deployed only in the
                                            // project's default language, under their plain
                                            // document name.
                                            docItem = GetDocItemByDocAndLanguage(docId, project.DefaultLanguage);
                                            DeployBinaryDocument(deploy, deployInfo, docItem.ID, project.DefaultLanguage, project, path, docName);
                                            deployed = true;
                                        }
                                        catch (Exception exception)
                                        {
                                            lock (errors.SyncRoot)
                                            {
                                                errors.Add(path + docName + ": " + exception.Message);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The source file's extension follows the output type:
                                        // ".pas" for DynamicDotNetIWP, a decoded string for
                                        // DynamicDotNetASPX, and none for any other output type.
                                        extension = "";
                                        if (deployInfo.OutputType == DeployOutputType.DynamicDotNetIWP)
                                        {
                                            extension = ".pas";
                                        }
                                        else if (deployInfo.OutputType == DeployOutputType.DynamicDotNetASPX)
                                        {
                                            extension = StringDecoder.Decrypt("", 585467252);
                                        }
                                        fileName = docName + extension;
                                        try
                                        {
                                            DeployDocument(deploy, deployInfo, docName, docType, project, path, fileName, language);
                                            // An IWForm also needs a generated ".aspx" page built
                                            // from its default-language item. The document counts
                                            // as deployed only if that second file succeeds as
                                            // well.
                                            if (docType == DocumentType.IWForm)
                                            {
                                                formFileName = docName + ".aspx";
                                                try
                                                {
                                                    DeployGeneratedFile(deploy, deployInfo, GetDocItemByDocAndLanguage(docId, project.DefaultLanguage).ID, project, path, formFileName);
                                                    deployed = true;
                                                }
                                                catch (Exception exception)
                                                {
                                                    lock (errors.SyncRoot)
                                                    {
                                                        errors.Add(path + formFileName + StringDecoder.Decrypt("", 1932414396) + exception.Message);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // deployed starts out true and any failing language
                                                // clears it; a later success does not set it back.
                                                // If the language list is empty, the document counts
                                                // as deployed.
                                                deployed = true;
                                                foreach (DataRow languageRow in languages.List.Rows)
                                                {
                                                    languageId = (int)languageRow[0];
                                                    languageCode = (string)languageRow[1];
                                                    // Each language gets its own subfolder named by the
                                                    // lower-cased code, for example code "EN" and
                                                    // document "index" give "en/index.htm".
                                                    languageFileName = languageCode.ToLower() + "/" + docName + ".htm";
                                                    try
                                                    {
                                                        // The item is looked up by the document, the target
                                                        // language and the current language's ID.
                                                        docItemId = FindDocItem(docId, languageId, language.ID).ID;
                                                        DeployBinaryDocument(deploy, deployInfo, docItemId, languageId, project, path, languageFileName);
                                                    }
                                                    catch (Exception exception)
                                                    {
                                                        lock (errors.SyncRoot)
                                                        {
                                                            errors.Add(path + languageFileName + ": " + exception.Message);
                                                        }
                                                        // A failed language does not stop the loop, so the
                                                        // remaining languages are still attempted.
                                                        deployed = false;
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception exception)
                                        {
                                            lock (errors.SyncRoot)
                                            {
                                                errors.Add(path + fileName + ": " + exception.Message);
                                            }
                                        }
                                        // Returning here leaves through the finally blocks, so the
                                        // reader and connection are closed. The RSS feed and the
                                        // subfolders of this folder are skipped.
                                        if (deployStatus.Cancel)
                                        {
                                            return;
                                        }
                                    }
                                }
                                if (deployed)
                                {
                                    UpdateDocumentLink(docId, deployInfo.ID);
                                }
                                if (deployStatus.Cancel)
                                {
                                    return;
                                }
                            }
                            // The feed is written only after all of the folder's documents have
                            // been processed. Its entry in deployedFiles uses the same "source ->
                            // target" form as the other entries.
                            if ((folder != null) && folder.DeployAsRSS)
                            {
                                deployStatus.CurrentFile = "rss.xml";
                                deploy.Put(path + "rss.xml", BuildRssFeed(project, deployInfo, folder));
                                lock (deployedFiles.SyncRoot)
                                {
                                    deployedFiles.Add(path + "rss.xml -> " + path + "rss.xml");
                                }
                            }
                        }
                        finally
                        {
                            reader.Close();
                            command.Dispose();
                        }
                    }
                    catch
                    {
                        // Rolls back and rethrows, so the failure reaches the outer catch only
                        // after the connection has been closed in the finally below.
                        transaction.Rollback();
                        throw;
                    }
                }
                finally
                {
                    CloseConnection(connection);
                }
                // Subfolders are fetched and visited only after this folder's connection is
                // closed, so recursive calls never hold nested connections open.
                subFolders = GetSubfolders(folderId);
                foreach (DataTable table in subFolders.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // The child's path is built from this folder's path, so nesting
                        // accumulates, for example "" → "docs/" → "docs/img/".
                        DeployFolder(deploy, deployInfo, project, int.Parse(row[0].ToString()), path, language, languages);
                        if (deployStatus.Cancel)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                lock (errors.SyncRoot)
                {
                    // A failure at folder level carries no path, only a leading ":" and the
                    // exception message.
                    errors.Add(":" + exception.Message);
                }
            }
        }

        /// <summary>
        /// Runs a whole deployment for the project and target named by the deployProjectId and
        /// deployId fields, reporting progress through deployStatus. Any failure is logged and
        /// marks the result Failed rather than propagating.
        /// </summary>
        internal void DeployProject()
        {
            try
            {
                int deployInfoId = deployId;
                int projectId = deployProjectId;
                ProjectInfo project;
                int count;
                int folderCount;
                DeployBase deploy;
                DeployInfo info;
                long ticks;
                IdNameDS languages;
                string[] sql;

                project = GetProject(projectId);
                // The status is reset before any query runs, so a cancel flag left over from an
                // earlier run cannot stop this one.
                deployStatus.Cancel = false;
                deployStatus.Progress = 0;
                deployStatus.ProgressMax = 0;
                deployStatus.CurrentStage = DeployStages.Preparing;
                deployStatus.Result = DeployResult.InProgess;
                // ProgressMax is an estimate built from count queries. Type-1 documents are
                // weighted by one more than a second count, plus 5, and then the other counted
                // types are added. For example, 10 type-1 documents and a second count of 3 give
                // 10 × 4 + 5 = 45; with 20 other documents the total is 65.
                switch (fileTypesToDeploy)
                {
                    case FileTypesToDeploy.AllFiles:
                        count = QueryIntNewConnection("SELECT COUNT(*) FROM DOC WHERE DOC.DOCUMENT_TYPE = 1 AND PROJECT = " + projectId.ToString());
                        folderCount = QueryIntNewConnection(StringDecoder.Decrypt("", 925519979) + projectId.ToString());
                        deployStatus.ProgressMax = (count * (folderCount + 1)) + 5;
                        count = QueryIntNewConnection("SELECT COUNT(*) FROM DOC WHERE (DOC.DOCUMENT_TYPE = 0 OR DOC.DOCUMENT_TYPE = 2 OR DOC.DOCUMENT_TYPE = 3 OR DOC.DOCUMENT_TYPE = 6) AND DOC.PROJECT = " + projectId.ToString());
                        deployStatus.ProgressMax += count;
                        break;

                    case FileTypesToDeploy.OnlyModified:
                        // These counts use the same ALWAYSDEPLOY / DEPLOYEDDOC condition as
                        // DeployFolder's OnlyModified query, so the estimate covers only the
                        // documents that run will select.
                        sql = new string[] { "SELECT COUNT(*) FROM DOC WHERE DOC.DOCUMENT_TYPE = 1 AND DOC.PROJECT = ", projectId.ToString(), " AND ((DOC.ALWAYSDEPLOY='T') OR (DOC.DOC_ID NOT IN (SELECT DOC_ID FROM DEPLOYEDDOC WHERE MODIFIED = 0 AND DEPLOY_ID = ", deployInfoId.ToString(), ")))" };
                        count = QueryIntNewConnection(string.Concat(sql));
                        folderCount = QueryIntNewConnection(StringDecoder.Decrypt("", 1169356308) + projectId.ToString());
                        deployStatus.ProgressMax = (count * (folderCount + 1)) + 5;
                        sql = new string[] { "SELECT COUNT(*) FROM DOC WHERE (DOC.DOCUMENT_TYPE = 0 OR DOC.DOCUMENT_TYPE = 2 OR DOC.DOCUMENT_TYPE = 3 OR DOC.DOCUMENT_TYPE = 6) AND DOC.PROJECT = ", projectId.ToString(), " AND ((DOC.ALWAYSDEPLOY='T') OR (DOC.DOC_ID NOT IN (SELECT DOC_ID FROM DEPLOYEDDOC WHERE MODIFIED = 0 AND DEPLOY_ID = ", deployInfoId.ToString(), ")))" };
                        count = QueryIntNewConnection(string.Concat(sql));
                        deployStatus.ProgressMax += count;
                        break;

                    case FileTypesToDeploy.AllDocuments:
                        count = QueryIntNewConnection("SELECT COUNT(*) FROM DOC WHERE DOC.DOCUMENT_TYPE = 1 AND PROJECT = " + projectId.ToString());
                        folderCount = QueryIntNewConnection(StringDecoder.Decrypt("", 2139760701) + projectId.ToString());
                        deployStatus.ProgressMax = (count * (folderCount + 1)) + 5;
                        // In AllDocuments mode, type 6 is counted without the modification filter
                        // and types 0, 2 and 3 with it, mirroring the AllDocuments query in
                        // DeployFolder.
                        count = QueryIntNewConnection("SELECT COUNT(*) FROM DOC WHERE DOC.DOCUMENT_TYPE = 6  AND DOC.PROJECT = " + projectId.ToString());
                        deployStatus.ProgressMax += count;
                        sql = new string[] { "SELECT COUNT(*) FROM DOC WHERE (DOC.DOCUMENT_TYPE = 0 OR DOC.DOCUMENT_TYPE = 2 OR DOC.DOCUMENT_TYPE = 3 ) AND DOC.PROJECT = ", projectId.ToString(), " AND ((DOC.ALWAYSDEPLOY='T') OR (DOC.DOC_ID NOT IN (SELECT DOC_ID FROM DEPLOYEDDOC WHERE MODIFIED = 0 AND DEPLOY_ID = ", deployInfoId.ToString(), ")))" };
                        count = QueryIntNewConnection(string.Concat(sql));
                        deployStatus.ProgressMax += count;
                        break;
                }

                deploy = null;
                info = GetDeployInfoById(deployInfoId);
                // The concrete target is chosen by the runtime type of the stored deploy info.
                if (info is DeployFTPInfo)
                {
                    DeployFTPInfo ftpInfo = (DeployFTPInfo)info;
                    // The password is fetched by a separate call rather than taken from the info
                    // object returned above.
                    ftpInfo.Password = GetDeployPassword(deployInfoId);
                    if (!ftpInfo.RemoteRoot.EndsWith("/"))
                    {
                        ftpInfo.RemoteRoot = ftpInfo.RemoteRoot + "/";
                    }
                    // Order matters here: the trailing "/" is added first and leading slashes or
                    // backslashes are then stripped, so "/www" becomes "www/" and "/" becomes
                    // empty.
                    ftpInfo.RemoteRoot = ftpInfo.RemoteRoot.TrimStart("/\\".ToCharArray());
                    deploy = new DeployFTP(info.Name, info.Default, ftpInfo.Host, ftpInfo.Port, ftpInfo.Username, ftpInfo.Password, ftpInfo.Passive, ftpInfo.RemoteRoot);
                }
                if (info is DeployLocalInfo)
                {
                    DeployLocalInfo localInfo = (DeployLocalInfo)info;
                    // Only a trailing "/" is ensured for a local location. Unlike the FTP root,
                    // leading separators are kept.
                    if (!localInfo.Location.EndsWith("/"))
                    {
                        localInfo.Location = localInfo.Location + "/";
                    }
                    deploy = new DeployLocal(info.Name, info.Default, localInfo.Location);
                }

                // Project-level setup runs before BeginDeploy, so the target connection opens only
                // once that preparation is done.
                InitForProjectDeployment(projectId);
                deployStatus.CurrentStage = DeployStages.Connecting;
                deployStatus.Result = DeployResult.InProgess;
                ticks = DateTime.Now.Ticks;
                deploy.BeginDeploy();
                try
                {
                    deployStatus.CurrentStage = DeployStages.Deploying;
                    languages = QueryIdNameList(StringDecoder.Decrypt("", 664309295) + projectId.ToString());
                    // Runtime support files are sent on every AllFiles run, or when the deploy's
                    // DEPLOYSUPPORTFILES value differs from the decoded marker. The column is then
                    // set to 'F'.
                    if ((fileTypesToDeploy == FileTypesToDeploy.AllFiles)
                        || (QueryStringNewConnection("SELECT DEPLOYSUPPORTFILES FROM DEPLOY WHERE DEPLOY_ID = " + deployInfoId) != StringDecoder.Decrypt("", 1390580063)))
                    {
                        DeployRuntimeFiles(deploy, info);
                        ExecuteSql("UPDATE DEPLOY SET DEPLOYSUPPORTFILES = 'F' WHERE DEPLOY_ID = " + deployInfoId);
                    }
                    // The whole tree is deployed from the project's root folder with an empty
                    // parent path, using the project's default language.
                    DeployFolder(deploy, info, project, project.RootFolderID, "", GetLanguage(project.DefaultLanguage), languages);
                }
                finally
                {
                    deployStatus.CurrentStage = DeployStages.Disconnecting;
                    // EndDeploy runs in the finally, so the target is disconnected even when the
                    // folder walk throws.
                    deploy.EndDeploy();
                }

                deployStatus.CurrentStage = DeployStages.Finishing;
                deployStatus.CurrentStage = DeployStages.Finished;
                deployStatus.Result = DeployResult.Finished;
                // Elapsed ticks are converted to whole seconds and split into minutes and seconds,
                // for example 125 seconds is written as "2m5s".
                ticks = (DateTime.Now.Ticks - ticks) / TimeSpan.TicksPerSecond;
                deployedFiles.Add(string.Concat(new object[] { "Deployment finished in ", (ticks - (ticks % 60L)) / 60L, "m", ticks % 60L, "s" }));
            }
            catch (Exception exception)
            {
                lock (errors.SyncRoot)
                {
                    // The leading line break separates this summary from the per-file error lines
                    // that may come before it in the list.
                    errors.Add("\r\nDeploy finished with error: " + exception.Message);
                }
                deployStatus.CurrentStage = DeployStages.Finished;
                deployStatus.Result = DeployResult.Failed;
            }
        }
    }
}
