using System;
using System.Collections;
using System.Collections.Generic;
using Torrerix.IntraWeb.Studio.WebService;
using System.IO;
using System.Data;
using IWSLogic;
using ADOPlus;

namespace Torrerix.IntraWeb.Studio
{
    public class ServerDocItem
    {

        public int FileId;
        private ServerDoc FDoc;
        private ServerProject FProject;

        /// <summary>
        /// Reads the item info from the cache
        /// </summary>
        /// <returns></returns>
        private DocItemInfo GetFromCache()
        {
            DocumentListDS.DocumentItemRow LRow = ServerProject.GetDocumentListDocumentItemRow(this.FileId);
            if (LRow != null)
            {
                DocItemInfo DIInfo = new DocItemInfo();
                DIInfo.Doc_ID = LRow.DocumentID;
                DIInfo.ID = LRow.DocumentItemID;
                DIInfo.LockedBy = LRow.LockedBy;
                DIInfo.Title = LRow.Title;
                DIInfo.Language = LRow.Language;
                DIInfo.Modified = LRow.Modified;
                DIInfo.ShortDescription = LRow.ShortSummary;
                DIInfo.Size = LRow.Size;
                if (LRow.IsInSyncNull())
                    DIInfo.InSync = true;
                else
                    DIInfo.InSync = LRow.InSync;
                return DIInfo;
            }
            return null;
        }

        /// <summary>
        /// Clears the cached version
        /// </summary>
        public void ClearCache()
        {
            ServerProject.DocumentListRemoveDocItem(this.FileId);
            // should recache it
            ServerProject.GetDocumentListDocumentItemRow(this.FileId);
        }

        /// <summary>
        /// Converts actual binary content to MemoryStream
        /// </summary>
        /// <returns>Disposable Memorystream</returns>
        public Stream GetContentAsStream(OutputType AConvert)
        {
            byte[] LData = GetContent(AConvert);
            return new MemoryStream(LData,true);
        }

        /// <summary>
        /// Saves content as FileStream. Path is cratedin none exists
        /// </summary>
        public void GetContentAsFile(OutputType AConvert, string AFilename)
        {
            AFilename = AFilename.Replace("\\", "/");
            int LPos = AFilename.LastIndexOf("/");
            if (LPos >= 0)
            {
                string LPath = AFilename.Substring(0, LPos);
                System.IO.Directory.CreateDirectory(LPath);
            }
            FileStream LFile = new FileStream(AFilename, FileMode.Create);
            byte[] LData = GetContent(AConvert);
            LFile.Write(LData, 0, LData.Length);
            LFile.Flush();
            LFile.Close();
        }

        /// <summary>
        /// Locked means Locked by name
        /// </summary>
        /// <returns></returns>
        public string LockedByName()
        {
            return GetFromCache().LockedBy;
        }

        /// <summary>
        /// Represents URL reference to content
        /// </summary>
        public string GetHTTPRef()
        {
            return this.FDoc.GetHTTPRef();
        }

        /// <summary>
        /// Represent owner Doc object
        /// </summary>
        public ServerDoc Doc()
        {
            return this.FDoc;
        }

        /// <summary>
        /// Represent the item
        /// </summary>
        /// <param name="AProject"></param>
        /// <param name="AFileID"></param>
        public ServerDocItem(ServerProject AProject, ServerDoc AParent, int AFileID)
        {
            FileId = AFileID;
            this.FProject = AProject;
            if (AParent != null)
                this.FDoc = AParent;
            else
            {
                DocItemInfo LDocInfo = GetFromCache();
                FDoc = ServerLogic.GetServerDoc(LDocInfo.Doc_ID);
            }
            if (this.FProject == null)
                this.FProject = FDoc.Project;
        }

        /// <summary>
        /// Locks the resource for future update. Return FALSE if the resource is already locked or 
        /// there are DocItems depending on it in a lower langauge.
        /// </summary>
        /// <returns>TRUE if it was possible to lock the resource</returns>
        public Boolean Lock()
        {
            try
            {
                return ServerLogic.serviceClient.LockDocItem(this.FileId);
            }
            finally
            {
                ClearCache();
            }
        }

        /// <summary>
        /// Releases a lock (if any) to allow others to change and unlock the document.
        /// Do not, unlock it while working on it.
        /// </summary>
        public void UnLock()
        {
            try
            {
                ServerLogic.serviceClient.UnlockDocItem(this.FileId);
            }
            finally
            {
                ClearCache();
            }
        }

        /// <summary>
        /// Mark a document as in sync.
        /// </summary>
        public void MarkInSync()
        {
            try
            {
                ServerLogic.serviceClient.SetDocItemInSync(this.FileId);
            }
            finally
            {
                ClearCache();
            }
        }

        /// <summary>
        /// Marks the doc as out of sync
        /// </summary>
        public void MarkOutSync()
        {
            try
            {
                ServerLogic.serviceClient.SetDocItemOutOfSync(this.FileId);
            }
            finally
            {
                ClearCache();
            }
        }

        /// <summary>
        /// Returns true if the document i in sync.
        /// </summary>
        /// <returns>True if in sync</returns>
        public Boolean IsInSync()
        {
            return GetFromCache().InSync;
        }

        /// <summary>
        /// Fetch dependencies (for a template/master)
        /// </summary>
        /// <returns>Array of ServerDoc objects</returns>
        public System.Collections.ArrayList GetDependencies()
        {
            System.Collections.ArrayList LRes = new System.Collections.ArrayList();
            DataSet LDS = ServerLogic.serviceClient.ResolveDocumentLinksById(this.FileId);
            foreach (DataTable LT in LDS.Tables)
            {
                foreach (DataRow LR in LT.Rows)
                {
                    LRes.Add(ServerLogic.GetServerDoc(Int32.Parse(LR[0].ToString())));
                }
            }
            return LRes;
        }

        /// <summary>
        /// Fetch references
        /// </summary>
        /// <returns>Dictionary of references</returns>
        public IWSStringDictionary GetReferences()
        {
            DataSet LDS = ServerLogic.serviceClient.GetItemDependents(this.FileId);
            IWSStringDictionary LRes = new IWSStringDictionary();
            foreach (DataTable LT in LDS.Tables)
            {
                foreach (DataRow LR in LT.Rows)
                {
                    LRes.Add(LR[0].ToString(), LR[1].ToString());
                }
            }
            return LRes;
        }

        /// <summary>
        /// Returns byte array
        /// </summary>
        /// <returns></returns>
        public byte[] GetContent(OutputType AConvert)
        {
            return ServerLogic.serviceClient.GetDocumentBytes(this.FileId, this.FProject.ProjectKey, AConvert);
        }

        /// <summary>
        /// Accepts byte array as source
        /// </summary>
        public void SetContent(byte[] AContent, OutputType AConvert)
        {
            ServerLogic.serviceClient.SetDocItemContent(this.FileId, AContent, AConvert);
            // now replicate it
            // Mark the other languages out of sync if it is default lang
            if (GetFromCache().Language == FProject.GetDefaultLang())
            {
                IWSStringDictionary LDocItemList = this.Doc().GetDocItemList();
                IDictionaryEnumerator enumerator = LDocItemList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
                    Int32 LDocItemID = Int32.Parse(entry.Key.ToString());
                    if (LDocItemID != this.FileId)
                        ServerLogic.serviceClient.SetDocItemOutOfSync(LDocItemID);
                }
            }
            // otherwise mark doc itself as in sync
            else
                this.MarkInSync();
            this.ClearCache();
        }

        /// <summary>
        /// Get the size of the document
        /// </summary>
        public int GetSize()
        {
            return GetFromCache().Size;
        }

        /// <summary>
        /// Threat is as Last Edited date
        /// </summary>
        public DateTime GetLastModifiedDate()
        {
            return GetFromCache().Modified;
        }

        /// <summary>
        /// Return created date
        /// </summary>
        public DateTime GetCreatedDate()
        {
            // just return modified - We don't have a created field
            return GetFromCache().Modified;
        }

        /// <summary>
        /// Summery of doc
        /// </summary>
        /// <param name="ASummary"></param>
        public void SetSummary(String ASummary)
        {
            try
            {
                ServerLogic.serviceClient.SetSummary(this.FileId, ASummary);
            }
            finally
            {
                ClearCache();
            }
        }

        /// <summary>
        /// summery of doc
        /// </summary>
        public String GetSummary()
        {
            return GetFromCache().ShortDescription;
        }

        /// <summary>
        /// Set the local file
        /// </summary>
        public void SetContentFromFile(String AFileName)
        {
            FileStream LFile = File.OpenRead(AFileName);
            byte[] LData;
            if (LFile.Length > 0)
                LData = new byte[LFile.Length];
            else
            {
                LFile.Close();
                SetContent(null, OutputType.Edit);
                return;
            }
            int LPosition = 0;
            int LBytesLeft = LData.Length;
            while (LBytesLeft > 0)
            {
                int LBytesRead = LFile.Read(LData, LPosition, LBytesLeft);
                LBytesLeft -= LBytesRead;
                LPosition += LBytesRead;
            }
            LFile.Close();
            LFile = null;
            SetContent(LData, OutputType.Edit);
            LData = null;
        }

        ///<summary>
        /// Set Title speratetly
        /// </summary>
        /// <param name="ATitle"></param>
        public void SetTitle(String ATitle)
        {
            try
            {
                ServerLogic.serviceClient.SetDocItemCaption(this.FileId, ATitle);
            }
            finally
            {
                ClearCache();
            }
        }

        /// <summary>
        /// Returns Template doc
        /// </summary>
        public ServerDoc GetTemplate()
        {
            return this.Doc().GetTemplate();
        }

        /// <summary>
        /// Fetch Title
        /// </summary>
        /// <returns></returns>
        public String GetTitle()
        {
            return GetFromCache().Title;
        }

        /// <summary>
        /// Get ISO Code
        /// </summary>
        /// <returns></returns>
        public String GetLanguageISO()
        {
            return ServerProject.GetProjectTreeLanguageRow(GetFromCache().Language).ISOCode;
        }

    }
}
