using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public partial class FormMain : Torrerix.Base.FormTemplate
	{
		private static MenuItem NewMenuItem(string AText, EventHandler AClick)
		{
			MenuItem item = new MenuItem(AText);
			if (AClick != null)
				item.Click += AClick;
			return item;
		}

		private static ColumnHeader NewColumn(string AText, int AWidth)
		{
			ColumnHeader column = new ColumnHeader();
			column.Text = AText;
			column.Width = AWidth;
			return column;
		}

		private static ToolBarButton NewButton(string AText, MenuItem ACommand)
		{
			ToolBarButton button = new ToolBarButton(AText);
			button.Tag = ACommand;
			return button;
		}

		// Each toolbar button runs the menu command that it carries in its Tag.
		private void HandleToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			MenuItem command = e.Button.Tag as MenuItem;
			UpdateEditMenuState(sender, e);
			if (command != null && command.Enabled)
				command.PerformClick();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			// File menu: projects and deployment
			this.editProjectsMenuItem = NewMenuItem("&Edit Projects...", new EventHandler(HandleEditProjectsClick));
			this.newProjectMenuItem = NewMenuItem("&New Project...", new EventHandler(HandleNewProjectClick));
			this.projectPropertiesMenuItem = NewMenuItem("Project &Properties...", new EventHandler(HandlePropertiesClick));
			this.deploySeparatorMenuItem = NewMenuItem("-", null);
			this.deploymentLocationsMenuItem = NewMenuItem("Deployment &Locations...", new EventHandler(HandleDeploymentLocationsClick));
			this.deployMenuItem = NewMenuItem("&Deploy...", new EventHandler(HandleDeployClick));
			this.browseDeployedSiteMenuItem = NewMenuItem("&Browse Deployed Site", new EventHandler(OpenDefaultDeploy));
			this.exitSeparatorMenuItem = NewMenuItem("-", null);
			this.exitMenuItem = NewMenuItem("E&xit", new EventHandler(HandleExitClick));
			this.fileMenuItem = NewMenuItem("&File", null);
			this.fileMenuItem.MenuItems.AddRange(new MenuItem[] { editProjectsMenuItem, newProjectMenuItem, projectPropertiesMenuItem, deploySeparatorMenuItem, deploymentLocationsMenuItem, deployMenuItem, browseDeployedSiteMenuItem, exitSeparatorMenuItem, exitMenuItem });
			this.fileMenuItem.Popup += new EventHandler(UpdateFolderMenus);

			// Folder menu
			this.newFolderMenuItem = NewMenuItem("&New Folder...", new EventHandler(OnNewFolderClick));
			this.deleteFolderMenuItem = NewMenuItem("&Delete Folder", new EventHandler(OnDeleteFolderClick));
			this.FolderOptionsMenuItem = NewMenuItem("Folder &Properties...", new EventHandler(OnPropertiesClick));
			this.commitChangesMenuItem = NewMenuItem("Commit Changes", new EventHandler(CommitDefaultDoc));
			this.moveFolderToProjectMenuItem = NewMenuItem("&Move Folder to Project...", new EventHandler(MoveFolderToProject));
			this.reorderPagesMenuItem = NewMenuItem("&Reorder Pages...", new EventHandler(ReorderPages));
			this.markForDeploymentMenuItem = NewMenuItem("Mark for Deplo&yment", new EventHandler(MarkFolderForDeployment));
			this.importFolderMenuItem = NewMenuItem("&Import Folder...", new EventHandler(ImportFolderClick));
			this.FolderMenuItem = NewMenuItem("F&older", null);
			this.FolderMenuItem.MenuItems.AddRange(new MenuItem[] { newFolderMenuItem, deleteFolderMenuItem, importFolderMenuItem, moveFolderToProjectMenuItem, reorderPagesMenuItem, markForDeploymentMenuItem, FolderOptionsMenuItem });

			// Document menu (its state follows UpdateEditMenuState)
			this.newDocumentMenuItem = NewMenuItem("HTML &Document", new EventHandler(HandleAddDocumentClick));
			this.newHtmlMenuItem = NewMenuItem("HTML &File", new EventHandler(CreateNewHtmlFile));
			this.newManagedDocumentMenuItem = NewMenuItem("&Managed Document...", new EventHandler(NewManagedDocument));
			this.deleteSeparatorMenuItem = NewMenuItem("-", null);
			this.newHtmlFileMenuItem = NewMenuItem("New &HTML File", new EventHandler(CreateNewHtmlFile));
			this.newMenuItem = NewMenuItem("&New", null);
			this.newMenuItem.MenuItems.AddRange(new MenuItem[] { newDocumentMenuItem, newHtmlMenuItem, newManagedDocumentMenuItem });
			this.newItemMenuItem = NewMenuItem("New &Item...", new EventHandler(CreateNewItem));
			this.importFilesMenuItem = NewMenuItem("I&mport Files...", new EventHandler(HandleOpenFileClick));
			this.editDocumentMenuItem = NewMenuItem("&Edit", new EventHandler(OnEditDocumentClick));
			this.editExternallyMenuItem = NewMenuItem("Edit with E&xternal Editor", new EventHandler(EditDefaultDocExternally));
			this.renameMenuItem = NewMenuItem("&Rename", new EventHandler(HandleRenameClick));
			this.deleteMenuItem = NewMenuItem("De&lete", new EventHandler(OnDeleteDocumentsClick));
			this.documentPropertiesMenuItem = NewMenuItem("&Properties...", new EventHandler(OnDocumentPropertiesClick));
			this.filterMenuItem = NewMenuItem("&Search...", new EventHandler(FilterDocuments));
			this.ItemMenuItem = NewMenuItem("&Document", null);
			this.ItemMenuItem.MenuItems.AddRange(new MenuItem[] { newMenuItem, newItemMenuItem, importFilesMenuItem, NewMenuItem("-", null), editDocumentMenuItem, editExternallyMenuItem, renameMenuItem, deleteMenuItem, documentPropertiesMenuItem, NewMenuItem("-", null), filterMenuItem });
			this.ItemMenuItem.Popup += new EventHandler(UpdateEditMenuState);

			// View menu
			this.menuLargeIcons = NewMenuItem("Lar&ge Icons", new EventHandler(HandleLargeIconsClick));
			this.menuSmallIcons = NewMenuItem("S&mall Icons", new EventHandler(HandleSmallIconsClick));
			this.menuList = NewMenuItem("&List", new EventHandler(HandleListViewClick));
			this.menuDetails = NewMenuItem("&Details", new EventHandler(HandleDetailsViewClick));
			this.TreeLayoutMenuItem = NewMenuItem("&Tree Layout", new EventHandler(SelectLayoutMenu));
			this.TreeLayoutMenuItem.Checked = true;
			this.FlatLayoutMenuItem = NewMenuItem("&Flat Layout", new EventHandler(SelectLayoutMenu));
			this.largeButtonsMenuItem = NewMenuItem("&Large Buttons", new EventHandler(HandleToolbarSizeClick));
			this.smallButtonsMenuItem = NewMenuItem("&Small Buttons", new EventHandler(HandleToolbarSizeClick));
			this.toolbarMenuItem = NewMenuItem("T&oolbar", null);
			this.toolbarMenuItem.MenuItems.AddRange(new MenuItem[] { largeButtonsMenuItem, smallButtonsMenuItem });
			this.toolbarSeparatorMenuItem = NewMenuItem("-", null);
			this.layoutSeparatorMenuItem = NewMenuItem("-", null);
			this.viewMenuItem = NewMenuItem("&View", null);
			this.viewMenuItem.MenuItems.AddRange(new MenuItem[] { menuLargeIcons, menuSmallIcons, menuList, menuDetails, layoutSeparatorMenuItem, TreeLayoutMenuItem, FlatLayoutMenuItem, toolbarSeparatorMenuItem, toolbarMenuItem });

			// Tools menu
			this.settingsMenuItem = NewMenuItem("&Options...", new EventHandler(HandleOptionsClick));
			this.externalEditorsMenuItem = NewMenuItem("External &Editors...", new EventHandler(ShowEditorsForm));
			this.checkConsistencyMenuItem = NewMenuItem("&Check Consistency", new EventHandler(CheckConsistency));
			this.fixRepositoryErrorsMenuItem = NewMenuItem("&Fix Repository Errors", new EventHandler(FixRepositoryErrors));
			this.reloadRepositoryMenuItem = NewMenuItem("&Reload Repository", new EventHandler(ReloadServerLogic));
			this.UserInfoMenuItem = NewMenuItem("&User Info...", null);
			this.toolsMenuItem = NewMenuItem("&Tools", null);
			this.toolsMenuItem.MenuItems.AddRange(new MenuItem[] { settingsMenuItem, externalEditorsMenuItem, NewMenuItem("-", null), checkConsistencyMenuItem, fixRepositoryErrorsMenuItem, reloadRepositoryMenuItem, NewMenuItem("-", null), UserInfoMenuItem });
			this.toolsMenuItem.Popup += new EventHandler(UpdateUserInfoMenu);

			// Window menu: filled by AddWindow
			this.windowsMenuItem = NewMenuItem("&Window", null);
			this.windowsMenuItem.Visible = false;

			// Help menu
			this.helpContentsMenuItem = NewMenuItem("&Contents", new EventHandler(HandleHelpClick));
			this.documentationMenuItem = NewMenuItem("Online &Documentation", new EventHandler(OpenDocumentation));
			this.tipsMenuItem = NewMenuItem("&Tip of the Day...", new EventHandler(ShowTipOfDay));
			this.checkUpdatesMenuItem = NewMenuItem("Check for &Updates", new EventHandler(HandlePlaceholderClick));
			this.aboutSeparatorMenuItem = NewMenuItem("-", null);
			this.aboutMenuItem = NewMenuItem("&About...", new EventHandler(HandleAboutClick));
			this.helpMenuItem = NewMenuItem("&Help", null);
			this.helpMenuItem.MenuItems.AddRange(new MenuItem[] { helpContentsMenuItem, documentationMenuItem, tipsMenuItem, checkUpdatesMenuItem, aboutSeparatorMenuItem, aboutMenuItem });

			// Commands without a handler in this version: kept hidden (HideEditMenuItems)
			this.cutMenuItem = NewMenuItem("Cu&t", null);
			this.pasteMenuItem = NewMenuItem("&Paste", null);
			this.undoMenuItem = NewMenuItem("&Undo", null);
			this.redoMenuItem = NewMenuItem("&Redo", null);
			this.selectAllMenuItem = NewMenuItem("Select &All", null);
			this.editMenuItem = NewMenuItem("&Edit", null);
			this.editMenuItem.MenuItems.AddRange(new MenuItem[] { undoMenuItem, redoMenuItem, cutMenuItem, pasteMenuItem, selectAllMenuItem });
			this.traceMenuItem = NewMenuItem("&Trace", null);
			this.listReorderPagesMenuItem = NewMenuItem("&Reorder Pages...", new EventHandler(ReorderPages));
			this.listDeleteMenuItem = NewMenuItem("&Delete", new EventHandler(OnDeleteDocumentsClick));
			this.breakMenuItem = NewMenuItem("&Break", null);
			this.previewMenuItem = NewMenuItem("&Preview", null);
			this.compileMenuItem = NewMenuItem("&Build", null);
			this.compileMenuItem.MenuItems.AddRange(new MenuItem[] { traceMenuItem, breakMenuItem, previewMenuItem });
			this.startServerMenuItem = NewMenuItem("&Start", null);
			this.stopServerMenuItem = NewMenuItem("S&top", null);
			this.restartServerMenuItem = NewMenuItem("&Restart", null);
			this.serverMenuItem = NewMenuItem("&Server", null);
			this.serverMenuItem.MenuItems.AddRange(new MenuItem[] { startServerMenuItem, stopServerMenuItem, restartServerMenuItem });
			this.tileHorizontalMenuItem = NewMenuItem("Tile &Horizontally", null);
			this.tileVerticalMenuItem = NewMenuItem("Tile &Vertically", null);
			this.cascadeMenuItem = NewMenuItem("&Cascade", null);
			this.arrangeIconsMenuItem = NewMenuItem("&Arrange Icons", null);
			this.minimizeAllMenuItem = NewMenuItem("&Minimize All", null);
			this.restoreAllMenuItem = NewMenuItem("&Restore All", null);
			this.closeOtherMenuItem = NewMenuItem("Close &Others", null);
			this.documentsMenuItem = NewMenuItem("&Documents", null);
			this.keyboardMenuItem = NewMenuItem("&Keyboard", new EventHandler(HandlePlaceholderClick));
			this.copyOutputMenuItem = NewMenuItem("&Copy Output", null);
			this.saveOutputMenuItem = NewMenuItem("&Save Output", null);
			this.searchResultsMenuItem = NewMenuItem("Search &Results", null);
			this.sessionMenuItem = NewMenuItem("S&ession", null);
			this.updatesMenuItem = NewMenuItem("&Updates", null);
			this.toggleLayoutMenuItem = NewMenuItem("Toggle &Layout", null);
			this.clientMenuItem = NewMenuItem("&Client", null);
			this.clientMenuItem.MenuItems.AddRange(new MenuItem[] { cascadeMenuItem, tileHorizontalMenuItem, tileVerticalMenuItem, arrangeIconsMenuItem, minimizeAllMenuItem, restoreAllMenuItem, closeOtherMenuItem, documentsMenuItem, keyboardMenuItem, copyOutputMenuItem, saveOutputMenuItem, searchResultsMenuItem, sessionMenuItem, updatesMenuItem, toggleLayoutMenuItem });
			this.showListMenuItem = NewMenuItem("Show &List", null);
			this.showTreeMenuItem = NewMenuItem("Show &Tree", null);
			this.showHiddenMenuItem = NewMenuItem("-", null);

			this.mainMenu = new MainMenu();
			this.mainMenu.MenuItems.AddRange(new MenuItem[] { fileMenuItem, FolderMenuItem, ItemMenuItem, viewMenuItem, toolsMenuItem, windowsMenuItem, editMenuItem, compileMenuItem, serverMenuItem, clientMenuItem, showListMenuItem, showTreeMenuItem, helpMenuItem });

			// Tree context menu
			this.RootMenuItem = NewMenuItem("Project &Properties...", new EventHandler(HandlePropertiesClick));
			this.DeleteMenuItem = NewMenuItem("&Delete Folder", new EventHandler(OnDeleteFolderClick));
			this.treeNewFolderMenuItem = NewMenuItem("&New Folder...", new EventHandler(OnNewFolderClick));
			this.forceUnlockMenuItem = NewMenuItem("Force &Unlock", new EventHandler(ConfirmForceUnlockDefault));
			this.treeContextMenu = new ContextMenu();
			this.treeContextMenu.MenuItems.AddRange(new MenuItem[] {
				treeNewFolderMenuItem, DeleteMenuItem, NewMenuItem("&Import Folder...", new EventHandler(ImportFolderClick)),
				NewMenuItem("&Move Folder to Project...", new EventHandler(MoveFolderToProject)), NewMenuItem("Mark for Deplo&yment", new EventHandler(MarkFolderForDeployment)),
				NewMenuItem("-", null), NewMenuItem("P&roperties...", new EventHandler(OnPropertiesClick)), RootMenuItem });
			this.treeContextMenu.Popup += new EventHandler(UpdateRootMenuVisibility);

			// Document list context menu (its state follows UpdateMenuState)
			this.listNewItemMenuItem = NewMenuItem("New &Item...", new EventHandler(CreateNewItem));
			this.importMenuItem = NewMenuItem("I&mport Files...", new EventHandler(HandleOpenFileClick));
			this.listSearchMenuItem = NewMenuItem("&Search...", new EventHandler(FilterDocuments));
			this.listEditMenuItem = NewMenuItem("&Edit", new EventHandler(OnEditDocumentClick));
			this.listEditExternallyMenuItem = NewMenuItem("Edit with E&xternal Editor", new EventHandler(EditDefaultDocExternally));
			this.viewDocumentMenuItem = NewMenuItem("&View", new EventHandler(ViewDefaultDoc));
			this.editInProgramMenuItem = NewMenuItem("Edit in Associated &Program", new EventHandler(EditDefaultDoc));
			this.openCopyMenuItem = NewMenuItem("&Open Copy", new EventHandler(OpenDefaultEnvironmentDocument));
			this.unlockMenuItem = NewMenuItem("&Unlock", new EventHandler(UnlockDefaultDoc));
			this.renameSeparatorMenuItem = NewMenuItem("-", null);
			this.listRenameMenuItem = NewMenuItem("&Rename", new EventHandler(HandleRenameClick));
			this.moveToCurrentFolderMenuItem = NewMenuItem("&Move to Current Folder", new EventHandler(MoveDocument));
			this.applyTemplateMenuItem = NewMenuItem("Apply &Template...", new EventHandler(ApplyTemplateToSelected));
			this.clearTemplateMenuItem = NewMenuItem("&Clear Template", new EventHandler(ClearSelectedTemplates));
			this.propertiesMenuItem = NewMenuItem("&Properties...", new EventHandler(OnDocumentPropertiesClick));
			this.typeHtmlMenuItem = NewMenuItem("&HTML Document", new EventHandler(HandleDocumentTypeClick));
			this.typeIWFormMenuItem = NewMenuItem("IW &Form", new EventHandler(HandleDocumentTypeClick));
			this.typeBinaryMenuItem = NewMenuItem("&Binary", new EventHandler(HandleDocumentTypeClick));
			this.typeOtherMenuItem = NewMenuItem("&Other", new EventHandler(HandleDocumentTypeClick));
			this.typeTemplateMenuItem = NewMenuItem("&Template", new EventHandler(HandleDocumentTypeClick));
			this.typeVariableMenuItem = NewMenuItem("&Variable", new EventHandler(HandleDocumentTypeClick));
			this.typeManagedDocMenuItem = NewMenuItem("&Managed Document", new EventHandler(HandleDocumentTypeClick));
			this.documentTypeMenuItem = NewMenuItem("Document T&ype", null);
			this.documentTypeMenuItem.MenuItems.AddRange(new MenuItem[] { typeHtmlMenuItem, typeIWFormMenuItem, typeBinaryMenuItem, typeTemplateMenuItem, typeVariableMenuItem, typeOtherMenuItem, typeManagedDocMenuItem });
			foreach (MenuItem typeItem in documentTypeMenuItem.MenuItems)
				typeItem.RadioCheck = true;
			this.listContextMenu = new ContextMenu();
			this.listContextMenu.MenuItems.AddRange(new MenuItem[] {
				listNewItemMenuItem, newHtmlFileMenuItem, importMenuItem, listReorderPagesMenuItem, listSearchMenuItem,
				listEditMenuItem, listEditExternallyMenuItem, commitChangesMenuItem, viewDocumentMenuItem, editInProgramMenuItem, openCopyMenuItem, unlockMenuItem, forceUnlockMenuItem,
				renameSeparatorMenuItem, listRenameMenuItem, deleteSeparatorMenuItem, listDeleteMenuItem, moveToCurrentFolderMenuItem, applyTemplateMenuItem, clearTemplateMenuItem, documentTypeMenuItem, propertiesMenuItem });
			this.listContextMenu.Popup += new EventHandler(UpdateMenuState);

			// Language items context menu
			this.addLanguageMenuItem = NewMenuItem("&Add Language", null);
			this.addLanguageMenuItem.Popup += new EventHandler(UpdateMenuItemsEnabled);
			this.secondContextMenu = new ContextMenu();
			this.secondContextMenu.MenuItems.AddRange(new MenuItem[] {
				NewMenuItem("&Edit", new EventHandler(OnEditDocumentClick)), NewMenuItem("Edit with E&xternal Editor", new EventHandler(EditSelectedDocExternally)),
				NewMenuItem("&View", new EventHandler(ViewSelectedDoc)), NewMenuItem("Edit in Associated &Program", new EventHandler(EditSelectedDoc)),
				NewMenuItem("&Open Copy", new EventHandler(OpenEnvironmentDocument)), NewMenuItem("Commit Changes", new EventHandler(CommitSelectedDoc)),
				NewMenuItem("&Unlock", new EventHandler(UnlockSelectedDoc)), NewMenuItem("Force &Unlock", new EventHandler(ConfirmForceUnlockSelected)),
				NewMenuItem("-", null), addLanguageMenuItem });

			// Image lists: the list's state lights, the rest blank
			this.menuImages = new ImageList(this.components);
			this.smallImages = new ImageList(this.components);
			this.largeImages = new ImageList(this.components);
			this.largeImages.ImageSize = new Size(24, 24);
			this.treeImages = new ImageList(this.components);
			this.listImages = new ImageList(this.components);
			this.listImages.Images.Add(greenLightImage);
			this.listImages.Images.Add(redLightImage);
			this.menuExtender = new MenuExtender.MenuExtender(this.components);
			this.menuExtender.ImageList = menuImages;

			// Toolbar
			this.newButton = NewButton("New", newItemMenuItem);
			this.projectsButton = NewButton("Projects", editProjectsMenuItem);
			this.importButton = NewButton("Import", importFilesMenuItem);
			this.deployButton = NewButton("Deploy", deployMenuItem);
			this.newFolderButton = NewButton("Folder", newFolderMenuItem);
			this.separatorButton = new ToolBarButton();
			this.separatorButton.Style = ToolBarButtonStyle.Separator;
			this.editButton = NewButton("Edit", editDocumentMenuItem);
			this.renameButton = NewButton("Rename", renameMenuItem);
			this.deleteButton = NewButton("Delete", deleteMenuItem);
			this.propertiesButton = NewButton("Properties", documentPropertiesMenuItem);
			this.treeButton = NewButton("Tree", TreeLayoutMenuItem);
			this.flatButton = NewButton("Flat", FlatLayoutMenuItem);
			this.checkButton = NewButton("Check", checkConsistencyMenuItem);
			this.searchButton = NewButton("Search", filterMenuItem);
			this.optionsButton = NewButton("Options", settingsMenuItem);
			this.detailsButton = NewButton("Details", menuDetails);
			this.listButton = NewButton("List", menuList);
			this.browseButton = NewButton("Browse", browseDeployedSiteMenuItem);
			this.helpButton = NewButton("Help", helpContentsMenuItem);
			this.exitButton = NewButton("Exit", exitMenuItem);
			this.traceButton = NewButton("Trace", traceMenuItem);
			this.traceButton.Visible = false;
			this.breakButton = NewButton("Break", breakMenuItem);
			this.breakButton.Visible = false;
			this.layoutSeparatorButton = new ToolBarButton();
			this.layoutSeparatorButton.Style = ToolBarButtonStyle.Separator;
			this.searchSeparatorButton = new ToolBarButton();
			this.searchSeparatorButton.Style = ToolBarButtonStyle.Separator;
			this.addressBox = new ComboBox();
			this.addressBox.Visible = false;
			this.MainToolBar = new ToolBar();
			this.MainToolBar.Appearance = ToolBarAppearance.Flat;
			this.MainToolBar.ButtonSize = new Size(60, 22);
			this.MainToolBar.TextAlign = ToolBarTextAlign.Right;
			this.MainToolBar.Wrappable = false;
			this.MainToolBar.ImageList = smallImages;
			this.MainToolBar.Buttons.AddRange(new ToolBarButton[] { newButton, projectsButton, importButton, newFolderButton, separatorButton, editButton, renameButton, deleteButton, propertiesButton, layoutSeparatorButton, treeButton, flatButton, detailsButton, listButton, searchSeparatorButton, searchButton, checkButton, deployButton, browseButton, optionsButton, helpButton, exitButton, traceButton, breakButton });
			this.MainToolBar.ButtonClick += new ToolBarButtonClickEventHandler(HandleToolBarButtonClick);
			this.MainToolBar.Controls.Add(addressBox);

			// Status bar
			this.statusNamePanel = new StatusBarPanel();
			this.statusNamePanel.AutoSize = StatusBarPanelAutoSize.Contents;
			this.statusInfoPanel = new StatusBarPanel();
			this.statusInfoPanel.AutoSize = StatusBarPanelAutoSize.Spring;
			this.statusTimePanel = new StatusBarPanel();
			this.statusTimePanel.AutoSize = StatusBarPanelAutoSize.Contents;
			this.statusProgressPanel = new StatusBarPanel();
			this.statusProgressPanel.Width = 120;
			this.StatusInfoBar = new StatusBar();
			this.StatusInfoBar.ShowPanels = true;
			this.StatusInfoBar.Panels.AddRange(new StatusBarPanel[] { statusNamePanel, statusInfoPanel, statusTimePanel, statusProgressPanel });

			// Folder tree
			this.folderTree = new Torrerix.Base.TreeView();
			this.folderTree.Dock = DockStyle.Left;
			this.folderTree.Width = 220;
			this.folderTree.HideSelection = false;
			this.folderTree.LabelEdit = true;
			this.folderTree.AllowDrop = true;
			this.folderTree.ImageList = treeImages;
			this.folderTree.BeforeExpand += new TreeViewCancelEventHandler(HandleFolderTreeBeforeExpand);
			this.folderTree.AfterSelect += new TreeViewEventHandler(HandleFolderSelected);
			this.folderTree.AfterSelect += new TreeViewEventHandler(UpdateFolderMenus);
			this.folderTree.AfterLabelEdit += new NodeLabelEditEventHandler(OnTreeLabelEdit);
			this.folderTree.KeyDown += new KeyEventHandler(HandleTreeKeyDown);
			this.folderTree.MouseUp += new MouseEventHandler(OnFolderTreeMouseUp);
			this.folderTree.ItemDrag += new ItemDragEventHandler(OnItemDragCopy);
			this.folderTree.DragEnter += new DragEventHandler(UpdateDragEffect);
			this.folderTree.DragOver += new DragEventHandler(OnDragOver);
			this.folderTree.DragDrop += new DragEventHandler(OnTreeDragDrop);
			this.treeSplitter = new Splitter();
			this.treeSplitter.Dock = DockStyle.Left;

			// Document list
			this.nameColumn = NewColumn("Name", 200);
			this.typeColumn = NewColumn("Type", 90);
			this.titleColumn = NewColumn("Title", 150);
			this.indexColumn = NewColumn("Index", 45);
			this.sizeColumn = NewColumn("Size", 70);
			this.lockedByColumn = NewColumn("Locked By", 80);
			this.templateColumn = NewColumn("Template", 120);
			this.pathColumn = NewColumn("Path", 160);
			this.dateColumn = NewColumn("Last Modified", 130);
			this.documentList = new MenuExtender.ListViewEx();
			this.documentList.Dock = DockStyle.Top;
			this.documentList.Height = 300;
			this.documentList.View = View.Details;
			this.documentList.FullRowSelect = true;
			this.documentList.HideSelection = false;
			this.documentList.LabelEdit = true;
			this.documentList.AllowDrop = true;
			this.documentList.SmallImageList = listImages;
			this.documentList.LargeImageList = listImages;
			this.documentList.ContextMenu = listContextMenu;
			this.documentList.Columns.AddRange(new ColumnHeader[] { nameColumn, typeColumn, titleColumn, indexColumn, sizeColumn, lockedByColumn, templateColumn, pathColumn, dateColumn });
			this.documentList.ColumnClick += new ColumnClickEventHandler(HandleColumnClick);
			this.documentList.SelectedIndexChanged += new EventHandler(HandleDocumentSelected);
			this.documentList.DoubleClick += new EventHandler(OnEditDocumentClick);
			this.documentList.KeyDown += new KeyEventHandler(HandleListKeyDown);
			this.documentList.KeyPress += new KeyPressEventHandler(OnEnterKeyPressed);
			this.documentList.BeforeLabelEdit += new LabelEditEventHandler(BlockLockedRename);
			this.documentList.AfterLabelEdit += new LabelEditEventHandler(OnListLabelEdit);
			this.documentList.ItemDrag += new ItemDragEventHandler(OnItemDrag);
			this.documentList.DragEnter += new DragEventHandler(OnFolderDragEnter);
			this.documentList.DragDrop += new DragEventHandler(OnFolderDragDrop);
			this.ContentSplitter = new Splitter();
			this.ContentSplitter.Dock = DockStyle.Top;
			this.ContentSplitter.SplitterMoved += new SplitterEventHandler(SplitterMoved);

			// Language items of the selected document
			this.languageColumn = NewColumn("Language", 120);
			this.languageTitleColumn = NewColumn("Title", 180);
			this.secondSizeColumn = NewColumn("Size", 70);
			this.secondDateColumn = NewColumn("Last Modified", 130);
			this.languageLockedByColumn = NewColumn("Locked By", 90);
			this.FileListView = new ListView();
			this.FileListView.Dock = DockStyle.Fill;
			this.FileListView.View = View.Details;
			this.FileListView.FullRowSelect = true;
			this.FileListView.HideSelection = false;
			this.FileListView.SmallImageList = listImages;
			this.FileListView.ContextMenu = secondContextMenu;
			this.FileListView.Columns.AddRange(new ColumnHeader[] { languageColumn, languageTitleColumn, secondSizeColumn, secondDateColumn, languageLockedByColumn });
			this.FileListView.ColumnClick += new ColumnClickEventHandler(SortByColumn);
			this.FileListView.DoubleClick += new EventHandler(OnEditDocumentClick);
			this.FileListView.KeyPress += new KeyPressEventHandler(OnNameKeyPressed);

			// Properties of the selection
			this.propertyColumn = NewColumn("Property", 150);
			this.valueColumn = NewColumn("Value", 400);
			this.outputLevelColumn = NewColumn("", 0);
			this.changesColumn = NewColumn("", 0);
			this.portColumn = NewColumn("", 0);
			this.propertiesList = new ListView();
			this.propertiesList.Dock = DockStyle.Fill;
			this.propertiesList.View = View.Details;
			this.propertiesList.FullRowSelect = true;
			this.propertiesList.Columns.AddRange(new ColumnHeader[] { propertyColumn, valueColumn });

			this.languagesTabPage = new TabPage("Languages");
			this.languagesTabPage.Controls.Add(FileListView);
			this.propertiesTabPage = new TabPage("Properties");
			this.propertiesTabPage.Controls.Add(propertiesList);
			this.MainTabControl = new TabControl();
			this.MainTabControl.Dock = DockStyle.Fill;
			this.MainTabControl.TabPages.AddRange(new TabPage[] { propertiesTabPage, languagesTabPage });

			this.listPanel = new Panel();
			this.listPanel.Dock = DockStyle.Fill;
			this.listPanel.Controls.Add(MainTabControl);
			this.listPanel.Controls.Add(ContentSplitter);
			this.listPanel.Controls.Add(documentList);

			// Dialogs and timer
			this.openFileDialog = new OpenFileDialog();
			this.openFileDialog.Multiselect = true;
			this.openFileDialog.Title = "Import Files";
			this.ImportFolderDialog = new FolderBrowserDialog();
			this.refreshTimer = new Timer(this.components);
			this.refreshTimer.Interval = 1000;

			// Form
			this.SuspendLayout();
			this.ClientSize = new Size(900, 600);
			this.Menu = mainMenu;
			this.Text = "IntraWeb Studio";
			this.StartPosition = FormStartPosition.WindowsDefaultBounds;
			this.Controls.Add(listPanel);
			this.Controls.Add(treeSplitter);
			this.Controls.Add(folderTree);
			this.Controls.Add(StatusInfoBar);
			this.Controls.Add(MainToolBar);
			this.Closing += new System.ComponentModel.CancelEventHandler(HandleFormClosing);
			this.Load += new EventHandler(HandleFormLoad);
			this.Resize += new EventHandler(ResizeListView);
			this.ResumeLayout(false);
		}
	}
}
