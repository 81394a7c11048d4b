/*
 * Declares the controls and per-document state of an HTML editor window built around a NetRix
 * HtmlEditor, and loads a document into that editor. The window is made of classic WinForms
 * MainMenu/MenuItem and ToolBar/ToolBarButton objects, CDiese.Actions action lists, a QWhale
 * SyntaxEdit, a property grid, tab pages and a status bar, all held as fields. LoadDocument is the
 * one method here. It takes HTML either from a string or from a file, runs the text through
 * EncodeIterators and hands it to htmlEditor.ReLoadHtml. Before loading it disables the form and
 * shows a wait cursor, and it pumps pending messages so that change is painted before the load
 * blocks the UI thread.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CDiese;
using CDiese.Actions;
using System.IO;
using System.Text;
using Comzept.Genesis.NetRix;
using Comzept.Genesis.NetRix.WebEditing.Elements;
using Comzept.Genesis.NetRix.WebEditing.Documents;
using Comzept.Genesis.NetRix.Util;
using Comzept.Genesis.NetRix.WebEditing.Parser;
using QWhale.Editor;
using QWhale.Syntax;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	public partial class HTMLEditorForm : Torrerix.Base.FormTemplate
	{
		/// <summary>
		/// Per-document state and window controls are declared together below. No field has an
		/// initializer, so until something assigns them reference fields start null, bool fields
		/// start false and int fields start at zero.
		/// </summary>
		private TableElement SelectedTable;
		/// <summary>
		/// An int count, so it starts at zero.
		/// </summary>
		private int SelectedCellCount;
		/// <summary>
		/// ElementCollection is a NetRix type from the WebEditing.Elements namespace; this field
		/// and SelectedElements are separate instances once assigned, each null before that.
		/// </summary>
		private ElementCollection Elements;
		private ElementCollection SelectedElements;
		/// <summary>
		/// A bool, so it starts false when the form is created.
		/// </summary>
		private bool IsDirty;
		private string CurrentFileName;
		/// <summary>
		/// Typed as the base class DataProviderBase, so any subclass of it can be stored here.
		/// </summary>
		private DataProviderBase dataProvider;
		private bool IsLoading;
		/// <summary>
		/// The menu bar uses the older MainMenu type rather than MenuStrip, so its items are
		/// MenuItem objects and the toolbars are ToolBar controls holding ToolBarButton objects,
		/// not ToolStrip items.
		/// </summary>
		private System.Windows.Forms.MainMenu FormMainMenu;
		private System.Windows.Forms.MenuItem FileMenu;
		private System.Windows.Forms.MenuItem EditMenu;
		private System.Windows.Forms.MenuItem ViewMenu;
		private System.Windows.Forms.MenuItem InsertMenu;
		private System.Windows.Forms.MenuItem FormatMenu;
		private System.Windows.Forms.MenuItem ToolsMenu;
		private System.Windows.Forms.MenuItem HelpMenu;
		private System.Windows.Forms.ToolBar MainToolBar;
		private System.Windows.Forms.MenuItem NewFileItem;
		private System.Windows.Forms.MenuItem OpenFileItem;
		private System.Windows.Forms.MenuItem SaveFileItem;
		private System.Windows.Forms.MenuItem UndoItem;
		private System.Windows.Forms.MenuItem RedoItem;
		private System.Windows.Forms.MenuItem CutItem;
		private System.Windows.Forms.MenuItem CopyItem;
		/// <summary>
		/// Container of type IContainer, the usual holder that WinForms components register with so
		/// they can be disposed together.
		/// </summary>
		private System.ComponentModel.IContainer Components;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog SaveDialog;
		/// <summary>
		/// Tab control holding DesignTabPage and SourceTabPage, declared just below.
		/// </summary>
		private System.Windows.Forms.TabControl mainTabs;
		private System.Windows.Forms.TabPage DesignTabPage;
		private System.Windows.Forms.TabPage SourceTabPage;
		/// <summary>
		/// Context menus are the classic ContextMenu type, so their entries are MenuItem objects
		/// like the main menu's.
		/// </summary>
		private System.Windows.Forms.ContextMenu EditorContextMenu;
		private System.Windows.Forms.MenuItem ContextCutItem;
		private System.Windows.Forms.ToolTip HintToolTip;
		private System.Windows.Forms.MenuItem ContextCopyItem;
		private System.Windows.Forms.MenuItem ContextPasteItem;
		private System.Windows.Forms.MenuItem ContextDeleteItem;
		private System.Windows.Forms.MenuItem ContextSelectAllItem;
		private System.Windows.Forms.MenuItem ContextInsertItem;
		private System.Windows.Forms.MenuItem ContextTableItem;
		private System.Windows.Forms.MenuItem ContextImageItem;
		private System.Windows.Forms.MenuItem ContextLinkItem;
		private System.Windows.Forms.MenuItem ContextFontItem;
		private System.Windows.Forms.MenuItem ContextParagraphItem;
		private System.Windows.Forms.MenuItem ContextListItem;
		private System.Windows.Forms.MenuItem ContextBoldItem;
		private System.Windows.Forms.MenuItem ContextItalicItem;
		private System.Windows.Forms.MenuItem ContextUnderlineItem;
		private System.Windows.Forms.MenuItem ContextAlignItem;
		private System.Windows.Forms.MenuItem ContextBringToFrontItem;
		private System.Windows.Forms.MenuItem ContextSendToBackItem;
		private System.Windows.Forms.MenuItem ContextPropertiesItem;
		private System.Windows.Forms.MenuItem ContextRemoveItem;
		private System.Windows.Forms.MenuItem ContextFindItem;
		private System.Windows.Forms.MenuItem ContextReplaceItem;
		private System.Windows.Forms.MenuItem ContextSpellItem;
		private System.Windows.Forms.MenuItem ContextColorItem;
		private System.Windows.Forms.MenuItem ContextBackgroundItem;
		private System.Windows.Forms.MenuItem ContextZoomItem;
		private System.Windows.Forms.StatusBar EditorStatusBar;
		private System.Windows.Forms.StatusBarPanel statusPanel;
		private System.Windows.Forms.StatusBarPanel StatusPositionPanel;
		private System.Windows.Forms.MenuItem ViewSourceItem;
		private System.Windows.Forms.MenuItem ExitDesignModeItem;
		private System.Windows.Forms.MenuItem ViewToolbarItem;
		private System.Windows.Forms.MenuItem ViewStatusBarItem;
		private System.Windows.Forms.MenuItem ViewPropertiesItem;
		private System.Windows.Forms.MenuItem FormatBoldItem;
		private System.Windows.Forms.MenuItem FormatItalicItem;
		private System.Windows.Forms.ContextMenu TableContextMenu;
		private System.Windows.Forms.MenuItem SourceViewItem;
		private System.Windows.Forms.MenuItem TableDeleteRowItem;
		private System.Windows.Forms.MenuItem TableInsertColumnItem;
		private System.Windows.Forms.MenuItem TableDeleteColumnItem;
		private System.Windows.Forms.MenuItem TableMergeItem;
		private System.Windows.Forms.MenuItem TableSplitItem;
		private System.Windows.Forms.MenuItem TablePropertiesItem;
		private System.Windows.Forms.MenuItem ImageInsertItem;
		private System.Windows.Forms.MenuItem ImageEditItem;
		private System.Windows.Forms.MenuItem LinkInsertItem;
		/// <summary>
		/// Held by its unqualified type name SearchReplace, resolved through one of the imported
		/// namespaces.
		/// </summary>
		private SearchReplace searchReplace;
		private System.Windows.Forms.OpenFileDialog ImportOpenDialog;
		private System.Windows.Forms.MenuItem InsertIFrameItem;
		private System.Windows.Forms.MenuItem AbsolutePositioningItem;
		private System.Windows.Forms.MenuItem PrintItem;
		private System.Windows.Forms.MenuItem PrintPreviewItem;
		private System.Windows.Forms.MenuItem PageSetupItem;
		private System.Windows.Forms.MenuItem SpellCheckItem;
		private System.Windows.Forms.MenuItem SpellOptionsItem;
		private System.Windows.Forms.MenuItem ContextFrameSeparator;
		private System.Windows.Forms.MenuItem ContextFrameItem;
		private System.Windows.Forms.MenuItem GoToLineItem;
		private System.Windows.Forms.MenuItem ModifiedFramesItem;
		private System.Windows.Forms.MenuItem ActiveFrameContentItem;
		private System.Windows.Forms.MenuItem IndentItem;
		private System.Windows.Forms.MenuItem EditTagItem;
		private System.Windows.Forms.MenuItem MetaTagsItem;
		private System.Windows.Forms.MenuItem ClearSelectionItem;
		private System.Windows.Forms.MenuItem TableMenu;
		private System.Windows.Forms.MenuItem WindowNewItem;
		private System.Windows.Forms.MenuItem WindowCascadeItem;
		private System.Windows.Forms.MenuItem MergeCellsItem;
		private System.Windows.Forms.MenuItem DeleteRowItem;
		private System.Windows.Forms.MenuItem DeleteColumnItem;
		private System.Windows.Forms.MenuItem HelpContentsItem;
		private System.Windows.Forms.MenuItem HelpIndexItem;
		private System.Windows.Forms.MenuItem EditFrameStructureItem;
		private System.Windows.Forms.MenuItem HelpAboutItem;
		private System.Windows.Forms.MenuItem HelpUpdateItem;
		private System.Windows.Forms.MenuItem HelpFeedbackItem;
		private System.Windows.Forms.MenuItem HelpSupportItem;
		private System.Windows.Forms.MenuItem HelpLicenseItem;
		private System.Windows.Forms.MenuItem HelpWebSiteItem;
		private System.Windows.Forms.MenuItem HelpTipItem;
		private System.Windows.Forms.MenuItem HelpDemoItem;
		private System.Windows.Forms.MenuItem FileCloseItem;
		private System.Windows.Forms.MenuItem FileRecentItem;
		private System.Windows.Forms.MenuItem FileOkItem;
		private System.Windows.Forms.MenuItem FileSaveAsItem;
		private System.Windows.Forms.MenuItem FileRevertItem;
		private System.Windows.Forms.MenuItem FileSendItem;
		private System.Windows.Forms.MenuItem PrintWithTemplateItem;
		private System.Windows.Forms.MenuItem FileInfoItem;
		private System.Windows.Forms.MenuItem EditPasteSpecialItem;
		private System.Windows.Forms.MenuItem EditClearItem;
		private System.Windows.Forms.MenuItem EditPasteItem;
		private System.Windows.Forms.MenuItem EditSelectionItem;
		private System.Windows.Forms.MenuItem EditFindItem;
		private System.Windows.Forms.MenuItem EditFindPreviousItem;
		private System.Windows.Forms.MenuItem EditReplaceItem;
		private System.Windows.Forms.ToolBar EditToolBar;
		private System.Windows.Forms.ToolBarButton FormatFontButton;
		private System.Windows.Forms.MenuItem FormatSizeItem;
		private System.Windows.Forms.MenuItem SplitVerticalItem;
		private System.Windows.Forms.MenuItem SplitCellItem;
		private System.Windows.Forms.MenuItem MergeRightItem;
		private System.Windows.Forms.MenuItem MergeLeftItem;
		private System.Windows.Forms.MenuItem MergeUpItem;
		private System.Windows.Forms.MenuItem MergeDownItem;
		private System.Windows.Forms.MenuItem InsertRowItem;
		private System.Windows.Forms.MenuItem InsertColumnItem;
		private System.Windows.Forms.MenuItem CellSelectionItem;
		private System.Windows.Forms.MenuItem SliderAddModeItem;
		private System.Windows.Forms.MenuItem FormatIndentItem;
		private System.Windows.Forms.MenuItem FormatOutdentItem;
		private System.Windows.Forms.MenuItem InsertTableItem;
		private System.Windows.Forms.MenuItem InsertImageItem;
		private System.Windows.Forms.MenuItem InsertLinkItem;
		private System.Windows.Forms.MenuItem InsertLineItem;
		private System.Windows.Forms.MenuItem InsertSymbolItem;
		private System.Windows.Forms.MenuItem InsertDateItem;
		private System.Windows.Forms.MenuItem InsertCommentItem;
		private System.Windows.Forms.MenuItem InsertFormItem;
		private System.Windows.Forms.MenuItem InsertScriptItem;
		private System.Windows.Forms.MenuItem InsertFrameItem;
		private System.Windows.Forms.MenuItem InsertNavigationLinkItem;
		private System.Windows.Forms.MenuItem InsertSpecialCharItem;
		private System.Windows.Forms.MenuItem InsertHorizontalRuleItem;
		private System.Windows.Forms.MenuItem InsertMarqueeItem;
		private System.Windows.Forms.MenuItem InsertTocBulletsItem;
		private System.Windows.Forms.MenuItem InsertTimeItem;
		private System.Windows.Forms.MenuItem InsertTableOfContentsItem;
		private System.Windows.Forms.MenuItem InsertTagItem;
		private System.Windows.Forms.MenuItem InsertEntityItem;
		private System.Windows.Forms.MenuItem InsertVariableItem;
		private System.Windows.Forms.MenuItem InsertMacroItem;
		private System.Windows.Forms.MenuItem InsertMediaItem;
		private System.Windows.Forms.MenuItem InsertObjectItem;
		private System.Windows.Forms.MenuItem InsertEmbedItem;
		/// <summary>
		/// A standard ColorDialog and the FontDialog further down; both stay null until assigned.
		/// </summary>
		private System.Windows.Forms.ColorDialog ColorPickerDialog;
		private System.Windows.Forms.MenuItem ColorForegroundItem;
		private System.Windows.Forms.MenuItem ColorBackgroundItem;
		private System.Windows.Forms.FontDialog FontPickerDialog;
		private System.Windows.Forms.StatusBarPanel ElementPathPanel;
		private System.Windows.Forms.MenuItem ViewZoomItem;
		private System.Windows.Forms.MenuItem SliderActiveItem;
		private System.Windows.Forms.MenuItem DesignViewItem;
		private System.Windows.Forms.MenuItem ViewGridItem;
		private System.Windows.Forms.MenuItem ViewHtmlItem;
		private System.Windows.Forms.MenuItem ViewDesignItem;
		private System.Windows.Forms.MenuItem ViewCodeItem;
		private System.Windows.Forms.MenuItem ViewSplitItem;
		private System.Windows.Forms.MenuItem ToolsSpellItem;
		private System.Windows.Forms.MenuItem ToolsWordCountItem;
		private System.Windows.Forms.MenuItem ToolsValidateItem;
		private System.Windows.Forms.ToolBarButton SourceButton;
		private System.Windows.Forms.MenuItem ToolsSettingsItem;
		private System.Windows.Forms.MenuItem ToolsPluginsItem;
		private System.Windows.Forms.ImageList SmallImageList;
		private System.Windows.Forms.ImageList LargeImageList;
		private System.Windows.Forms.ImageList ToolBarImageList;
		private System.Windows.Forms.ToolBarButton NewButton;
		private System.Windows.Forms.ToolBarButton OpenButton;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton PrintButton;
		private System.Windows.Forms.ToolBarButton UndoButton;
		private System.Windows.Forms.ToolBarButton RedoButton;
		private System.Windows.Forms.ToolBarButton CutButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton PasteButton;
		private System.Windows.Forms.ToolBarButton BoldButton;
		private System.Windows.Forms.ToolBarButton ItalicButton;
		private System.Windows.Forms.ImageList EditImageList;
		private System.Windows.Forms.ImageList TableImageList;
		private System.Windows.Forms.ToolBar CommandToolBar;
		private System.Windows.Forms.ToolBarButton ViewHtmlButton;
		private System.Windows.Forms.ToolBarButton SpellCheckerButton;
		private System.Windows.Forms.ToolBarButton HtmlCleanerButton;
		private System.Windows.Forms.ToolBarButton PasteCleanerButton;
		private System.Windows.Forms.ToolBarButton TableRowButton;
		private System.Windows.Forms.ToolBarButton TableColumnButton;
		private System.Windows.Forms.ToolBarButton ElementLockButton;
		private System.Windows.Forms.ToolBarButton ElementSnapButton;
		private System.Windows.Forms.ToolBarButton ElementPropertiesButton;
		private System.Windows.Forms.MenuItem SpecialCharactersItem;
		private System.Windows.Forms.MenuItem TableCaptionItem;
		private System.Windows.Forms.ToolBarButton TableHeaderButton;
		private System.Windows.Forms.ToolBarButton TableFooterButton;
		private System.Windows.Forms.MenuItem LinkUrlItem;
		private System.Windows.Forms.MenuItem LinkTargetItem;
		private System.Windows.Forms.MenuItem LinkRemoveItem;
		private System.Windows.Forms.MenuItem LinkOpenItem;
		private System.Windows.Forms.MenuItem LinkBookmarkItem;
		private System.Windows.Forms.MenuItem CheckSpellingItem;
		private System.Windows.Forms.MenuItem ListBulletItem;
		private System.Windows.Forms.MenuItem ListNumberItem;
		private System.Windows.Forms.MenuItem ListIndentItem;
		private System.Windows.Forms.MenuItem ListOutdentItem;
		private System.Windows.Forms.MenuItem ListStyleItem;
		private System.Windows.Forms.MenuItem ListRestartItem;
		private System.Windows.Forms.MenuItem ListContinueItem;
		private System.Windows.Forms.MenuItem ListItemPropsItem;
		private System.Windows.Forms.MenuItem ParagraphStyleItem;
		private System.Windows.Forms.MenuItem ParagraphSpacingItem;
		private System.Windows.Forms.MenuItem ParagraphLineItem;
		private System.Windows.Forms.MenuItem ParagraphBreakItem;
		private System.Windows.Forms.MenuItem ParagraphIndentItem;
		private System.Windows.Forms.MenuItem ParagraphKeepItem;
		private System.Windows.Forms.MenuItem ParagraphHyphenItem;
		private System.Windows.Forms.MenuItem ParagraphDirectionItem;
		private System.Windows.Forms.MenuItem ParagraphAlignItem;
		private System.Windows.Forms.MenuItem ParagraphBorderItem;
		private System.Windows.Forms.MenuItem ParagraphShadingItem;
		private System.Windows.Forms.MenuItem ParagraphTabItem;
		private System.Windows.Forms.MenuItem ParagraphDropCapItem;
		private System.Windows.Forms.MenuItem ParagraphPropertiesItem;
		private System.Windows.Forms.MenuItem ToolsCharacterMapItem;
		private System.Windows.Forms.MenuItem FramesMenu;
		private System.Windows.Forms.MenuItem ToolsMacroRecordItem;
		private System.Windows.Forms.MenuItem ToolsMacroStopItem;
		private System.Windows.Forms.MenuItem ToolsLanguageItem;
		private System.Windows.Forms.MenuItem ToolsHyphenationItem;
		private System.Windows.Forms.MenuItem ToolsThesaurusItem;
		private System.Windows.Forms.MenuItem ToolsAutoCorrectItem;
		private System.Windows.Forms.MenuItem ToolsKeyboardItem;
		private System.Windows.Forms.MenuItem ToolsMenuItem;
		private System.Windows.Forms.MenuItem ToolsProtectItem;
		private System.Windows.Forms.MenuItem ToolsTrackChangesItem;
		/// <summary>
		/// A System.Windows.Forms.Timer raises Tick on the UI thread, so a Tick handler can touch
		/// the controls here without marshalling; it only ticks while Enabled is true.
		/// </summary>
		private System.Windows.Forms.Timer AutoSaveTimer;
		private System.Windows.Forms.ImageList StatusImageList;
		/// <summary>
		/// A bool, so it starts false, like IsLoading and IsLoadingDocument.
		/// </summary>
		private bool IsSaving;
		private System.Windows.Forms.MenuItem ShowHiddenItem;
		private System.Windows.Forms.MenuItem LayoutModeItem;
		private System.Windows.Forms.MenuItem ShowBordersItem;
		private System.Windows.Forms.MenuItem ShowNonPrintingItem;
		private System.Windows.Forms.MenuItem ZoomInItem;
		private System.Windows.Forms.MenuItem ZoomOutItem;
		private System.Windows.Forms.MenuItem ZoomActualItem;
		private System.Windows.Forms.MenuItem ZoomFitItem;
		private System.Windows.Forms.MenuItem ZoomCustomItem;
		private System.Windows.Forms.ToolBarButton DesignModeButton;
		private System.Windows.Forms.ToolBarButton ZoomInButton;
		private System.Windows.Forms.ToolBarButton AbsolutePositionButton;
		private System.Windows.Forms.ToolBarButton MultipleSelectionButton;
		private System.Windows.Forms.ToolBarButton HelpLineButton;
		private System.Windows.Forms.ToolBarButton FindReplaceButton;
		private System.Windows.Forms.ToolBarButton ApplyChangesButton;
		private System.Windows.Forms.ToolBarButton EditDeleteButton;
		private System.Windows.Forms.ToolBarButton EditRedoButton;
		private System.Windows.Forms.ToolBarButton LinkedStylesButton;
		private System.Windows.Forms.ToolBarButton AutoUrlButton;
		private System.Windows.Forms.ToolBarButton TableDesignerButton;
		private System.Windows.Forms.ToolBarButton GridButton;
		private System.Windows.Forms.ToolBarButton SnapButton;
		private System.Windows.Forms.ToolBar ElementToolBar;
		private System.Windows.Forms.ToolBarButton LayoutButton;
		private System.Windows.Forms.ToolBarButton BordersButton;
		private System.Windows.Forms.ToolBarButton TopAlignButton;
		private System.Windows.Forms.ToolBarButton BottomAlignButton;
		private System.Windows.Forms.ToolBarButton MiddleAlignButton;
		private System.Windows.Forms.ToolBarButton CenterAlignButton;
		private System.Windows.Forms.ToolBarButton LeftAlignButton;
		private System.Windows.Forms.ToolBarButton RightAlignButton;
		private System.Windows.Forms.ToolBarButton ViewFullButton;
		private System.Windows.Forms.ImageList ViewImageList;
		private System.Windows.Forms.ToolBarButton BringToFrontButton;
		private System.Windows.Forms.ToolBarButton SendToBackButton;
		/// <summary>
		/// The NetRix editor control that LoadDocument drives: LoadDocument sets its Encoding and
		/// calls its LoadUrl and ReLoadHtml.
		/// </summary>
		private Comzept.Genesis.NetRix.HtmlEditor htmlEditor;
		/// <summary>
		/// Typed as the IElement interface, so it can hold any NetRix element type that implements
		/// it; a TableElement can also be kept in SelectedTable.
		/// </summary>
		private Comzept.Genesis.NetRix.WebEditing.Elements.IElement SelectedElement;
		private System.Windows.Forms.ToolBar StandardToolBar;
		private System.Windows.Forms.ToolBarButton StandardNewButton;
		private System.Windows.Forms.ToolBarButton StandardOpenButton;
		private System.Windows.Forms.ToolBarButton StandardSaveButton;
		private System.Windows.Forms.ToolBarButton StandardPrintButton;
		private System.Windows.Forms.ToolBarButton StandardUndoButton;
		private System.Windows.Forms.ToolBarButton StandardRedoButton;
		private System.Windows.Forms.ToolBarButton StandardCutButton;
		private System.Windows.Forms.ToolBarButton StandardCopyButton;
		private System.Windows.Forms.ToolBarButton StandardPasteButton;
		private System.Windows.Forms.ToolBarButton StandardSourceButton;
		private System.Windows.Forms.ToolBarButton StandardHelpButton;
		private System.Windows.Forms.MenuItem WindowMenuItem;
		private System.Windows.Forms.MenuItem HelpMenuItem;
		private System.Windows.Forms.MenuItem SearchMenuItem;
		private System.Windows.Forms.MenuItem SpellMenuItem;
		private System.Windows.Forms.MenuItem ViewMenuItem;
		private System.Windows.Forms.MenuItem LanguageMenuItem;
		private System.Windows.Forms.MenuItem ProofMenuItem;
		private System.Windows.Forms.ToolBar DialogToolBar;
		private System.Windows.Forms.ToolBarButton SearchFindButton;
		private System.Windows.Forms.MenuItem SearchNextItem;
		private System.Windows.Forms.MenuItem SearchPreviousItem;
		private System.Windows.Forms.ToolBarButton OkButton;
		private System.Windows.Forms.MenuItem ElementPaneItem;
		private System.Windows.Forms.MenuItem SearchWholeWordItem;
		private System.Windows.Forms.MenuItem SearchRegexItem;
		private System.Windows.Forms.MenuItem SearchHighlightItem;
		private System.Windows.Forms.MenuItem SearchCountItem;
		private System.Windows.Forms.MenuItem SearchAllItem;
		private System.Windows.Forms.MenuItem SearchOptionsItem;
		private System.Windows.Forms.Panel SidePanel;
		private System.Windows.Forms.Splitter SidePanelSplitter;
		/// <summary>
		/// A standard PropertyGrid, which shows and edits the public properties of whatever object
		/// is placed in its SelectedObject.
		/// </summary>
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.ComboBox ChildElementCombo;
		private System.Windows.Forms.ComboBox ParentElementCombo;
		private System.Windows.Forms.Label StatusLabel;
		/// <summary>
		/// ActionList and Action come from CDiese.Actions; MainActionList and EditActionList are
		/// separate lists, and each Action below is its own field.
		/// </summary>
		private CDiese.Actions.ActionList MainActionList;
		private System.Windows.Forms.ToolBarButton ElementAbsoluteButton;
		private System.Windows.Forms.ToolBarButton ElementRelativeButton;
		private CDiese.Actions.Action BoldAction;
		private CDiese.Actions.Action ItalicAction;
		private System.Windows.Forms.ToolBarButton AlignLeftButton;
		private System.Windows.Forms.ToolBarButton AlignCenterButton;
		private CDiese.Actions.Action AlignLeftAction;
		private CDiese.Actions.Action AlignCenterAction;
		private System.Windows.Forms.ToolBarButton AlignRightButton;
		private System.Windows.Forms.MenuItem AlignMenuItem;
		private System.Windows.Forms.ToolBar AlignToolBar;
		private CDiese.Actions.ActionList EditActionList;
		private CDiese.Actions.Action CutAction;
		private CDiese.Actions.Action CopyAction;
		private CDiese.Actions.Action PasteAction;
		private CDiese.Actions.Action UndoAction;
		private CDiese.Actions.Action RedoAction;
		/// <summary>
		/// The QWhale.Editor SyntaxEdit control, imported alongside QWhale.Syntax.
		/// </summary>
		private QWhale.Editor.SyntaxEdit sourceEditor;
		private System.Windows.Forms.MenuItem SourceMenuItem;
		private System.Windows.Forms.MenuItem SourceWrapItem;
		private System.Windows.Forms.MenuItem SourceLineNumbersItem;
		private System.Windows.Forms.MenuItem SourceHighlightItem;
		private System.Windows.Forms.MenuItem BackgroundSpellingItem;
		private System.Windows.Forms.Panel TitlePanel;
		private System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.TextBox titleTextBox;
		private System.Windows.Forms.CheckBox SummaryCheck;
		private System.Windows.Forms.Panel SummaryPanel;
		private System.Windows.Forms.Splitter SummarySplitter;
		private System.Windows.Forms.Label SummaryLabel;
		private System.Windows.Forms.TextBox summaryTextBox;
		private System.Windows.Forms.ToolBarButton ReplaceAllButton;
		private System.Windows.Forms.ToolBarButton ReplaceOneButton;
		private System.Windows.Forms.MenuItem SpellSuggestItem;
		private System.Windows.Forms.MenuItem SpellIgnoreItem;
		private System.Windows.Forms.MenuItem SpellAddItem;
		private System.Windows.Forms.MenuItem SpellChangeItem;
		private System.Windows.Forms.MenuItem SpellAutoItem;
		private System.Windows.Forms.MenuItem SpellDictionaryItem;
		private System.Windows.Forms.MenuItem SpellLanguageItem;
		private System.Windows.Forms.MenuItem SpellOptionsMenuItem;
		private System.Windows.Forms.MenuItem SpellCloseItem;
		private System.Windows.Forms.MenuItem SpellCancelItem;
		private System.Windows.Forms.ToolBarButton PropertiesButton;
		/// <summary>
		/// Starts at zero because it is an int field with no initializer.
		/// </summary>
		private int ZoomLevel;
		/// <summary>
		/// A NetRix HtmlFrameSet from the WebEditing.Documents namespace; null until assigned.
		/// </summary>
		private Comzept.Genesis.NetRix.WebEditing.Documents.HtmlFrameSet FrameSet;
		/// <summary>
		/// Its type is the nested type HTMLEditorForm.EditorState.
		/// </summary>
		private HTMLEditorForm.EditorState EditorStateHolder;
		/// <summary>
		/// A non-generic Hashtable, so keys and values are stored as object and must be cast when
		/// read back.
		/// </summary>
		private System.Collections.Hashtable ColorNames;
		private bool IsLoadingDocument;
		/// <summary>
		/// Written fully qualified because no using directive imports the NetSpell namespace.
		/// </summary>
		private NetSpell.SpellChecker.Dictionary.WordDictionary SpellDictionary;
		/// <summary>
		/// Chooses the HTML source by fileName. An exact empty string means html is the content.
		/// Any other value is treated as a file path, and html is then never read. In both cases
		/// the text goes through EncodeIterators and then to htmlEditor.ReLoadHtml. For example,
		/// LoadDocument("&lt;p&gt;a&lt;/p&gt;", "") loads that markup directly, while
		/// LoadDocument(null, "page.htm") loads the text of page.htm. The form stays disabled with
		/// a wait cursor from the start of the call.
		/// </summary>
		private void LoadDocument(string html, string fileName)
		{
			// Set before the branch so both the string path and the file path load with UTF-8
			// already configured on the editor.
			this.htmlEditor.Encoding = System.Text.Encoding.UTF8;
			// Disabling the form also disables every child control, so clicks and keystrokes
			// cannot reach the menus, toolbars or editor while the document loads.
			base.Enabled = false;
			// The wait cursor is set on the form, so it shows wherever the pointer is over this
			// window.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			// DoEvents processes queued window messages now, so the disabled state and the wait
			// cursor are painted before the synchronous load ties up the UI thread. It also
			// dispatches any pending input, which is why Enabled is set false before this call and
			// not after.
			System.Windows.Forms.Application.DoEvents();
			// The comparison is an exact match with the empty string. A null fileName is not equal
			// to it and so takes the file branch. A whitespace-only name such as " " does too, and
			// is passed on as a path.
			if (fileName == "")
			{
				// String branch: html itself, after EncodeIterators, becomes the editor content,
				// and no file is touched.
				htmlEditor.ReLoadHtml(EncodeIterators(html));
			}
			else
			{
				// File branch: the path goes to LoadUrl first. The file is then read separately
				// below, and its transformed text is passed to ReLoadHtml after LoadUrl has
				// returned, so that call comes last.
				this.htmlEditor.LoadUrl(fileName);
				// FileMode.Open needs the file to exist and throws FileNotFoundException if it
				// does not. FileAccess.Read opens it read-only. FileShare.ReadWrite lets other
				// handles keep reading and writing the file meanwhile, so a file held open by
				// another program can still be loaded, and this stream does not lock them out.
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				// StreamReader(Stream) decodes as UTF-8 by default and checks for a byte order
				// mark. A file that starts with a UTF-16 or UTF-32 mark is decoded in that
				// encoding, and a file without a mark is read as UTF-8, matching the Encoding set
				// on the editor above.
				StreamReader reader = new StreamReader(stream);
				// ReadToEnd pulls the whole file into one string, so memory use grows with file
				// size. The text then gets the same EncodeIterators pass as the string branch
				// before it is loaded.
				htmlEditor.ReLoadHtml(EncodeIterators(reader.ReadToEnd()));
				// Closing the reader also closes the FileStream it wraps. The stream.Close call
				// after it has no further effect, because closing an already closed FileStream
				// does nothing.
				reader.Close();
				stream.Close();
			}
		}
	}
}
