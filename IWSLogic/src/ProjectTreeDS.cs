using System;
using System.Data;

namespace IWSLogic
{
	/// <summary>
	/// Typed DataSet of a project tree: its folders, their documents, the languages and the deployment locations.
	/// </summary>
	[Serializable]
	public class ProjectTreeDS : DataSet
	{
		/// <summary>
		/// These nested tables are separate types from those in DocumentListDS, even where the
		/// table names match.
		/// </summary>
		private FolderDataTable tableFolder;
		private DocumentDataTable tableDocument;
		private LanguageDataTable tableLanguage;
		private DeploymentLocationDataTable tableDeploymentLocation;

		public ProjectTreeDS()
		{
			DataSetName = "ProjectTreeDS";
			tableFolder = new FolderDataTable();
			tableDocument = new DocumentDataTable();
			tableLanguage = new LanguageDataTable();
			tableDeploymentLocation = new DeploymentLocationDataTable();
			Tables.Add(tableFolder);
			Tables.Add(tableDocument);
			Tables.Add(tableLanguage);
			Tables.Add(tableDeploymentLocation);
			// Must follow Tables.Add, because both columns have to belong to tables in this
			// DataSet. The false argument creates no constraints, so a document may name a
			// FolderID that has no Folder row.
			Relations.Add(new DataRelation("FolderDocument", tableFolder.Columns["FolderID"], tableDocument.Columns["FolderID"], false));
		}

		public FolderDataTable Folder { get { return tableFolder; } }
		public DocumentDataTable Document { get { return tableDocument; } }
		public LanguageDataTable Language { get { return tableLanguage; } }
		public DeploymentLocationDataTable DeploymentLocation { get { return tableDeploymentLocation; } }

		/// <summary>
		/// Delegates to DocumentListDS so both datasets build columns and read values the same way.
		/// </summary>
		private static DataColumn AddColumn(DataTable ATable, string AName, Type AType)
		{
			return DocumentListDS.AddColumn(ATable, AName, AType);
		}

		/// <summary>
		/// Throws StrongTypingException on DBNull, as in DocumentListDS.
		/// </summary>
		private static T Get<T>(DataRow ARow, string AColumn)
		{
			return DocumentListDS.Get<T>(ARow, AColumn);
		}

		public class FolderDataTable : DataTable, System.Collections.IEnumerable
		{
			public FolderDataTable() : base()
			{
				TableName = "Folder";
				// The primary key lets FindByFolderID work and makes Rows.Add reject a duplicate
				// FolderID.
				PrimaryKey = new DataColumn[] { AddColumn(this, "FolderID", typeof(int)) };
				AddColumn(this, "Name", typeof(string));
				// ParentFolderID has no relation to FolderID, so the parent of a folder is not
				// checked.
				AddColumn(this, "ParentFolderID", typeof(int));
				AddColumn(this, "DefaultTemplate", typeof(int));
				AddColumn(this, "Title", typeof(string));
				AddColumn(this, "PublishRSS", typeof(bool));
				AddColumn(this, "RSSDocsToPublish", typeof(int));
				AddColumn(this, "RSSStreamDescription", typeof(string));
				AddColumn(this, "Index", typeof(int));
				AddColumn(this, "OrderSubfoldersByName", typeof(bool));
				AddColumn(this, "OrderFilesByName", typeof(bool));
				// The default keeps IsHidden from staying DBNull in rows that never set it;
				// FolderRow exposes no property for it.
				AddColumn(this, "IsHidden", typeof(bool)).DefaultValue = false;
			}

			public int Count { get { return Rows.Count; } }
			public FolderRow this[int index] { get { return (FolderRow)Rows[index]; } }
			public FolderRow NewFolderRow() { return (FolderRow)NewRow(); }
			public void AddFolderRow(FolderRow row) { Rows.Add(row); }
			public FolderRow AddFolderRow(int FolderID, string Name, int ParentFolderID, int DefaultTemplate, string Title, bool PublishRSS,
				int RSSDocsToPublish, string RSSStreamDescription, int Index, bool OrderSubfoldersByName, bool OrderFilesByName)
			{
				FolderRow lRow = NewFolderRow();
				// Values must follow column order; IsHidden, the twelfth column, is left out of
				// the array and keeps its default false.
				lRow.ItemArray = new object[] { FolderID, Name, ParentFolderID, DefaultTemplate, Title, PublishRSS, RSSDocsToPublish,
					RSSStreamDescription, Index, OrderSubfoldersByName, OrderFilesByName };
				// Throws a ConstraintException if FolderID is already in the table.
				Rows.Add(lRow);
				return lRow;
			}
			public void RemoveFolderRow(FolderRow row) { Rows.Remove(row); }
			/// <summary>
			/// Returns null when no folder has that id.
			/// </summary>
			public FolderRow FindByFolderID(int FolderID) { return (FolderRow)Rows.Find(FolderID); }
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override DataTable CreateInstance() { return new FolderDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FolderRow(builder); }
			protected override Type GetRowType() { return typeof(FolderRow); }
		}

		public class FolderRow : DataRow
		{
			internal FolderRow(DataRowBuilder rb) : base(rb) { }
			public int FolderID { get { return Get<int>(this, "FolderID"); } set { this["FolderID"] = value; } }
			public string Name { get { return Get<string>(this, "Name"); } set { this["Name"] = value; } }
			public int ParentFolderID { get { return Get<int>(this, "ParentFolderID"); } set { this["ParentFolderID"] = value; } }
			public int DefaultTemplate { get { return Get<int>(this, "DefaultTemplate"); } set { this["DefaultTemplate"] = value; } }
			public string Title { get { return Get<string>(this, "Title"); } set { this["Title"] = value; } }
			public bool PublishRSS { get { return Get<bool>(this, "PublishRSS"); } set { this["PublishRSS"] = value; } }
			public int RSSDocsToPublish { get { return Get<int>(this, "RSSDocsToPublish"); } set { this["RSSDocsToPublish"] = value; } }
			public string RSSStreamDescription { get { return Get<string>(this, "RSSStreamDescription"); } set { this["RSSStreamDescription"] = value; } }
			public int Index { get { return Get<int>(this, "Index"); } set { this["Index"] = value; } }
			public bool OrderSubfoldersByName { get { return Get<bool>(this, "OrderSubfoldersByName"); } set { this["OrderSubfoldersByName"] = value; } }
			public bool OrderFilesByName { get { return Get<bool>(this, "OrderFilesByName"); } set { this["OrderFilesByName"] = value; } }
			/// <summary>
			/// These four columns have null tests; the getters of the other columns throw on
			/// DBNull.
			/// </summary>
			public bool IsTitleNull() { return IsNull("Title"); }
			public bool IsPublishRSSNull() { return IsNull("PublishRSS"); }
			public bool IsRSSStreamDescriptionNull() { return IsNull("RSSStreamDescription"); }
			public bool IsRSSDocsToPublishNull() { return IsNull("RSSDocsToPublish"); }
		}

		public class DocumentDataTable : DataTable, System.Collections.IEnumerable
		{
			public DocumentDataTable() : base()
			{
				// Holds only four columns, unlike the Document table in DocumentListDS.
				TableName = "Document";
				PrimaryKey = new DataColumn[] { AddColumn(this, "DocumentID", typeof(int)) };
				AddColumn(this, "Name", typeof(string));
				AddColumn(this, "FolderID", typeof(int));
				AddColumn(this, "DocumentType", typeof(int));
			}

			public int Count { get { return Rows.Count; } }
			public DocumentRow this[int index] { get { return (DocumentRow)Rows[index]; } }
			public DocumentRow NewDocumentRow() { return (DocumentRow)NewRow(); }
			public void AddDocumentRow(DocumentRow row) { Rows.Add(row); }
			public DocumentRow AddDocumentRow(int DocumentID, FolderRow parentFolderRow, string Name, int DocumentType)
			{
				DocumentRow lRow = NewDocumentRow();
				lRow.DocumentID = DocumentID;
				lRow.Name = Name;
				// A null parentFolderRow leaves FolderID as DBNull, and the FolderID getter then
				// throws.
				if (parentFolderRow != null)
					lRow.FolderID = parentFolderRow.FolderID;
				lRow.DocumentType = DocumentType;
				// Throws a ConstraintException if DocumentID is already in the table.
				Rows.Add(lRow);
				return lRow;
			}
			public void RemoveDocumentRow(DocumentRow row) { Rows.Remove(row); }
			public DocumentRow FindByDocumentID(int DocumentID) { return (DocumentRow)Rows.Find(DocumentID); }
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override DataTable CreateInstance() { return new DocumentDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DocumentRow(builder); }
			protected override Type GetRowType() { return typeof(DocumentRow); }
		}

		public class DocumentRow : DataRow
		{
			internal DocumentRow(DataRowBuilder rb) : base(rb) { }
			public int DocumentID { get { return Get<int>(this, "DocumentID"); } set { this["DocumentID"] = value; } }
			public string Name { get { return Get<string>(this, "Name"); } set { this["Name"] = value; } }
			public int FolderID { get { return Get<int>(this, "FolderID"); } set { this["FolderID"] = value; } }
			public int DocumentType { get { return Get<int>(this, "DocumentType"); } set { this["DocumentType"] = value; } }
		}

		/// <summary>
		/// Has no Count or indexer; use Rows or enumerate the table.
		/// </summary>
		public class LanguageDataTable : DataTable, System.Collections.IEnumerable
		{
			public LanguageDataTable() : base()
			{
				TableName = "Language";
				PrimaryKey = new DataColumn[] { AddColumn(this, "LanguageID", typeof(int)) };
				AddColumn(this, "Name", typeof(string));
				AddColumn(this, "ISOCode", typeof(string));
			}

			/// <summary>
			/// Rows are cast to LanguageRow, which relies on the NewRowFromBuilder override below.
			/// </summary>
			public LanguageRow NewLanguageRow() { return (LanguageRow)NewRow(); }
			public void AddLanguageRow(LanguageRow row) { Rows.Add(row); }
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override DataTable CreateInstance() { return new LanguageDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LanguageRow(builder); }
			protected override Type GetRowType() { return typeof(LanguageRow); }
		}

		public class LanguageRow : DataRow
		{
			internal LanguageRow(DataRowBuilder rb) : base(rb) { }
			public int LanguageID { get { return Get<int>(this, "LanguageID"); } set { this["LanguageID"] = value; } }
			public string Name { get { return Get<string>(this, "Name"); } set { this["Name"] = value; } }
			public string ISOCode { get { return Get<string>(this, "ISOCode"); } set { this["ISOCode"] = value; } }
		}

		/// <summary>
		/// Has no Count or indexer; use Rows or enumerate the table.
		/// </summary>
		public class DeploymentLocationDataTable : DataTable, System.Collections.IEnumerable
		{
			public DeploymentLocationDataTable() : base()
			{
				TableName = "DeploymentLocation";
				PrimaryKey = new DataColumn[] { AddColumn(this, "DeploymentLocationID", typeof(int)) };
				AddColumn(this, "Name", typeof(string));
				// Has no default value, so a row that never sets it stays DBNull and the Default
				// getter throws.
				AddColumn(this, "Default", typeof(bool));
			}

			public DeploymentLocationRow NewDeploymentLocationRow() { return (DeploymentLocationRow)NewRow(); }
			public void AddDeploymentLocationRow(DeploymentLocationRow row) { Rows.Add(row); }
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override DataTable CreateInstance() { return new DeploymentLocationDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DeploymentLocationRow(builder); }
			protected override Type GetRowType() { return typeof(DeploymentLocationRow); }
		}

		public class DeploymentLocationRow : DataRow
		{
			internal DeploymentLocationRow(DataRowBuilder rb) : base(rb) { }
			public int DeploymentLocationID { get { return Get<int>(this, "DeploymentLocationID"); } set { this["DeploymentLocationID"] = value; } }
			public string Name { get { return Get<string>(this, "Name"); } set { this["Name"] = value; } }
			public bool Default { get { return Get<bool>(this, "Default"); } set { this["Default"] = value; } }
		}
	}
}
