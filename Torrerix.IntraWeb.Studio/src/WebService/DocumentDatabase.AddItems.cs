/*
 * Adds folders, documents and document items to a Firebird-backed document store, and runs
 * project-wide maintenance actions. Each insert validates first, opens a connection, takes a new
 * ID from a generator inside a transaction, inserts one row, commits, and then reloads the record
 * so callers get the stored values. Documents are created through InsertDocumentRecord, which
 * calls InsertDocItem for the default-language item; InsertDocItem then fills the item by copying
 * the default item or by writing an empty HTML page. The parameterless maintenance actions read
 * the project from the shared actionStatus and set its Status to 0 before the work and 1 after it,
 * and GetAsyncActionStatus reports that value by handle.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;

using ADOPlus;

using Indy.Sockets;

namespace Torrerix.IntraWeb.Studio.WebService
{
	#region Tmp
	partial class DocumentDatabase
	{
		#region AddFolder
		/// <summary>
		/// This method creates an subfolder into a specific folder. If necessary, 
		/// this method will update the indexes of the other subfolders according to the 
		/// index parameter.
		/// </summary>
		/// <param name="inParentFolderID">The parent folder ID.</param>
		/// <param name="inName">The new folder name.</param>
		/// <param name="inIndex">The new folder index inside parent folder. If zero or less, the next free index is used.</param>
		/// <returns>The recently created FolderInfo instance.</returns>
		internal FolderInfo AddFolder(int inParentFolderID, string inName, int inIndex)
		{
			// Validation and the parent lookup run before a connection opens, so a bad name, a
			// name already used in the parent, or a missing parent fails with nothing written.
			ValidateName(inName, true);
			EnsureNameAvailable(inParentFolderID, inName);
			FolderInfo ParentInfo = GetFolderById(inParentFolderID);
            
			FbConnection DB = OpenConnection();
			try
			{
				FolderInfo FInfo = new FolderInfo();
				FInfo.Name			  = inName;
				FInfo.ParentFolderID  = inParentFolderID;

				// Indexes matter only when the parent orders subfolders manually. A positive
				// inIndex makes room by shifting siblings at or after it: inserting at 3 among
				// indexes 1 to 5 moves 3, 4 and 5 to 4, 5 and 6, and the new folder takes 3.
				if (!ParentInfo.OrderSubfoldersByName)
				{
					if (inIndex > 0)
						ExecuteSqlWithInt("UPDATE FOLDER SET INDEXVALUE = INDEXVALUE + 1 WHERE PARENTFOLDER = @AID AND INDEXVALUE >= " + inIndex.ToString(), inParentFolderID);
				}	                

				FbTransaction SQLTransaction = DB.BeginTransaction();
				try
				{	
					// The ID comes from the FOLDER generator within the transaction. It is the row
					// key and is used to reload the folder afterwards.
					FInfo.ID = NextGeneratorValue("FOLDER", SQLTransaction); //Insert the new Folder
					string Query = "INSERT INTO FOLDER(FOLDER_ID, NAME, PARENTFOLDER, ORDERSUBFOLDERSBYNAME, ORDERFILESBYNAME, INDEXVALUE, TITLE) VALUES (@AID, @ANAME, @APARENTFOLDER, @AOFOLDERS, @AOFILES, @AINDEX, @ATITLE)";

					using( FbCommand SQLCommand = new FbCommand(Query, DB, SQLTransaction))
					{

						SQLCommand.Parameters.Add("@AID", FbDbType.Integer).Value = FInfo.ID;
						SQLCommand.Parameters.Add("@ANAME", FbDbType.VarChar).Value = FInfo.Name;
						SQLCommand.Parameters.Add("@APARENTFOLDER", FbDbType.Integer).Value = FInfo.ParentFolderID;
						// The new folder copies the parent's ordering flags for both subfolders
						// and files.
						SQLCommand.Parameters.Add("@AOFOLDERS", FbDbType.VarChar).Value = BoolToFlag(ParentInfo.OrderSubfoldersByName);
						SQLCommand.Parameters.Add("@AOFILES", FbDbType.VarChar).Value = BoolToFlag(ParentInfo.OrderFilesByName);
						FbParameter IndexParameter = SQLCommand.Parameters.Add("@AINDEX", FbDbType.Integer);
						// A zero or negative inIndex takes the next free index from
						// GetNextFolderIndex. When the parent orders by name, no value is assigned
						// to the index parameter.
						if (!ParentInfo.OrderSubfoldersByName)
						{
							if (inIndex > 0)
								IndexParameter.Value = inIndex;
							else
								IndexParameter.Value = GetNextFolderIndex(inParentFolderID);
						}
						// The title starts out equal to the name.
						SQLCommand.Parameters.Add("@ATITLE", FbDbType.VarChar).Value = FInfo.Name;
						SQLCommand.ExecuteNonQuery();
					}		
				
					SQLTransaction.Commit();

					// Reloading returns the row as stored rather than the partly filled FInfo.
					return GetFolderById(FInfo.ID);
				}
				catch
				{
					// Rolling back and then rethrowing keeps the original exception for the
					// caller, and the finally block still closes the connection.
					SQLTransaction.Rollback();
					throw;
				}		
			}
			finally
			{
				CloseConnection(DB);
			}				

		}
		#endregion
        
		#region AddDocumentWithContent
		/// <summary>
		/// This method creates a new document with only one document item. 
		/// The item is populated with custom content.
		/// </summary>
		/// <param name="inParentFolderID">The parent folder ID.</param>
		/// <param name="inTargetProject">Destination project ID.</param>
		/// <param name="inName">The new document name.</param>
		/// <param name="inDocType">The new document type.</param>
		/// <param name="InInitContentEdit">Initial content, to set in edition mode.</param>
		internal DocInfo AddDocumentWithContent(int inParentFolderID, int inTargetProject,string inName, DocumentType inDocType, Byte[] InInitContentEdit)
		{
			// AddDocument creates the document and its default-language item. The given bytes then
			// replace that item's edit content, and the document is reloaded so the returned
			// DocInfo reflects the save.
			DocInfo IDoc = AddDocument(inParentFolderID, inTargetProject, inName, inDocType);

			SaveDocItem(IDoc.DefaultDocItemID, InInitContentEdit, OutputType.Edit);

			return LoadDocById(IDoc.ID);
		}
        
		#endregion

		#region AddDocument
		internal DocInfo AddDocument(int inParentFolderID, int inTargetProject, string inName, DocumentType inDocType)
		{
			// -1 is not positive, so InsertDocumentRecord places the document at the next free
			// index.
			return  AddDocumentAtIndex(inParentFolderID, inTargetProject, inName, inDocType, -1);
		}
		#endregion

		#region AddDocumentAtIndex
		internal DocInfo AddDocumentAtIndex(int inParentFolderID, int inTargetProject, string inName, DocumentType inDocType, int inIndex)
		{
			// An empty reference makes the default item's title fall back to the document name for
			// HTML and managed documents.
			return InsertDocumentRecord(inParentFolderID, inTargetProject, inName, inDocType, "", inIndex);
		}
		#endregion

		#region InsertDocumentRecord
		internal DocInfo InsertDocumentRecord(int inParentFolderID, int inTargetProject, string inName, DocumentType inDocType, string inReference, int inIndex)
		{
			// The license, name, name-clash and folder-project checks all run before any database
			// write.
			CheckDocumentLicense(inTargetProject, true);
			ValidateName(inName, true);
			EnsureNameAvailable(inParentFolderID, inName);
			ValidateFolderParent(inParentFolderID, inTargetProject);
			FbConnection DB = OpenConnection();
			try
			{
				DocInfo IInfo = new DocInfo();

				IInfo.Name = inName;
				IInfo.ParentFolderID = inParentFolderID;
				IInfo.ProjectID = inTargetProject;

				// Only HTML and managed documents take part in manual ordering and receive a
				// default template.
				bool IsManaged = (inDocType == DocumentType.HTML) || (inDocType == DocumentType.ManagedDoc);

				FolderInfo Parent = GetFolderById(inParentFolderID);
				// This is the same shift as for folders. With a positive index in a manually
				// ordered folder, documents at or after that index move up by one.
				if ((inIndex > 0) && (Parent.OrderFilesByName==false) && IsManaged)
					ExecuteSqlWithInt("UPDATE DOC SET INDEXVALUE = INDEXVALUE + 1 WHERE FOLDER = @AID AND INDEXVALUE >= " + inIndex.ToString(),  inParentFolderID);
				FbTransaction SQLTransaction = DB.BeginTransaction();
				try
				{	//Insert the Document
					IInfo.ID = NextGeneratorValue("DOC", SQLTransaction);
					// The unique reference is the ID left-padded with zeros to seven digits and
					// wrapped in W and S. ID 42 gives "W0000042S". An ID of eight or more digits
					// is not padded, so 12345678 gives "W12345678S".
					IInfo.UniqueRef = IInfo.ID.ToString();
					while (IInfo.UniqueRef.Length < 7)
						IInfo.UniqueRef = "0" + IInfo.UniqueRef;
					IInfo.UniqueRef = "W"+IInfo.UniqueRef+"S";
					const string Query = "INSERT INTO DOC(DOC_ID, NAME, FOLDER, UNIQUEREF, PROJECT, INDEXVALUE, INCLUDEINRSSFEED, DOCUMENT_TYPE) VALUES (@AID, @ANAME, @AFOLDER, @AUNIQUEREF, @APROJECT, @AINDEX, @ARSS, @ADOCTYPE)";
					using( FbCommand SQLCommand = new FbCommand(Query, DB, SQLTransaction))
					{
						// Values are assigned by position below, so this order must match the
						// column list in the query.
						SQLCommand.Parameters.Add("@AID", FbDbType.Integer);
						SQLCommand.Parameters.Add("@ANAME", FbDbType.VarChar);
						SQLCommand.Parameters.Add("@AFOLDER", FbDbType.Integer);
						SQLCommand.Parameters.Add("@AUNIQUEREF", FbDbType.Char);
						SQLCommand.Parameters.Add("@APROJECT", FbDbType.Integer);
						SQLCommand.Parameters.Add("@AINDEX", FbDbType.Integer);
						SQLCommand.Parameters.Add("@ARSS", FbDbType.Char);						
						SQLCommand.Parameters.Add("@ADOCTYPE", FbDbType.Integer);
						SQLCommand.Parameters[0].Value = IInfo.ID;
						SQLCommand.Parameters[1].Value = IInfo.Name;
						SQLCommand.Parameters[2].Value = IInfo.ParentFolderID;
						SQLCommand.Parameters[3].Value = IInfo.UniqueRef;
						SQLCommand.Parameters[4].Value = IInfo.ProjectID;
						if (!Parent.OrderFilesByName && IsManaged)
						{
							if (inIndex > 0)
								SQLCommand.Parameters[5].Value = inIndex;
							else
								SQLCommand.Parameters[5].Value = GetNextDocIndex(inParentFolderID);
						}
						// HTML documents get one RSS flag value unless they are named index or
						// default in any letter case. Every other document gets the other value.
						if ((inDocType == DocumentType.HTML) && (IInfo.Name.ToLower() != "index") && (IInfo.Name.ToLower() != "default"))
							SQLCommand.Parameters[6].Value = string.Intern(StringDecoder.Decrypt("", 544215491));
						else
							SQLCommand.Parameters[6].Value = string.Intern(StringDecoder.Decrypt("", 423839081));
						SQLCommand.Parameters[7].Value = ToDocumentTypeCode(inDocType);
						SQLCommand.ExecuteNonQuery();
					}	
				
					SQLTransaction.Commit();
				}
				catch
				{
					SQLTransaction.Rollback();
					throw;
				}

				// The default item is inserted after the document commit, in InsertDocItem's own
				// transaction, using the project's default language and the passed reference.
				DocItemInfo DefaultItem = InsertDocItem(IInfo.ID, inTargetProject, GetProject(inTargetProject).DefaultLanguage, inReference);

				IInfo.DefaultDocItemID = DefaultItem.ID;

				if (IsManaged)
				{
					// A template is applied only when the folder yields a positive default
					// template ID.
					int DefaultTemplate = GetDefaultTemplateId(inParentFolderID);
					if (DefaultTemplate > 0)
						SetDocumentTemplate(IInfo.ID, DefaultTemplate);
				}
				
				return LoadDocById(IInfo.ID);
			}
			finally
			{
				CloseConnection(DB);
			}
		}
		#endregion

		#region RelinkFolderTree
		internal void RelinkFolderTree(int inTargetProject, int inFolderID)
		{
			// Documents in the folder are handled before recursing into the subfolders, so the
			// whole tree is walked depth first.
			IdNameDS LDocItems = GetFolderDocuments(inFolderID);
			foreach (DataRow ADocRow in LDocItems.List)
			{
				DocInfo IDoc = LoadDocById(int.Parse(ADocRow[0].ToString()));
				// Only these four types have their item content rewritten. Documents of other
				// types are skipped.
				if (IDoc.DocumentType == DocumentType.HTML || IDoc.DocumentType == DocumentType.Variable || IDoc.DocumentType == DocumentType.Template || IDoc.DocumentType == DocumentType.ManagedDoc)
				{
					IdNameDS AItemLst = GetDocItemIDList(IDoc.ID);
					foreach (DataRow AItemRow in AItemLst.List)
					{
						int DocItemID = int.Parse(AItemRow[0].ToString());
						// Each item's content is read in Relink output mode and saved back in the
						// same mode.
						SaveDocItem(DocItemID, GetDocumentBytes(DocItemID,inTargetProject,OutputType.Relink) , OutputType.Relink);
					}
				}
			}
			IdNameDS LSubfolders = GetSubfolders(inFolderID);
			foreach (DataRow ADocRow in LSubfolders.List)
			{
				RelinkFolderTree(inTargetProject, int.Parse(ADocRow[0].ToString()));
			}	
		}
		#endregion     
        
		#region RelinkProject
		internal void RelinkProject()
		{
			// Status stays 0 if the relink throws, because 1 is set only after it returns.
			actionStatus.Status = 0;
			RelinkProjectFolder(actionStatus.Project);
			actionStatus.Status = 1 ;				
		}
		#endregion
		#region DeactivateIndexes
		internal void DeactivateIndexes()
		{
			actionStatus.Status = 0;
			// The same 0-then-1 pattern applies here: a caller polling the handle sees 1 only
			// after SetIndexesActive completes.
			SetIndexesActive(false);
			actionStatus.Status = 1 ;				
		}
		#endregion

		#region ActivateIndexes
		internal void ActivateIndexes()
		{
			actionStatus.Status = 0;
			SetIndexesActive(true);
			actionStatus.Status = 1 ;				
		}
		#endregion
		
		#region BuildProjectLinks
		internal void BuildProjectLinks()
		{
				actionStatus.Status = 0;

				// BuildPublishedLinks works on the project stored in the shared actionStatus, not
				// on a parameter.
				BuildPublishedLinks(actionStatus.Project);

				actionStatus.Status = 1 ;			
		}
		#endregion

		#region MarkFolderTreeForDeploy
		internal void MarkFolderTreeForDeploy()
		{
			actionStatus.Status = 0;
			// The folder tree is marked modified first, and then SetFolderDocsModified runs with
			// false for the same project.
			MarkFolderTreeModified(actionStatus.Project);
			SetFolderDocsModified(actionStatus.Project, false);
			actionStatus.Status = 1 ;			
		}
		#endregion

		#region ResolveFolderIndex
		internal int ResolveFolderIndex(int inFolderID, int inIndex)
		{
			return ResolveFolderIndex(inFolderID, inIndex, true);
		}
		#endregion

		#region GetAsyncActionStatus
		internal int GetAsyncActionStatus(int inHandle)
		{
			// Handles are the hash codes of the entries in statusList. The first match returns its
			// Status, and no match returns -1, which differs from the 0 and 1 set by the actions.
			for (int FItem = 0; FItem < statusList.Count; FItem++)
			{
				if (statusList[FItem].GetHashCode()==inHandle)
				{
					return ((AsyncActionStatus)statusList[FItem]).Status;
				}				
			}
			return -1;
		}
		#endregion

		#region RelinkProjectFolder
		internal void RelinkProjectFolder(int inTargetProject)
		{
			// Relinking starts at the project's root folder and so covers its whole tree.
			int RootFolderID = GetProject(inTargetProject).RootFolderID;
			RelinkFolderTree(inTargetProject, RootFolderID);
		}
		#endregion

		#region SetDocumentHidden
		internal void SetDocumentHidden(int inDocID, bool inHidden)
		{
			// Each branch runs its own fixed statement, with the document ID as the integer
			// parameter.
			if (inHidden)
				ExecuteSqlWithInt(string.Intern(StringDecoder.Decrypt("", 6224852)), inDocID);
			else
				ExecuteSqlWithInt(string.Intern(StringDecoder.Decrypt("", 1213707290)), inDocID);
		}
		#endregion

		#region SetFolderHidden
		internal void SetFolderHidden(int inFolderID, bool inHidden)
		{
			// As with documents, each branch runs its own fixed statement, with the folder ID as
			// the parameter.
			if (inHidden)
				ExecuteSqlWithInt(string.Intern(StringDecoder.Decrypt("", 735173496)), inFolderID);
			else
				ExecuteSqlWithInt(string.Intern(StringDecoder.Decrypt("", 380413192)), inFolderID);
		}
		#endregion
        
		#region AddDocItem
		internal DocItemInfo AddDocItem(int inDocID, int inTargetProject, int inNewLanguage)
		{
			// An empty reference lets InsertDocItem use the document name as the title.
			return InsertDocItem(inDocID, inTargetProject, inNewLanguage, "");

		}
		#endregion

		#region InsertDocItem
		internal DocItemInfo InsertDocItem(int inDocID, int inTargetProject, int inLanguage, string inReference)
		{				

			FbConnection DB = OpenConnection();
			try
			{
				DocItemInfo DItem = new DocItemInfo();
				DItem.Doc_ID = inDocID;
				DItem.Language = inLanguage;
                
				FbTransaction SQLTransaction = DB.BeginTransaction();
				try
				{	//Insert the Document
					DItem.ID = NextGeneratorValue("DOCITEM", SQLTransaction);

					const string Query = "INSERT INTO DOCITEM(DOCITEM_ID, DOC_ID, LANGUAGE, TITLE) VALUES (@AID, @ADOCID, @ALANGUAGE, @ATITLE)";
					using( FbCommand SQLCommand = new FbCommand(Query, DB, SQLTransaction))
					{
						SQLCommand.Parameters.Add("@AID", FbDbType.Integer);
						SQLCommand.Parameters.Add("@ADOCID", FbDbType.Integer);
						SQLCommand.Parameters.Add("@ALANGUAGE", FbDbType.Integer);
						SQLCommand.Parameters.Add("@ATITLE", FbDbType.VarChar);
						SQLCommand.Parameters[0].Value = DItem.ID;
						SQLCommand.Parameters[1].Value = DItem.Doc_ID;
						SQLCommand.Parameters[2].Value = DItem.Language;

						// A title is set only for HTML and managed documents: the reference if it
						// is not empty, otherwise the document name. Other types get no title
						// value.
						DocInfo IInfo = PVT_GetDoc(inDocID);
						if ((IInfo.DocumentType == DocumentType.HTML) || (IInfo.DocumentType == DocumentType.ManagedDoc))
						{
							if (inReference != "")
							{
								SQLCommand.Parameters[3].Value = inReference;
							}
							else
							{
								SQLCommand.Parameters[3].Value = IInfo.Name;
							}
						}
						SQLCommand.ExecuteNonQuery();
					}		

					SQLTransaction.Commit();
				}
				catch
				{
					SQLTransaction.Rollback();
					throw;
				}

				// If the document's default item is another item, the new item copies that item's
				// raw content. When the default is this item itself, HTML, template and managed
				// documents get an empty HTML page as their edit content.
				int DefaultItemID = LoadDocById(inDocID).DefaultDocItemID;
				if (DefaultItemID != DItem.ID)
				{
					SaveDocItem(DItem.ID, GetDocumentBytes(DefaultItemID, inTargetProject, OutputType.Raw), OutputType.Raw);
				}
				else
				{
					//Create the first content
					DocumentType DocType = LoadDocById(inDocID).DocumentType;
					if ((DocType == DocumentType.HTML) || (DocType == DocumentType.Template) || (DocType == DocumentType.ManagedDoc))
					{
						string DefInt = "<HTML>\n<HEAD>\n</HEAD>\n<BODY>\n</BODY>\n</HTML>";
						// The skeleton is stored as UTF-8 bytes.
						Byte[] def = EncodeUtf8(DefInt);			
						SaveDocItem(DItem.ID, def, OutputType.Edit);
					}
				}

				// The item is reloaded so the returned DocItemInfo reflects the saved row and
				// content.
				return GetDocItemById(DItem.ID ); 
				
			}
			finally
			{
				CloseConnection(DB);
			}				
		}
		#endregion
	}
	#endregion
}
