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
			this.openMenuItem = NewMenuItem("&Edit Projects...", new EventHandler(HandleEditProjectsClick));
			this.saveMenuItem = NewMenuItem("&New Project...", new EventHandler(HandleNewProjectClick));
			this.saveAllMenuItem = NewMenuItem("Project &Properties...", new EventHandler(HandlePropertiesClick));
			this.closeMenuItem = NewMenuItem("-", null);
			this.deleteMenuItem = NewMenuItem("Deployment &Locations...", new EventHandler(HandleDeploymentLocationsClick));
			this.renameMenuItem = NewMenuItem("&Deploy...", new EventHandler(HandleDeployClick));
			this.openFolderMenuItem = NewMenuItem("&Browse Deployed Site", new EventHandler(OpenDefaultDeploy));
			this.openRecentMenuItem = NewMenuItem("-", null);
			this.closeDocumentMenuItem = NewMenuItem("E&xit", new EventHandler(HandleExitClick));
			this.fileMenuItem = NewMenuItem("&File", null);
			this.fileMenuItem.MenuItems.AddRange(new MenuItem[] { openMenuItem, saveMenuItem, saveAllMenuItem, closeMenuItem, deleteMenuItem, renameMenuItem, openFolderMenuItem, openRecentMenuItem, closeDocumentMenuItem });
			this.fileMenuItem.Popup += new EventHandler(UpdateFolderMenus);

			// Folder menu
			this.newWindowMenuItem = NewMenuItem("&New Folder...", new EventHandler(OnNewFolderClick));
			this.removeMenuItem = NewMenuItem("&Delete Folder", new EventHandler(OnDeleteFolderClick));
			this.FolderOptionsMenuItem = NewMenuItem("Folder &Properties...", new EventHandler(OnPropertiesClick));
			this.clearRecentMenuItem = NewMenuItem("Commit Changes", new EventHandler(CommitDefaultDoc));
			this.pinMenuItem = NewMenuItem("&Move Folder to Project...", new EventHandler(MoveFolderToProject));
			this.projectSettingsMenuItem = NewMenuItem("&Reorder Pages...", new EventHandler(ReorderPages));
			this.clientSettingsMenuItem = NewMenuItem("Mark for Deplo&yment", new EventHandler(MarkFolderForDeployment));
			this.referencesMenuItem = NewMenuItem("&Import Folder...", new EventHandler(ImportFolderClick));
			this.FolderMenuItem = NewMenuItem("F&older", null);
			this.FolderMenuItem.MenuItems.AddRange(new MenuItem[] { newWindowMenuItem, removeMenuItem, referencesMenuItem, pinMenuItem, projectSettingsMenuItem, clientSettingsMenuItem, FolderOptionsMenuItem });

			// Document menu (its state follows UpdateEditMenuState)
			this.newDocumentMenuItem = NewMenuItem("HTML &Document", new EventHandler(HandleAddDocumentClick));
			this.newHtmlMenuItem = NewMenuItem("HTML &File", new EventHandler(CreateNewHtmlFile));
			this.newFormMenuItem = NewMenuItem("&Managed Document...", new EventHandler(NewManagedDocument));
			this.newTemplateMenuItem = NewMenuItem("-", null);
			this.newVariableMenuItem = NewMenuItem("New &HTML File", new EventHandler(CreateNewHtmlFile));
			this.newMenuItem = NewMenuItem("&New", null);
			this.newMenuItem.MenuItems.AddRange(new MenuItem[] { newDocumentMenuItem, newHtmlMenuItem, newFormMenuItem });
			this.refreshMenuItem = NewMenuItem("New &Item...", new EventHandler(CreateNewItem));
			this.exitMenuItem = NewMenuItem("I&mport Files...", new EventHandler(HandleOpenFileClick));
			this.editButton = NewMenuItem("&Edit", new EventHandler(OnEditDocumentClick));
			this.searchMenuItem = NewMenuItem("Edit with E&xternal Editor", new EventHandler(EditDefaultDocExternally));
			this.sortMenuItem = NewMenuItem("&Rename", new EventHandler(HandleRenameClick));
			this.replaceMenuItem = NewMenuItem("De&lete", new EventHandler(OnDeleteDocumentsClick));
			this.findMenuItem = NewMenuItem("&Properties...", new EventHandler(OnDocumentPropertiesClick));
			this.filterMenuItem = NewMenuItem("&Search...", new EventHandler(FilterDocuments));
			this.ItemMenuItem = NewMenuItem("&Document", null);
			this.ItemMenuItem.MenuItems.AddRange(new MenuItem[] { newMenuItem, refreshMenuItem, exitMenuItem, NewMenuItem("-", null), editButton, searchMenuItem, sortMenuItem, replaceMenuItem, findMenuItem, NewMenuItem("-", null), filterMenuItem });
			this.ItemMenuItem.Popup += new EventHandler(UpdateEditMenuState);

			// View menu
			this.menuLargeIcons = NewMenuItem("Lar&ge Icons", new EventHandler(HandleLargeIconsClick));
			this.menuList = NewMenuItem("S&mall Icons", new EventHandler(HandleSmallIconsClick));
			this.menuDetails = NewMenuItem("&List", new EventHandler(HandleListViewClick));
			this.exportMenuItem = NewMenuItem("&Details", new EventHandler(HandleDetailsViewClick));
			this.TreeLayoutMenuItem = NewMenuItem("&Tree Layout", new EventHandler(SelectLayoutMenu));
			this.TreeLayoutMenuItem.Checked = true;
			this.FlatLayoutMenuItem = NewMenuItem("&Flat Layout", new EventHandler(SelectLayoutMenu));
			this.largeIconsMenuItem = NewMenuItem("&Large Buttons", new EventHandler(HandleToolbarSizeClick));
			this.toolbarSizeMenuItem = NewMenuItem("&Small Buttons", new EventHandler(HandleToolbarSizeClick));
			this.toolbarMenuItem = NewMenuItem("T&oolbar", null);
			this.toolbarMenuItem.MenuItems.AddRange(new MenuItem[] { largeIconsMenuItem, toolbarSizeMenuItem });
			this.statusBarMenuItem = NewMenuItem("-", null);
			this.iconsMenuItem = NewMenuItem("-", null);
			this.zoomMenuItem = NewMenuItem("&View", null);
			this.zoomMenuItem.MenuItems.AddRange(new MenuItem[] { menuLargeIcons, menuList, menuDetails, exportMenuItem, iconsMenuItem, TreeLayoutMenuItem, FlatLayoutMenuItem, statusBarMenuItem, toolbarMenuItem });

			// Tools menu
			this.settingsMenuItem = NewMenuItem("&Options...", new EventHandler(HandleOptionsClick));
			this.templatesMenuItem = NewMenuItem("External &Editors...", new EventHandler(ShowEditorsForm));
			this.variablesMenuItem = NewMenuItem("&Check Consistency", new EventHandler(CheckConsistency));
			this.cacheClearMenuItem = NewMenuItem("&Fix Repository Errors", new EventHandler(FixRepositoryErrors));
			this.serverSettingsMenuItem = NewMenuItem("&Reload Repository", new EventHandler(ReloadServerLogic));
			this.UserInfoMenuItem = NewMenuItem("&User Info...", null);
			this.toolsMenuItem = NewMenuItem("&Tools", null);
			this.toolsMenuItem.MenuItems.AddRange(new MenuItem[] { settingsMenuItem, templatesMenuItem, NewMenuItem("-", null), variablesMenuItem, cacheClearMenuItem, serverSettingsMenuItem, NewMenuItem("-", null), UserInfoMenuItem });
			this.toolsMenuItem.Popup += new EventHandler(UpdateUserInfoMenu);

			// Window menu: filled by AddWindow
			this.windowsMenuItem = NewMenuItem("&Window", null);
			this.windowsMenuItem.Visible = false;

			// Help menu
			this.helpContentsMenuItem = NewMenuItem("&Contents", new EventHandler(HandleHelpClick));
			this.documentationMenuItem = NewMenuItem("Online &Documentation", new EventHandler(OpenDocumentation));
			this.tipsMenuItem = NewMenuItem("&Tip of the Day...", new EventHandler(ShowTipOfDay));
			this.checkUpdatesMenuItem = NewMenuItem("Check for &Updates", new EventHandler(HandlePlaceholderClick));
			this.helpWindowMenuItem = NewMenuItem("-", null);
			this.aboutMenuItem = NewMenuItem("&About...", new EventHandler(HandleAboutClick));
			this.helpMenuItem = NewMenuItem("&Help", null);
			this.helpMenuItem.MenuItems.AddRange(new MenuItem[] { helpContentsMenuItem, documentationMenuItem, tipsMenuItem, checkUpdatesMenuItem, helpWindowMenuItem, aboutMenuItem });

			// Commands without a handler in this version: kept hidden (HideEditMenuItems)
			this.cutMenuItem = NewMenuItem("Cu&t", null);
			this.pasteMenuItem = NewMenuItem("&Paste", null);
			this.undoMenuItem = NewMenuItem("&Undo", null);
			this.redoMenuItem = NewMenuItem("&Redo", null);
			this.selectAllMenuItem = NewMenuItem("Select &All", null);
			this.detailsMenuItem = NewMenuItem("&Edit", null);
			this.detailsMenuItem.MenuItems.AddRange(new MenuItem[] { undoMenuItem, redoMenuItem, cutMenuItem, pasteMenuItem, selectAllMenuItem });
			this.traceMenuItem = NewMenuItem("&Trace", null);
			this.debugMenuItem = NewMenuItem("&Reorder Pages...", new EventHandler(ReorderPages));
			this.stepMenuItem = NewMenuItem("&Delete", new EventHandler(OnDeleteDocumentsClick));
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
			this.mainMenu.MenuItems.AddRange(new MenuItem[] { fileMenuItem, FolderMenuItem, ItemMenuItem, zoomMenuItem, toolsMenuItem, windowsMenuItem, detailsMenuItem, compileMenuItem, serverMenuItem, clientMenuItem, showListMenuItem, showTreeMenuItem, helpMenuItem });

			// Tree context menu
			this.RootMenuItem = NewMenuItem("Project &Properties...", new EventHandler(HandlePropertiesClick));
			this.DeleteMenuItem = NewMenuItem("&Delete Folder", new EventHandler(OnDeleteFolderClick));
			this.projectMenuItem = NewMenuItem("&New Folder...", new EventHandler(OnNewFolderClick));
			this.dependenciesMenuItem = NewMenuItem("Force &Unlock", new EventHandler(ConfirmForceUnlockDefault));
			this.treeContextMenu = new ContextMenu();
			this.treeContextMenu.MenuItems.AddRange(new MenuItem[] {
				projectMenuItem, DeleteMenuItem, NewMenuItem("&Import Folder...", new EventHandler(ImportFolderClick)),
				NewMenuItem("&Move Folder to Project...", new EventHandler(MoveFolderToProject)), NewMenuItem("Mark for Deplo&yment", new EventHandler(MarkFolderForDeployment)),
				NewMenuItem("-", null), NewMenuItem("P&roperties...", new EventHandler(OnPropertiesClick)), RootMenuItem });
			this.treeContextMenu.Popup += new EventHandler(UpdateRootMenuVisibility);

			// Document list context menu (its state follows UpdateMenuState)
			this.tabMenuItem = NewMenuItem("New &Item...", new EventHandler(CreateNewItem));
			this.importMenuItem = NewMenuItem("I&mport Files...", new EventHandler(HandleOpenFileClick));
			this.copyPathMenuItem = NewMenuItem("&Search...", new EventHandler(FilterDocuments));
			this.runMenuItem = NewMenuItem("&Edit", new EventHandler(OnEditDocumentClick));
			this.workspaceMenuItem = NewMenuItem("Edit with E&xternal Editor", new EventHandler(EditDefaultDocExternally));
			this.sessionStartMenuItem = NewMenuItem("&View", new EventHandler(ViewDefaultDoc));
			this.cacheMenuItem = NewMenuItem("Edit in Associated &Program", new EventHandler(EditDefaultDoc));
			this.viewMenuItem = NewMenuItem("&Open Copy", new EventHandler(OpenDefaultEnvironmentDocument));
			this.unpinMenuItem = NewMenuItem("&Unlock", new EventHandler(UnlockDefaultDoc));
			this.sessionEndMenuItem = NewMenuItem("-", null);
			this.feedbackMenuItem = NewMenuItem("&Rename", new EventHandler(HandleRenameClick));
			this.reportBugMenuItem = NewMenuItem("&Move to Current Folder", new EventHandler(MoveDocument));
			this.windowMenuItem = NewMenuItem("Apply &Template...", new EventHandler(ApplyTemplateToSelected));
			this.licenseMenuItem = NewMenuItem("&Clear Template", new EventHandler(ClearSelectedTemplates));
			this.propertiesMenuItem = NewMenuItem("&Properties...", new EventHandler(OnDocumentPropertiesClick));
			this.iconViewMenuItem = NewMenuItem("&HTML Document", new EventHandler(HandleDocumentTypeClick));
			this.listViewMenuItem = NewMenuItem("IW &Form", new EventHandler(HandleDocumentTypeClick));
			this.reportViewMenuItem = NewMenuItem("&Binary", new EventHandler(HandleDocumentTypeClick));
			this.tileViewMenuItem = NewMenuItem("&Other", new EventHandler(HandleDocumentTypeClick));
			this.hiddenFilesMenuItem = NewMenuItem("&Template", new EventHandler(HandleDocumentTypeClick));
			this.systemFilesMenuItem = NewMenuItem("&Variable", new EventHandler(HandleDocumentTypeClick));
			this.closeTabMenuItem = NewMenuItem("&Managed Document", new EventHandler(HandleDocumentTypeClick));
			this.viewTypeMenuItem = NewMenuItem("Document T&ype", null);
			this.viewTypeMenuItem.MenuItems.AddRange(new MenuItem[] { iconViewMenuItem, listViewMenuItem, reportViewMenuItem, hiddenFilesMenuItem, systemFilesMenuItem, tileViewMenuItem, closeTabMenuItem });
			foreach (MenuItem typeItem in viewTypeMenuItem.MenuItems)
				typeItem.RadioCheck = true;
			this.listContextMenu = new ContextMenu();
			this.listContextMenu.MenuItems.AddRange(new MenuItem[] {
				tabMenuItem, newVariableMenuItem, importMenuItem, debugMenuItem, copyPathMenuItem,
				runMenuItem, workspaceMenuItem, clearRecentMenuItem, sessionStartMenuItem, cacheMenuItem, viewMenuItem, unpinMenuItem, dependenciesMenuItem,
				sessionEndMenuItem, feedbackMenuItem, newTemplateMenuItem, stepMenuItem, reportBugMenuItem, windowMenuItem, licenseMenuItem, viewTypeMenuItem, propertiesMenuItem });
			this.listContextMenu.Popup += new EventHandler(UpdateMenuState);

			// Language items context menu
			this.DocumentsMenu = NewMenuItem("&Add Language", null);
			this.DocumentsMenu.Popup += new EventHandler(UpdateMenuItemsEnabled);
			this.secondContextMenu = new ContextMenu();
			this.secondContextMenu.MenuItems.AddRange(new MenuItem[] {
				NewMenuItem("&Edit", new EventHandler(OnEditDocumentClick)), NewMenuItem("Edit with E&xternal Editor", new EventHandler(EditSelectedDocExternally)),
				NewMenuItem("&View", new EventHandler(ViewSelectedDoc)), NewMenuItem("Edit in Associated &Program", new EventHandler(EditSelectedDoc)),
				NewMenuItem("&Open Copy", new EventHandler(OpenEnvironmentDocument)), NewMenuItem("Commit Changes", new EventHandler(CommitSelectedDoc)),
				NewMenuItem("&Unlock", new EventHandler(UnlockSelectedDoc)), NewMenuItem("Force &Unlock", new EventHandler(ConfirmForceUnlockSelected)),
				NewMenuItem("-", null), DocumentsMenu });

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
			this.newButton = NewButton("New", refreshMenuItem);
			this.openButton = NewButton("Projects", openMenuItem);
			this.saveButton = NewButton("Import", exitMenuItem);
			this.printButton = NewButton("Deploy", renameMenuItem);
			this.copyButton = NewButton("Folder", newWindowMenuItem);
			this.separatorButton = new ToolBarButton();
			this.separatorButton.Style = ToolBarButtonStyle.Separator;
			this.pasteButton = NewButton("Edit", editButton);
			this.undoButton = NewButton("Rename", sortMenuItem);
			this.redoButton = NewButton("Delete", replaceMenuItem);
			this.zoomInButton = NewButton("Properties", findMenuItem);
			this.folderToolBarButton = NewButton("Tree", TreeLayoutMenuItem);
			this.runButton = NewButton("Flat", FlatLayoutMenuItem);
			this.buildButton = NewButton("Check", variablesMenuItem);
			this.searchButton = NewButton("Search", filterMenuItem);
			this.filterButton = NewButton("Options", settingsMenuItem);
			this.sortButton = NewButton("Details", exportMenuItem);
			this.refreshButton = NewButton("List", menuDetails);
			this.previewButton = NewButton("Browse", openFolderMenuItem);
			this.helpButton = NewButton("Help", helpContentsMenuItem);
			this.exitButton = NewButton("Exit", closeDocumentMenuItem);
			this.traceButton = NewButton("Trace", traceMenuItem);
			this.traceButton.Visible = false;
			this.debugButton = NewButton("Break", breakMenuItem);
			this.debugButton.Visible = false;
			this.addressButton = new ToolBarButton();
			this.addressButton.Style = ToolBarButtonStyle.Separator;
			this.goButton = new ToolBarButton();
			this.goButton.Style = ToolBarButtonStyle.Separator;
			this.addressBox = new ComboBox();
			this.addressBox.Visible = false;
			this.MainToolBar = new ToolBar();
			this.MainToolBar.Appearance = ToolBarAppearance.Flat;
			this.MainToolBar.ButtonSize = new Size(60, 22);
			this.MainToolBar.TextAlign = ToolBarTextAlign.Right;
			this.MainToolBar.Wrappable = false;
			this.MainToolBar.ImageList = smallImages;
			this.MainToolBar.Buttons.AddRange(new ToolBarButton[] { newButton, openButton, saveButton, copyButton, separatorButton, pasteButton, undoButton, redoButton, zoomInButton, addressButton, folderToolBarButton, runButton, sortButton, refreshButton, goButton, searchButton, buildButton, printButton, previewButton, filterButton, helpButton, exitButton, traceButton, debugButton });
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
			this.thirdNameColumn = NewColumn("Title", 150);
			this.thirdTypeColumn = NewColumn("Index", 45);
			this.sizeColumn = NewColumn("Size", 70);
			this.statusColumn = NewColumn("Locked By", 80);
			this.versionColumn = NewColumn("Template", 120);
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
			this.documentList.Columns.AddRange(new ColumnHeader[] { nameColumn, typeColumn, thirdNameColumn, thirdTypeColumn, sizeColumn, statusColumn, versionColumn, pathColumn, dateColumn });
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
			this.secondNameColumn = NewColumn("Language", 120);
			this.secondTypeColumn = NewColumn("Title", 180);
			this.secondSizeColumn = NewColumn("Size", 70);
			this.secondDateColumn = NewColumn("Last Modified", 130);
			this.fourthDateColumn = NewColumn("Locked By", 90);
			this.FileListView = new ListView();
			this.FileListView.Dock = DockStyle.Fill;
			this.FileListView.View = View.Details;
			this.FileListView.FullRowSelect = true;
			this.FileListView.HideSelection = false;
			this.FileListView.SmallImageList = listImages;
			this.FileListView.ContextMenu = secondContextMenu;
			this.FileListView.Columns.AddRange(new ColumnHeader[] { secondNameColumn, secondTypeColumn, secondSizeColumn, secondDateColumn, fourthDateColumn });
			this.FileListView.ColumnClick += new ColumnClickEventHandler(SortByColumn);
			this.FileListView.DoubleClick += new EventHandler(OnEditDocumentClick);
			this.FileListView.KeyPress += new KeyPressEventHandler(OnNameKeyPressed);

			// Properties of the selection
			this.outputTimeColumn = NewColumn("Property", 150);
			this.outputMessageColumn = NewColumn("Value", 400);
			this.outputLevelColumn = NewColumn("", 0);
			this.changesColumn = NewColumn("", 0);
			this.portColumn = NewColumn("", 0);
			this.outputList = new ListView();
			this.outputList.Dock = DockStyle.Fill;
			this.outputList.View = View.Details;
			this.outputList.FullRowSelect = true;
			this.outputList.Columns.AddRange(new ColumnHeader[] { outputTimeColumn, outputMessageColumn });

			this.logTabPage = new TabPage("Languages");
			this.logTabPage.Controls.Add(FileListView);
			this.outputTabPage = new TabPage("Properties");
			this.outputTabPage.Controls.Add(outputList);
			this.MainTabControl = new TabControl();
			this.MainTabControl.Dock = DockStyle.Fill;
			this.MainTabControl.TabPages.AddRange(new TabPage[] { outputTabPage, logTabPage });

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
