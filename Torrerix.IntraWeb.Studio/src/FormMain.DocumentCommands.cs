/*
 * Event handlers of the main form for document, folder, template, lock and layout commands, plus
 * small classes that hold connection names and normalized server URLs. Most handlers read the
 * current project, folder or selected document through GetCurrentProject, GetCurrentFolder,
 * GetSelectedDoc and GetSelectedDocItem, call into those objects or ServerLogic.serviceClient,
 * then refresh the list or tree. External editing runs as a cycle: OpenInExternalEditor locks an
 * item, writes it to a file and records it in FExternalEditors; CommitExternalEdit reads the file
 * back, while the Unlock handlers drop the edit, and both release the lock and remove the record.
 * Longer server jobs go through DoAsyncAction with a numeric action code and status text, and
 * batch edits are bracketed by SetBusy and SetIdle.
 */
using System;
using System.Windows.Forms;
using ADOPlus;
using Torrerix.IntraWeb.Studio.WebService;
using Torrerix.IntraWeb.Studio.HTMLEditor;
using System.Collections.Specialized;
using Torrerix.Base;
namespace Torrerix.IntraWeb.Studio
{
  public partial class FormMain : FormTemplate
  {
    #region Menu events

    private void OpenDefaultDeploy(object sender, System.EventArgs e)
    {
      // Does nothing without a current project; otherwise it warns when no default deployment
      // exists or its StartUrl is empty, and only launches the URL through Shell.Execute when both
      // are set.
      if(GetCurrentProject() != null) 
      {
        DeployInfo di=GetCurrentProject().GetDefaultDeploy();
        if (di != null)
        {
          if (di.StartUrl != "")
          {
            Shell.Execute(GetCurrentProject().GetDefaultDeploy().StartUrl);
          }
          else
            System.Windows.Forms.MessageBox.Show("You didn't set a start location for the default deployment location.","Warning");
        }
        else
          System.Windows.Forms.MessageBox.Show("You didn't set a default deployment location.","Warning");
      }
    }

		#endregion

		#region Tree & List controls events

		private void UpdateRootMenuVisibility(object sender, System.EventArgs e)
		{
			Torrerix.Base.TreeView tree;
			tree = folderTree;
			// The root menu item is shown only while the first top-level node of the folder tree
			// is selected.
			if(tree.SelectedNode == tree.Nodes[0])
				RootMenuItem.Visible = true;
			else
				RootMenuItem.Visible = false;
		}

		private void OnEnterKeyPressed(object sender, KeyPressEventArgs e)
		{
			// Pressing Enter in the list opens the document through the same path as the edit
			// command.
			if(e.KeyChar == (char) Keys.Enter)
				OnEditDocumentClick(sender, e);
		}

		private void ApplyTemplateToSelected(object sender, System.EventArgs e)
		{
			int TemplateID;
			TemplateID = ExternalTemplatePicker.PickTemplate(this, GetCurrentProject().ProjectKey);
			// Any value other than -1 from the picker is treated as a chosen template id.
			if(TemplateID != -1) 
			{
				try 
				{
					SetBusy();
					// The inner finally restores the idle state before the outer catch reports an
					// error, so the form never stays busy after a failure.
					try 
					{
						// The template is fetched once and then applied to every selected item.
						ServerDoc template = GetCurrentProject().GetTemplate(TemplateID);
						for(int i=0; i < documentList.Items.Count; i++)
						{
							if (documentList.Items[i].Selected)
							{
								ServerDoc doc = (ServerDoc)documentList.Items[i].Tag;
								// Only managed documents take a template; other selected items are
								// skipped without notice.
								if (doc.GetDocumentType() == DocumentType.ManagedDoc)
								{
									doc.SetTemplate(template);
								}
							}
						}
						RefreshSelectedItems(false);
					}
					finally
					{
						SetIdle();
					}
				}
				catch(Exception Ex) 
				{
					ShowError(Ex);
				}
			}
		}


		#endregion

		#region toolbar events

		private void CheckConsistency(object sender, System.EventArgs e)
		{
			DoAsyncAction(1, "Checking consistency");
		}

		private void ImportFolderClick(object sender, System.EventArgs e)
		{
			try 
			{
				// Clearing the path keeps the dialog from starting at the previous choice.
				ImportFolderDialog.SelectedPath = "";
				if (ImportFolderDialog.ShowDialog(this) == DialogResult.OK) 
				{
					// The chosen folder is imported beneath the current folder, and the tree is
					// rebuilt so the new subfolders appear.
					GetCurrentFolder().ImportFolder(ImportFolderDialog.SelectedPath);
					RefreshFolderTree();
				}

			}
			catch(Exception Ex) 
			{
				ShowError(Ex);
			}
		}

		private void UpdateMenuItemsEnabled(object sender, System.EventArgs e)
		{
			IWSStringDictionary DocItemList;
			DocItemList = GetSelectedDoc().GetDocItemList();

			foreach (MenuItem mi in addLanguageMenuItem.MenuItems)
			{
				// GetKeyByValue returns null when no item has this language name, so a language
				// already present in the document is disabled and cannot be added twice.
				mi.Enabled = DocItemList.GetKeyByValue(mi.Text) == null;
			}
		}

		private void ResizeListView(object sender, System.EventArgs e)
		{
			// The list fills whatever height the toolbar, splitter, stored language list height
			// and status bar leave; for example 600 - 28 - 4 - 150 - 22 gives 396.
			documentList.Height = ClientSize.Height - MainToolBar.Height - ContentSplitter.Height - SettingsManager.LanguageListHeight - StatusInfoBar.Height;
		}

		private void SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Storing the tab control height here is what ResizeListView later subtracts, so the
			// list and language panel stay in step after the splitter is dragged.
			SettingsManager.LanguageListHeight = MainTabControl.Height;
		}

		#endregion

		// Editor options events
		private void CommitExternalEdit(ServerDocItem currentDocItem)
		{
			// The same path GetExternalEditPath gave OpenInExternalEditor is read back here, so
			// both must resolve to the same file for the edit to be saved.
			string DocFile = GetExternalEditPath(currentDocItem);

			try 
			{
				// If reading the file fails, the finally block still releases the lock and drops
				// the tracking entry, and the exception goes on to the caller.
				currentDocItem.SetContentFromFile(DocFile);
			}
			finally 
			{
				currentDocItem.UnLock();
				FExternalEditors.Remove(currentDocItem);
			}
		}

		private void CommitDefaultDoc(object sender, System.EventArgs e)
		{
			// Commits the external edit of the selected document's default item, then refreshes so
			// the lock state shown in the list is updated.
			CommitExternalEdit(GetSelectedDoc().GetDefaultDocItem());
			RefreshSelectedItems(false);
		}

		private void CommitSelectedDoc(object sender, System.EventArgs e)
		{
			CommitExternalEdit(GetSelectedDocItem());
			RefreshSelectedItems(false);
		}

		private void UnlockDefaultDoc(object sender, System.EventArgs e)
		{
			// Unlocking discards the external edit: the file is not read back, but the lock and
			// the tracking entry are removed as in a commit.
			ServerDocItem currentDocItem = GetSelectedDoc().GetDefaultDocItem();
			currentDocItem.UnLock();
			FExternalEditors.Remove(currentDocItem);
			RefreshSelectedItems(false);
		}

		private void UnlockSelectedDoc(object sender, System.EventArgs e)
		{
			ServerDocItem currentDocItem = GetSelectedDocItem();
			currentDocItem.UnLock();
			FExternalEditors.Remove(currentDocItem);
			RefreshSelectedItems(false);
		}

		private void EditDefaultDocExternally(object sender, System.EventArgs e)
		{
			// Passing true asks EditDocument for the external editor instead of the built-in one.
			EditDocument(GetSelectedDoc().GetDefaultDocItem(), true);
		}

		private void EditSelectedDocExternally(object sender, System.EventArgs e)
		{
			EditDocument(GetSelectedDocItem(), true);
		}

		private void ShowEditorsForm(object sender, System.EventArgs e)
		{
			EditorsForm settingsForm;
			settingsForm = new EditorsForm();
			settingsForm.ShowDialog();
		}

		private void ConfirmForceUnlock(ServerDocItem currentDocItem)
		{
			String LockString;

			// LockedByName supplies the lock owner shown in the question.
			LockString = "Locked by " + currentDocItem.LockedByName() + ". Do you want to remove the lock?";

			// Yes is the default button, so pressing Enter confirms removing the lock.
			System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(this, LockString, "Warning!", MessageBoxButtons.YesNo, MessageBoxIcon.Question , MessageBoxDefaultButton.Button1);
			if (dr == System.Windows.Forms.DialogResult.Yes)
			{
				// The list is refreshed only when the lock was removed; answering No leaves
				// everything unchanged.
				currentDocItem.UnLock();
				RefreshSelectedItems(false);
			}
		}

		private void ConfirmForceUnlockDefault(object sender, System.EventArgs e)
		{
			ConfirmForceUnlock(GetSelectedDoc().GetDefaultDocItem());
		}
		
		private void ConfirmForceUnlockSelected(object sender, System.EventArgs e)
		{
			ConfirmForceUnlock(GetSelectedDocItem());
		}

	  private void OnNameKeyPressed(object sender, KeyPressEventArgs e)
	  {
      // Enter in the name field opens the document the same way as the edit command.
      if (e.KeyChar == (char) Keys.Enter)
        OnEditDocumentClick(sender, e);
    }

    private void UpdateUserInfoMenu(object sender, EventArgs e)
    {
	    // The menu item's enabled state simply mirrors whether the server allows changing user
	    // info.
	    if (ServerLogic.GetCanChangeUserInfo() == false)
	    {
		    this.UserInfoMenuItem.Enabled = false;
	    }
	    else
	    {
		    this.UserInfoMenuItem.Enabled = true;
	    }
    }

    private void SortByColumn(object sender, ColumnClickEventArgs e)
    {
      // Setting the ListViewItemSorter property immediately sorts the 
      // ListView using the ServerDocItemComparer.
      this.FileListView.ListViewItemSorter = new ServerDocItemComparer(e.Column);
      FileListView.Sort();
    }

    private String GetBaseDirectory()
    {
      String s = AppDomain.CurrentDomain.BaseDirectory;
      // Appends a backslash only when missing, so "C:\App" and "C:\App\" both return "C:\App\".
      if (!s.EndsWith(@"\"))
        s = s + @"\";
      return s;
    }

    private void OpenDocumentation(object sender, System.EventArgs e)
    {
      // Opens the online documentation in the default handler for the address.
      Shell.Execute("http://docs.example/IWS/docs/");
    }

    #region Service Events

    private void CreateNewHtmlFile(object sender, EventArgs e)
    {
      string baseName, tempName;
      // Formatting with an empty suffix gives the plain default name, tried first.
      baseName = String.Format(DefaultFileNameFormat, "");
      tempName = baseName;

      //check if the default name exists, in first place
      if (GetCurrentFolder().GetObject(tempName) != null) 
      {
        //if it exists, then create a numbered copy name
        int i = 1;
        string tempNum;

        //find first unoccupied number
        do 
        {
          tempNum = " Copy (" + i.ToString() + ")";
          tempName = String.Format(DefaultFileNameFormat, tempNum);
          i++;          
        } while (GetCurrentFolder().GetObject(tempName) != null);

        // Rebuilding with i - 1 reproduces the last tried name, the first free one.
        baseName = String.Format(DefaultFileNameFormat, " Copy (" + (i-1).ToString() + ")");
      }

      ListViewItem itm = new ListViewItem(baseName);
      // The document is created on the server at once as type Other, and the list item keeps it in
      // Tag for later handlers.
      itm.Tag = GetCurrentFolder().CreateDoc(baseName, DocumentType.Other);
      itm.ImageIndex = 0;

      documentList.Items.Add(itm);
      ShowDocInListItem(itm, (ServerDoc)itm.Tag);

      // Starting a label edit lets the user rename the new file immediately.
      itm.BeginEdit();
    }

    // Edit events
    private void OpenInViewer(ServerDocItem currentDocItem)
    {
      string tempdir;
      // The item is exported to a temporary file, which is what the viewer opens.
      string filename = ExportTempFile(currentDocItem, true, out tempdir);

      try
      {
        // A failure to start the viewer is shown as a warning rather than raised.
        Shell.Open(filename);
      }
      catch(Exception)
      {
        MessageBox.Show(this, "An error occurred when starting the external viewer.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);        
      }
    }

    private void OpenInExternalEditor(ServerDocItem currentDocItem)
    {      
      // Nothing happens when the lock cannot be taken, so two users cannot edit the same item
      // externally.
      if (currentDocItem.Lock() == true)
      {
        try
        {
          // Refreshing first shows the new lock in the list before the editor starts.
          this.RefreshSelectedItems(false);

          string filename = GetExternalEditPath(currentDocItem);
          // The deploy form of the content is written to the edit path that CommitExternalEdit
          // later reads back.
          currentDocItem.GetContentAsFile(OutputType.Deploy, filename);
          Shell.Edit(filename);
          // Tracking the item records an open external edit that a commit or unlock will end.
          FExternalEditors.Add(currentDocItem);
        }
        catch(Exception)
        {
          // On any failure the lock taken above is released so the item is not left locked.
          currentDocItem.UnLock();
          MessageBox.Show(this, "An error occurred when trying to open the editor.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);        
          this.RefreshSelectedItems(false);
        }
      }
    }

    #region In-Repository Events


    private void ViewSelectedDoc(object sender, System.EventArgs e)
    {
      OpenInViewer(GetSelectedDocItem());
    }

    private void EditSelectedDoc(object sender, System.EventArgs e)
    {
      OpenInExternalEditor(GetSelectedDocItem());
    }

    private void ViewDefaultDoc(object sender, System.EventArgs e)
    {
      OpenInViewer(GetSelectedDoc().GetDefaultDocItem());
    }

    private void EditDefaultDoc(object sender, System.EventArgs e)
    {
      OpenInExternalEditor(GetSelectedDoc().GetDefaultDocItem());
    }

    private void ReloadServerLogic(object sender, System.EventArgs e)
    {
      // Reloads the service client's data from the server.
      ServerLogic.serviceClient.Refresh();
    }
    #endregion

    #endregion

		#region Menu Events

    private void FixRepositoryErrors(object sender, System.EventArgs e)
    {
      // Runs the repository fix in the background under action code 2, reporting the given text.
      DoAsyncAction(2, "Fixing Repository errors");
    }


    private void ClearSelectedTemplates(object sender, System.EventArgs e)
    {
      try 
      {
        SetBusy();
        try
        {
          for(int i = 0; i < documentList.Items.Count; i++)
            if (documentList.Items[i].Selected)
            {
              ServerDoc doc = (ServerDoc)documentList.Items[i].Tag;
              if (doc.GetDocumentType() == DocumentType.ManagedDoc)
                doc.SetTemplate(null);
            }
          RefreshSelectedItems(false);
        }
        finally
        {
          SetIdle();
        }
      }
      catch(Exception Ex) 
      {
        ShowError(Ex);
      }
    }

    private void MoveFolderToProject(object sender, System.EventArgs e)
    {
      MoveFolderToProjectForm Dlg = new MoveFolderToProjectForm();
      DialogResult res = Dlg.ShowDialog();
      if (res == DialogResult.OK)
      {
        // After the server moves the folder, the project tree is reloaded from the root and the
        // root is selected, because the former current folder no longer belongs to this project.
        ServerLogic.serviceClient.MoveFolderToProject( GetCurrentFolder().FolderId, Dlg.ProjectID, Dlg.FolderName);
        GetCurrentFolder().RefreshProjectTree();
        LoadFolderNodes(folderTree.Nodes[0]);
        folderTree.SelectedNode = folderTree.Nodes[0];
      }
    }

    private void MarkFolderForDeployment(object sender, System.EventArgs e)
    {
      // The current folder's id goes with action code 3 so the background job knows which folder
      // to mark.
      DoAsyncAction(3, GetCurrentFolder().FolderId, "Marking folder for deployment");
    }

    private void ReorderPages(object sender, System.EventArgs e)
    {
      PropertiesForm.ShowReorderPage(this, GetCurrentFolder());
      // The list is reloaded after the dialog whether or not the order changed.
      RefreshDocsList(GetCurrentFolder());
    }

    private void CreateNewItem(object sender, System.EventArgs e)
    {
      NewItemForm Dlg = new NewItemForm();
      Dlg.Folder = GetCurrentFolder();
      // Alphabetically ordered folders fix positions themselves; otherwise a position can only be
      // chosen when a document is selected to place against.
      if (GetCurrentFolder().GetFileOrderAlphabetical())
        Dlg.AllowPosition = false;
      else
        Dlg.AllowPosition = GetSelectedDoc() != null;
      // Folders deployed as RSS ask the dialog to default to today's date.
      Dlg.UseTodaysDate = GetCurrentFolder().GetDeployRSS();

      if (Dlg.ShowDialog(this) != DialogResult.OK)
        return;

      if (Dlg.Filename == "")
      {
        ShowErrorDialog("Please specify a name.");
        return;
      }

      // GetObject matches both files and folders, so a name already used by either is refused.
      if (GetCurrentFolder().GetObject(Dlg.Filename) != null)
      {
        ShowErrorDialog("A file or folder with the specified name already exists.");
        return;
      }

      ServerDoc doc = null;
      switch (Dlg.InsertPosition)
      {
        // After and Before dereference the selected document's index, so they need a selected
        // document; Last and Sorted make the same call with -1 and First passes 1.
        case FileInsertPosition.After:
          doc = GetCurrentFolder().CreateDoc(Dlg.Filename, Dlg.DocumentType, Dlg.Title, GetSelectedDoc().GetIndex() + 1);
          break;
        case FileInsertPosition.Last:
          doc = GetCurrentFolder().CreateDoc(Dlg.Filename, Dlg.DocumentType, Dlg.Title, -1);
          break;
        case FileInsertPosition.Sorted:
          doc = GetCurrentFolder().CreateDoc(Dlg.Filename, Dlg.DocumentType, Dlg.Title, -1);
          break;
        case FileInsertPosition.First:
          doc = GetCurrentFolder().CreateDoc(Dlg.Filename, Dlg.DocumentType, Dlg.Title, 1);
          break;
        case FileInsertPosition.Before:
          doc = GetCurrentFolder().CreateDoc(Dlg.Filename, Dlg.DocumentType, Dlg.Title, GetSelectedDoc().GetIndex());
          break;
      }

      RefreshDocsList(GetCurrentFolder());
      // The list is refreshed even when no branch created a document; only then does the method
      // stop.
      if (doc == null)
        return;

      foreach (ListViewItem itm in documentList.Items)
      {
        // The new document is selected by matching its name against item text, taking the first
        // match.
        if (itm.Text == doc.GetName())
        {
          itm.Selected = true;
          break;
        }
      }

      // When requested, the new document's default item is opened in the editor right away.
      if (Dlg.OpenItem)
        EditDocument(doc.GetDefaultDocItem());
    }

		private void NewManagedDocument(object sender, System.EventArgs e)
		{
      ShowNewDocForm(DocumentType.ManagedDoc);
		}


    #endregion

    #region List events

    private void SelectLayoutMenu(object sender, System.EventArgs e)
    {
      // The clicked item is checked and the other cleared; a sender that is neither leaves the
      // checks as they are.
      if (sender == FlatLayoutMenuItem) 
      {
        FlatLayoutMenuItem.Checked = true;
        TreeLayoutMenuItem.Checked = false;
      } 
      else 
      {
        if (sender == TreeLayoutMenuItem) 
        {
          FlatLayoutMenuItem.Checked = false;
          TreeLayoutMenuItem.Checked = true;
        }
      }
      // Changing layout drops any active filter before the list is rebuilt.
      FilterResults = null;
      SetFlatLayout(FlatLayoutMenuItem.Checked);
    }

    private void FilterDocuments(object sender, System.EventArgs e)
    {
      String NewFilter = InputBox.ShowInputBox(this, "Enter the filter (e.g. event code), and press RETURN.", "Filter");
      // An empty entry leaves the current list and filter untouched.
      if (NewFilter != "") 
      {
        SetBusy();
        try 
        {
          //clear internal list and put new values instead
          FilterResults = new HybridDictionary();
          // Ids come from a CONTENT search of the current project with the entered text.
          int[] res = ServerLogic.serviceClient.SearchDocumentIds(GetCurrentProject().ProjectKey, "CONTENT", NewFilter);
          foreach (int i in res)
          {
            FilterResults.Add(i, null);
          }

          //Show results
          SetFlatLayout(true);
          //Display checks
          FlatLayoutMenuItem.Checked = true;
          TreeLayoutMenuItem.Checked = true;
        }
        finally 
        {
          // The idle state is restored even when the search fails, and the exception then goes on
          // to the caller.
          SetIdle();
        }
      }
    }


    private void MoveDocument(object sender, System.EventArgs e)
    {
      // The selected document is moved into the current folder on the server, and the list is
      // reloaded to show the result.
      ServerLogic.serviceClient.MoveDocument(GetSelectedDoc().DocumentKey, GetCurrentFolder().FolderId);
      this.RefreshDocsList(GetCurrentFolder());
    }

    #endregion

    #region Window Events

    private void UpdateFolderMenus(object sender, System.EventArgs e)
    {
      bool NewEnable;
      // The item, folder and folder-options menus are enabled together, only while a current
      // folder exists.
      this.ItemMenuItem.Enabled = NewEnable = GetCurrentFolder() != null;
      this.FolderMenuItem.Enabled = NewEnable;
      this.FolderOptionsMenuItem.Enabled = NewEnable;
    }

    private void BlockLockedRename(object sender, LabelEditEventArgs e)
    {
      // Any non-empty lock owner on the default item cancels the rename and tells the user why.
      e.CancelEdit = GetItemDoc(documentList.Items[e.Item]).GetDefaultDocItem().LockedByName() != "";
      if (e.CancelEdit)
      {
        ShowInfoDialog("You can't rename this document because it's locked.");
      }
    }

    private void OnDragOver(object sender, System.Windows.Forms.DragEventArgs e)
    {
      // Bit 8 of KeyState is the Ctrl key, so holding Ctrl while dragging copies and a plain drag
      // moves.
      if ((e.KeyState & 8) == 8) 
      {
        e.Effect = DragDropEffects.Copy;
      } 
      else 
      {
        e.Effect = DragDropEffects.Move;
      }
    }

    #endregion

    private void ShowTipOfDay(object sender, System.EventArgs e)
    {
      formTipDay diag = new formTipDay();
      diag.ShowDialog(this);
    }

#region Properties and static fields
    private static string CachedText = @"Software\Torrerix\IntraWeb Studio";
    private static ServerLogic ServerLogicCache = null;      
    private static string LastFilterText = null;
    public static string TempDir = "";
#endregion

    private struct LVCOLUMN
    {
      public uint mask;
      public int fmt;
      public int cx;
      public string pszText;
      public int cchTextMax;
      public int iSubItem;
      public int iImage;
      public int iOrder;
    }
  }

  public class Connection
  {
    public string Name;
  }

  public class WebServiceConnection : Connection
  {
    private string FURL;

    public static string FixupServerUrl(string AServer)
    {      
      if (AServer.EndsWith("?wsdl") == true)
      {
        AServer = AServer.Substring(0, AServer.Length - "?wsdl".Length);
      }

      if (!AServer.EndsWith("/")) 
        AServer = AServer + "/";

      // IndexOf gives -1 when no scheme is present and 0 when the text starts with "://"; both
      // cases get the prefix.
      if (AServer.IndexOf("://") <= 0) 
        AServer = "http://" + AServer;

      return AServer;
    }

	  /// <summary>
	  /// The setter stores the normalized form, so the getter returns the fixed-up URL, or null
	  /// before any value is set.
	  /// </summary>
	  public String Url 
    {
      get 
      {
        return FURL;
      }
      set 
      {
        FURL = FixupServerUrl( value );
      }
	  }    
  }

  public class WebServiceConnectionFromRegistry : WebServiceConnection
  {
  }

  public class PersonalConnection : Connection
  {
    /// <summary>
    /// Only the display name is stored, in the Name field inherited from Connection.
    /// </summary>
    public PersonalConnection(string AName)
    {
      Name = AName;
    }
  }
}
