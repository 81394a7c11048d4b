namespace Torrerix.IntraWeb.Studio.WebService
{
	using System;
	using System.Data;

	/// <summary>
	/// Typed DataSet of a list of IDs.
	/// </summary>
	[Serializable]
	internal class IDDS : DataSet
	{
		private ListDataTable tableList = new ListDataTable();

		/// <summary>
		/// Typed DataSet with one table, "List", holding a single long column, "ID".
		/// </summary>
		public IDDS()
		{
			DataSetName = "IDDS";
			Tables.Add(tableList);
		}

		public ListDataTable List { get { return tableList; } }

		public class ListDataTable : DataTable, System.Collections.IEnumerable
		{
			public ListDataTable()
			{
				TableName = "List";
				// The column name must match the "ID" indexer used by ListRow.
				Columns.Add("ID", typeof(long));
			}

			public int Count { get { return Rows.Count; } }
			public ListRow AddListRow(long ID)
			{
				// The cast holds only because NewRowFromBuilder below creates ListRow instances.
				ListRow lRow = (ListRow)NewRow();
				lRow.ID = ID;
				Rows.Add(lRow);
				return lRow;
			}
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			/// <summary>
			/// These three overrides make NewRow, Clone and Copy produce ListDataTable and ListRow
			/// instead of the base types.
			/// </summary>
			protected override DataTable CreateInstance() { return new ListDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ListRow(builder); }
			protected override Type GetRowType() { return typeof(ListRow); }
		}

		public class ListRow : DataRow
		{
			internal ListRow(DataRowBuilder rb) : base(rb) { }
			public long ID { get { return (long)this["ID"]; } set { this["ID"] = value; } }
		}
	}
}
