namespace Torrerix.IntraWeb.Studio.WebService
{
	using System;
	using System.Data;

	/// <summary>
	/// Typed DataSet of named values (a variable name and its content).
	/// </summary>
	[Serializable]
	internal class ContentDataSet : DataSet
	{
		private ListDataTable tableList = new ListDataTable();

		public ContentDataSet()
		{
			DataSetName = "ContentDataSet";
			Tables.Add(tableList);
		}

		public ListDataTable List { get { return tableList; } }

		public class ListDataTable : DataTable
		{
			public ListDataTable()
			{
				TableName = "List";
				Columns.Add("Name", typeof(string));
				Columns.Add("Value", typeof(string));
			}

			public DataRow AddListRow(string Name, string Value)
			{
				return Rows.Add(Name, Value);
			}
			/// <summary>
			/// Lets DataTable's Copy and Clone return a ListDataTable with the Name and Value
			/// columns rather than a plain DataTable.
			/// </summary>
			protected override DataTable CreateInstance() { return new ListDataTable(); }
		}
	}
}
