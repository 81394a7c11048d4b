using System;
using System.Collections;
using System.Data;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// The settings file's DataSet (Settings.xml): one Settings row, the saved web service connections and the
	/// external editor of each document type.
	/// </summary>
	internal class DSSettings : DataSet
	{
		/// <summary>
		/// Each table is created once with the set and added to Tables in the constructor. The
		/// fields are readonly so they always refer to the instances held in Tables.
		/// </summary>
		public readonly SettingsDataTable Settings = new SettingsDataTable();
		public readonly WebServiceDataTable WebService = new WebServiceDataTable();
		public readonly DocumentEditorDataTable DocumentEditor = new DocumentEditorDataTable();

		public DSSettings()
		{
			// When the set is written to or read from XML, this is the root element name and the
			// table and column names below are element names. Renaming any of them leaves the
			// values in an existing file unmatched.
			DataSetName = "DSSettings";
			Tables.Add(Settings);
			Tables.Add(WebService);
			Tables.Add(DocumentEditor);
		}

		/// <summary>
		/// Typed wrapper over the Settings table. Every column accepts DBNull, so each row property
		/// has a matching IsXNull check.
		/// </summary>
		public class SettingsDataTable : DataTable, IEnumerable
		{
			public SettingsDataTable() : base("Settings")
			{
				Columns.Add("FilesView", typeof(string));
				Columns.Add("LargeIcons", typeof(bool));
				Columns.Add("FilesColumn0Width", typeof(int));
				Columns.Add("FilesColumn1Width", typeof(int));
				Columns.Add("FilesColumn2Width", typeof(int));
				Columns.Add("FilesColumn3Width", typeof(int));
				Columns.Add("FilesColumn4Width", typeof(int));
				Columns.Add("FilesColumn5Width", typeof(int));
				Columns.Add("FilesColumn6Width", typeof(int));
				Columns.Add("FilesColumn7Width", typeof(int));
				Columns.Add("FilesColumnOrder", typeof(string));
				Columns.Add("FolderTreeWidth", typeof(int));
				Columns.Add("Width", typeof(int));
				Columns.Add("Height", typeof(int));
				Columns.Add("Left", typeof(int));
				Columns.Add("Top", typeof(int));
				Columns.Add("Maximized", typeof(bool));
				Columns.Add("LanguageListHeight", typeof(int));
				Columns.Add("LastUsername", typeof(string));
				Columns.Add("LastRepository", typeof(string));
				Columns.Add("LastProject", typeof(int));
				Columns.Add("ShowTips", typeof(bool));
				Columns.Add("LastTip", typeof(int));
				Columns.Add("HTMLEditorWidth", typeof(int));
				Columns.Add("HTMLEditorHeight", typeof(int));
				Columns.Add("HTMLEditorMaximized", typeof(bool));
				Columns.Add("HTMLEditorTop", typeof(int));
				Columns.Add("HTMLEditorLeft", typeof(int));
				Columns.Add("HTMLEditorBackgroundSpellingCheckerEnabled", typeof(bool));
			}

			/// <summary>
			/// Count and the indexer read Rows directly. The indexer throws on an empty table, so
			/// check Count before reading row 0.
			/// </summary>
			public int Count { get { return Rows.Count; } }
			public SettingsRow this[int AIndex] { get { return (SettingsRow)Rows[AIndex]; } }
			public SettingsRow NewSettingsRow() { return (SettingsRow)NewRow(); }
			public void AddSettingsRow(SettingsRow ARow) { Rows.Add(ARow); }
			/// <summary>
			/// Enumerates the rows as plain objects; a foreach with SettingsRow as the loop type
			/// casts each one.
			/// </summary>
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			/// <summary>
			/// These two overrides make NewRow build a SettingsRow; without them the cast in
			/// NewSettingsRow fails.
			/// </summary>
			protected override Type GetRowType() { return typeof(SettingsRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder ABuilder) { return new SettingsRow(ABuilder); }
		}

		/// <summary>
		/// Getters cast the stored value directly, so reading a column that holds DBNull throws
		/// InvalidCastException; call the matching IsXNull first. String setters store DBNull for
		/// null, while the value-type setters cannot clear a column.
		/// </summary>
		public class SettingsRow : DataRow
		{
			internal SettingsRow(DataRowBuilder ABuilder) : base(ABuilder) { }

			public string FilesView { get { return (string)this["FilesView"]; } set { this["FilesView"] = (object)value ?? DBNull.Value; } }
			public bool IsFilesViewNull() { return IsNull("FilesView"); }
			public bool LargeIcons { get { return (bool)this["LargeIcons"]; } set { this["LargeIcons"] = value; } }
			public bool IsLargeIconsNull() { return IsNull("LargeIcons"); }
			public int FilesColumn0Width { get { return (int)this["FilesColumn0Width"]; } set { this["FilesColumn0Width"] = value; } }
			public bool IsFilesColumn0WidthNull() { return IsNull("FilesColumn0Width"); }
			public int FilesColumn1Width { get { return (int)this["FilesColumn1Width"]; } set { this["FilesColumn1Width"] = value; } }
			public bool IsFilesColumn1WidthNull() { return IsNull("FilesColumn1Width"); }
			public int FilesColumn2Width { get { return (int)this["FilesColumn2Width"]; } set { this["FilesColumn2Width"] = value; } }
			public bool IsFilesColumn2WidthNull() { return IsNull("FilesColumn2Width"); }
			public int FilesColumn3Width { get { return (int)this["FilesColumn3Width"]; } set { this["FilesColumn3Width"] = value; } }
			public bool IsFilesColumn3WidthNull() { return IsNull("FilesColumn3Width"); }
			public int FilesColumn4Width { get { return (int)this["FilesColumn4Width"]; } set { this["FilesColumn4Width"] = value; } }
			public bool IsFilesColumn4WidthNull() { return IsNull("FilesColumn4Width"); }
			public int FilesColumn5Width { get { return (int)this["FilesColumn5Width"]; } set { this["FilesColumn5Width"] = value; } }
			public bool IsFilesColumn5WidthNull() { return IsNull("FilesColumn5Width"); }
			public int FilesColumn6Width { get { return (int)this["FilesColumn6Width"]; } set { this["FilesColumn6Width"] = value; } }
			public bool IsFilesColumn6WidthNull() { return IsNull("FilesColumn6Width"); }
			public int FilesColumn7Width { get { return (int)this["FilesColumn7Width"]; } set { this["FilesColumn7Width"] = value; } }
			public bool IsFilesColumn7WidthNull() { return IsNull("FilesColumn7Width"); }
			public string FilesColumnOrder { get { return (string)this["FilesColumnOrder"]; } set { this["FilesColumnOrder"] = (object)value ?? DBNull.Value; } }
			public bool IsFilesColumnOrderNull() { return IsNull("FilesColumnOrder"); }
			public int FolderTreeWidth { get { return (int)this["FolderTreeWidth"]; } set { this["FolderTreeWidth"] = value; } }
			public bool IsFolderTreeWidthNull() { return IsNull("FolderTreeWidth"); }
			public int Width { get { return (int)this["Width"]; } set { this["Width"] = value; } }
			public bool IsWidthNull() { return IsNull("Width"); }
			public int Height { get { return (int)this["Height"]; } set { this["Height"] = value; } }
			public bool IsHeightNull() { return IsNull("Height"); }
			public int Left { get { return (int)this["Left"]; } set { this["Left"] = value; } }
			public bool IsLeftNull() { return IsNull("Left"); }
			public int Top { get { return (int)this["Top"]; } set { this["Top"] = value; } }
			public bool IsTopNull() { return IsNull("Top"); }
			public bool Maximized { get { return (bool)this["Maximized"]; } set { this["Maximized"] = value; } }
			public bool IsMaximizedNull() { return IsNull("Maximized"); }
			public int LanguageListHeight { get { return (int)this["LanguageListHeight"]; } set { this["LanguageListHeight"] = value; } }
			public bool IsLanguageListHeightNull() { return IsNull("LanguageListHeight"); }
			public string LastUsername { get { return (string)this["LastUsername"]; } set { this["LastUsername"] = (object)value ?? DBNull.Value; } }
			public bool IsLastUsernameNull() { return IsNull("LastUsername"); }
			public string LastRepository { get { return (string)this["LastRepository"]; } set { this["LastRepository"] = (object)value ?? DBNull.Value; } }
			public bool IsLastRepositoryNull() { return IsNull("LastRepository"); }
			public int LastProject { get { return (int)this["LastProject"]; } set { this["LastProject"] = value; } }
			public bool IsLastProjectNull() { return IsNull("LastProject"); }
			public bool ShowTips { get { return (bool)this["ShowTips"]; } set { this["ShowTips"] = value; } }
			public bool IsShowTipsNull() { return IsNull("ShowTips"); }
			public int LastTip { get { return (int)this["LastTip"]; } set { this["LastTip"] = value; } }
			public bool IsLastTipNull() { return IsNull("LastTip"); }
			public int HTMLEditorWidth { get { return (int)this["HTMLEditorWidth"]; } set { this["HTMLEditorWidth"] = value; } }
			public bool IsHTMLEditorWidthNull() { return IsNull("HTMLEditorWidth"); }
			public int HTMLEditorHeight { get { return (int)this["HTMLEditorHeight"]; } set { this["HTMLEditorHeight"] = value; } }
			public bool IsHTMLEditorHeightNull() { return IsNull("HTMLEditorHeight"); }
			public bool HTMLEditorMaximized { get { return (bool)this["HTMLEditorMaximized"]; } set { this["HTMLEditorMaximized"] = value; } }
			public bool IsHTMLEditorMaximizedNull() { return IsNull("HTMLEditorMaximized"); }
			public int HTMLEditorTop { get { return (int)this["HTMLEditorTop"]; } set { this["HTMLEditorTop"] = value; } }
			public bool IsHTMLEditorTopNull() { return IsNull("HTMLEditorTop"); }
			public int HTMLEditorLeft { get { return (int)this["HTMLEditorLeft"]; } set { this["HTMLEditorLeft"] = value; } }
			public bool IsHTMLEditorLeftNull() { return IsNull("HTMLEditorLeft"); }
			public bool HTMLEditorBackgroundSpellingCheckerEnabled { get { return (bool)this["HTMLEditorBackgroundSpellingCheckerEnabled"]; } set { this["HTMLEditorBackgroundSpellingCheckerEnabled"] = value; } }
			public bool IsHTMLEditorBackgroundSpellingCheckerEnabledNull() { return IsNull("HTMLEditorBackgroundSpellingCheckerEnabled"); }
		}

		/// <summary>
		/// Saved web service connections, one Name and Url per row. No constraint keeps names
		/// unique.
		/// </summary>
		public class WebServiceDataTable : DataTable, IEnumerable
		{
			public WebServiceDataTable() : base("WebService")
			{
				Columns.Add("Name", typeof(string));
				Columns.Add("Url", typeof(string));
			}

			public int Count { get { return Rows.Count; } }
			public WebServiceRow this[int AIndex] { get { return (WebServiceRow)Rows[AIndex]; } }
			public WebServiceRow NewWebServiceRow() { return (WebServiceRow)NewRow(); }
			public void AddWebServiceRow(WebServiceRow ARow) { Rows.Add(ARow); }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override Type GetRowType() { return typeof(WebServiceRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder ABuilder) { return new WebServiceRow(ABuilder); }
		}

		/// <summary>
		/// Same null rules as SettingsRow: check IsNameNull or IsUrlNull before reading.
		/// </summary>
		public class WebServiceRow : DataRow
		{
			internal WebServiceRow(DataRowBuilder ABuilder) : base(ABuilder) { }

			public string Name { get { return (string)this["Name"]; } set { this["Name"] = (object)value ?? DBNull.Value; } }
			public bool IsNameNull() { return IsNull("Name"); }
			public string Url { get { return (string)this["Url"]; } set { this["Url"] = (object)value ?? DBNull.Value; } }
			public bool IsUrlNull() { return IsNull("Url"); }
		}

		/// <summary>
		/// External editor per document type. DocumentType has no key, so duplicate rows for one
		/// type can exist.
		/// </summary>
		public class DocumentEditorDataTable : DataTable, IEnumerable
		{
			public DocumentEditorDataTable() : base("DocumentEditor")
			{
				Columns.Add("DocumentType", typeof(string));
				Columns.Add("Editor", typeof(string));
			}

			public int Count { get { return Rows.Count; } }
			public DocumentEditorRow this[int AIndex] { get { return (DocumentEditorRow)Rows[AIndex]; } }
			public DocumentEditorRow NewDocumentEditorRow() { return (DocumentEditorRow)NewRow(); }
			public void AddDocumentEditorRow(DocumentEditorRow ARow) { Rows.Add(ARow); }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override Type GetRowType() { return typeof(DocumentEditorRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder ABuilder) { return new DocumentEditorRow(ABuilder); }
		}

		/// <summary>
		/// Same null rules as SettingsRow: check IsDocumentTypeNull or IsEditorNull before reading.
		/// </summary>
		public class DocumentEditorRow : DataRow
		{
			internal DocumentEditorRow(DataRowBuilder ABuilder) : base(ABuilder) { }

			public string DocumentType { get { return (string)this["DocumentType"]; } set { this["DocumentType"] = (object)value ?? DBNull.Value; } }
			public bool IsDocumentTypeNull() { return IsNull("DocumentType"); }
			public string Editor { get { return (string)this["Editor"]; } set { this["Editor"] = (object)value ?? DBNull.Value; } }
			public bool IsEditorNull() { return IsNull("Editor"); }
		}
	}
}
