/*
 * Fills the main form's properties list with name/value rows for the selected document or the
 * current folder, and redraws document and language-item list rows after changes.
 * RefreshSelectedItems and RefreshDocItems decide what the properties pane shows from the
 * selection count: one selected document shows that document, none shows the current folder, and
 * several leave the pane empty. AddProperty writes every row into propertiesList. The rest syncs
 * the view-mode menu, loads connections from registry values, builds the folder tree recursively,
 * trims exception text and formats the version.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using Torrerix.Base;
using IWSLogic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using DocumentType = Torrerix.IntraWeb.Studio.WebService.DocumentType;

namespace Torrerix.IntraWeb.Studio
{
	public partial class FormMain : Base.FormTemplate
	{
		/// <summary>
		/// Clears the pane first, so a null document leaves it empty. Most values come from the
		/// document's default item, and the Title and RSS rows appear only for HTML and ManagedDoc
		/// documents.
		/// </summary>
		private void ShowDocProperties(ServerDoc ADoc)
		{
			propertiesList.Items.Clear();

            if (ADoc != null)
			{
                AddProperty("Name", ADoc.GetName());

                if (ADoc.GetDocumentType() == DocumentType.HTML || ADoc.GetDocumentType() == DocumentType.ManagedDoc)
                {
                    AddProperty("Title", ADoc.GetDefaultDocItem().GetTitle());
                }
                AddProperty("Type", GetDocumentTypeName(ADoc));

                int idx = ADoc.GetIndex();

                // Any negative index means there is no index, so the row is left out.
                if (idx > -1)
                {
                    AddProperty("Index", ADoc.GetIndex().ToString());
                }

                int size = ADoc.GetDefaultDocItem().GetSize();

                AddProperty("Size", size + " Bytes");

                if (ADoc.GetDefaultDocItem().LockedByName() != "")
                {
                    AddProperty("Locked By", ADoc.GetDefaultDocItem().LockedByName());
                }

                AddProperty("Last Modified", ADoc.GetDefaultDocItem().GetLastModifiedDate().ToString());

                // A template from another project is prefixed with its project name, so project
                // Shop with reference /t.htm shows as Shop followed by a double quote, colon, two
                // slashes, a space and /t.htm.
                ServerDoc d = ADoc.GetTemplate();
                if (d == null)
                {
                    // The row is still added with an empty value, so the Default Template row is
                    // always present.
                    AddProperty("Default Template", "");
                }
                else
                {
                    ServerProject p = d.Project;

                    if (instance.GetCurrentProject().ProjectKey == p.ProjectKey)
                        AddProperty("Default Template", d.GetHTTPRef());
                    else
                        AddProperty("Default Template", p.GetName() + @""":// " + d.GetHTTPRef());
                }

                if (ADoc.GetDocumentType() == DocumentType.HTML || ADoc.GetDocumentType() == DocumentType.ManagedDoc)
                {
                    if (ADoc.GetIncludeInRSSFeed())
                    {
                        AddProperty("Include in RSS Feed", "True");
                    }
                    else
                        AddProperty("Include in RSS Feed", "False");
                }

                AddProperty("IWS Identifier", ADoc.GetIWSIdentifier());
			}
		}
        private void ShowFolderProperties(ServerFolder AFolder)
        {
            propertiesList.Items.Clear();

            if (AFolder != null)
            {
                AddProperty("Name", AFolder.GetName());
                AddProperty("Title", AFolder.GetTitle());

                AddProperty("IWS Identifier", AFolder.GetIWSIdentifier());

                ServerDoc doc = null;
                bool useParent = AFolder.UseParentTemplate();

                // Walks up while each ancestor also inherits. For example, if C and B inherit and
                // A does not, A's default template is used. If the walk passes the root, doc stays
                // null and "None" is shown.
                if (useParent)
                {
                    ServerFolder folder = AFolder.Parent;

                    while (folder != null && folder.UseParentTemplate())
                    {
                        folder = folder.Parent;
                    }

                    if (folder != null)
                    {
                        doc = folder.GetDefaultTemplate();
                    }
                }
                else
                {
                    doc = AFolder.GetDefaultTemplate();
                }

                string defTemplate = "None";

                if (doc != null)
                {
                    defTemplate = doc.GetHTTPRef();

                    ServerProject p = doc.Project;
                    if (instance.GetCurrentProject().ProjectKey != p.ProjectKey)
                        defTemplate = p.GetName() + @""":// " + doc.GetHTTPRef();
                }

                // The suffix is added even when no template was found, giving "None ( inherited
                // from parent )".
                if (useParent)
                {    
                    defTemplate += " ( inherited from parent )";
                }

                AddProperty("Default template", defTemplate);
            }
        }

        /// <summary>
        /// SetIdle sits in finally so the busy state is cleared even if redrawing throws. Every
        /// selected item's Tag must be a ServerDoc, or the cast throws InvalidCastException.
        /// </summary>
        private void RefreshSelectedItems(bool clearCaches)
		{
			this.SetBusy();

		    try
		    {
                foreach (ListViewItem item in documentList.SelectedItems)
                {
                    ServerDoc serverDoc = (ServerDoc)item.Tag;

                    if (clearCaches)
                    {
                        // When requested, each document's cached data is dropped before its row is
                        // redrawn.
                        serverDoc.RemoveFromCaches();
                    }

                    ShowDocInListItem(item, serverDoc);
                }

                // FileListView holds the items of one document, so it is redrawn only when exactly
                // one document is selected.
                if (documentList.SelectedItems.Count == 1)
                {
                    foreach (ListViewItem item in FileListView.Items)
                    {
                        ShowDocItemInListItem(item, (ServerDocItem)item.Tag);
                    }
                    ShowDocProperties(GetSelectedDoc());
                }
                else
                {
                    if (documentList.SelectedItems.Count == 0)
                    {
                        ShowFolderProperties(GetCurrentFolder());
                    }
                    else
                    {
                        ShowFolderProperties(null);
                    }
                }
            }
            finally
            {
                this.SetIdle();
            }
        }
		/// <summary>
		/// Redraws every row in documentList, not just the selected ones, and leaves the properties
		/// pane as it is.
		/// </summary>
		internal void RefreshFolderItems(ServerFolder serverFolder, bool Filter)
		{
		     this.SetBusy();

		    try
		    {
                foreach (ListViewItem item in documentList.Items)
                {
                    ServerDoc serverDoc = (ServerDoc)item.Tag;
                    ShowDocInListItem(item, serverDoc);
                }

                if (documentList.SelectedItems.Count == 1)
                {
                    foreach (ListViewItem item in FileListView.Items)
                    {
                        ShowDocItemInListItem(item, (ServerDocItem)item.Tag);
                    }
                }
            }
            finally
            {
                this.SetIdle();
            }
        }

        /// <summary>
        /// The name becomes the first column and the value a sub-item in the second column.
        /// </summary>
        public void AddProperty(string AName, string AValue)
        {

            ListViewItem lvi = new ListViewItem(AName);
            lvi.SubItems.Add(AValue);
            propertiesList.Items.Add(lvi);
        }
        
        
        /// <summary>
        /// The language-item list is maintained only for multi-language projects. The properties
        /// pane below is updated for every project, following the same selection-count rule as
        /// RefreshSelectedItems.
        /// </summary>
        private void RefreshDocItems(ServerDoc serverDoc)
        {

            if (GetCurrentProject().GetIsMultiLanguage())
            {
                FileListView.Items.Clear();

                bool showItems = false;

                if (documentList.SelectedItems.Count > 1)
                {
                    HideDocItems();
                }
                else
                {
                    if (serverDoc != null)
                    {
                        // Only Variable, Template and HTML documents list language items.
                        // ManagedDoc and all other types hide the list.
                        switch (serverDoc.GetDocumentType())
                        {
                            case DocumentType.Variable:
                            case DocumentType.Template:
                            case DocumentType.HTML:
                                showItems = true;
                                break;
                            default:
                                HideDocItems();
                                break;
                        }
                    }
                    else
                    {
                        HideDocItems();
                    }
                }

                if (showItems)
                {
                    ShowDocItems();

                    // Each entry's key is cast to int and used to fetch the item, and its value is
                    // cast to string as the row caption. Entries of other types throw. The list is
                    // sorted once after all rows are added.
                    IWSStringDictionary fItems = serverDoc.GetDocItemList();

                    foreach (DictionaryEntry kv in fItems)
                    {
                        ListViewItem lv = new ListViewItem((string)kv.Value);

                        ServerDocItem doci = serverDoc.GetDocItem((int)kv.Key);
                        ShowDocItemInListItem(lv, doci);

                        FileListView.Items.Add(lv);
                    }

                    FileListView.Sort();
                }
            }

            if (documentList.SelectedItems.Count == 1)
            {
                ShowDocProperties(serverDoc);
            }
            else
            {
                if (documentList.SelectedItems.Count == 0)
                {
                    ShowFolderProperties(GetCurrentFolder());
                }
                else
                {
                    ShowFolderProperties(null);
                }
            }
        }

        private void SetViewMode(View view)
		{
			documentList.View = view;
			// All four menu checks are cleared first, so exactly one ends up checked, or none for
			// a View value not listed.
			this.menuSmallIcons.Checked = menuLargeIcons.Checked = menuList.Checked = menuDetails.Checked = false;

			switch (view)
			{
				case View.LargeIcon:
					menuLargeIcons.Checked = true;
					break;

				case View.List:
					menuList.Checked = true;
					break;

				case View.Details:
					menuDetails.Checked = true;
					break;

				case View.SmallIcon:
					menuSmallIcons.Checked = true;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Only the names "List" and "Details" are recognised. Any other string leaves the view
		/// unchanged.
		/// </summary>
		private void SetViewModeByName(string view)
		{
			if (view == View.List.ToString())
			{
				SetViewMode(View.List);
			}
			else if (view == View.Details.ToString())
			{
				SetViewMode(View.Details);
			}
		}

		/// <summary>
		/// Each value under the HKEY_LOCAL_MACHINE subkey named by CachedText becomes one
		/// connection, with the value's data used as both URL and name. A missing key adds nothing,
		/// and a value that is not a string makes the cast throw.
		/// </summary>
		private void LoadDatabasesFromRegistry()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(CachedText);
			

			if (key != null)
			{
				string[] valueNames = key.GetValueNames();
				foreach (string keyName in valueNames)
				{
					string url = (string)key.GetValue(keyName);

					WebServiceConnection W = new WebServiceConnectionFromRegistry();
					W.Url = url;
					W.Name = W.Url;
					this.FDatabases.Add(W);
				}
			}
		}

		private void Reserved(string URL)
		{
 
		}

		/// <summary>
		/// Existing child nodes are cleared first, so calling this again does not duplicate them.
		/// The tree is built depth-first, one node per folder, and each node's Tag holds its
		/// ServerFolder.
		/// </summary>
		private void LoadFolderNodes(TreeNode rootNode)
		{
			rootNode.Nodes.Clear();

			ServerFolder folder = GetNodeFolder(rootNode);

			IWSLogic.ProjectTreeDS.FolderRow[] folders = folder.GetFolders();
			for (int i = 0; i < folders.Length; i++)
			{
				IWSLogic.ProjectTreeDS.FolderRow fd = folders[i];

				TreeNode nd = new TreeNode(fd.Name);
				nd.Tag = ServerLogic.GetServerFolder(fd);
				rootNode.Nodes.Add(nd);
				LoadFolderNodes(nd);
			}
		}

		/// <summary>
		/// Passes the exception to ReportError, using the form returned by GetFormMain.
		/// </summary>
		internal static void ShowError(Exception e)
		{
			ReportError(GetFormMain(), e);
		}


		/// <summary>
		/// Matching ignores case because both strings are upper-cased, while the result is cut from
		/// the original message. For example, with "Error: FooException: bad thing\nFooException at
		/// x" and text "FooException", idx is 5, moves to 6, and the result is " FooException: bad
		/// thing". If either marker is missing, the whole message is returned.
		/// </summary>
		internal static string ExtractSegment(string message, string exceptionText)
		{
			string msg = message.ToUpper();
			exceptionText = exceptionText.ToUpper();

			int idx = msg.IndexOf(": " + exceptionText, 0);
			if (idx == -1)
				return message;

			while (msg.Substring(idx, 2) != ": ")
			{
				idx = idx + 1;
			}

			idx = idx + 1;

			int endIdx = msg.IndexOf("\n" + exceptionText, idx);

			if (endIdx != -1)
			{
				return message.Substring(idx, endIdx - idx);
			}

			return message;

		}

        internal static string GetVersionString()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.Major.ToString()
                                + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString()
                                + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
        }
	}
}
