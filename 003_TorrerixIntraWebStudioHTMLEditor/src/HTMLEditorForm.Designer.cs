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

			FindPanel.Visible = dataProvider.ShouldShowSummaryPage();
			titleTextBox.Text = dataProvider.GetTitle();
			summaryTextBox.Text = dataProvider.GetSummary();
			FindCaseCheck.Checked = dataProvider.ShouldShowSummaryPage() && dataProvider.SummaryPageExpanded();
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
				SourceFoldItem.Checked = Boolean.Parse(AConfig["BackgroundSpellingCheckerEnabled"].ToString());
			LinkMailItem.Enabled = !SourceFoldItem.Checked;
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
			this.FormatImageList = new ImageList(this.Components);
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
				new MenuItem("-", OnToolbarSeparatorClick),
				this.PrintItem = new MenuItem("&Print", PrintNow),
				this.PrintPreviewItem = new MenuItem("Print pre&view", PrintWithPreview),
				this.FilePrintSetupItem = new MenuItem("Print with &template...", PrintWithTemplate),
				this.PageSetupItem = new MenuItem("Page set&up...", ShowPageSetup),
				new MenuItem("-"),
				this.FileInfoItem = new MenuItem("Propert&ies...", OnPropertiesClick),
				new MenuItem("-"),
				this.FileExitItem = new MenuItem("O&K", OnOkClick),
				this.FileCloseItem = new MenuItem("&Close", CloseForm) });
			this.EditMenu = new MenuItem("&Edit", new MenuItem[] {
				this.UndoItem = new MenuItem("&Undo", UndoEdit, Shortcut.CtrlZ),
				this.RedoItem = new MenuItem("&Redo", OnRedoClick, Shortcut.CtrlY),
				new MenuItem("-", OnEditSeparatorClick),
				this.CutItem = new MenuItem("Cu&t", CutSelection),
				this.CopyItem = new MenuItem("&Copy", CopySelection),
				this.EditDuplicateItem = new MenuItem("&Paste", PasteSelection),
				this.EditPasteSpecialItem = new MenuItem("Paste &special", OnPasteClick),
				this.EditClearItem = new MenuItem("&Delete", OnDeleteClick),
				this.EditSelectionItem = new MenuItem("Select &all", SelectAllContent),
				this.ToolsCustomizeItem = new MenuItem("C&lear selection", OnClearSelectionClick),
				new MenuItem("-"),
				this.EditFindNextItem = new MenuItem("&Find...", FindAndReplace, Shortcut.CtrlF),
				this.EditRepeatItem = new MenuItem("R&eplace...", ReplaceAll, Shortcut.CtrlH),
				this.SearchNextItem = new MenuItem("Find &next", OnFindClick, Shortcut.F3),
				new MenuItem("-"),
				this.OutdentItem = new MenuItem("Edit ta&g...", OnEditTagClick) });
			this.InsertMenu = new MenuItem("&Insert", new MenuItem[] {
				this.InsertTableItem = new MenuItem("&Table...", InsertTable),
				this.InsertImageItem = new MenuItem("&Image...", InsertImage),
				this.InsertLinkItem = new MenuItem("&Hyperlink...", EditHyperlink, Shortcut.CtrlK),
				this.InsertHorizontalRuleItem = new MenuItem("Horizontal &rule", InsertHorizontalRule),
				this.ImportItem = new MenuItem("I&nline frame...", InsertIFrame),
				this.TableSelectItem = new MenuItem("&Special characters", ToggleEntityTable),
				this.InsertTagItem = new MenuItem("Ta&g", new MenuItem[] {
					TagItem("&Line break", "BR", OnInsertTagClick),
					TagItem("&Paragraph", "P", OnInsertTagClick),
					TagItem("&Division", "DIV", OnInsertTagClick),
					TagItem("&Span", "SPAN", OnInsertTagClick),
					new MenuItem("&Anchor", OnInsertTagClick) }),
				new MenuItem("-", OnInsertSeparatorClick),
				this.InsertSnippetItem = new MenuItem("IWS ta&ble of contents", InsertTableOfContents),
				this.InsertBookmarkItem = new MenuItem("IWS &list of contents", InsertTocBullets),
				this.InsertAnchorItem = new MenuItem("IWS na&vigation link", new MenuItem[] {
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
				this.ExportItem = new MenuItem("&Absolute positioning", ToggleAbsolutePositioning),
				this.ShowGridLinesItem = new MenuItem("La&yout mode", OnLayoutMenuClick),
				this.AlignMenuItem,
				new MenuItem("-", OnFormatSeparatorClick),
				this.FormatBulletItem = new MenuItem("Table designer: cell &selection", ToggleMenuChecked),
				this.FormatNumberingItem = new MenuItem("Table designer: slider &add mode", ToggleMenuChecked),
				this.ViewFullScreenItem = new MenuItem("Table designer: slider a&ctive", ToggleMenuChecked) });
			this.FormatBulletItem.Checked = true;
			this.ViewFullScreenItem.Checked = true;
			// the table menu; its merge up/down, vertical split and cell items have no command
			this.FormatAlignLeftItem = new MenuItem("Merge &up");
			this.FormatAlignCenterItem = new MenuItem("Merge &down");
			this.FormatColorItem = new MenuItem("Split &vertically");
			this.HelpContentsItem = new MenuItem();
			this.HelpIndexItem = new MenuItem();
			this.ToolsSettingsItem = new MenuItem();
			this.ToolsPluginsItem = new MenuItem();
			this.ToolsMacroItem = new MenuItem("T&able", new MenuItem[] {
				this.WindowTileItem = new MenuItem("&Merge cells", MergeTableCells),
				this.FormatClearItem = new MenuItem("Merge &left", MergeTableLeft),
				this.FormatStyleItem = new MenuItem("Merge &right", MergeTableRight),
				this.FormatHighlightItem = new MenuItem("&Split cell", SplitTableHorizontal),
				new MenuItem("-"),
				this.FormatAlignRightItem = new MenuItem("Insert r&ow", InsertTableRow),
				this.FormatJustifyItem = new MenuItem("Insert &column", InsertTableColumn),
				this.WindowArrangeItem = new MenuItem("&Delete row", DeleteTableRow),
				this.WindowCloseItem = new MenuItem("Delete colum&n", DeleteTableColumn) });
			this.ToolsMacroItem.Popup += new EventHandler(UpdateTableMenus);
			this.ViewMenu = new MenuItem("&View", new MenuItem[] {
				this.ViewRulerItem = new MenuItem("&Design", OnSourceViewDeactivated),
				this.TableInsertRowItem = new MenuItem("&Source", OnSourceViewActivated),
				new MenuItem("-", OnViewSeparatorClick),
				this.SearchCaseItem = new MenuItem("Element properties in a &pane", OnViewToggleClick) });
			this.ViewRulerItem.RadioCheck = this.TableInsertRowItem.RadioCheck = true;
			this.ViewRulerItem.Checked = true;
			this.SearchCaseItem.Checked = true;
			this.ToolsMenu = new MenuItem("&Tools", new MenuItem[] {
				this.LinkMailItem = new MenuItem("Check &spelling", RefreshSpellHighlights),
				this.SourceFoldItem = new MenuItem("&Background spelling", ToggleBackgroundSpelling),
				new MenuItem("-", OnToolsSeparatorClick),
				this.ToolsOptionsItem = new MenuItem("&Meta tags...", OnDocumentPropertiesClick),
				this.ToolsTemplateItem = new MenuItem("&Frames", new MenuItem[] {
					this.HelpSearchItem = new MenuItem("&Edit frame structure...", EditFrameStructure),
					this.SelectAllItem = new MenuItem("Active frame &content", ShowActiveFrameInfo),
					this.BookmarkItem = new MenuItem("&Modified frames", ShowFrameDirtyState) }),
				this.ViewPreviewItem = new MenuItem("E&xit design mode", ExitDesignMode) });
			this.HelpSearchItem.Enabled = false;
			this.BookmarkItem.Enabled = false;
			this.HelpMenu = new MenuItem("&Help", new MenuItem[] {
				this.HelpWebSiteItem = new MenuItem("&Home page", OpenHomepage),
				new MenuItem("-", OnHelpSeparatorClick),
				this.HelpSupportItem = new MenuItem("Editor &support", OpenSupportPage) });
			this.FormMainMenu = new MainMenu(new MenuItem[] { this.FileMenu, this.EditMenu, this.ViewMenu, this.InsertMenu, this.FormatMenu, this.ToolsMacroItem, this.ToolsMenu, this.HelpMenu });

			this.EditorContextMenu = new ContextMenu(new MenuItem[] {
				this.ContextCutItem = new MenuItem("Cu&t", CutSelection),
				this.ContextCopyItem = new MenuItem("&Copy", CopySelection),
				this.ContextPasteItem = new MenuItem("&Paste", PasteSelection),
				this.ContextDeleteItem = new MenuItem("&Delete", OnDeleteClick),
				this.ContextSelectAllItem = new MenuItem("Select &all", SelectAllContent),
				new MenuItem("-"),
				this.ContextIndentItem = new MenuItem("Bring to &front", BringSelectionToFront),
				this.ContextOutdentItem = new MenuItem("Send to &back", SendSelectionToBack),
				this.FindItem = new MenuItem("-"),
				this.ReplaceItem = new MenuItem("F&rame") });
			this.FindItem.Visible = false;
			this.ReplaceItem.Visible = false;
			this.htmlEditor.ContextMenu = this.EditorContextMenu;

			// toolbars; the buttons of the design toolbar are found by position too (0 design, 2 grid, 3 snap)
			this.MainToolBar = Bar(OnToolBarButtonClick,
				this.ZoomButton = ToolButton("Design", "useVisualStyles", true),
				this.ViewDesignButton = ToolButton("Borders", "toggleborders", true),
				this.ColorButton = ToolButton("Grid", "togglegrid", true),
				this.ElementPropertiesButton = ToolButton("Snap", "togglesnap", true),
				this.ValidateButton = ToolButton("Source", "togglesource", false),
				this.FindButton = ToolButton("Help line", "helpline", true),
				this.HelpButton = ToolButton("Multiple selection", "toggleselectionmode", true),
				this.ZoomOutButton = ToolButton("Absolute", "toggleabspos", true),
				this.LinkButton = ToolButton("Linked styles", "togglelinkstyles", true),
				this.TableButton = ToolButton("Table designer", "tabledesigner", true),
				this.ImageButton = ToolButton("Auto URL", "autourl", true));
			this.ZoomButton.Pushed = true;
			this.FormatToolBar = Bar(OnEditCommandClick,
				this.SpellButton = ToolButton("Apply", "applychanges", false),
				this.PrintPreviewButton = ToolButton("Redo", "redo", false),
				this.PreviewButton = ToolButton("Delete", "delete", false),
				this.ReplaceButton = ToolButton("Find/Replace", "findreplace", false));
			this.FormatToolBar.ImageList = this.FormatImageList;
			this.StandardToolBar = Bar(OnMainToolbarClick,
				this.StandardNewButton = ToolButton("New", "New", false),
				this.StandardOpenButton = ToolButton("Open", "Open", false),
				this.StandardSaveButton = ToolButton("Save", "Save", false),
				this.StandardPrintButton = ToolButton("Print", "Print", false),
				this.StandardFindButton = ToolButton("Source", "Source", true));
			this.TableToolBar = Bar(HandleToolbarCommand,
				this.TableInsertButton = ToolButton("View HTML", "ViewHTML", false),
				this.TableDeleteButton = ToolButton("Spelling", "SpellChecker", false),
				this.TableMergeButton = ToolButton("HTML cleaner", "HTMLCleaner", false),
				this.TableSplitButton = ToolButton("Paste cleaner", "PasteCleaner", false));
			this.ViewToolBar = Bar(OnElementToolbarClick,
				this.NavBackButton = ToolButton("Absolute", "Absolute", false),
				this.NavForwardButton = ToolButton("Relative", "Relative", false),
				this.TablePropertiesButton = ToolButton("Properties", "Properties", false),
				this.TableBorderButton = ToolButton("Lock", "Lock", false),
				this.TableCellButton = ToolButton("Snap", "Snap", false));
			// the alignment buttons carry the hidden tags that HandleAlignmentClick compares
			this.AlignToolBar = Bar(HandleAlignmentClick,
				this.ViewSourceButton = ToolButton("Layout", Dialogs.StringDecryptor.Decrypt("", 2122248776), true),
				this.ViewRulerButton = ToolButton("Left", Dialogs.StringDecryptor.Decrypt("", 1535849839), false),
				this.ViewStatusButton = ToolButton("Right", Dialogs.StringDecryptor.Decrypt("", 1140725274), false),
				this.ViewSplitButton = ToolButton("Bottom", Dialogs.StringDecryptor.Decrypt("", 970317848), false),
				this.ViewPreviewButton = ToolButton("Top", Dialogs.StringDecryptor.Decrypt("", 67748098), false),
				this.ViewZoomButton = ToolButton("Middle", Dialogs.StringDecryptor.Decrypt("", 671769100), false),
				this.ViewGridButton = ToolButton("Center", Dialogs.StringDecryptor.Decrypt("", 1578399851), false),
				this.ViewHintButton = ToolButton("Front", Dialogs.StringDecryptor.Decrypt("", 682587389), false),
				this.ViewPropertiesButton = ToolButton("Back", Dialogs.StringDecryptor.Decrypt("", 220796944), false));
			this.ViewRulerButton.Enabled = this.ViewStatusButton.Enabled = this.ViewSplitButton.Enabled = this.ViewPreviewButton.Enabled = false;
			this.ViewZoomButton.Enabled = this.ViewGridButton.Enabled = this.ViewHintButton.Enabled = this.ViewPropertiesButton.Enabled = false;
			this.SearchToolBar = Bar(OnToolbarClick,
				this.SearchCloseButton = ToolButton("OK", "OK", false),
				this.SpellStartButton = ToolButton("Properties", "Properties", false));

			// status bar; the last panel shows the tags around the selection
			this.statusPanel = new StatusBarPanel();
			this.statusPanel.Width = 120;
			this.StatusLinePanel = new StatusBarPanel();
			this.StatusLinePanel.Style = StatusBarPanelStyle.OwnerDraw;
			this.StatusLinePanel.AutoSize = StatusBarPanelAutoSize.Spring;
			this.EditorStatusBar = new StatusBar();
			this.EditorStatusBar.ShowPanels = true;
			this.EditorStatusBar.Panels.AddRange(new StatusBarPanel[] { this.statusPanel, this.StatusLinePanel });
			this.EditorStatusBar.DrawItem += new StatusBarDrawItemEventHandler(DrawStatusBarItem);
			this.EditorStatusBar.PanelClick += new StatusBarPanelClickEventHandler(OnStatusPanelClick);

			// element pane: selection, child and parent tags, properties
			this.StatusLabel = new Label();
			this.StatusLabel.Dock = DockStyle.Top;
			this.FontNameCombo = new ComboBox();
			this.FontNameCombo.Dock = DockStyle.Top;
			this.FontNameCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.FontNameCombo.SelectedIndexChanged += new EventHandler(OnElementSelected);
			this.FontSizeCombo = new ComboBox();
			this.FontSizeCombo.Dock = DockStyle.Top;
			this.FontSizeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.FontSizeCombo.SelectedIndexChanged += new EventHandler(OnSourceSelected);
			this.propertyGrid = new PropertyGrid();
			this.propertyGrid.Dock = DockStyle.Fill;
			this.SidePanel = new Panel();
			this.SidePanel.Dock = DockStyle.Right;
			this.SidePanel.Width = 260;
			this.SidePanel.Controls.AddRange(new Control[] { this.propertyGrid, this.FontNameCombo, this.FontSizeCombo, this.StatusLabel });
			this.SidePanelSplitter = new Splitter();
			this.SidePanelSplitter.Dock = DockStyle.Right;

			// summary page: title, and the summary shown when FindCaseCheck is checked
			this.FindLabel = new Label();
			this.FindLabel.Text = "Title:";
			this.FindLabel.Dock = DockStyle.Left;
			this.FindLabel.Width = 60;
			this.titleTextBox = new TextBox();
			this.titleTextBox.Dock = DockStyle.Fill;
			this.FindCaseCheck = new CheckBox();
			this.FindCaseCheck.Text = "Summary";
			this.FindCaseCheck.Dock = DockStyle.Right;
			this.FindCaseCheck.CheckedChanged += new EventHandler(OnShowPanelsChanged);
			this.FindPanel = new Panel();
			this.FindPanel.Dock = DockStyle.Top;
			this.FindPanel.Height = 24;
			this.FindPanel.Controls.AddRange(new Control[] { this.titleTextBox, this.FindLabel, this.FindCaseCheck });
			this.ReplaceLabel = new Label();
			this.ReplaceLabel.Text = "Summary:";
			this.ReplaceLabel.Dock = DockStyle.Left;
			this.summaryTextBox = new TextBox();
			this.summaryTextBox.Multiline = true;
			this.summaryTextBox.Dock = DockStyle.Fill;
			this.ReplacePanel = new Panel();
			this.ReplacePanel.Dock = DockStyle.Top;
			this.ReplacePanel.Height = 60;
			this.ReplacePanel.Controls.AddRange(new Control[] { this.summaryTextBox, this.ReplaceLabel });
			this.ReplaceSplitter = new Splitter();
			this.ReplaceSplitter.Dock = DockStyle.Top;

			this.ClientSize = new Size(900, 640);
			this.Menu = this.FormMainMenu;
			this.Controls.AddRange(new Control[] { this.mainTabs, this.SidePanelSplitter, this.SidePanel, this.ReplaceSplitter, this.ReplacePanel, this.FindPanel,
				this.AlignToolBar, this.TableToolBar, this.ViewToolBar, this.FormatToolBar, this.MainToolBar, this.SearchToolBar, this.StandardToolBar, this.EditorStatusBar });
			this.Closing += new CancelEventHandler(HandleFormClosing);
			this.Load += new EventHandler(RefreshImageList);
		}
	}
}
