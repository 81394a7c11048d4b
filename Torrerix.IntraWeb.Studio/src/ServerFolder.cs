/*
 * Represents one folder of a server-side project, identified by FolderId, and answers most
 * questions about it from the shared project tree in the static ServerProject tables. Reads go
 * through GetProjectTreeFolder, which copies the folder's tree row into a FolderInfo. Each change
 * is sent to ServerLogic.serviceClient first and then mirrored locally, either by adding tree rows
 * directly or by dropping this folder's row through RefreshProjectTree. GetObject matches child
 * names case-insensitively, folders before documents, and GetDocFromUrl, OutputFilenameExists,
 * ImportFile and ImportFolder all build on it.
 */
using Torrerix.IntraWeb.Studio;
using Torrerix.IntraWeb.Studio.WebService;
using IWSLogic;
using System;
using System.IO;
using System.Data;

namespace Torrerix.IntraWeb.Studio
{
  public class ServerFolder : FileFolderServer
  {    
    /// <summary>
    /// Key used for every tree lookup and service call made by this instance; the constructor sets
    /// it from AFolderID.
    /// </summary>
    public int FolderId;

    // Ensure that our copy of the project tree is no longer valid so it is re-read
    internal void RefreshProjectTree()
    {
      ServerProject.ProjectTreeRemoveFolder(FolderId);
      // The returned FolderInfo is not used; only the row lookup inside GetProjectTreeFolder runs
      // after the removal.
      GetProjectTreeFolder();
    }

    /// <summary>
    /// Gets the folder info from the project tree record and returns it
    /// </summary>
    private FolderInfo GetProjectTreeFolder()
    {
      // Stays null when the tree has no row for FolderId, so the getters below that dereference
      // the result straight away depend on that row existing.
      FolderInfo LFolder = null;
      ProjectTreeDS.FolderRow LFolderRow = ServerProject.GetProjectTreeFolderRow(FolderId);
      if (LFolderRow != null)
      {
        LFolder = new FolderInfo();
        LFolder.ID = LFolderRow.FolderID;
        LFolder.Name = LFolderRow.Name;
        LFolder.ParentFolderID = LFolderRow.ParentFolderID;
        // The tree copy never reports a hidden folder; GetIsHidden asks the service instead.
        LFolder.IsHidden = false;
        LFolder.DefaultTemplate = LFolderRow.DefaultTemplate;
        // A null Title column becomes an empty string, so callers of GetTitle never see null.
        if (!LFolderRow.IsTitleNull())
          LFolder.Title = LFolderRow.Title;
        else
          LFolder.Title = "";
        LFolder.Index = LFolderRow.Index;
        LFolder.OrderSubfoldersByName = LFolderRow.OrderSubfoldersByName;
        LFolder.OrderFilesByName = LFolderRow.OrderFilesByName;
        // The nullable RSS columns fall back to defaults: not published, empty description and 20
        // documents.
        LFolder.DeployAsRSS = false;
        if (!LFolderRow.IsPublishRSSNull())
          LFolder.DeployAsRSS = LFolderRow.PublishRSS;
        LFolder.RSSDescription = "";
        if (!LFolderRow.IsRSSStreamDescriptionNull())
          LFolder.RSSDescription = LFolderRow.RSSStreamDescription;
        LFolder.RSSNumberOfDocs = 20;
        if (!LFolderRow.IsRSSDocsToPublishNull())
          LFolder.RSSNumberOfDocs = LFolderRow.RSSDocsToPublish;
      }
      return LFolder;
    }

    /// <summary>
    /// Creates a new Server Folder
    /// </summary>
    public ServerFolder(ServerProject AProject, ServerFolder AParent, int AFolderID)
    {
      FolderId = AFolderID;

      FProject = AProject;

      if (AParent != null)
      {
        // A parent passed in by the caller is taken as is, without checking it against the tree's
        // ParentFolderID.
        FParent = AParent;
      }
      else
      {
        // Without a given parent, the parent is resolved from the tree row, so the row for
        // AFolderID must already be loaded or this line throws. A ParentFolderID of -1 leaves
        // FParent unset.
        int LIndex = GetProjectTreeFolder().ParentFolderID;
        if (LIndex != -1)
        {
          FParent = ServerLogic.GetServerFolder(LIndex);
        }
      }

      // The project comes from the caller, then from the parent, and only as a last resort from a
      // service lookup of the folder's project id.
      if (FProject == null)
      {
        if (FParent != null)
          FProject = FParent.FProject;
        else
          FProject = ServerLogic.GetServerProject(ServerLogic.serviceClient.GetFolderProjectId(AFolderID));
      }
    }

    public void MarkAllForDeployment()
    {
      ServerLogic.serviceClient.ResetFolderModified(FolderId);
    }

    public string GetIWSIdentifier()
    {
      // Builds a placeholder token from the id; for FolderId 42 the result is "{%URL.FOLDER.42}".
      return "{%URL.FOLDER." + FolderId + "}";
    }

    public DocumentListDS GetFiles()
    {
      // Each call fetches the folder's documents from the service again and refreshes the local
      // caches with them.
      DocumentListDS ds = ServerLogic.serviceClient.LoadDocuments(FolderId, -1);
      foreach (DocumentListDS.DocumentRow doc in ds.Document)
      {
        // Dropping any existing row first stops repeated calls from leaving two tree rows for one
        // DocumentID.
        ServerProject.ProjectTreeRemoveDocument(doc.DocumentID);
        ServerProject.FProjectTree.Document.
        AddDocumentRow(doc.DocumentID, ServerProject.GetProjectTreeFolderRow(doc.FolderID), doc.Name, doc.DocumentType);
      }
      // With preserveChanges false, the incoming values overwrite any FDocumentList rows that have
      // matching keys.
      ServerProject.FDocumentList.Merge(ds, false);

      // Every returned document and document item is passed to ServerLogic so that lookups by id
      // can find them.
      foreach (DocumentListDS.DocumentRow LDocRec in ds.Document)
      {
        ServerLogic.GetServerDoc(LDocRec);
      }

      foreach (DocumentListDS.DocumentItemRow docitem in ds.DocumentItem)
      {
        ServerLogic.GetServerDocItem(docitem);
      }

      return ds;
    }

    public ServerDoc GetDefaultTemplate()
    {
      // Only positive ids name a template. Both 0 and -1 give null here, and -1 is the value
      // UseParentTemplate checks for.
      int idx = GetProjectTreeFolder().DefaultTemplate;
      while (idx > 0)
      {
        return ServerLogic.GetServerDoc(idx);
      }

      return null;
    }

    public bool UseParentTemplate()
    {
      return (GetProjectTreeFolder().DefaultTemplate == -1);
    }

    public bool GetDeployRSS()
    {
      return GetProjectTreeFolder().DeployAsRSS;
    }

    public string GetRSSDescription()
    {
      return GetProjectTreeFolder().RSSDescription;
    }

    public int GetRSSDocsToDeploy()
    {
      return GetProjectTreeFolder().RSSNumberOfDocs;
    }

    public ServerDoc GetDocFromUrl(string AUrl)
    {
      // Resolves a relative path one segment at a time. For example, "../img/a.gif" moves to the
      // parent with "img/a.gif", GetObject there finds the folder "img", and that folder looks up
      // "a.gif". A "../" at a folder with no parent gives null.
      if (AUrl.StartsWith("../"))
      {
        AUrl = AUrl.Substring(3);
        if (FParent != null)
          return FParent.GetDocFromUrl(AUrl);
        else
          return null;
      }
      else
      if (AUrl.StartsWith("./"))
      {
        AUrl = AUrl.Substring(2);
        return GetDocFromUrl(AUrl);
      }
      else
      if (AUrl.StartsWith("/"))
      {
        AUrl = AUrl.Substring(1);
        // A leading slash starts the lookup again from the object returned by
        // FProject.GetFolders().
        return FProject.GetFolders().GetDocFromUrl(AUrl);
      }

      int I = AUrl.IndexOf("/");
      if (I > -1)
      {
        string LFirstName = AUrl.Substring(0, I);
        FileFolderServer folderOrDoc = GetObject(LFirstName);
        // If the first segment names a document or nothing at all, the path cannot continue and
        // null is returned.
        if (folderOrDoc is ServerFolder)
        {
          AUrl = AUrl.Substring(I + 1);
          ServerFolder folder = (ServerFolder)folderOrDoc;
          return folder.GetDocFromUrl(AUrl);
        }
        else
          return null;
      }

      // The last segment must name a document; a folder of that name gives null through the as
      // cast.
      return GetObject(AUrl) as ServerDoc;
    }

    public bool OutputFilenameExists(string AFilename)
    {
      // All comparisons below are made in lower case, so "Index.ASPX" and "index.aspx" clash.
      AFilename = AFilename.ToLower();

      // Subfolder names are checked first, against the full requested name.
      var folders = GetFolders();
      foreach (var folder in folders)
      {
        var serverFolder = GetFolder(folder.FolderID);
        if (serverFolder.GetName().ToLower() == AFilename)
        {
          return true;
        }
      }

      // GetFiles goes to the service and refreshes the tree as a side effect of this check.
      var files = GetFiles();
      foreach (DocumentListDS.DocumentRow doc in files.Document)
      {
        ServerDoc serverDoc = GetDoc(doc.DocumentID);
        // Only IWForm documents can produce a clashing output name; documents of every other type
        // are skipped.
        if (serverDoc.GetDocumentType() != DocumentType.IWForm)
        {
          continue;
        }

        var name = serverDoc.GetName().ToLower();
        var nameNoExt = Path.GetFileNameWithoutExtension(name);
        // A form named "Contact", which has no extension, clashes with "contact.aspx".
        if ((name == nameNoExt) && nameNoExt + ".aspx" == AFilename)
        {
          return true;
        }

        if (name == AFilename)
        {
          return true;
        }

        // The three further suffixes come from StringDecoder, and each one is appended to the name
        // without its extension.
        if (nameNoExt + StringDecoder.Decrypt("", 1984351646) == AFilename)
        {
          return true;
        }

        if (nameNoExt + StringDecoder.Decrypt("", 342059458) == AFilename)
        {
          return true;
        }

        if (nameNoExt + StringDecoder.Decrypt("", 253048933) == AFilename)
        {
          return true;
        }
      }
      return false;
    }
    
    public FileFolderServer GetObject(string AName)
    {
      // Folders are searched before documents, so a subfolder hides a document with the same name.
      var folders = GetFolders();
      foreach (var folder in folders)
      {
        var folderName = GetFolder(folder.FolderID).GetName().ToLower();
        if (folderName == AName.ToLower())
        {
          return GetFolder(folder.FolderID);
        }
      }

      // As in OutputFilenameExists, this calls GetFiles, so every name lookup costs a service
      // round trip.
      var files = GetFiles();
      foreach (DocumentListDS.DocumentRow doc in files.Document)
      {
        var docName = GetDoc(doc.DocumentID).GetName().ToLower();
        if (docName == AName.ToLower())
        {
          return GetDoc(doc.DocumentID);
        }
      }
      return null;
    }

    #region 
    public override string GetName()
    {
      return GetProjectTreeFolder().Name;
    }
    #endregion

    #region 
    public string GetTitle()
    {
      return GetProjectTreeFolder().Title;
    }

    public void SetTitle(string ATitle)
    {
      // The finally block drops the cached row even when the service call throws, so later reads
      // do not rely on a row that may be stale.
      try
      {
        ServerLogic.serviceClient.SetFolderTitle(FolderId, ATitle);
      }
      finally
      {
        // Clear project record so it is reloaded fresh
        RefreshProjectTree();
      }
    }
    #endregion

    public int GetIndex()
    {
      return GetProjectTreeFolder().Index;
    }

    public bool GetHasRSSFeed()
    {
      return GetProjectTreeFolder().DeployAsRSS;
    }

    public void SetDefaultTemplate(int ADefaultTemplateID)
    {
      try
      {
        ServerLogic.serviceClient.SetFolderTemplate(FolderId, ADefaultTemplateID);
      }
      finally
      {
        // Clear project record so it is reloaded fresh
        RefreshProjectTree();
      }
    }

    public void SetDefaultTemplate(ServerDoc ADefaultTemplate)
    {
      // A null template is stored as -1, which is the value UseParentTemplate treats as inheriting
      // from the parent.
      if (ADefaultTemplate != null)
        SetDefaultTemplate(ADefaultTemplate.DocumentKey);
      else
        SetDefaultTemplate(-1);
    }

    public ServerFolder GetFolder(int AFolderID)
    {
      return ServerLogic.GetServerFolder(AFolderID);
    }

    public ServerDoc GetDoc(int AFileID)
    {
      return ServerLogic.GetServerDoc(AFileID);
    }

    public void DeleteDoc(ServerDoc AFile)
    {
      // The service call comes first; if it throws, the tree row stays in place.
      ServerLogic.serviceClient.RemoveDocument(AFile.DocumentKey);
      ServerProject.ProjectTreeRemoveDocument(AFile.DocumentKey);
	}

    public void DeleteFolder(ServerFolder AFolder)
    {
      ServerLogic.serviceClient.RemoveFolder(AFolder.FolderId);
      ServerProject.ProjectTreeRemoveFolder(AFolder.FolderId);
    }

    public ServerFolder CreateFolder(string AName)
    {
      FolderInfo LFolder = ServerLogic.serviceClient.AddFolder(FolderId, AName);
      // The new row's data comes from what the service returned, not from AName, so any change the
      // server made to the name is kept.
      ServerProject.FProjectTree.Folder.AddFolderRow(LFolder.ID, LFolder.Name, LFolder.ParentFolderID,
          LFolder.DefaultTemplate, LFolder.Title, false, 0, "", LFolder.Index, LFolder.OrderSubfoldersByName, LFolder.OrderFilesByName);
      return ServerLogic.GetServerFolder(LFolder.ID);
    }
    public ServerFolder CreateFolder(string AName, int AIndex)
    {
      FolderInfo LFolder = ServerLogic.serviceClient.AddFolder(FolderId, AName, AIndex);
      ServerProject.FProjectTree.Folder.AddFolderRow(LFolder.ID, LFolder.Name, LFolder.ParentFolderID,
          LFolder.DefaultTemplate, LFolder.Title, false, 0, "", LFolder.Index, LFolder.OrderSubfoldersByName, LFolder.OrderFilesByName);
      // For an explicit position, the folder tree under this folder is fetched again and merged,
      // so sibling rows get the Index values the server now holds.
      if (AIndex != -1)
      {
        ServerProject.FProjectTree.Merge(ServerLogic.serviceClient.GetFolderTree(FolderId), false);
      }
      return ServerLogic.GetServerFolder(LFolder.ID);
    }

    public static int DocumentTypeToInt(DocumentType ADocumentType)
    {
      // Maps the enum to the numbers stored in the tree's document rows, and IntToDocumentType
      // reverses it for 0 to 6. Any other input maps to Other, so IntToDocumentType(9) gives Other
      // and then 0.
      switch (ADocumentType)
      {
        case DocumentType.Other:
          return 0;
        case DocumentType.HTML:
          return 1;
        case DocumentType.IWForm:
          return 2;
        case DocumentType.Binary:
          return 3;
        case DocumentType.Template:
          return 4;
        case DocumentType.Variable:
          return 5;
        case DocumentType.ManagedDoc:
          return 6;
        default: return 0;
      }
    }

    public static DocumentType IntToDocumentType(int ADocumentType)
    {
      switch (ADocumentType)
      {
        case 0: return DocumentType.Other;
        case 1: return DocumentType.HTML;
        case 5: return DocumentType.Variable;
        case 6: return DocumentType.ManagedDoc;
        case 2: return DocumentType.IWForm;
        case 3: return DocumentType.Binary;
        case 4: return DocumentType.Template;
        default: return DocumentType.Other;
      }
    }

    public ServerDoc CreateDoc(string AName, DocumentType ADocumentType, int APosition)
    {
      // All three CreateDoc overloads follow the same order: the service creates the record, a
      // tree row is added under the returned parent folder, and ServerLogic supplies the
      // ServerDoc.
      DocInfo LRec = ServerLogic.serviceClient.AddDocumentAtIndex(FolderId, FProject.ProjectKey, AName, ADocumentType, APosition);
      ServerProject.FProjectTree.Document.AddDocumentRow(LRec.ID,
        ServerProject.GetProjectTreeFolderRow(LRec.ParentFolderID), LRec.Name, ServerFolder.DocumentTypeToInt(LRec.DocumentType));
      return ServerLogic.GetServerDoc(LRec.ID);
    }

    public ServerDoc CreateDoc(string AName, DocumentType ADocumentType, string ATitle, int APosition)
    {
      DocInfo LRec = ServerLogic.serviceClient.InsertDocumentRecord(this.FolderId, FProject.ProjectKey, AName, ADocumentType, ATitle, APosition);
      ServerProject.FProjectTree.Document.AddDocumentRow(LRec.ID,
        ServerProject.GetProjectTreeFolderRow(LRec.ParentFolderID), LRec.Name, ServerFolder.DocumentTypeToInt(LRec.DocumentType));
      return ServerLogic.GetServerDoc(LRec.ID);
    }

    public ServerDoc CreateDoc(string AName, DocumentType ADocumentType)
    {
      DocInfo LRec = ServerLogic.serviceClient.AddDocument(FolderId, FProject.ProjectKey, AName, ADocumentType);
      ServerProject.FProjectTree.Document.AddDocumentRow(LRec.ID,
        ServerProject.GetProjectTreeFolderRow(LRec.ParentFolderID), LRec.Name, ServerFolder.DocumentTypeToInt(LRec.DocumentType));
      return ServerLogic.GetServerDoc(LRec.ID);
    }

    public ServerDoc ImportFile(string AFileName)
    {
      FileStream stream = File.OpenRead(AFileName);
      byte[] content = null;
      // An empty file leaves content null instead of a zero-length array.
      if (stream.Length > 0)
      {
        content = new byte[stream.Length];
        int index = 0;
        int count = content.Length;
        int bytesRead;
        while (count > 0)
        {
          bytesRead = stream.Read(content, index, count);
          index += bytesRead;
          count -= bytesRead;
        }
      }
      stream.Close();
      stream = null;
      // The name is whatever follows the last slash or backslash; for "C:\site\index.html" it is
      // "index.html".
      int lastSeparator = AFileName.LastIndexOfAny(new char[] { '\\', '/' });
      string name = AFileName.Substring(lastSeparator + 1);
      var docType = DocumentType.Other;
      // HTML files lose their extension and are typed HTML, so "index.html" becomes "index". PHP
      // and ASP files keep their names and become ManagedDoc, and everything else is Other.
      if (name.ToLower().EndsWith(".htm") || name.ToLower().EndsWith(".html"))
      {
        name = Path.GetFileNameWithoutExtension(name);
        docType = DocumentType.HTML;
      }
      else
      if (name.ToLower().EndsWith(".php") || name.ToLower().EndsWith(".asp"))
      {
        docType = DocumentType.ManagedDoc;
      }

      FileFolderServer serv = GetObject(name);
      if (serv != null)
      {
        // An existing document of the same name gets new content in its default item, while its
        // name and type stay as they are. The item is unlocked even if the write fails.
        if (serv is ServerDoc)
        {
          ServerDoc oldDoc = (ServerDoc)serv;
          ServerDocItem oldDocItem = oldDoc.GetDefaultDocItem();
          oldDocItem.Lock();
          try
          {
            oldDocItem.SetContentFromFile(AFileName);
          }
          finally
          {
            oldDocItem.UnLock();
          }
          return oldDoc;
        }
        // A folder of the same name blocks the import, and nothing is written.
        return null;
      }

      DocInfo LRec = ServerLogic.serviceClient.AddDocumentWithContent(this.FolderId, FProject.ProjectKey, name, docType, content);
      ServerProject.FProjectTree.Document.
        AddDocumentRow(LRec.ID, ServerProject.GetProjectTreeFolderRow(LRec.ParentFolderID), LRec.Name, ServerFolder.DocumentTypeToInt(LRec.DocumentType));
      return ServerLogic.GetServerDoc(LRec.ID);
    }

    public ServerFolder ImportFolder(string AFolderName)
    {
      // Only one trailing separator is trimmed, so "C:\site\img\" becomes "C:\site\img" and the
      // short name is "img".
      if (AFolderName.EndsWith("\\") || AFolderName.EndsWith("/"))
      {
        AFolderName = AFolderName.Substring(0, AFolderName.Length - 1);
      }
      int j = AFolderName.LastIndexOfAny(new char[] { '\\', '/' });
      string LShortName = AFolderName.Substring(j + 1);
      AFolderName = AFolderName + Path.DirectorySeparatorChar;
      FileFolderServer serv = GetObject(LShortName);
      ServerFolder targetFolder = null;
      // A missing folder is created, and an existing folder is merged into. A document with that
      // name makes the method return null without importing anything.
      if (serv == null)
      {
        targetFolder = CreateFolder(LShortName);
      }
      else
      if (serv is ServerFolder)
      {
        targetFolder = (ServerFolder)serv;
      }
      if (targetFolder != null)
      {
        // Files are imported before subfolders, and each subfolder recurses through ImportFolder
        // on the target, so the whole local tree is copied depth first.
        string[] LFiles = Directory.GetFiles(AFolderName);
        foreach (string LFile in LFiles)
          targetFolder.ImportFile(LFile);

        string[] LFolders = Directory.GetDirectories(AFolderName);
        int k = 0;
        while (k < LFolders.Length)
        {
          string LFolder = LFolders[k];
          targetFolder.ImportFolder(LFolder);
          k++;
        }
      }
      return targetFolder;
    }

    public override void MoveTo(ServerFolder ANewParent)
    {
      ServerFolder LOldParent = FParent;
      try
      {
        ServerLogic.serviceClient.MoveFolder(FolderId, ANewParent.FolderId);
        // FParent changes only after the service accepts the move.
        FParent = ANewParent;
      }
      finally
      {
        // The finally block drops the cached rows of this folder and of both parents, whether or
        // not the move succeeded.
        RefreshProjectTree();
        LOldParent.RefreshProjectTree();
        ANewParent.RefreshProjectTree();
      }
    }

    public override void Rename(string ANewName)
    {
      try
      {
        ServerLogic.serviceClient.RenameFolder(FolderId, ANewName);
      }
      finally
      {
        RefreshProjectTree();
      }
    }

    public bool GetIsHidden()
    {
      // Reads the hidden flag live from the service, because the FolderInfo built from the tree
      // always reports false.
      return ServerLogic.serviceClient.GetFolderById(FolderId).IsHidden;
    }

    public void SetIsHidden(bool AHidden)
    {
      try
      {
        ServerLogic.serviceClient.SetFolderHidden(FolderId, AHidden);
      }
      finally
      {
        RefreshProjectTree();
      }
    }

    public IWSLogic.ProjectTreeDS.FolderRow[] GetFolders()
    {
        if (GetFolderOrderAlphabetical())
        {
            // Folders whose IsHidden is false sort first, followed by hidden ones. Within each
            // group the order is by Name when alphabetical ordering is on, and by FolderID
            // otherwise.
            return (IWSLogic.ProjectTreeDS.FolderRow[])ServerProject.FProjectTree.Folder.Select("ParentFolderID = " + FolderId, "IsHidden ASC, Name ASC");
        }
          return (IWSLogic.ProjectTreeDS.FolderRow[])ServerProject.FProjectTree.Folder.Select("ParentFolderID = " + FolderId, "IsHidden ASC, FolderID ASC");
    }

    public IWSLogic.ProjectTreeDS.DocumentRow[] GetDocs()
    {
      // Documents are always sorted by name here, whatever the OrderFilesByName setting is.
      return (IWSLogic.ProjectTreeDS.DocumentRow[])ServerProject.FProjectTree.Document.Select("FolderID = " + FolderId, "Name ASC");
    }

    public void SetRSS(bool ARSSDeploy, string ADescription, int ADocsToDeploy)
    {
      // Unlike SetTitle, there is no finally block, so if the service call throws, the cached row
      // is left as it was.
      ServerLogic.serviceClient.SetFolderRss(FolderId, ARSSDeploy, ADescription, ADocsToDeploy);
      RefreshProjectTree();
    }

    public void SetDocumentOrder(int[] DocumentIDs)
    {
      // Only the server is updated; the local tree rows are not touched.
      ServerLogic.serviceClient.SetDocumentOrder(FolderId, DocumentIDs);
    }

    public void SetFolderOrder(int[] FolderIDs)
    {
      ServerLogic.serviceClient.SetFolderOrder(FolderId, FolderIDs);
      // Positions are 1-based and follow the array order, so [7, 3] gives folder 7 Index 1 and
      // folder 3 Index 2. Every id must have a loaded tree row.
      for (int i = 0; i < FolderIDs.Length; i++)
      {
        ServerProject.GetProjectTreeFolderRow(FolderIDs[i]).Index = i + 1;
      }
    }

    public void SetFilesOrderAlphabetical(bool AAlpha)
    {
      // As with the subfolder setting below, the service is updated first and then the cached row
      // is dropped, so the next getter call looks it up again.
      ServerLogic.serviceClient.SetOrderFilesByName(this.FolderId, AAlpha);
      RefreshProjectTree();
    }

    public void SetFolderOrderAlphabetical(bool AAlpha)
    {
      ServerLogic.serviceClient.SetOrderSubfoldersByName(this.FolderId, AAlpha);
      RefreshProjectTree();
    }

    public bool GetFolderOrderAlphabetical()
    {
      return GetProjectTreeFolder().OrderSubfoldersByName;
    }

    public bool GetFileOrderAlphabetical()
    {
      return GetProjectTreeFolder().OrderFilesByName;
    }
  }
}
