using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IWSLogic;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	public partial class FormMain : Torrerix.Base.FormTemplate
	{
		[STAThread]
		public static void Main(string[] args)
		{
			// The handler is attached before anything else runs, so errors raised on the UI thread
			// once the message loop starts reach OnThreadException.
			Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
			// Settings must be loaded before ConnectRepository, which reads LastRepository and
			// LastUsername.
			SettingsManager.LoadSettings();
			// Without a repository the main form is never created and the program ends.
			if (!ConnectRepository())
				return;
			Application.Run(new FormMain());
		}

		// The repository is the Firebird connection string in the LastRepository setting; the user is asked for it
		// when the setting is empty.
		internal static bool ConnectRepository()
		{
			if (SettingsManager.LastRepository == "")
			{
				SettingsManager.LastRepository = InputBox.ShowInputBox(null, "Enter the connection string of the Firebird repository (e.g. DataSource=localhost;Database=/path/iws.fdb;User=SYSDBA;Password=...).", "Repository");
				// InputBox gives "" both on Cancel and on an empty entry, so either one ends
				// startup.
				if (SettingsManager.LastRepository == "")
					return false;
			}
			ServerLogicCache = new ServerLogic(SettingsManager.LastRepository);
			// The password is always passed as "".
			ServerLogicCache.Login(SettingsManager.LastUsername, "");
			// The remembered name is replaced by the one ServerLogic reports after login, which
			// may differ from the one passed in.
			SettingsManager.LastUsername = ServerLogic.GetUserName();
			return true;
		}

		private void HandleFormLoad(object sender, EventArgs e)
		{
			FEditors = new ArrayList();
			FExternalEditors = new ArrayList();
			FDatabases = new ArrayList();
			// Web service connections from the settings come first; registry entries are appended
			// after them.
			FDatabases.AddRange(SettingsManager.WebServiceConnections);
			LoadDatabasesFromRegistry();
			try
			{
				TempDir = CreateUserDataFolder();
			}
			catch (Exception)
			{
				// The folder's environment variable names are hidden strings; without them TempDir stays unset.
			}
			HideEditMenuItems();
			if (SettingsManager.FilesView != null)
				RestoreLayout();
			if (SettingsManager.Maximized)
				WindowState = FormWindowState.Maximized;
			isLoaded = true;
			// SelectProject may give null, which SetCurrentProject turns into the empty "No
			// project" view.
			SetCurrentProject(SelectProjectForm.SelectProject(this));
			if (SettingsManager.ShowTips)
				ShowTipOfDay(this, EventArgs.Empty);
		}

		internal void SetCurrentProject(ServerProject AProject)
		{
			serverProject = AProject;
			// Search results belong to the previous project; while FilterResults is non-null,
			// AddFolderDocs shows only documents it contains.
			FilterResults = null;
			folderTree.Nodes.Clear();
			documentList.Items.Clear();
			FileListView.Items.Clear();
			propertiesList.Items.Clear();
			addLanguageMenuItem.MenuItems.Clear();
			statusInfoPanel.Text = ServerLogic.GetUserName();
			if (AProject == null)
			{
				Text = "IntraWeb Studio";
				statusNamePanel.Text = "No project";
				UpdateFolderMenus(this, EventArgs.Empty);
				return;
			}

			// Only a real project is remembered; a null project leaves LastProject as it was.
			SettingsManager.LastProject = AProject.ProjectKey;
			Text = "IntraWeb Studio - " + AProject.GetName();
			statusNamePanel.Text = AProject.GetName();
			foreach (DictionaryEntry language in AProject.GetLanguageList())
			{
				MenuItemWithTag item = new MenuItemWithTag((string)language.Value, new EventHandler(HandleAddLanguageClick));
				// Language keys must be numeric strings, or int.Parse throws;
				// HandleAddLanguageClick reads this Tag back as an int.
				item.Tag = int.Parse((string)language.Key);
				addLanguageMenuItem.MenuItems.Add(item);
			}
			TreeNode root = new TreeNode(AProject.GetName());
			root.Tag = AProject.GetFolders();
			folderTree.Nodes.Add(root);
			LoadFolderNodes(root);
			root.Expand();
			folderTree.SelectedNode = root;
			// In the flat layout HandleFolderSelected does nothing, so the list is filled once
			// here from the root.
			if (isFlatLayout)
				RefreshDocsList(root.Tag as ServerFolder);
		}

		internal ServerProject GetCurrentProject()
		{
			return serverProject;
		}

		internal ServerFolder GetCurrentFolder()
		{
			return GetNodeFolder(folderTree.SelectedNode);
		}

		private ServerFolder GetNodeFolder(TreeNode ANode)
		{
			if (ANode == null)
				return null;
			return (ServerFolder)ANode.Tag;
		}

		private ServerDoc GetItemDoc(ListViewItem AItem)
		{
			return (ServerDoc)AItem.Tag;
		}

		private ServerDoc GetSelectedDoc()
		{
			if (documentList.SelectedItems.Count == 0)
				return null;
			return GetItemDoc(documentList.SelectedItems[0]);
		}

		private ServerDocItem GetSelectedDocItem()
		{
			if (FileListView.SelectedItems.Count == 0)
				return null;
			return (ServerDocItem)FileListView.SelectedItems[0].Tag;
		}

		private void HandleFolderSelected(object sender, TreeViewEventArgs e)
		{
			// The flat layout always lists the whole project from the root, so picking a folder
			// changes nothing.
			if (isFlatLayout)
				return;
			RefreshDocsList(GetCurrentFolder());
			ShowFolderProperties(GetCurrentFolder());
		}

		private void HandleDocumentSelected(object sender, EventArgs e)
		{
			if (serverProject != null)
				RefreshDocItems(GetSelectedDoc());
		}

		// Fills the document list with the folder's documents; in the flat layout with those of its whole subtree
		// (named by their path), limited to the search results when there are any.
		private void RefreshDocsList(ServerFolder AFolder)
		{
			documentList.BeginUpdate();
			try
			{
				documentList.Items.Clear();
				if (AFolder != null)
					AddFolderDocs(AFolder, "");
				// Without a sorter, items keep the order in which AddFolderDocs added them.
				if (documentList.ListViewItemSorter != null)
					documentList.Sort();
			}
			finally
			{
				documentList.EndUpdate();
			}
			// The previous document selection is gone, so its language items are dropped as well.
			FileListView.Items.Clear();
		}

		private void AddFolderDocs(ServerFolder AFolder, string APath)
		{
			foreach (DocumentListDS.DocumentRow row in AFolder.GetFiles().Document)
			{
				// A null FilterResults means no filter; an empty one hides every document.
				if (FilterResults != null && !FilterResults.Contains(row.DocumentID))
					continue;
				ServerDoc doc = ServerLogic.GetServerDoc(row.DocumentID);
				ListViewItem item = new ListViewItem(APath + doc.GetName());
				item.Tag = doc;
				ShowDocInListItem(item, doc);
				documentList.Items.Add(item);
			}
			// Subfolders are walked only in the flat layout, where each name carries its folder
			// path.
			if (!isFlatLayout)
				return;
			foreach (ProjectTreeDS.FolderRow row in AFolder.GetFolders())
			{
				ServerFolder folder = ServerLogic.GetServerFolder(row);
				// For example, document "logo" in folder "img" under "site" is listed as
				// "site/img/logo".
				AddFolderDocs(folder, APath + folder.GetName() + "/");
			}
		}

		// Reloads the selected folder's subtree and its documents.
		private void RefreshFolderTree()
		{
			TreeNode node = folderTree.SelectedNode;
			if (node == null)
				return;
			LoadFolderNodes(node);
			node.Expand();
			RefreshDocsList(GetCurrentFolder());
		}

		// Shows a document's state in its row of the document list.
		private void ShowDocInListItem(ListViewItem AItem, ServerDoc ADoc)
		{
			ServerDocItem docItem = ADoc.GetDefaultDocItem();
			// This keeps the path prefix up to the last '/' and puts in the current name:
			// "site/img/old" renamed to "new" gives "site/img/new". With no '/', LastIndexOf gives
			// -1 and the prefix is "".
			string name = AItem.Text.Substring(0, AItem.Text.LastIndexOf('/') + 1) + ADoc.GetName();
			ServerDoc template = ADoc.GetTemplate();
			// Clearing the sub-items also drops the item text, so the text is set again. The
			// sub-items that follow must stay in the order of the list's columns.
			AItem.SubItems.Clear();
			AItem.Text = name;
			AItem.SubItems.Add(GetDocumentTypeName(ADoc));
			AItem.SubItems.Add(docItem.GetTitle());
			// An index of -1 is shown as blank.
			AItem.SubItems.Add(ADoc.GetIndex() > -1 ? ADoc.GetIndex().ToString() : "");
			AItem.SubItems.Add(docItem.GetSize().ToString());
			AItem.SubItems.Add(docItem.LockedByName());
			AItem.SubItems.Add(template == null ? "" : template.GetHTTPRef());
			AItem.SubItems.Add(docItem.GetHTTPRef());
			AItem.SubItems.Add(docItem.GetLastModifiedDate().ToString());
			// Image 1 marks a locked document and image 0 an unlocked one.
			AItem.ImageIndex = docItem.LockedByName() != "" ? 1 : 0;
		}

		// Shows a language item's state in its row of the language list.
		private void ShowDocItemInListItem(ListViewItem AItem, ServerDocItem ADocItem)
		{
			AItem.Tag = ADocItem;
			// The text is saved because clearing the sub-items also clears it.
			string language = AItem.Text;
			AItem.SubItems.Clear();
			AItem.Text = language;
			AItem.SubItems.Add(ADocItem.GetTitle());
			AItem.SubItems.Add(ADocItem.GetSize().ToString());
			AItem.SubItems.Add(ADocItem.GetLastModifiedDate().ToString());
			AItem.SubItems.Add(ADocItem.LockedByName());
			AItem.ImageIndex = ADocItem.LockedByName() != "" ? 1 : 0;
		}

		private void HideDocItems()
		{
			FileListView.Items.Clear();
			FileListView.Enabled = false;
		}

		private void ShowDocItems()
		{
			FileListView.Enabled = true;
		}

		private string GetDocumentTypeName(ServerDoc ADoc)
		{
			switch (ADoc.GetDocumentType())
			{
				case DocumentType.HTML: return documentLabel;
				case DocumentType.IWForm: return formLabel;
				case DocumentType.Template: return templateLabel;
				case DocumentType.Variable: return variableLabel;
				case DocumentType.Other: return htmlFileLabel;
				case DocumentType.Binary: return "Binary";
				default: return "Managed Document";
			}
		}

		// A folder can't be dropped on itself or on one of its own subfolders.
		private bool IsInvalidDrop(TreeNode ADropNode, TreeNode ATargetNode)
		{
			// This walks from the target up to the root, so a target inside the dragged subtree is
			// found at any depth.
			for (TreeNode node = ATargetNode; node != null; node = node.Parent)
			{
				if (node == ADropNode)
					return true;
			}
			return false;
		}

		// Editing commands are offered to the project's administrators.
		private bool IsReadOnlyMode()
		{
			return serverProject == null || !serverProject.IsProjectAdmin();
		}

		private int[] GetColumnOrder(ListView AList)
		{
			int[] order = new int[AList.Columns.Count];
			for (int i = 0; i < order.Length; i++)
				order[AList.Columns[i].DisplayIndex] = i;
			return order;
		}

		private void SetColumnOrder(ListView AList, int[] AOrder)
		{
			// A saved order whose length differs from the current column count is ignored.
			if (AOrder == null || AOrder.Length != AList.Columns.Count)
				return;
			for (int i = 0; i < AOrder.Length; i++)
				AList.Columns[AOrder[i]].DisplayIndex = i;
		}

		private void ShowNewDocForm(DocumentType ADocumentType)
		{
			string name = InputBox.ShowInputBox(this, "Enter the name of the new document.", "New Document");
			if (name == "" || GetCurrentFolder() == null)
				return;
			// A name must be unique among both the files and the folders of a folder.
			if (GetCurrentFolder().GetObject(name) != null)
			{
				ShowErrorDialog("A file or folder with the specified name already exists.");
				return;
			}
			GetCurrentFolder().CreateDoc(name, ADocumentType);
			RefreshDocsList(GetCurrentFolder());
		}

		private void HandleToolbarSizeClick(object sender, EventArgs e)
		{
			ToggleToolbarSize(sender == largeButtonsMenuItem);
		}

		private void HandleDocumentTypeClick(object sender, EventArgs e)
		{
			ServerDoc doc = GetSelectedDoc();
			if (doc == null)
				return;
			// The position of the menu item is cast to DocumentType, so the submenu must list the
			// types in enum order.
			doc.SetDocumentType((DocumentType)documentTypeMenuItem.MenuItems.IndexOf((MenuItem)sender));
			RefreshSelectedItems(false);
		}

		// Runs a repository action of the back end (1 check consistency, 2 fix errors, 3 mark a folder for
		// deployment) and waits for it, showing its caption.
		private void DoAsyncAction(int AAction, string ACaption)
		{
			// This needs a current project; a null project throws here.
			DoAsyncAction(AAction, GetCurrentProject().ProjectKey, ACaption);
		}

		private void DoAsyncAction(int AAction, int AID, string ACaption)
		{
			int handle = ServerLogic.serviceClient.StartAsyncAction(AAction, AID);
			int status;
			ProgressForm.ShowStatus(ACaption + "...", this);
			try
			{
				// Status 0 means still running. The loop polls every 100 ms, and DoEvents keeps
				// the UI responsive but also lets other handlers run in the meantime.
				while ((status = ServerLogic.serviceClient.GetAsyncActionStatus(handle)) == 0)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
			}
			finally
			{
				// The progress window closes even when starting or polling the action throws.
				ProgressForm.Close();
			}
			// -1 is failure; any other nonzero status counts as done.
			if (status == -1)
				ShowErrorDialog(ACaption + " failed.");
			else
				ShowInfoDialog(ACaption + " done.");
		}

		private void HandleAboutClick(object sender, EventArgs e)
		{
			using (AboutForm about = new AboutForm())
				about.ShowDialog(this);
		}

		// Adds the selected document's item in the language of the addLanguageMenuItem item.
		private void HandleAddLanguageClick(object sender, EventArgs e)
		{
			ServerDoc doc = GetSelectedDoc();
			if (doc == null)
				return;
			// The Tag holds the language ID that SetCurrentProject parsed.
			doc.AddDocItem((int)((MenuItemWithTag)sender).Tag);
			RefreshDocItems(doc);
		}
	}
}
