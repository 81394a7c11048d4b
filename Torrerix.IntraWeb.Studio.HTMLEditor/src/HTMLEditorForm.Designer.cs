namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Comzept.Genesis.NetRix.Events;
	using Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner;
	using Comzept.Genesis.NetRix.NetRixSpell;
	using Torrerix.Base;

	public partial class HTMLEditorForm : FormTemplate
	{
		/// <summary>
		/// Opens the editor on a document: the file AFile, or the markup ASource when AFile is "".
		/// The provider gives caption, window settings, summary and spelling language, and is told
		/// that the editor opens.
		/// </summary>
		public HTMLEditorForm(DataProviderBase AProvider, string AFile, string ASource, string ARoot, bool withVars, IDictionary ABuildInVars, IDictionary APageVars)
		{
			InitializeComponent();

			dataProvider = AProvider;
			dataProvider.EditorOpening(this);
			Text = dataProvider.GetCaption();
			ApplyConfig(dataProvider.GetConfig());

			TitlePanel.Visible = dataProvider.ShouldShowSummaryPage();
			titleTextBox.Text = dataProvider.GetTitle();
			summaryTextBox.Text = dataProvider.GetSummary();
			SummaryCheck.Checked = dataProvider.ShouldShowSummaryPage() && dataProvider.SummaryPageExpanded();
			OnShowPanelsChanged(this, EventArgs.Empty);

			LoadDictionary(dataProvider.GetDocumentLanguage());
			CurrentFileName = AFile;
			LoadDocument(ASource, AFile);
		}

		/// <summary>Window and spelling settings, under the keys that HandleFormClosing writes.</summary>
		private void ApplyConfig(IDictionary AConfig)
		{
			if (AConfig == null)
				return;
			if (AConfig["Left"] != null && AConfig["Top"] != null)
			{
				StartPosition = FormStartPosition.Manual;
				Left = Int32.Parse(AConfig["Left"].ToString());
				Top = Int32.Parse(AConfig["Top"].ToString());
			}
			if (AConfig["Width"] != null)
				Width = Int32.Parse(AConfig["Width"].ToString());
			if (AConfig["Height"] != null)
				Height = Int32.Parse(AConfig["Height"].ToString());
			if (AConfig["Maximized"] != null && Boolean.Parse(AConfig["Maximized"].ToString()))
				WindowState = FormWindowState.Maximized;
			if (AConfig["BackgroundSpellingCheckerEnabled"] != null)
				BackgroundSpellingItem.Checked = Boolean.Parse(AConfig["BackgroundSpellingCheckerEnabled"].ToString());
			CheckSpellingItem.Enabled = !BackgroundSpellingItem.Checked;
		}

		private static ToolBarButton ToolButton(string text, string tag, bool toggle)
		{
			ToolBarButton button = new ToolBarButton(text);
			button.Tag = tag;
			if (toggle)
				button.Style = ToolBarButtonStyle.ToggleButton;
			return button;
		}

		private static ToolBar Bar(ToolBarButtonClickEventHandler handler, params ToolBarButton[] buttons)
		{
			ToolBar bar = new ToolBar();
			bar.Appearance = ToolBarAppearance.Flat;
			bar.TextAlign = ToolBarTextAlign.Right;
			bar.ButtonSize = new Size(24, 22);
			bar.Buttons.AddRange(buttons);
			bar.ButtonClick += handler;
			return bar;
		}

		private static MenuItem TagItem(string text, string tag, EventHandler handler)
		{
			MenuItemWithTag item = new MenuItemWithTag();
			item.Text = text;
			item.Tag = tag;
			item.Click += handler;
			return item;
		}

		private void InitializeComponent()
		{
			this.Components = new System.ComponentModel.Container();
			this.ColorNames = new Hashtable();
			this.EditorStateHolder = new EditorState();
			this.openFileDialog = new OpenFileDialog();
			this.ImportOpenDialog = new OpenFileDialog();
			this.ImportOpenDialog.Filter = "HTML (*.htm;*.html)|*.htm;*.html|" + Resources.GetString("AllFiles");
			this.EditImageList = new ImageList(this.Components);
			this.AutoSaveTimer = new Timer(this.Components);
			this.AutoSaveTimer.Interval = 1000;
			this.AutoSaveTimer.Tick += new EventHandler(UpdateDirtyStatus);

			// the editors: design view and source view
			this.htmlEditor = new Comzept.Genesis.NetRix.HtmlEditor();
			this.htmlEditor.Dock = DockStyle.Fill;
			this.htmlEditor.ReadyStateChanged += new ReadyStateChangedEventHandler(OnReadyStateChanged);
			this.htmlEditor.DocumentComplete += new EventHandler(InitializeEditor);
			this.htmlEditor.Loaded += new LoadEventHandler(OnTableDesignerLoad);
			this.htmlEditor.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
			this.htmlEditor.TableEntered += new TableEvent(OnTableEntered);
			this.htmlEditor.TableLeft += new TableEvent(OnTableLeft);
			this.htmlEditor.CellSelectionChanged += new TableCellSelectionEventHandler(OnCellSelectionChanged);
			this.htmlEditor.CellCountChanged += new TableCellSelectionEventHandler(OnCellCountChanged);
			this.htmlEditor.UrlPicker = new Comzept.Genesis.NetRix.UrlPickerHandler(PickUrl);
			this.htmlEditor.SpellChecker.WordChecker += new WordCheckerHandler(IsWordMisspelled);
			this.htmlEditor.SpellChecker.WordCheckerStop += new WordCheckerStopHandler(IsSpellCheckDisabled);
			this.sourceEditor = new QWhale.Editor.SyntaxEdit();
			this.sourceEditor.Dock = DockStyle.Fill;
			this.sourceEditor.WordSpell += new QWhale.Editor.WordSpellEvent(OnWordSpell);
			this.DesignTabPage = new TabPage("Design");
			this.DesignTabPage.Controls.Add(this.htmlEditor);
			this.SourceTabPage = new TabPage("Source");
			this.SourceTabPage.Controls.Add(this.sourceEditor);
			this.mainTabs = new TabControl();
			this.mainTabs.Dock = DockStyle.Fill;
			this.mainTabs.Alignment = TabAlignment.Bottom;
			this.mainTabs.TabPages.AddRange(new TabPage[] { this.DesignTabPage, this.SourceTabPage });
			this.mainTabs.SelectedIndexChanged += new EventHandler(OnViewTabChanged);

			// menus
			this.FileMenu = new MenuItem("&File", new MenuItem[] {
				this.NewFileItem = new MenuItem("&New", ResetDocument),
				this.OpenFileItem = new MenuItem("&Open...", OpenFile),
				this.SaveFileItem = new MenuItem("&Save", SaveDocument, Shortcut.CtrlS),
				this.FileRevertItem = new MenuItem("&Revert", OnRevertClick),
				new MenuItem("-", OnFileSeparatorClick),
				this.PrintItem = new MenuItem("&Print", PrintNow),
				this.PrintPreviewItem = new MenuItem("Print pre&view", PrintWithPreview),
				this.PrintWithTemplateItem = new MenuItem("Print with &template...", PrintWithTemplate),
				this.PageSetupItem = new MenuItem("Page set&up...", ShowPageSetup),
				new MenuItem("-"),
				this.FileInfoItem = new MenuItem("Propert&ies...", OnPropertiesClick),
				new MenuItem("-"),
				this.FileOkItem = new MenuItem("O&K", OnOkClick),
				this.FileCloseItem = new MenuItem("&Close", CloseForm) });
			this.EditMenu = new MenuItem("&Edit", new MenuItem[] {
				this.UndoItem = new MenuItem("&Undo", UndoEdit, Shortcut.CtrlZ),
				this.RedoItem = new MenuItem("&Redo", OnRedoClick, Shortcut.CtrlY),
				new MenuItem("-", OnEditSeparatorClick),
				this.CutItem = new MenuItem("Cu&t", CutSelection),
				this.CopyItem = new MenuItem("&Copy", CopySelection),
				this.EditPasteItem = new MenuItem("&Paste", PasteSelection),
				this.EditPasteSpecialItem = new MenuItem("Paste &special", OnPasteSpecialClick),
				this.EditClearItem = new MenuItem("&Delete", OnDeleteClick),
				this.EditSelectionItem = new MenuItem("Select &all", SelectAllContent),
				this.ClearSelectionItem = new MenuItem("C&lear selection", OnClearSelectionClick),
				new MenuItem("-"),
				this.EditFindItem = new MenuItem("&Find...", FindAndReplace, Shortcut.CtrlF),
				this.EditReplaceItem = new MenuItem("R&eplace...", ReplaceAll, Shortcut.CtrlH),
				this.SearchNextItem = new MenuItem("Find &next", OnFindNextClick, Shortcut.F3),
				new MenuItem("-"),
				this.EditTagItem = new MenuItem("Edit ta&g...", OnEditTagClick) });
			this.InsertMenu = new MenuItem("&Insert", new MenuItem[] {
				this.InsertTableItem = new MenuItem("&Table...", InsertTable),
				this.InsertImageItem = new MenuItem("&Image...", InsertImage),
				this.InsertLinkItem = new MenuItem("&Hyperlink...", EditHyperlink, Shortcut.CtrlK),
				this.InsertHorizontalRuleItem = new MenuItem("Horizontal &rule", InsertHorizontalRule),
				this.InsertIFrameItem = new MenuItem("I&nline frame...", InsertIFrame),
				this.SpecialCharactersItem = new MenuItem("&Special characters", ToggleEntityTable),
				this.InsertTagItem = new MenuItem("Ta&g", new MenuItem[] {
					TagItem("&Line break", "BR", OnInsertTagClick),
					TagItem("&Paragraph", "P", OnInsertTagClick),
					TagItem("&Division", "DIV", OnInsertTagClick),
					TagItem("&Span", "SPAN", OnInsertTagClick),
					new MenuItem("&Anchor", OnInsertTagClick) }),
				new MenuItem("-", OnInsertSeparatorClick),
				this.InsertTableOfContentsItem = new MenuItem("IWS ta&ble of contents", InsertTableOfContents),
				this.InsertTocBulletsItem = new MenuItem("IWS &list of contents", InsertTocBullets),
				this.InsertNavigationLinkItem = new MenuItem("IWS na&vigation link", new MenuItem[] {
					new MenuItem("&First", InsertNavigationLink),
					new MenuItem("&Previous", InsertNavigationLink),
					new MenuItem("&Next", InsertNavigationLink),
					new MenuItem("&Last", InsertNavigationLink) }) });
			this.AlignMenuItem = new MenuItem("Ali&gn", new MenuItem[] {
				new MenuItem("&Left", AlignSelectionLeft),
				new MenuItem("&Right", AlignSelectionRight),
				new MenuItem("&Top", AlignSelectionTop),
				new MenuItem("&Bottom", AlignSelectionBottom),
				new MenuItem("-"),
				new MenuItem("Bring to &front", BringSelectionToFrontFromMenu),
				new MenuItem("Send to bac&k", SendSelectionToBackFromMenu) });
			this.FormatMenu = new MenuItem("F&ormat", new MenuItem[] {
				this.AbsolutePositioningItem = new MenuItem("&Absolute positioning", ToggleAbsolutePositioning),
				this.LayoutModeItem = new MenuItem("La&yout mode", OnLayoutMenuClick),
				this.AlignMenuItem,
				new MenuItem("-", OnFormatSeparatorClick),
				this.CellSelectionItem = new MenuItem("Table designer: cell &selection", ToggleMenuChecked),
				this.SliderAddModeItem = new MenuItem("Table designer: slider &add mode", ToggleMenuChecked),
				this.SliderActiveItem = new MenuItem("Table designer: slider a&ctive", ToggleMenuChecked) });
			this.CellSelectionItem.Checked = true;
			this.SliderActiveItem.Checked = true;
			// the table menu; its merge up/down, vertical split and cell items have no command
			this.MergeUpItem = new MenuItem("Merge &up");
			this.MergeDownItem = new MenuItem("Merge &down");
			this.SplitVerticalItem = new MenuItem("Split &vertically");
			this.HelpContentsItem = new MenuItem();
			this.HelpIndexItem = new MenuItem();
			this.ToolsSettingsItem = new MenuItem();
			this.ToolsPluginsItem = new MenuItem();
			this.TableMenu = new MenuItem("T&able", new MenuItem[] {
				this.MergeCellsItem = new MenuItem("&Merge cells", MergeTableCells),
				this.MergeLeftItem = new MenuItem("Merge &left", MergeTableLeft),
				this.MergeRightItem = new MenuItem("Merge &right", MergeTableRight),
				this.SplitCellItem = new MenuItem("&Split cell", SplitTableHorizontal),
				new MenuItem("-"),
				this.InsertRowItem = new MenuItem("Insert r&ow", InsertTableRow),
				this.InsertColumnItem = new MenuItem("Insert &column", InsertTableColumn),
				this.DeleteRowItem = new MenuItem("&Delete row", DeleteTableRow),
				this.DeleteColumnItem = new MenuItem("Delete colum&n", DeleteTableColumn) });
			this.TableMenu.Popup += new EventHandler(UpdateTableMenus);
			this.ViewMenu = new MenuItem("&View", new MenuItem[] {
				this.DesignViewItem = new MenuItem("&Design", OnSourceViewDeactivated),
				this.SourceViewItem = new MenuItem("&Source", OnSourceViewActivated),
				new MenuItem("-", OnViewSeparatorClick),
				this.ElementPaneItem = new MenuItem("Element properties in a &pane", OnViewToggleClick) });
			this.DesignViewItem.RadioCheck = this.SourceViewItem.RadioCheck = true;
			this.DesignViewItem.Checked = true;
			this.ElementPaneItem.Checked = true;
			this.ToolsMenu = new MenuItem("&Tools", new MenuItem[] {
				this.CheckSpellingItem = new MenuItem("Check &spelling", RefreshSpellHighlights),
				this.BackgroundSpellingItem = new MenuItem("&Background spelling", ToggleBackgroundSpelling),
				new MenuItem("-", OnToolsSeparatorClick),
				this.MetaTagsItem = new MenuItem("&Meta tags...", OnDocumentPropertiesClick),
				this.FramesMenu = new MenuItem("&Frames", new MenuItem[] {
					this.EditFrameStructureItem = new MenuItem("&Edit frame structure...", EditFrameStructure),
					this.ActiveFrameContentItem = new MenuItem("Active frame &content", ShowActiveFrameInfo),
					this.ModifiedFramesItem = new MenuItem("&Modified frames", ShowFrameDirtyState) }),
				this.ExitDesignModeItem = new MenuItem("E&xit design mode", ExitDesignMode) });
			this.EditFrameStructureItem.Enabled = false;
			this.ModifiedFramesItem.Enabled = false;
			this.HelpMenu = new MenuItem("&Help", new MenuItem[] {
				this.HelpWebSiteItem = new MenuItem("&Home page", OpenHomepage),
				new MenuItem("-", OnHelpSeparatorClick),
				this.HelpSupportItem = new MenuItem("Editor &support", OpenSupportPage) });
			this.FormMainMenu = new MainMenu(new MenuItem[] { this.FileMenu, this.EditMenu, this.ViewMenu, this.InsertMenu, this.FormatMenu, this.TableMenu, this.ToolsMenu, this.HelpMenu });

			this.EditorContextMenu = new ContextMenu(new MenuItem[] {
				this.ContextCutItem = new MenuItem("Cu&t", CutSelection),
				this.ContextCopyItem = new MenuItem("&Copy", CopySelection),
				this.ContextPasteItem = new MenuItem("&Paste", PasteSelection),
				this.ContextDeleteItem = new MenuItem("&Delete", OnDeleteClick),
				this.ContextSelectAllItem = new MenuItem("Select &all", SelectAllContent),
				new MenuItem("-"),
				this.ContextBringToFrontItem = new MenuItem("Bring to &front", BringSelectionToFront),
				this.ContextSendToBackItem = new MenuItem("Send to &back", SendSelectionToBack),
				this.ContextFrameSeparator = new MenuItem("-"),
				this.ContextFrameItem = new MenuItem("F&rame") });
			this.ContextFrameSeparator.Visible = false;
			this.ContextFrameItem.Visible = false;
			this.htmlEditor.ContextMenu = this.EditorContextMenu;

			// toolbars; the buttons of the design toolbar are found by position too (0 design, 2 grid, 3 snap)
			this.MainToolBar = Bar(OnToolBarButtonClick,
				this.DesignModeButton = ToolButton("Design", "useVisualStyles", true),
				this.BordersButton = ToolButton("Borders", "toggleborders", true),
				this.GridButton = ToolButton("Grid", "togglegrid", true),
				this.SnapButton = ToolButton("Snap", "togglesnap", true),
				this.SourceButton = ToolButton("Source", "togglesource", false),
				this.HelpLineButton = ToolButton("Help line", "helpline", true),
				this.MultipleSelectionButton = ToolButton("Multiple selection", "toggleselectionmode", true),
				this.AbsolutePositionButton = ToolButton("Absolute", "toggleabspos", true),
				this.LinkedStylesButton = ToolButton("Linked styles", "togglelinkstyles", true),
				this.TableDesignerButton = ToolButton("Table designer", "tabledesigner", true),
				this.AutoUrlButton = ToolButton("Auto URL", "autourl", true));
			this.DesignModeButton.Pushed = true;
			this.EditToolBar = Bar(OnEditCommandClick,
				this.ApplyChangesButton = ToolButton("Apply", "applychanges", false),
				this.EditRedoButton = ToolButton("Redo", "redo", false),
				this.EditDeleteButton = ToolButton("Delete", "delete", false),
				this.FindReplaceButton = ToolButton("Find/Replace", "findreplace", false));
			this.EditToolBar.ImageList = this.EditImageList;
			this.StandardToolBar = Bar(OnMainToolbarClick,
				this.StandardNewButton = ToolButton("New", "New", false),
				this.StandardOpenButton = ToolButton("Open", "Open", false),
				this.StandardSaveButton = ToolButton("Save", "Save", false),
				this.StandardPrintButton = ToolButton("Print", "Print", false),
				this.StandardSourceButton = ToolButton("Source", "Source", true));
			this.CommandToolBar = Bar(HandleToolbarCommand,
				this.ViewHtmlButton = ToolButton("View HTML", "ViewHTML", false),
				this.SpellCheckerButton = ToolButton("Spelling", "SpellChecker", false),
				this.HtmlCleanerButton = ToolButton("HTML cleaner", "HTMLCleaner", false),
				this.PasteCleanerButton = ToolButton("Paste cleaner", "PasteCleaner", false));
			this.ElementToolBar = Bar(OnElementToolbarClick,
				this.ElementAbsoluteButton = ToolButton("Absolute", "Absolute", false),
				this.ElementRelativeButton = ToolButton("Relative", "Relative", false),
				this.ElementPropertiesButton = ToolButton("Properties", "Properties", false),
				this.ElementLockButton = ToolButton("Lock", "Lock", false),
				this.ElementSnapButton = ToolButton("Snap", "Snap", false));
			// the alignment buttons carry the hidden tags that HandleAlignmentClick compares
			this.AlignToolBar = Bar(HandleAlignmentClick,
				this.LayoutButton = ToolButton("Layout", Dialogs.StringDecryptor.Decrypt("", 2122248776), true),
				this.LeftAlignButton = ToolButton("Left", Dialogs.StringDecryptor.Decrypt("", 1535849839), false),
				this.RightAlignButton = ToolButton("Right", Dialogs.StringDecryptor.Decrypt("", 1140725274), false),
				this.BottomAlignButton = ToolButton("Bottom", Dialogs.StringDecryptor.Decrypt("", 970317848), false),
				this.TopAlignButton = ToolButton("Top", Dialogs.StringDecryptor.Decrypt("", 67748098), false),
				this.MiddleAlignButton = ToolButton("Middle", Dialogs.StringDecryptor.Decrypt("", 671769100), false),
				this.CenterAlignButton = ToolButton("Center", Dialogs.StringDecryptor.Decrypt("", 1578399851), false),
				this.BringToFrontButton = ToolButton("Front", Dialogs.StringDecryptor.Decrypt("", 682587389), false),
				this.SendToBackButton = ToolButton("Back", Dialogs.StringDecryptor.Decrypt("", 220796944), false));
			this.LeftAlignButton.Enabled = this.RightAlignButton.Enabled = this.BottomAlignButton.Enabled = this.TopAlignButton.Enabled = false;
			this.MiddleAlignButton.Enabled = this.CenterAlignButton.Enabled = this.BringToFrontButton.Enabled = this.SendToBackButton.Enabled = false;
			this.DialogToolBar = Bar(OnToolbarClick,
				this.OkButton = ToolButton("OK", "OK", false),
				this.PropertiesButton = ToolButton("Properties", "Properties", false));

			// status bar; the last panel shows the tags around the selection
			this.statusPanel = new StatusBarPanel();
			this.statusPanel.Width = 120;
			this.ElementPathPanel = new StatusBarPanel();
			this.ElementPathPanel.Style = StatusBarPanelStyle.OwnerDraw;
			this.ElementPathPanel.AutoSize = StatusBarPanelAutoSize.Spring;
			this.EditorStatusBar = new StatusBar();
			this.EditorStatusBar.ShowPanels = true;
			this.EditorStatusBar.Panels.AddRange(new StatusBarPanel[] { this.statusPanel, this.ElementPathPanel });
			this.EditorStatusBar.DrawItem += new StatusBarDrawItemEventHandler(DrawStatusBarItem);
			this.EditorStatusBar.PanelClick += new StatusBarPanelClickEventHandler(OnStatusPanelClick);

			// element pane: selection, child and parent tags, properties
			this.StatusLabel = new Label();
			this.StatusLabel.Dock = DockStyle.Top;
			this.ChildElementCombo = new ComboBox();
			this.ChildElementCombo.Dock = DockStyle.Top;
			this.ChildElementCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ChildElementCombo.SelectedIndexChanged += new EventHandler(OnElementSelected);
			this.ParentElementCombo = new ComboBox();
			this.ParentElementCombo.Dock = DockStyle.Top;
			this.ParentElementCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ParentElementCombo.SelectedIndexChanged += new EventHandler(OnParentElementSelected);
			this.propertyGrid = new PropertyGrid();
			this.propertyGrid.Dock = DockStyle.Fill;
			this.SidePanel = new Panel();
			this.SidePanel.Dock = DockStyle.Right;
			this.SidePanel.Width = 260;
			this.SidePanel.Controls.AddRange(new Control[] { this.propertyGrid, this.ChildElementCombo, this.ParentElementCombo, this.StatusLabel });
			this.SidePanelSplitter = new Splitter();
			this.SidePanelSplitter.Dock = DockStyle.Right;

			// summary page: title, and the summary shown when SummaryCheck is checked
			this.TitleLabel = new Label();
			this.TitleLabel.Text = "Title:";
			this.TitleLabel.Dock = DockStyle.Left;
			this.TitleLabel.Width = 60;
			this.titleTextBox = new TextBox();
			this.titleTextBox.Dock = DockStyle.Fill;
			this.SummaryCheck = new CheckBox();
			this.SummaryCheck.Text = "Summary";
			this.SummaryCheck.Dock = DockStyle.Right;
			this.SummaryCheck.CheckedChanged += new EventHandler(OnShowPanelsChanged);
			this.TitlePanel = new Panel();
			this.TitlePanel.Dock = DockStyle.Top;
			this.TitlePanel.Height = 24;
			this.TitlePanel.Controls.AddRange(new Control[] { this.titleTextBox, this.TitleLabel, this.SummaryCheck });
			this.SummaryLabel = new Label();
			this.SummaryLabel.Text = "Summary:";
			this.SummaryLabel.Dock = DockStyle.Left;
			this.summaryTextBox = new TextBox();
			this.summaryTextBox.Multiline = true;
			this.summaryTextBox.Dock = DockStyle.Fill;
			this.SummaryPanel = new Panel();
			this.SummaryPanel.Dock = DockStyle.Top;
			this.SummaryPanel.Height = 60;
			this.SummaryPanel.Controls.AddRange(new Control[] { this.summaryTextBox, this.SummaryLabel });
			this.SummarySplitter = new Splitter();
			this.SummarySplitter.Dock = DockStyle.Top;

			this.ClientSize = new Size(900, 640);
			this.Menu = this.FormMainMenu;
			this.Controls.AddRange(new Control[] { this.mainTabs, this.SidePanelSplitter, this.SidePanel, this.SummarySplitter, this.SummaryPanel, this.TitlePanel,
				this.AlignToolBar, this.CommandToolBar, this.ElementToolBar, this.EditToolBar, this.MainToolBar, this.DialogToolBar, this.StandardToolBar, this.EditorStatusBar });
			this.Closing += new CancelEventHandler(HandleFormClosing);
			this.Load += new EventHandler(RefreshImageList);
		}
	}
}
