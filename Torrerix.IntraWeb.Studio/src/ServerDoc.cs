/*
 * Stands for one server document, identified by DocumentKey. Read accessors mostly go through
 * get_de_proj_doc_row, which builds a DocInfo from the project's cached document list. Mutators
 * call the web service client and then RemoveFromCaches, so later reads do not return stale cached
 * rows. Dependency, doc item and variable lists are loaded into IWSStringDictionary instances.
 */
namespace Torrerix.IntraWeb.Studio
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    public class ServerDoc : FileFolderServer
    {
        /// <summary>
        /// Server document ID; it is the key for every cache lookup and service call here.
        /// </summary>
        public int DocumentKey;

        /// <summary>
        /// Returns null when the document is not in the cached list, so callers that dereference
        /// the result directly throw NullReferenceException.
        /// </summary>
        private WebService.DocInfo get_de_proj_doc_row()
        {
            IWSLogic.DocumentListDS.DocumentRow lC;

            lC = ServerProject.GetDocumentListDocumentRow(this.DocumentKey);
            if (lC != null)
            {
                WebService.DocInfo ret;
                WebService.DocumentType lType;

                lType = ServerFolder.IntToDocumentType(lC.DocumentType);
                ret = new WebService.DocInfo();
                ret.ID = lC.DocumentID;
                ret.Name = lC.Name;
                // A null or non-positive index becomes -1, for example 0 gives -1 and 3 stays 3.
                ret.Index = lC.IsIndexNull()? -1 : ((lC.Index > 0) ? lC.Index : -1);
                ret.ParentFolderID = lC.FolderID;
                ret.DocumentType = lType;
                ret.Template = lC.Template;
                ret.DefaultDocItemID = lC.DefaultDocItemID;
                ret.IncludeInRSSFeed = lC.IncludeInRSSFeed;
                ret.ShouldBeDeployed = lC.ShouldBeDeployed;
                
                return ret;
            } else
            {
                return null;
            }                
        }

        /// <summary>
        /// Drops the document from both the document list and the project tree caches.
        /// </summary>
        internal void RemoveFromCaches()
        {
            ServerProject.DocumentListRemoveDocument(this.DocumentKey);
            ServerProject.ProjectTreeRemoveDocument(this.DocumentKey);
            ServerProject.GetProjectTreeDocumentRow(this.DocumentKey);
        }

        /// <summary>
        /// With no parent given, the parent folder ID is read from the cached row, so the document
        /// must already be in the document list. With no project given, the project is taken from
        /// the parent.
        /// </summary>
        public ServerDoc(ServerProject AProject, ServerFolder AParent, int AFileID)
            : base()
        {
            this.DocumentKey = AFileID;
            this.FProject = AProject;
            if (AParent != null) {
                this.FParent = AParent;
            } else {
                int lFolderID;
                lFolderID = get_de_proj_doc_row().ParentFolderID;
                this.FParent = ServerLogic.GetServerFolder(lFolderID);
            }
            if (this.FProject == null)
            {
                this.FProject = this.FParent.Project;
            }
        }

        public ServerFolder GetParentFolder()
        {
            return this.FParent;
        }

        public override string GetName()
        {
            return get_de_proj_doc_row().Name;
        }

        /// <summary>
        /// For example, key 42 gives "{%URL.DOC.42%}".
        /// </summary>
        public string GetIWSIdentifier()
        {
            return "{%URL.DOC." + this.DocumentKey + "%}";
        }

        /// <summary>
        /// Column 0 of each row becomes the key and column 1 the value, across all returned tables;
        /// the sorted Add orders them by value.
        /// </summary>
        public IWSStringDictionary GetReferencedBy()
        {
            DataSet lDS;
            IWSStringDictionary ret;
            
            ret = new IWSStringDictionary();

            lDS = ServerLogic.serviceClient.GetDocumentDependents(this.DocumentKey);
            foreach (DataTable lT in lDS.Tables)
            {
                foreach (DataRow lR in lT.Rows)
                {
                    ret.Add(lR[0].ToString(), lR[1].ToString());
                }
            }
            return ret;
        }

        public IWSStringDictionary GetReferences()
        {
            DataSet lDS;
            IWSStringDictionary ret;
            
            ret = new IWSStringDictionary();

            lDS = ServerLogic.serviceClient.GetDocItemDependents(this.DocumentKey);
            foreach (DataTable lT in lDS.Tables)
            {
                foreach (DataRow lR in lT.Rows)
                {
                    ret.Add(lR[0].ToString(), lR[1].ToString());
                }
            }
            return ret;
        }

        /// <summary>
        /// The finally block clears the caches even if the service call throws, so the next read
        /// reloads from the server.
        /// </summary>
        public override void Rename(string AValue)
        {
            try {
                ServerLogic.serviceClient.RenameDocument(this.DocumentKey, AValue);
            } finally {
                RemoveFromCaches();
            }
        }

        public void SetTemplate(ServerDoc ATemplate)
        {        
            try {
                if (ATemplate != null)
                {
                    ServerLogic.serviceClient.SetDocumentTemplate(this.DocumentKey, ATemplate.DocumentKey);
                } else
                {
                    // -1 tells the service that the document has no template.
                    ServerLogic.serviceClient.SetDocumentTemplate(this.DocumentKey, -1);
                }            
            } finally {
                RemoveFromCaches();
            }
        }        

        public ServerDoc GetTemplate()
        {
            int lPK;

            lPK = get_de_proj_doc_row().Template;
            // Zero or a negative ID means no template is set.
            if (lPK > 0)
            {
                return ServerLogic.GetServerDoc(lPK);
            } else
            {
                return null;
            }
        }

        public bool GetNeedsDeployment()
        {
            return get_de_proj_doc_row().ShouldBeDeployed;
        }

        /// <summary>
        /// The old parent is saved before FParent is overwritten so both folders can refresh their
        /// trees afterwards. The service call comes first, so if it throws, the local parent is
        /// left unchanged.
        /// </summary>
        public override void MoveTo(ServerFolder ANewParent)
        {
            ServerFolder lOldParent;
            
            lOldParent = this.FParent;
            ServerLogic.serviceClient.MoveDocument(this.DocumentKey, ANewParent.FolderId);
            this.FParent = ANewParent;
            RemoveFromCaches();
            lOldParent.RefreshProjectTree();
            ANewParent.RefreshProjectTree();
        }

        /// <summary>
        /// The description belongs to the default doc item, not to the document record.
        /// </summary>
        public string GetDescription()
        {
            return ServerLogic.serviceClient.GetDocItemDescription(this.GetDefaultDocItem().FileId);
        }

        public string GetShortDescription()
        {
            return ServerLogic.serviceClient.LoadDocById(this.DocumentKey).ShortDescription;
        }

        public void SetDescription(string AValue)
        {
            ServerLogic.serviceClient.SetDocItemDescription(this.GetDefaultDocItem().FileId, AValue);
            RemoveFromCaches();
        }

        /// <summary>
        /// True only when the flag is set and the type is ManagedDoc or the enum's default value.
        /// </summary>
        public bool GetIncludeInRSSFeed()
        {
            if (get_de_proj_doc_row().IncludeInRSSFeed)
            {
                return (get_de_proj_doc_row().DocumentType == default(WebService.DocumentType)) || (get_de_proj_doc_row().DocumentType == WebService.DocumentType.ManagedDoc);
            } else
            {
                return false;
            }
        }

        public void SetIncludeInRSSFeed(bool AInclude)
        {
            ServerLogic.serviceClient.SetIncludeInRssFeed(this.DocumentKey, AInclude);
            RemoveFromCaches();
        }

        /// <summary>
        /// Items in a language other than the project default are marked out of sync.
        /// </summary>
        public ServerDocItem AddDocItem(int ALangID)
        {
            WebService.DocItemInfo lDI;
            ServerDocItem ret;

            lDI = ServerLogic.serviceClient.AddDocItem(this.DocumentKey, this.FProject.ProjectKey, ALangID);
            ret = ServerLogic.GetServerDocItem(this ,lDI.ID);
            if (ALangID != this.FProject.GetDefaultLang())
            {
                ret.MarkOutSync();
            }
            ret.GetSize();
            return ret;
        }

        public ServerDocItem AddDocItem()
        {
            return this.AddDocItem(this.FProject.GetDefaultLang());
        }

        /// <summary>
        /// The default doc item is never deleted; a request for it is silently ignored.
        /// </summary>
        public void DeleteDocItem(ServerDocItem ADocItem)
        {
            if (ADocItem.FileId != this.GetDefaultDocItem().FileId)
            {// no delete of defaults
                ServerLogic.serviceClient.DeleteDocItem(ADocItem.FileId);
                ServerProject.DocumentListRemoveDocItem(ADocItem.FileId);
            }
        }

        public WebService.DocumentType GetDocumentType()
        {
            return get_de_proj_doc_row().DocumentType;
        }

        public void SetDocumentType(WebService.DocumentType AType)
        {
            ServerLogic.serviceClient.UpdateDocumentType(this.DocumentKey, AType);
            RemoveFromCaches();
        }

        /// <summary>
        /// Alphabetical ordering in the parent folder overrides any stored index, giving -1.
        /// </summary>
        public int GetIndex()
        {
            if (this.FParent.GetFileOrderAlphabetical())
            {
                return -1;
            } else
            {
                return get_de_proj_doc_row().Index;
            }
        }

        /// <summary>
        /// Keys are doc item IDs and values are language names, so the sorted Add orders the items
        /// by language name.
        /// </summary>
        public IWSStringDictionary GetDocItemList()
        {
            IWSStringDictionary ret;
            IWSLogic.DocumentListDS.DocumentItemRow[] lItems;
            IWSLogic.DocumentListDS.DocumentItemDataTable lDT;
            int lI;

            ret = new IWSStringDictionary();
            lDT = ServerProject.FDocumentList.DocumentItem;
            lItems = (IWSLogic.DocumentListDS.DocumentItemRow[])lDT.Select("DocumentID = " + this.DocumentKey);
            for (lI = 0; lI < lItems.Length; lI++) {
                IWSLogic.DocumentListDS.DocumentItemRow lItem;

                lItem = lItems[lI];
                ret.Add(lItem.DocumentItemID, ServerProject.GetProjectTreeLanguageRow(lItem.Language).Name);
            }
            return ret;
        }

        /// <summary>
        /// Assigns through the indexer instead of the sorted Add: entries keep row order, and a
        /// repeated name overwrites the earlier value.
        /// </summary>
        public IWSStringDictionary GetBuildInVariables()
        {           
            DataSet lDS;
            IWSStringDictionary ret;
            
            ret = new IWSStringDictionary();

            lDS = ServerLogic.serviceClient.GetBuiltInVariables();
            foreach (DataTable lT in lDS.Tables)
            {
                foreach (DataRow lR in lT.Rows)
                {
                    ret[lR[0].ToString()] = lR[1].ToString();
                }
            }
            return ret;
        }

        public IWSStringDictionary GetPageVariables()
        {           
            DataSet lDS;
            IWSStringDictionary ret;
            
            ret = new IWSStringDictionary();

            lDS = ServerLogic.serviceClient.GetPageVariables(this.DocumentKey);
            foreach (DataTable lT in lDS.Tables)
            {
                foreach (DataRow lR in lT.Rows)
                {
                    ret[lR[0].ToString()] = lR[1].ToString();
                }
            }
            return ret;
        }

        public ServerDocItem GetDocItem(int ADocItemID)
        {
            return ServerLogic.GetServerDocItem(this, ADocItemID);
        }

        /// <summary>
        /// Uses the DefaultDocItemID from the cached row, so it reflects the last cached state.
        /// </summary>
        public ServerDocItem GetDefaultDocItem()
        {
            return ServerLogic.GetServerDocItem(this, get_de_proj_doc_row().DefaultDocItemID);
        }

        /// <summary>
        /// Read from the server on each call instead of from the cached row.
        /// </summary>
        public bool GetIsHidden()
        {
            return ServerLogic.serviceClient.LoadDocById(this.DocumentKey).IsHidden;
        }

        public void SetIsHidden(bool AHidden)
        {
            ServerLogic.serviceClient.SetDocumentHidden(this.DocumentKey, AHidden);
            RemoveFromCaches();
        }
    }
}
