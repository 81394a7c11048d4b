namespace Torrerix.IntraWeb.Studio.WebService
{
	using System;
	using System.Data;

	/// <summary>
	/// Typed DataSet of a list of (ID, Name) pairs.
	/// </summary>
	[Serializable]
	internal class IdNameDS : DataSet
	{
		private ListDataTable tableList = new ListDataTable();

		/// <summary>
		/// Typed DataSet with one table, "List", of (int ID, string Name) rows.
		/// </summary>
		public IdNameDS()
		{
			DataSetName = "IdNameDS";
			Tables.Add(tableList);
		}

		public ListDataTable List { get { return tableList; } }

		public class ListDataTable : DataTable, System.Collections.IEnumerable
		{
			public ListDataTable()
			{
				TableName = "List";
				Columns.Add("ID", typeof(int));
				Columns.Add("Name", typeof(string));
			}

			public int Count { get { return Rows.Count; } }
			/// <summary>
			/// The cast relies on NewRowFromBuilder, so every row of this table is a ListRow.
			/// </summary>
			public ListRow this[int index] { get { return (ListRow)Rows[index]; } }
			public ListRow AddListRow(int ID, string Name)
			{
				ListRow lRow = (ListRow)NewRow();
				// ItemArray follows column order, so ID must come before Name.
				lRow.ItemArray = new object[] { ID, Name };
				Rows.Add(lRow);
				return lRow;
			}
			public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			protected override DataTable CreateInstance() { return new ListDataTable(); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ListRow(builder); }
			protected override Type GetRowType() { return typeof(ListRow); }
		}

		public class ListRow : DataRow
		{
			internal ListRow(DataRowBuilder rb) : base(rb) { }
			public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
			public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
		}
	}
}
