using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torrerix.Base;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	public partial class FormMain : Torrerix.Base.FormTemplate
	{
		private void HandleFormClosing( System.Object sender, System.ComponentModel.CancelEventArgs e )
		{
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

			if (FEditors.Count > 0)
			{
				MessageBox.Show(this, string.Intern(StringDecoder.Decrypt("", 2014015839)), string.Intern(StringDecoder.Decrypt("", 1645193148)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
				return ;
			}

			for (int index = FExternalEditors.Count - 1; index >= 0; index--)
			{
				if (((Torrerix.IntraWeb.Studio.ServerDocItem) FExternalEditors[index]).LockedByName().ToLower() != Torrerix.IntraWeb.Studio.ServerLogic.GetUserName().ToLower())
				{
					this.FExternalEditors.RemoveAt(index);
				}
			}

			if (FExternalEditors.Count > 0)
			{
				DialogResult winDlgResult = MessageBox.Show(this, "You still have documents locked, are you sure you want to close? Closing now will unlock your locked documents.", string.Intern(StringDecoder.Decrypt("", 766922937)), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				if (winDlgResult == DialogResult.No)
				{
					e.Cancel = true;
					return ;
				}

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

			this.SaveConfig();
			SettingsManager.SaveSettings();
		}

		private void HandleExitClick( System.Object sender, System.EventArgs e )
		{
			System.Windows.Forms.Application.Exit();
		}

		private void HandlePlaceholderClick( System.Object sender, System.EventArgs e )
		{
		}

		private void HandleDeployClick( System.Object sender, System.EventArgs e )
		{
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
			if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.ImportFiles(this.GetCurrentFolder(), this.openFileDialog.FileNames);
				this.RefreshDocsList(this.GetCurrentFolder());
			}
		}

		private void UpdateMenuState( System.Object sender, System.EventArgs e )
		{
			ServerDoc doc = this.GetSelectedDoc();
			if (doc == null)
			{
				this.tabMenuItem.Visible = !this.isFlatLayout;
				this.viewMenuItem.Visible = false;
				this.newTemplateMenuItem.Visible = false;
				this.newVariableMenuItem.Visible = !this.isFlatLayout;
				this.sessionEndMenuItem.Visible = false;
				this.importMenuItem.Visible = true;
				this.workspaceMenuItem.Visible = false;
				this.runMenuItem.Visible = false;
				this.viewTypeMenuItem.Visible = false;
				this.debugMenuItem.Visible = !this.isFlatLayout;
				this.stepMenuItem.Visible = false;
				this.propertiesMenuItem.Visible = false;
				this.copyPathMenuItem.Visible = true;
				this.windowMenuItem.Visible = false;
				this.unpinMenuItem.Visible = false;
				this.clearRecentMenuItem.Visible = false;
				this.sessionStartMenuItem.Visible = false;
				this.cacheMenuItem.Visible = false;
				this.licenseMenuItem.Visible = false;
				this.feedbackMenuItem.Visible = false;
				this.reportBugMenuItem.Visible = false;
				this.dependenciesMenuItem.Visible = false;
				return ;
			}

			this.tabMenuItem.Visible = false;
			this.viewMenuItem.Visible = true;
			this.newTemplateMenuItem.Visible = !this.IsReadOnlyMode();
			this.newVariableMenuItem.Visible = false;
			this.importMenuItem.Visible = false;
			this.clearRecentMenuItem.Visible = this.FExternalEditors.IndexOf(doc.GetDefaultDocItem()) != -1;
			this.runMenuItem.Visible = !this.IsReadOnlyMode() && !this.clearRecentMenuItem.Visible;
			this.workspaceMenuItem.Visible = this.runMenuItem.Visible && doc.GetDocumentType() != Torrerix.IntraWeb.Studio.WebService.DocumentType.Other;
			this.stepMenuItem.Visible = !this.IsReadOnlyMode();
			this.propertiesMenuItem.Visible = true;
			this.copyPathMenuItem.Visible = false;
			this.sessionEndMenuItem.Visible = true;
			this.feedbackMenuItem.Visible = !this.isFlatLayout;
			this.reportBugMenuItem.Visible = this.isFlatLayout;

			if (this.IsReadOnlyMode())
			{
				this.licenseMenuItem.Visible = true;
			}
			else
			{
				this.licenseMenuItem.Visible = doc.GetTemplate() != null;
			}

			if (doc.GetDefaultDocItem().LockedByName() != "")
			{
				this.unpinMenuItem.Visible = doc.GetDefaultDocItem().LockedByName().ToLower() == ServerLogic.GetUserName().ToLower();
				this.dependenciesMenuItem.Visible = ServerLogic.GetIsDBAdmin() == 1;
			}
			else
			{
				this.unpinMenuItem.Visible = false;
				this.dependenciesMenuItem.Visible = false;
			}

			this.viewTypeMenuItem.Visible = true;
			this.debugMenuItem.Visible = false;
			this.windowMenuItem.Visible = this.IsReadOnlyMode() || doc.GetDocumentType() == Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML || doc.GetDocumentType() == Torrerix.IntraWeb.Studio.WebService.DocumentType.ManagedDoc;

			switch (doc.GetDocumentType())
			{
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.ManagedDoc:
					this.iconViewMenuItem.Checked = false;
					this.listViewMenuItem.Checked = false;
					this.reportViewMenuItem.Checked = false;
					this.tileViewMenuItem.Checked = false;
					this.hiddenFilesMenuItem.Checked = false;
					this.systemFilesMenuItem.Checked = false;
					this.closeTabMenuItem.Checked = true;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Variable:
					this.iconViewMenuItem.Checked = false;
					this.listViewMenuItem.Checked = false;
					this.reportViewMenuItem.Checked = false;
					this.tileViewMenuItem.Checked = false;
					this.hiddenFilesMenuItem.Checked = false;
					this.systemFilesMenuItem.Checked = true;
					this.closeTabMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Other:
					this.iconViewMenuItem.Checked = false;
					this.listViewMenuItem.Checked = false;
					this.reportViewMenuItem.Checked = false;
					this.tileViewMenuItem.Checked = true;
					this.hiddenFilesMenuItem.Checked = false;
					this.systemFilesMenuItem.Checked = false;
					this.closeTabMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Template:
					this.iconViewMenuItem.Checked = false;
					this.listViewMenuItem.Checked = false;
					this.reportViewMenuItem.Checked = false;
					this.tileViewMenuItem.Checked = false;
					this.hiddenFilesMenuItem.Checked = true;
					this.systemFilesMenuItem.Checked = false;
					this.closeTabMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML:
					this.iconViewMenuItem.Checked = true;
					this.listViewMenuItem.Checked = false;
					this.reportViewMenuItem.Checked = false;
					this.tileViewMenuItem.Checked = false;
					this.hiddenFilesMenuItem.Checked = false;
					this.systemFilesMenuItem.Checked = false;
					this.closeTabMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.IWForm:
					this.iconViewMenuItem.Checked = false;
					this.listViewMenuItem.Checked = true;
					this.reportViewMenuItem.Checked = false;
					this.tileViewMenuItem.Checked = false;
					this.hiddenFilesMenuItem.Checked = false;
					this.systemFilesMenuItem.Checked = false;
					this.closeTabMenuItem.Checked = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Binary:
					this.iconViewMenuItem.Checked = false;
					this.listViewMenuItem.Checked = false;
					this.reportViewMenuItem.Checked = true;
					this.tileViewMenuItem.Checked = false;
					this.hiddenFilesMenuItem.Checked = false;
					this.systemFilesMenuItem.Checked = false;
					this.closeTabMenuItem.Checked = false;
					break;
			}

			switch (doc.GetDocumentType())
			{
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Template:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Variable:
					this.sessionStartMenuItem.Visible = Shell.CanOpen(string.Intern(StringDecoder.Decrypt("", 677992619)));
					this.cacheMenuItem.Visible = Shell.CanEdit(string.Intern(StringDecoder.Decrypt("", 779676651)));
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.IWForm:
					this.sessionStartMenuItem.Visible = false;
					this.cacheMenuItem.Visible = false;
					break;
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Binary:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.Other:
				case Torrerix.IntraWeb.Studio.WebService.DocumentType.ManagedDoc:
					this.sessionStartMenuItem.Visible = Shell.CanOpen(doc.GetName());
					this.cacheMenuItem.Visible = Shell.CanEdit(doc.GetName());
					break;
			}
		}

		private void HandleAddDocumentClick( System.Object sender, System.EventArgs e )
		{
			string docName = string.Format(string.Intern(StringDecoder.Decrypt("", 1354118399)), "");
			if (this.GetCurrentFolder().GetObject(docName) != null)
			{
				int i = 1;
				while (this.GetCurrentFolder().GetObject(string.Format(string.Intern(StringDecoder.Decrypt("", 61174633)), string.Intern(StringDecoder.Decrypt("", 1364225462)) + i.ToString() + string.Intern(StringDecoder.Decrypt("", 1446158261)))) != null)
				{
					i = i + 1;
				}
				docName = string.Format(string.Intern(StringDecoder.Decrypt("", 1341174638)), string.Intern(StringDecoder.Decrypt("", 302749832)) + i.ToString() + string.Intern(StringDecoder.Decrypt("", 1435831832)));
			}

			System.Windows.Forms.ListViewItem newItem = new System.Windows.Forms.ListViewItem(docName);
			ServerDoc newDoc = this.GetCurrentFolder().CreateDoc(docName, Torrerix.IntraWeb.Studio.WebService.DocumentType.HTML);
			newItem.Tag = newDoc;
			newItem.ImageIndex = 0;
			this.documentList.Items.Add(newItem);
			this.ShowDocInListItem(newItem, newDoc);
			newItem.BeginEdit();
		}

		private void HandleRenameClick( System.Object sender, System.EventArgs e )
		{
			this.documentList.SelectedItems[0].BeginEdit();
		}

		private void HandleListKeyDown( System.Object sender, System.Windows.Forms.KeyEventArgs e )
		{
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

		private void HandleColumnClick( System.Object sender, System.Windows.Forms.ColumnClickEventArgs e )
		{
			bool asc = true;
			if (this.documentList.ListViewItemSorter is ListViewItemComparer)
			{
				ListViewItemComparer oldSorter = (ListViewItemComparer) this.documentList.ListViewItemSorter;
				if (oldSorter.Column == e.Column)
				{
					asc = !oldSorter.SortAsc;
				}
			}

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

		private void UpdateEditMenuState( System.Object sender, System.EventArgs e )
		{
			bool hasDocument = !(this.GetSelectedDoc() == null);
			this.editButton.Enabled = hasDocument;
			this.sortMenuItem.Enabled = hasDocument;
			this.replaceMenuItem.Enabled = hasDocument;
			this.findMenuItem.Enabled = hasDocument;
			this.searchMenuItem.Enabled = hasDocument;

			bool hasFolder = this.GetCurrentFolder() != null;
			this.refreshMenuItem.Enabled = hasFolder;
			this.exitMenuItem.Enabled = hasFolder;
		}

		private void HandleEditProjectsClick( System.Object sender, System.EventArgs e )
		{
			ServerProject proj = GetCurrentProject();
			EditProjectsForm frm = new EditProjectsForm();
			frm.ShowDialog(this);
			this.SetCurrentProject(null);
			if (proj == null)
			{
				return ;
			}

			IWSStringDictionary prjList = GetServerLogic().GetProjectList(3);
			if (prjList.ContainsKey(proj.ProjectKey.ToString()))
			{
				this.SetCurrentProject(proj);
			}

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
