using System;
using System.Data;

namespace IWSLogic
{
	/// <summary>
	/// Typed DataSet of a document list: the documents (Document) and their language items (DocumentItem).
	/// </summary>
	[Serializable]
	public class DocumentListDS : DataSet
	{
		/// <summary>
		/// This Document table carries more columns than the one in ProjectTreeDS; the two are
		/// separate types.
		/// </summary>
		private DocumentDataTable tableDocument;
		private DocumentItemDataTable tableDocumentItem;

		/// <summary>
		/// No relation links Document and DocumentItem here, so an item may refer to a DocumentID
		/// that is not in the table.
		/// </summary>
		public DocumentListDS()
		{
			DataSetName = "DocumentListDS";
			tableDocument = new DocumentDataTable();
			tableDocumentItem = new DocumentItemDataTable();
			Tables.Add(tableDocument);
			Tables.Add(tableDocumentItem);
		}

		public DocumentDataTable Document { get { return tableDocument; } }
		public DocumentItemDataTable DocumentItem { get { return tableDocumentItem; } }

		/// <summary>
		/// Also used by ProjectTreeDS; it returns the column so the caller can make it the key or
		/// give it a default.
		/// </summary>
		internal static DataColumn AddColumn(DataTable ATable, string AName, Type AType)
		{
			DataColumn lColumn = new DataColumn(AName, AType);
			ATable.Columns.Add(lColumn);
			return lColumn;
		}

		/// <summary>
		/// DBNull becomes a StrongTypingException naming the column and table; for value types T
		/// must match exactly, so reading an int column as long fails the cast.
		/// </summary>
		internal static T Get<T>(DataRow ARow, string AColumn)
		{
			object lValue = ARow[AColumn];
			if (lValue == DBNull.Value)
				throw new StrongTypingException("The value for column '" + AColumn + "' in table '" + ARow.Table.TableName + "' is DBNull.", null);
			return (T)lValue;
		}

		public class DocumentDataTable : DataTable, System.Collections.IEnumerable
		{
			public DocumentDataTable() : base()
			{
				TableName = "Document";
				// The primary key lets FindByDocumentID work, and Rows.Add throws a
				// ConstraintException for a duplicate DocumentID.
				PrimaryKey = new DataColumn[] { AddColumn(this, "DocumentID", typeof(int)) };
				AddColumn(this, "Name", typeof(string));
				AddColumn(this, "FolderID", typeof(int));
				AddColumn(this, "DocumentType", typeof(int));
				AddColumn(this, "Template", typeof(int));
				AddColumn(this, "UniqueRef", typeof(string));
				AddColumn(this, "Index", typeof(int));
				AddColumn(this, "ShouldBeDeployed", typeof(bool));
				AddColumn(this, "IncludeInRSSFeed", typeof(bool));
				AddColumn(this, "Size", typeof(int));
				AddColumn(this, "DefaultDocItemID", typeof(int));
			}

			public int Count { get { return Rows.Count; } }
			public DocumentRow this[int index] { get { return (DocumentRow)Rows[index]; } }
			public DocumentRow NewDocumentRow() { return (DocumentRow)NewRow(); }
			public void AddDocumentRow(DocumentRow row) { Rows.Add(row); }
			public void RemoveDocumentRow(DocumentRow row) { Rows.Remove(row); }
			/// <summary>
			/// Returns null when no row has that id.
			/// </summary>
			public DocumentRow FindByDocumentID(int DocumentID) { return (DocumentRow)Rows.Find(DocumentID); }
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			/// <summary>
			/// These overrides make NewRow, Clone and Copy produce the typed table and rows that
			/// the casts above expect.
			/// </summary>
			protected override DataTable CreateInstance() { return new DocumentDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DocumentRow(builder); }
			protected override Type GetRowType() { return typeof(DocumentRow); }
		}

		public class DocumentRow : DataRow
		{
			internal DocumentRow(DataRowBuilder rb) : base(rb) { }
			/// <summary>
			/// Every typed getter throws StrongTypingException on DBNull; test with IsNull before
			/// reading a nullable column.
			/// </summary>
			public int DocumentID { get { return Get<int>(this, "DocumentID"); } set { this["DocumentID"] = value; } }
			public string Name { get { return Get<string>(this, "Name"); } set { this["Name"] = value; } }
			public int FolderID { get { return Get<int>(this, "FolderID"); } set { this["FolderID"] = value; } }
			public int DocumentType { get { return Get<int>(this, "DocumentType"); } set { this["DocumentType"] = value; } }
			public int Template { get { return Get<int>(this, "Template"); } set { this["Template"] = value; } }
			public string UniqueRef { get { return Get<string>(this, "UniqueRef"); } set { this["UniqueRef"] = value; } }
			public int Index { get { return Get<int>(this, "Index"); } set { this["Index"] = value; } }
			public bool ShouldBeDeployed { get { return Get<bool>(this, "ShouldBeDeployed"); } set { this["ShouldBeDeployed"] = value; } }
			public bool IncludeInRSSFeed { get { return Get<bool>(this, "IncludeInRSSFeed"); } set { this["IncludeInRSSFeed"] = value; } }
			public int Size { get { return Get<int>(this, "Size"); } set { this["Size"] = value; } }
			public int DefaultDocItemID { get { return Get<int>(this, "DefaultDocItemID"); } set { this["DefaultDocItemID"] = value; } }
			/// <summary>
			/// Index is the only column with its own null test; other columns need IsNull with the
			/// column name.
			/// </summary>
			public bool IsIndexNull() { return IsNull("Index"); }
		}

		public class DocumentItemDataTable : DataTable, System.Collections.IEnumerable
		{
			public DocumentItemDataTable() : base()
			{
				TableName = "DocumentItem";
				// The key is DocumentItemID; DocumentID can repeat, one value per document shared
				// by its items.
				AddColumn(this, "DocumentID", typeof(int));
				PrimaryKey = new DataColumn[] { AddColumn(this, "DocumentItemID", typeof(int)) };
				AddColumn(this, "Title", typeof(string));
				AddColumn(this, "Modified", typeof(DateTime));
				AddColumn(this, "ShortSummary", typeof(string));
				AddColumn(this, "InSync", typeof(bool));
				AddColumn(this, "Language", typeof(int));
				AddColumn(this, "LockedBy", typeof(string));
				AddColumn(this, "Size", typeof(int));
			}

			public int Count { get { return Rows.Count; } }
			public DocumentItemRow this[int index] { get { return (DocumentItemRow)Rows[index]; } }
			public DocumentItemRow NewDocumentItemRow() { return (DocumentItemRow)NewRow(); }
			public void AddDocumentItemRow(DocumentItemRow row) { Rows.Add(row); }
			public void RemoveDocumentItemRow(DocumentItemRow row) { Rows.Remove(row); }
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override DataTable CreateInstance() { return new DocumentItemDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DocumentItemRow(builder); }
			protected override Type GetRowType() { return typeof(DocumentItemRow); }
		}

		public class DocumentItemRow : DataRow
		{
			internal DocumentItemRow(DataRowBuilder rb) : base(rb) { }
			public int DocumentID { get { return Get<int>(this, "DocumentID"); } set { this["DocumentID"] = value; } }
			public int DocumentItemID { get { return Get<int>(this, "DocumentItemID"); } set { this["DocumentItemID"] = value; } }
			public string Title { get { return Get<string>(this, "Title"); } set { this["Title"] = value; } }
			public DateTime Modified { get { return Get<DateTime>(this, "Modified"); } set { this["Modified"] = value; } }
			public string ShortSummary { get { return Get<string>(this, "ShortSummary"); } set { this["ShortSummary"] = value; } }
			public bool InSync { get { return Get<bool>(this, "InSync"); } set { this["InSync"] = value; } }
			public int Language { get { return Get<int>(this, "Language"); } set { this["Language"] = value; } }
			public string LockedBy { get { return Get<string>(this, "LockedBy"); } set { this["LockedBy"] = value; } }
			public int Size { get { return Get<int>(this, "Size"); } set { this["Size"] = value; } }
			/// <summary>
			/// InSync is the only column with its own null test.
			/// </summary>
			public bool IsInSyncNull() { return IsNull("InSync"); }
		}
	}
}
