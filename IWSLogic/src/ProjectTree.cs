using System;
using ADOPlus;
using ADOPlusGen;

namespace IWSLogic
{
    /// <summary>
    /// Builds the content model project tree for the server.
    /// </summary>
    public class ProjectTree : ProjectTreeDS
    {
        /// <summary>
        /// Intializes the Project Tree
        /// </summary>
        public ProjectTree() : base() { }

        /// <summary>
        /// Called by the FolderPropertyControl to save changes.
        /// </summary>
        /// <param name="aDB">The database connection object.</param>
        /// <param name="AFolderID">The folder ID.</param>
        /// <param name="ARSSDeploy">Determine if reports are available for subscription to web visitors.</param>
        /// <param name="ADescription">The RSS description for this folder.</param>
        /// <param name="ADocsToDeploy">Th number of docs to publish.</param>
        public static void UpdateRSS(DBConnection aDB, int AFolderID, bool ARSSDeploy, string ADescription, int ADocsToDeploy)
        {
            using (Transaction lTransaction = new Transaction(aDB))
            {
                using (FOLDERTbl lFolder = new FOLDERTbl(aDB))
                {
                    FOLDERBase.Row lFolderRow = FOLDERBase.RowByKey(aDB, AFolderID);
                    lFolderRow.RSSDESCRIPTION = ADescription;
                    lFolderRow.RSSNUMBEROFDOCSTOSHOW = ADocsToDeploy;
                    // The key is assigned again from the parameter so the update targets the row
                    // that was fetched.
                    lFolderRow.FOLDER_ID = AFolderID;

                    // The column stores the flag as "T" or "F" text rather than a boolean.
                    if (ARSSDeploy)
                        lFolderRow.RSSDEPLOY = "T";
                    else
                        lFolderRow.RSSDEPLOY = "F";
                    lFolder.Update(lFolderRow);
                }
                // Nothing is saved unless Commit runs; an exception before it leaves the
                // transaction uncommitted when it is disposed.
                lTransaction.Commit();
            }
        }

        /// <summary>
        /// An internal function to recursively load folders below the folder id.
        /// </summary>
        /// <param name="aDB">The database connection object.</param>
        /// <param name="aFolderID">The ID to start loading from.</param>
        /// <returns>True if there are subfolders.</returns>
        /// <remarks>
        /// One important step this function takes is to put the table rows into my custom 'Row' objects. This is done because
        /// we cannot retrieve information from the old tables once a new result has been fetched. The 'Row' object that is 
        /// instantiated is a clone of the table row, so we can save it and modify it without causing an Assertion failure.
        /// </remarks>
        public bool LoadFolder(DBConnection aDB, int aFolderID)
        {
            bool lResult = false;
            using (FOLDERTbl lFolder = new FOLDERTbl(aDB))
            {
                lFolder.SelectParentFolder(aFolderID);
                foreach (FOLDERBase.Row lFolderRow in lFolder)
                {
                    // The return value only reports that at least one subfolder exists; the
                    // recursive call's result is ignored.
                    lResult = true;

                    //Setting up the new row in the ProjectTreeDS.
                    ProjectTreeDS.FolderRow lNewRow = Folder.NewFolderRow();
                    lNewRow.FolderID = lFolderRow.FOLDER_ID;
                    lNewRow.Name = lFolderRow.NAME;
                    lNewRow.ParentFolderID = lFolderRow.PARENTFOLDER;
                    lNewRow.Index = lFolderRow.INDEXVALUE;

                    //Setting up the rest of the row.
                    lNewRow.DefaultTemplate = lFolderRow.INHERITTEMPLATE == "F" ? (lFolderRow.DEFAULT_TEMPLATE == -1 ? 0 : lFolderRow.DEFAULT_TEMPLATE) : -1;
                    lNewRow.Title = "";
                    // The empty-string assignment is replaced at once by TITLE.
                    lNewRow.Title = lFolderRow.TITLE;
                    // Any value other than "F", including null or an unexpected flag, counts as
                    // ordering by name.
                    lNewRow.OrderSubfoldersByName = lFolderRow.ORDERSUBFOLDERSBYNAME != "F";
                    lNewRow.OrderFilesByName = lFolderRow.ORDERFILESBYNAME != "F";
                    // Only "T" publishes the feed; any other value, null included, leaves it off.
                    lNewRow.PublishRSS = lFolderRow.RSSDEPLOY == "T";
                    lNewRow.RSSStreamDescription = lFolderRow.RSSDESCRIPTION;
                    // A null RSSNUMBEROFDOCSTOSHOW falls back to 20 documents, so a folder that
                    // never saved RSS settings still gets a count.
                    lNewRow.RSSDocsToPublish = lFolderRow.IsNull[FOLDERBase.ColIdx.RSSNUMBEROFDOCSTOSHOW] ? 20 : lFolderRow.RSSNUMBEROFDOCSTOSHOW;
                    Folder.AddFolderRow(lNewRow);

                    // Recursion happens inside the loop while this folder's reader is still open,
                    // so each level's rows must already be copied into Row objects, as the remarks
                    // above describe. Deep nesting grows the call stack one frame per level.
                    LoadFolder(aDB, lFolderRow.FOLDER_ID);
                }
            }

            // Documents are loaded after the subfolder loop, so a folder's documents are added
            // after all of its descendants.
            using (DOCTbl lDoc = new DOCTbl(aDB))
            {
                lDoc.SelectFolder(aFolderID);
                foreach (DOCBase.Row lDocRow in lDoc)
                {
                    DocumentRow lNewRow = Document.NewDocumentRow();
                    lNewRow.DocumentID = lDocRow.DOC_ID;
                    lNewRow.Name = lDocRow.NAME;
                    lNewRow.FolderID = lDocRow.FOLDER;
                    lNewRow.DocumentType = lDocRow.DOCUMENT_TYPE;
                    Document.AddDocumentRow(lNewRow);
                }
            }
            return lResult;
        }

        /// <summary>
        /// Returns all the project-related information entered via the ProjectDialog.
        /// </summary>
        /// <param name="aDB">The database connection object.</param>
        /// <param name="aProjectID">The project ID.</param>
        public void Load(DBConnection aDB, int aProjectID)
        {
            // The transaction only wraps reads here, so all tables are read in one consistent
            // scope before commit.
            using (Transaction lTransaction = new Transaction(aDB))
            {
                //1. Root-Level Folders
                PROJECTBase.Row lProject = PROJECTBase.RowByKey(aDB, aProjectID);
                using (FOLDERTbl lFolder = new FOLDERTbl(aDB))
                {
                    // Selecting by key yields at most the project's single root folder.
                    lFolder.SelectByKey(lProject.ROOTFOLDER);
                    foreach (FOLDERBase.Row lFolderRow in lFolder)
                    {
                        ProjectTreeDS.FolderRow lNewRow = Folder.NewFolderRow();
                        lNewRow.FolderID = lFolderRow.FOLDER_ID;
                        lNewRow.Name = lFolderRow.NAME;
                        // The root folder gets -1 as its parent, which marks the top of the tree
                        // in the dataset.
                        lNewRow.ParentFolderID = -1;
                        lNewRow.DefaultTemplate = lFolderRow.INHERITTEMPLATE == "F" ? (lFolderRow.DEFAULT_TEMPLATE == -1 ? 0 : lFolderRow.DEFAULT_TEMPLATE) : -1;
                        lNewRow.Title = "";
                        lNewRow.Title = lFolderRow.TITLE;
                        lNewRow.Index = lFolderRow.INDEXVALUE;
                        lNewRow.OrderSubfoldersByName = lFolderRow.ORDERSUBFOLDERSBYNAME != "F";
                        lNewRow.OrderFilesByName = lFolderRow.ORDERFILESBYNAME != "F";
                        lNewRow.PublishRSS = lFolderRow.RSSDEPLOY == "T";
                        lNewRow.RSSStreamDescription = lFolderRow.RSSDESCRIPTION;
                        lNewRow.RSSDocsToPublish = lFolderRow.IsNull[FOLDERBase.ColIdx.RSSNUMBEROFDOCSTOSHOW] ? 20 : lFolderRow.RSSNUMBEROFDOCSTOSHOW;
                        Folder.AddFolderRow(lNewRow);

                        LoadFolder(aDB, lFolderRow.FOLDER_ID);
                    }
                }

                //2. Languages
                using (LANGUAGETbl lLanguage = new LANGUAGETbl(aDB))
                {
                    // Every language row is loaded, not filtered by project.
                    foreach (LANGUAGEBase.Row lLanguageRow in lLanguage)
                    {
                        ProjectTreeDS.LanguageRow lNewRow = Language.NewLanguageRow();
                        lNewRow.LanguageID = lLanguageRow.LANGUAGE_ID;
                        lNewRow.Name = lLanguageRow.ENGLISHNAME;
                        lNewRow.ISOCode = lLanguageRow.ISOCODE;
                        Language.AddLanguageRow(lNewRow);
                    }
                }

                //3. Deployment Locations
                using (DEPLOYTbl lDeploy = new DEPLOYTbl(aDB))
                {
                    // Deployment locations, unlike languages, are limited to this project.
                    lDeploy.SelectByProjectID(aProjectID);
                    foreach (DEPLOYBase.Row lDepRow in lDeploy)
                    {
                        ProjectTreeDS.DeploymentLocationRow lNewRow = DeploymentLocation.NewDeploymentLocationRow();
                        lNewRow.DeploymentLocationID = lDepRow.DEPLOY_ID;
                        lNewRow.Name = lDepRow.DESCRIPTION;
                        // Only "1" marks the default location, as SaveDeployInfo writes it.
                        lNewRow.Default = lDepRow.DEPLOY_DEFAULT == "1";
                        DeploymentLocation.AddDeploymentLocationRow(lNewRow);
                    }
                }

                //Committing the transaction.
                lTransaction.Commit();
            }
        }
    }
}
