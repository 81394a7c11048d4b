using System;
using System.Data.SqlClient;

using ADOPlus;
using ADOPlusGen;

namespace IWSLogic
{
	/// <summary>
	/// Fills the Document and DocumentItem tables of the inherited DocumentListDS; each Load call
	/// appends rows and never clears rows already present.
	/// </summary>
	public class DocumentList: DocumentListDS
	{
        public DocumentList()
        {
        }

        #region Loading

		/// <summary>
		/// With pIncludeAdminDoc true, pFolderID is taken as a project id and pOrderByOrder is
		/// ignored.
		/// </summary>
		void _load(
            DBConnection		    pDB,
            int						pFolderID,
            bool					pOrderByOrder,
            bool                    pIncludeAdminDoc,
            bool					pOnlyDocsInRSS
            )
		{
		    using (DOCTbl lDoc = new DOCTbl(pDB))
		    {
                switch (pIncludeAdminDoc)
                {
                    case true:
                        lDoc.SelectProject(pFolderID); break;
                    default:
                        if (!pOrderByOrder)
                            lDoc.SelectFolder(pFolderID);
                        else
                            lDoc.SelectFolderOrderByOrder(pFolderID);
                        break;
                }

                // Looked up once from the first document only, so all documents read here are
                // taken to share one project's default language.
                int lDefaultLanguage = -1;
                foreach (DOCTbl.Row eDoc in lDoc)
                {
                    //Defaultlanguage needed to select the correct DocItem
                    if (lDefaultLanguage == -1)
                    {
                        using (PROJECTTbl lProject = new PROJECTTbl(pDB))
                        {
                            lProject.SelectByKey(eDoc.PROJECT);
                            PROJECTTbl.Row lProjectRow = lProject.Read();
                            lDefaultLanguage = lProjectRow.DEFAULTLANGUAGE;
                        }
                    }

                    // The feed filter runs after the default language lookup, so the first
                    // document's project sets the language even if that document is skipped.
                    if (pOnlyDocsInRSS)
                    {
                        // Only documents of type 1 or 6 whose flag is not "F" pass; any other flag
                        // value, including null text, counts as included.
                        if (eDoc.INCLUDEINRSSFEED == "F") continue;
                        if (eDoc.DOCUMENT_TYPE != 1 && eDoc.DOCUMENT_TYPE != 6) continue;
                    }

                    // The new row is added only after all its items, so a throw below leaves no
                    // document row but may leave item rows already added for it.
                    DocumentListDS.DocumentRow pNewDocument = Document.NewDocumentRow();
                    pNewDocument.DocumentID = eDoc.DOC_ID;
                    pNewDocument.Name = eDoc.NAME;
                    pNewDocument.FolderID = eDoc.FOLDER;
                    pNewDocument.DocumentType = eDoc.DOCUMENT_TYPE;
                    pNewDocument.Template = eDoc.TEMPLATE_ID;
                    pNewDocument.UniqueRef = eDoc.UNIQUEREF;
                    pNewDocument.Index = eDoc.INDEXVALUE;
                    pNewDocument.ShouldBeDeployed = true;
                    pNewDocument.IncludeInRSSFeed = true;
                    if (eDoc.INCLUDEINRSSFEED == "F") pNewDocument.IncludeInRSSFeed = false;

                    using (DocItemDetailQry eDocItem = new DocItemDetailQry(pDB))
                    {
                        //Select the default docitem
                        eDocItem.SelectDocItem(eDoc.DOC_ID, lDefaultLanguage);
                        DocItemDetailQry.Row lRow = eDocItem.Read();
                        // Every document must have an item in the project's default language; one
                        // missing item aborts the whole load and the surrounding transaction is
                        // not committed.
                        if (lRow == null) { throw new Exception("An error (code 1) has been detected in the database."); }
                        pNewDocument.Size = lRow.DATASIZE;
                        pNewDocument.DefaultDocItemID = lRow.DOCITEM_ID;


                        //Get all docitems
                        eDocItem.SelectDocItem(eDoc.DOC_ID);
                        foreach (DocItemDetailQry.Row eRow in eDocItem)
                        {
                            DocumentListDS.DocumentItemRow pNewDocItem = DocumentItem.NewDocumentItemRow();
                            pNewDocItem.DocumentID = eRow.DOC_ID;
                            pNewDocItem.DocumentItemID = eRow.DOCITEM_ID;
                            pNewDocItem.Title = eRow.TITLE;
                            pNewDocItem.Modified = eRow.MODIFIED;
                            pNewDocItem.ShortSummary = eRow.SUMMARY;
                            // Anything other than "F" counts as in sync.
                            pNewDocItem.InSync = eRow.ISINSYNC != "F";
                            pNewDocItem.Language = eRow.LANGUAGE;
                            pNewDocItem.LockedBy = "";
                            // A named lock owner wins; a lock by an id with no developer row (the built-in
                            // administrator) shows as "Admin", and with no lock it stays empty.
                            if (!eRow.IsNull[DocItemDetailBase.ColIdx.LOCKEDBY]) 
                                pNewDocItem.LockedBy = eRow.LOCKEDBY;
                            else if (!eRow.IsNull[DocItemDetailBase.ColIdx.LOCKEDBYID]) 
                                pNewDocItem.LockedBy = "Admin";
                            pNewDocItem.Size = eRow.DATASIZE;

                            DocumentItem.AddDocumentItemRow(pNewDocItem);
                        }
                    }

                    Document.AddDocumentRow(pNewDocument);
                }
            }
		}

		/// <summary>
		/// Loads one document by key with all its items; pDeployID is not used. An unknown id adds
		/// nothing and does not throw.
		/// </summary>
		void _DocLoad(
			DBConnection		pDB,
			int					pDocID,
			int					pDeployID
			)
		{
			using ( DOCTbl lDoc = new DOCTbl(pDB) ) 
			{
				lDoc.SelectByKey(pDocID);

				int lDefaultLanguage = -1;
				foreach ( DOCTbl.Row eDoc in lDoc) 
				{
					if (lDefaultLanguage == -1)
					{
						using ( PROJECTTbl lProject = new PROJECTTbl(pDB) ) 
						{
							lProject.SelectByKey(eDoc.PROJECT);
							PROJECTTbl.Row lProjectRow = lProject.Read();
							lDefaultLanguage = lProjectRow.DEFAULTLANGUAGE;
						}
					}

					DocumentListDS.DocumentRow pNewDocument = Document.NewDocumentRow();
					pNewDocument.DocumentID = eDoc.DOC_ID;
					pNewDocument.Name = eDoc.NAME;
					pNewDocument.FolderID = eDoc.FOLDER;
					pNewDocument.DocumentType = eDoc.DOCUMENT_TYPE;
					pNewDocument.Template = eDoc.TEMPLATE_ID;
					pNewDocument.UniqueRef = eDoc.UNIQUEREF;
					pNewDocument.Index = eDoc.INDEXVALUE;
					pNewDocument.ShouldBeDeployed = true;

					pNewDocument.IncludeInRSSFeed = true;
					if (eDoc.INCLUDEINRSSFEED == "F") pNewDocument.IncludeInRSSFeed = false;

					using ( DocItemDetailQry eDocItem = new DocItemDetailQry(pDB) ) 
					{
						eDocItem.SelectDocItem(eDoc.DOC_ID, lDefaultLanguage);
						DocItemDetailQry.Row lRow = eDocItem.Read();
						if (lRow == null) { throw new Exception("An error ( code 2) has been detected in the database."); }
						pNewDocument.Size = lRow.DATASIZE;
						pNewDocument.DefaultDocItemID = lRow.DOCITEM_ID;
						eDocItem.SelectDocItem(eDoc.DOC_ID);
						foreach ( DocItemDetailQry.Row eRow in eDocItem) 
						{
							DocumentListDS.DocumentItemRow pNewDocItem = DocumentItem.NewDocumentItemRow();
							pNewDocItem.DocumentID = eRow.DOC_ID;
							pNewDocItem.DocumentItemID = eRow.DOCITEM_ID;
							pNewDocItem.Title = eRow.TITLE;
							pNewDocItem.Modified = eRow.MODIFIED;
							pNewDocItem.ShortSummary = eRow.SUMMARY;
							pNewDocItem.InSync = eRow.ISINSYNC != "F";
							pNewDocItem.Language = eRow.LANGUAGE;
                            pNewDocItem.LockedBy = "";
                            if (!eRow.IsNull[DocItemDetailBase.ColIdx.LOCKEDBY]) 
                                pNewDocItem.LockedBy = eRow.LOCKEDBY;
                            else if (!eRow.IsNull[DocItemDetailBase.ColIdx.LOCKEDBYID]) pNewDocItem.LockedBy = "Admin";
							pNewDocItem.Size = eRow.DATASIZE;

							DocumentItem.AddDocumentItemRow(pNewDocItem);
						}
					}

					Document.AddDocumentRow(pNewDocument);
				}
			}
		}


		/// <summary>
		/// Loads one folder inside a transaction that is committed only when every row was read;
		/// ADeployID is not used.
		/// </summary>
		public void Load(
            DBConnection aDB, 
            int aFolderID, 
            int ADeployID,
			bool AOrderByOrder, 
            bool AOnlyDocsInRSS)
		{
			using ( Transaction lTransaction = new Transaction(aDB) ) 
			{
				this._load(aDB, aFolderID, AOrderByOrder, false, AOnlyDocsInRSS);
				lTransaction.Commit();
			}
		}

		/// <summary>
		/// Loads every document of the project, admin documents included, unsorted and without the
		/// feed filter; ADeployID is not used.
		/// </summary>
		public void LoadAll(DBConnection aDB, int aProjectID, int ADeployID )
		{
			using ( Transaction lTransaction = new Transaction(aDB) ) 
			{
				this._load(aDB, aProjectID, false, true, false);
				lTransaction.Commit();
			}
		}

		public void LoadDocument(DBConnection aDB, int aDocID, int ADeployID )
		{
			using ( Transaction lTransaction = new Transaction(aDB) ) 
			{
				this._DocLoad(aDB, aDocID, ADeployID);
				lTransaction.Commit();
			}
		}

        /// <summary>
        /// Adds a single language version without its parent document row; an unknown id throws
        /// code 3.
        /// </summary>
        public void LoadDocumentItem(DBConnection aDB, int aDocItemID)
        {
            using (Transaction lTransaction = new Transaction(aDB))
            {
                using (DocItemDetailQry lDocItem = new DocItemDetailQry(aDB))
                {
                    lDocItem.SelectByKey(aDocItemID);
                    DocItemDetailQry.Row eRow = lDocItem.Read();
                    if (eRow == null) { throw new Exception("An error ( code 3) has been detected in the database."); }

                    DocumentListDS.DocumentItemRow lNewDocItem = DocumentItem.NewDocumentItemRow();
                    lNewDocItem.DocumentID = eRow.DOC_ID;
                    lNewDocItem.DocumentItemID = eRow.DOCITEM_ID;
                    lNewDocItem.InSync = eRow.ISINSYNC != "F";
                    lNewDocItem.Language = eRow.LANGUAGE;
                    lNewDocItem.Title = eRow.TITLE;
                    lNewDocItem.Modified = eRow.MODIFIED;
                    lNewDocItem.ShortSummary = eRow.SUMMARY;
                    lNewDocItem.LockedBy = "";
                    if (!eRow.IsNull[DocItemDetailBase.ColIdx.LOCKEDBY])
                        lNewDocItem.LockedBy = eRow.LOCKEDBY;
                    else if (!eRow.IsNull[DocItemDetailBase.ColIdx.LOCKEDBYID])
                        lNewDocItem.LockedBy = "Admin";
                    lNewDocItem.Size = eRow.DATASIZE;

                    DocumentItem.AddDocumentItemRow(lNewDocItem);
                }
                lTransaction.Commit();
            }
        }
        #endregion
	}
}
