/*
 * Event handlers for the main window's menus, document list, folder tree and closing, working on
 * the current project, folder and selected document through FormMain helpers such as
 * GetCurrentProject, GetCurrentFolder and GetSelectedDoc. UpdateMenuState and UpdateEditMenuState
 * recompute which items show or are enabled from the selection, the read-only mode, the flat
 * layout flag and the lock owner, so menu state follows the current selection. The closing handler
 * and the menu state both read the shared FEditors and FExternalEditors lists. Closing settles
 * open editors and the current user's locks before the configuration and settings are saved.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torrerix.Base;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	public partial class FormMain : Torrerix.Base.FormTemplate
	{
		/// <summary>
		/// Blocks closing while any open editor window is still visible, then offers to release the
		/// current user's locks. The configuration and settings are saved only when the close goes
		/// ahead.
		/// </summary>
		private void HandleFormClosing( System.Object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Walks backwards so that RemoveAt does not shift entries that have not been checked
			// yet; editors whose form is null or hidden are dropped as finished.
			for (int c = FEditors.Count - 1; c >= 0; c--)
			{
				if (((DataProvider) FEditors[c]).Form == null)
				{
					this.FEditors.RemoveAt(c);
				}
				else if (!((DataProvider) FEditors[c]).Form.Visible)
				{
					this.FEditors.RemoveAt(c);
				}
			}

			// Any editor left here has a visible form, so the close is cancelled and the user is
			// warned.
			if (FEditors.Count > 0)
			{
				MessageBox.Show(this, string.Intern(StringDecoder.Decrypt("", 2014015839)), string.Intern(StringDecoder.Decrypt("", 1645193148)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
				return ;
			}

			// Keeps only the external documents whose lock holder matches the current user name,
			// compared case-insensitively; locks held by others are not this user's to release.
			for (int index = FExternalEditors.Count - 1; index >= 0; index--)
			{
				if (((Torrerix.IntraWeb.Studio.ServerDocItem) FExternalEditors[index]).LockedByName().ToLower() != Torrerix.IntraWeb.Studio.ServerLogic.GetUserName().ToLower())
				{
					this.FExternalEditors.RemoveAt(index);
				}
			}

			if (FExternalEditors.Count > 0)
			{
				// The default button is No, so pressing Enter keeps the application open.
				DialogResult winDlgResult = MessageBox.Show(this, "You still have documents locked, are you sure you want to close? Closing now will unlock your locked documents.", string.Intern(StringDecoder.Decrypt("", 766922937)), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				if (winDlgResult == DialogResult.No)
				{
					e.Cancel = true;
					return ;
				}

				// An exception from one UnLock is swallowed so the remaining documents are still
				// unlocked and closing continues.
				for (int index = FExternalEditors.Count - 1; index >= 0; index--)
				{
					try 
					{
						((Torrerix.IntraWeb.Studio.ServerDocItem) FExternalEditors[index]).UnLock();
					}
					catch 
					{
					}
				}
			}

			// Reached only when nothing cancelled the close.
			this.SaveConfig();
			SettingsManager.SaveSettings();
		}

		private void HandleExitClick( System.Object sender, System.EventArgs e )
		{
			// Application.Exit asks each open form to close, so a closing handler that sets Cancel
			// can stop the exit.
			System.Windows.Forms.Application.Exit();
		}

		private void HandlePlaceholderClick( System.Object sender, System.EventArgs e )
		{
		}

		private void HandleDeployClick( System.Object sender, System.EventArgs e )
		{
			// With no default deployment, the user is warned and sent to the deployment locations
			// dialog; the deploy is not retried afterwards.
			Torrerix.IntraWeb.Studio.WebService.DeployInfo d = this.GetCurrentProject().GetDefaultDeploy();
			if (d == null)
			{
				ShowWarningDialog("No deployment locations have been defined yet. Please define one first.");
				HandleDeploymentLocationsClick(sender, e);
			}
			else
			{
				DeploySelectForm.Deploy(this, this.GetCurrentProject());
			}
		}

		private void HandleHelpClick( System.Object sender, System.EventArgs e )
		{
			Shell.Execute(string.Intern(StringDecoder.Decrypt("", 969344515)));
		}

		private void HandleOpenFileClick( System.Object sender, System.EventArgs e )
		{
			// Every selected file name is imported into the current folder, and the list is then
			// rebuilt from that folder so the new documents appear.
			if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.ImportFiles(this.GetCurrentFolder(), this.openFileDialog.FileNames);
				this.RefreshDocsList(this.GetCurrentFolder());
			}
		}

		/// <summary>
		/// Sets context menu visibility from the selected document. With no selection, only
		/// folder-level actions stay visible; the actions for creating items and reordering pages
		/// also need a non-flat layout.
		/// </summary>
		private void UpdateMenuState( System.Object sender, System.EventArgs e )
		{
			ServerDoc doc = this.GetSelectedDoc();
			if (doc == null)
			{
				this.listNewItemMenuItem.Visible = !this.isFlatLayout;
				this.openCopyMenuItem.Visible = false;
				this.deleteSeparatorMenuItem.Visible = false;
				this.newHtmlFileMenuItem.Visible = !this.isFlatLayout;
				this.renameSeparatorMenuItem.Visible = false;
				this.importMenuItem.Visible = true;
				this.listEditExternallyMenuItem.Visible = false;
				this.listEditMenuItem.Visible = false;
				this.documentTypeMenuItem.Visible = false;
				this.listReorderPagesMenuItem.Visible = !this.isFlatLayout;
				this.listDeleteMenuItem.Visible = false;
				this.propertiesMenuItem.Visible = false;
				this.listSearchMenuItem.Visible = true;
				this.applyTemplateMenuItem.Visible = false;
				this.unlockMenuItem.Visible = false;
				this.commitChangesMenuItem.Visible = false;
				this.viewDocumentMenuItem.Visible = false;
				this.editInProgramMenuItem.Visible = false;
				this.clearTemplateMenuItem.Visible = false;
				this.listRenameMenuItem.Visible = false;
				this.moveToCurrentFolderMenuItem.Visible = false;
				this.forceUnlockMenuItem.Visible = false;
				return ;
			}

			this.listNewItemMenuItem.Visible = false;
			this.openCopyMenuItem.Visible = true;
			this.deleteSeparatorMenuItem.Visible = !this.IsReadOnlyMode();
			this.newHtmlFileMenuItem.Visible = false;
			this.importMenuItem.Visible = false;
			// Commit is offered only while the document's default item is in FExternalEditors,
			// meaning it is being edited externally.
			this.commitChangesMenuItem.Visible = this.FExternalEditors.IndexOf(doc.GetDefaultDocItem()) != -1;
			// Edit is hidden in read-only mode and while the external edit is pending commit;
			// editing externally also requires a type other than Other.
			this.listEditMenuItem.Visible = !this.IsReadOnlyMode() && !this.commitChangesMenuItem.Visible;
			this.listEditExternallyMenuItem.Visible = this.listEditMenuItem.Visible && doc.GetDocumentType() != Torrerix.IntraWeb.Studio.WebService.DocumentType.Other;
			this.listDeleteMenuItem.Visible = !this.IsReadOnlyMode();
			this.propertiesMenuItem.Visible = true;
			this.listSearchMenuItem.Visible = false;
			this.renameSeparatorMenuItem.Visible = true;
			this.listRenameMenuItem.Visible = !this.isFlatLayout;
			this.moveToCurrentFolderMenuItem.Visible = this.isFlatLayout;

			// In read-only mode Clear Template is always shown; otherwise only when the document
			// has a template.
			if (this.IsReadOnlyMode())
			{
				this.clearTemplateMenuItem.Visible = true;
			}
			else
			{
				this.clearTemplateMenuItem.Visible = doc.GetTemplate() != null;
			}

			// A non-empty lock holder name makes the unlock items relevant. Unlock is shown to the
			// holder only (case-insensitive), and Force Unlock only when GetIsDBAdmin returns 1.
			if (doc.GetDefaultDocItem().LockedByName() != "")
			{
				this.unlockMenuItem.Visible = doc.GetDefaultDocItem().LockedByName().ToLower() == ServerLogic.GetUserName().ToLower();
				this.forceUnlockMenuItem.Visible = ServerLogic.GetIsDBAdmin() == 1;
			}
			else
			{
				this.unlockMenuItem.Visible = false;
				this.forceUnlockMenuItem.Visible = false;
			}

			this.documentTypeMenuItem.Visible = true;
			this.listReorderPagesMenuItem.Visible = false;
			// Apply Template is offered in read-only mode, or for HTML and ManagedDoc documents.
			this.applyTemplateMenuItem.Visible = this.IsReadOnlyMode() || doc.GetDocumentType() == Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML || doc.GetDocumentType() == Torrerix.IntraWeb.Studio.WebService.DocumentType.ManagedDoc;

			// Checks exactly one type item to match the document type; a type not listed here
			// leaves the previous checks unchanged.
			switch (doc.GetDocumentType())
			{
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.ManagedDoc:
					this.typeHtmlMenuItem.Checked = false;
					this.typeIWFormMenuItem.Checked = false;
					this.typeBinaryMenuItem.Checked = false;
					this.typeOtherMenuItem.Checked = false;
					this.typeTemplateMenuItem.Checked = false;
					this.typeVariableMenuItem.Checked = false;
					this.typeManagedDocMenuItem.Checked = true;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Variable:
					this.typeHtmlMenuItem.Checked = false;
					this.typeIWFormMenuItem.Checked = false;
					this.typeBinaryMenuItem.Checked = false;
					this.typeOtherMenuItem.Checked = false;
					this.typeTemplateMenuItem.Checked = false;
					this.typeVariableMenuItem.Checked = true;
					this.typeManagedDocMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Other:
					this.typeHtmlMenuItem.Checked = false;
					this.typeIWFormMenuItem.Checked = false;
					this.typeBinaryMenuItem.Checked = false;
					this.typeOtherMenuItem.Checked = true;
					this.typeTemplateMenuItem.Checked = false;
					this.typeVariableMenuItem.Checked = false;
					this.typeManagedDocMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Template:
					this.typeHtmlMenuItem.Checked = false;
					this.typeIWFormMenuItem.Checked = false;
					this.typeBinaryMenuItem.Checked = false;
					this.typeOtherMenuItem.Checked = false;
					this.typeTemplateMenuItem.Checked = true;
					this.typeVariableMenuItem.Checked = false;
					this.typeManagedDocMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML:
					this.typeHtmlMenuItem.Checked = true;
					this.typeIWFormMenuItem.Checked = false;
					this.typeBinaryMenuItem.Checked = false;
					this.typeOtherMenuItem.Checked = false;
					this.typeTemplateMenuItem.Checked = false;
					this.typeVariableMenuItem.Checked = false;
					this.typeManagedDocMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.IWForm:
					this.typeHtmlMenuItem.Checked = false;
					this.typeIWFormMenuItem.Checked = true;
					this.typeBinaryMenuItem.Checked = false;
					this.typeOtherMenuItem.Checked = false;
					this.typeTemplateMenuItem.Checked = false;
					this.typeVariableMenuItem.Checked = false;
					this.typeManagedDocMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Binary:
					this.typeHtmlMenuItem.Checked = false;
					this.typeIWFormMenuItem.Checked = false;
					this.typeBinaryMenuItem.Checked = true;
					this.typeOtherMenuItem.Checked = false;
					this.typeTemplateMenuItem.Checked = false;
					this.typeVariableMenuItem.Checked = false;
					this.typeManagedDocMenuItem.Checked = false;
					break;
			}

			// HTML, Template and Variable documents ask the shell about one fixed name, not the
			// document's own name; other listed types use the document name. IWForm hides both
			// actions, and an unlisted type keeps the previous visibility.
			switch (doc.GetDocumentType())
			{
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Template:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Variable:
					this.viewDocumentMenuItem.Visible = Shell.CanOpen(string.Intern(StringDecoder.Decrypt("", 677992619)));
					this.editInProgramMenuItem.Visible = Shell.CanEdit(string.Intern(StringDecoder.Decrypt("", 779676651)));
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.IWForm:
					this.viewDocumentMenuItem.Visible = false;
					this.editInProgramMenuItem.Visible = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Binary:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Other:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.ManagedDoc:
					this.viewDocumentMenuItem.Visible = Shell.CanOpen(doc.GetName());
					this.editInProgramMenuItem.Visible = Shell.CanEdit(doc.GetName());
					break;
			}
		}

		/// <summary>
		/// Creates an HTML document under a name not yet used in the current folder and starts an
		/// in-place rename so the user can retitle it.
		/// </summary>
		private void HandleAddDocumentClick( System.Object sender, System.EventArgs e )
		{
			string docName = string.Format(string.Intern(StringDecoder.Decrypt("", 1354118399)), "");
			if (this.GetCurrentFolder().GetObject(docName) != null)
			{
				// Counts up from 1 until GetObject returns null for the probed name; for example,
				// if the probes for 1 and 2 exist, i ends at 3 and the final name is built with 3.
				int i = 1;
				while (this.GetCurrentFolder().GetObject(string.Format(string.Intern(StringDecoder.Decrypt("", 61174633)), string.Intern(StringDecoder.Decrypt("", 1364225462)) + i.ToString() + string.Intern(StringDecoder.Decrypt("", 1446158261)))) != null)
				{
					i = i + 1;
				}
				docName = string.Format(string.Intern(StringDecoder.Decrypt("", 1341174638)), string.Intern(StringDecoder.Decrypt("", 302749832)) + i.ToString() + string.Intern(StringDecoder.Decrypt("", 1435831832)));
			}

			System.Windows.Forms.ListViewItem newItem = new System.Windows.Forms.ListViewItem(docName);
			// The document is created in the folder before the list item exists, and the item's
			// Tag links the two for later handlers.
			ServerDoc newDoc = this.GetCurrentFolder().CreateDoc(docName, Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML);
			newItem.Tag = newDoc;
			newItem.ImageIndex = 0;
			this.documentList.Items.Add(newItem);
			this.ShowDocInListItem(newItem, newDoc);
			// Called after ShowDocInListItem so the label being edited is the displayed name.
			newItem.BeginEdit();
		}

		private void HandleRenameClick( System.Object sender, System.EventArgs e )
		{
			this.documentList.SelectedItems[0].BeginEdit();
		}

		private void HandleListKeyDown( System.Object sender, System.Windows.Forms.KeyEventArgs e )
		{
			// Delete removes the selected documents, F2 renames the first selected item if there
			// is one, and Ctrl+A selects every item.
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				this.DeleteSelectedDocuments();
				e.Handled = true;
				return ;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.F2)
			{
				if (this.documentList.SelectedItems.Count > 0)
				{
					this.documentList.SelectedItems[0].BeginEdit();
				}
				e.Handled = true;
				return ;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.A && e.Control)
			{
				foreach (System.Windows.Forms.ListViewItem item in this.documentList.Items)
				{
					item.Selected = true;
				}
			}
		}

		private void HandleTreeKeyDown( System.Object sender, System.Windows.Forms.KeyEventArgs e )
		{
			// Delete removes the current folder and F2 starts renaming the selected tree node.
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				this.DeleteFolder();
				e.Handled = true;
				return ;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.F2)
			{
				this.folderTree.SelectedNode.BeginEdit();
				e.Handled = true;
			}
		}

		private void HandleSmallIconsClick( System.Object sender, System.EventArgs e )
		{
			this.SetViewMode(System.Windows.Forms.View.SmallIcon);
		}

		private void HandleLargeIconsClick( System.Object sender, System.EventArgs e )
		{
			this.SetViewMode(System.Windows.Forms.View.LargeIcon);
		}

		private void HandleListViewClick( System.Object sender, System.EventArgs e )
		{
			this.SetViewMode(System.Windows.Forms.View.List);
		}

		private void HandleDetailsViewClick( System.Object sender, System.EventArgs e )
		{
			this.SetViewMode(System.Windows.Forms.View.Details);
		}

		/// <summary>
		/// Clicking the sorted column again flips the direction, and any other column starts
		/// ascending. Example: column 2 sorts ascending, a second click on it sorts descending, and
		/// then column 3 sorts ascending.
		/// </summary>
		private void HandleColumnClick( System.Object sender, System.Windows.Forms.ColumnClickEventArgs e )
		{
			bool asc = true;
			// The old direction is reused only when the current sorter is a ListViewItemComparer;
			// any other sorter counts as a fresh ascending sort.
			if (this.documentList.ListViewItemSorter is ListViewItemComparer)
			{
				ListViewItemComparer oldSorter = (ListViewItemComparer) this.documentList.ListViewItemSorter;
				if (oldSorter.Column == e.Column)
				{
					asc = !oldSorter.SortAsc;
				}
			}

			// A new comparer is assigned each time and Sort reorders the items with it.
			this.documentList.ListViewItemSorter = new ListViewItemComparer(e.Column, asc);
			this.documentList.Sort();
		}

		private void HandleOptionsClick( System.Object sender, System.EventArgs e )
		{
			ApplicationOptionsForm optForm = new ApplicationOptionsForm();
			optForm.ShowDialog(this);
		}

		private void HandleNewProjectClick( System.Object sender, System.EventArgs e )
		{
			NewProjectForm form = new NewProjectForm();
			DialogResult res = form.ShowDialog(this);
			if (res == DialogResult.OK)
			{
				// An existing project name shows an error and creates nothing. If CreateProject
				// returns null, the current project is left unchanged.
				if (ServerLogic.ProjectExists(form.ProjectName) == true)
				{
					ShowErrorDialog(string.Intern(StringDecoder.Decrypt("", 1342941402)));
				}
				else
				{
					ServerProject project = ServerLogic.CreateProject(form.ProjectName, form.ProjectShortName, form.ProjectLanguage);
					if (project != null)
					{
						this.SetCurrentProject(project);
						return ;
					}
				}
			}
		}

		private void HandlePropertiesClick( System.Object sender, System.EventArgs e )
		{
			PropertiesForm.Show(this, this.GetCurrentProject());
		}

		private void HandleDeploymentLocationsClick( System.Object sender, System.EventArgs e )
		{
			DeploymentLocationsForm.Show(this, this.GetCurrentProject());
		}

		/// <summary>
		/// Enables the document actions only when a document is selected and the new/import actions
		/// only when there is a current folder. Unlike UpdateMenuState, it changes Enabled rather
		/// than Visible.
		/// </summary>
		private void UpdateEditMenuState( System.Object sender, System.EventArgs e )
		{
			bool hasDocument = !(this.GetSelectedDoc() == null);
			this.editDocumentMenuItem.Enabled = hasDocument;
			this.renameMenuItem.Enabled = hasDocument;
			this.deleteMenuItem.Enabled = hasDocument;
			this.documentPropertiesMenuItem.Enabled = hasDocument;
			this.editExternallyMenuItem.Enabled = hasDocument;

			bool hasFolder = this.GetCurrentFolder() != null;
			this.newItemMenuItem.Enabled = hasFolder;
			this.importFilesMenuItem.Enabled = hasFolder;
		}

		/// <summary>
		/// The projects dialog may change the project list, so the current project is cleared and
		/// restored only if its key is still listed.
		/// </summary>
		private void HandleEditProjectsClick( System.Object sender, System.EventArgs e )
		{
			ServerProject proj = GetCurrentProject();
			EditProjectsForm frm = new EditProjectsForm();
			frm.ShowDialog(this);
			this.SetCurrentProject(null);
			// With no project selected before the dialog, the window is left with no current
			// project.
			if (proj == null)
			{
				return ;
			}

			IWSStringDictionary prjList = GetServerLogic().GetProjectList(3);
			if (prjList.ContainsKey(proj.ProjectKey.ToString()))
			{
				this.SetCurrentProject(proj);
			}

			// If the earlier project no longer exists, the user picks another; cancelling that
			// choice leaves no current project.
			if (this.GetCurrentProject() != null)
			{
				return ;
			}

			ServerProject newProj = SelectProjectForm.SelectProject(this);
			if (newProj != null)
			{
				this.SetCurrentProject(newProj);
			}
		}
	}
}
