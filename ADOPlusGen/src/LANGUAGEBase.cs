/*
 * Maps the LANGUAGE table to typed rows and writes changes back through the Firebird client.
 * CreateCurrentRow builds one Row per fetched record, runs the Validate hook on it and stores it
 * for Read. The list, hashtable and verification helpers call Read until it yields null, and the
 * by-key lookups call it once. Each Row keeps two per-column bit arrays: IsNull, whose changes
 * clear the value and mark the column modified, and IsModified, which records what has been set
 * since loading. Insert and Update build their SQL from the modified columns only, binding null
 * where IsNull is set.
 */
using ADOPlus;
using System.Collections;
using System.Text;
using Torrerix.Core;
using FirebirdSql.Data.FirebirdClient;
using System.Runtime.CompilerServices;

namespace ADOPlusGen {
//============================================================
// LANGUAGEBase
//============================================================
public class LANGUAGEBase : TableReader
{
	protected LANGUAGEBase(DBConnection aConnection) : base(aConnection)
	{
	}

	public override string KeyFieldName {
		get { return "LANGUAGE_ID"; }
	}

	public override string EntityName {
		get { return "LANGUAGE"; }
	}

	/// <summary>
	/// Values double as array positions in FieldSize and the bit arrays, and as reader ordinals in
	/// the FbDataReader constructor, so they must stay 0..3 in the order of _SQLCOLUMNS.
	/// </summary>
	public enum ColIdx : int {
		LANGUAGE_ID = 0,
		ENGLISHNAME = 1,
		NATIONALNAME = 2,
		ISOCODE = 3,
	}

	#region Row Class ============================================

	public class Row : Reader.Row {
		public static int[] FieldSize;
		static Row() 
		{
			// LANGUAGE_ID keeps size 0 because only the string setters consult this table.
			FieldSize = new int[4];
			FieldSize[(int)ColIdx.ENGLISHNAME] = 50;
			FieldSize[(int)ColIdx.NATIONALNAME] = 50;
			FieldSize[(int)ColIdx.ISOCODE] = 2;
		}

		protected ColBitArray _IsNull;
		public  ColBitArray IsNull { get { return _IsNull; } }

		protected ColBitArray _IsModified;
		public  ColBitArray IsModified { get { return _IsModified; } }

		private int    _LANGUAGE_ID; // LANGUAGE_ID
		private string _ENGLISHNAME;
		private string _NATIONALNAME;
		private string _ISOCODE; // ISO-639-1 : en,th
		
		public Row() 
		{
			// Only IsNull is tied to the row, so flipping a null flag can reset the value and mark
			// the column modified. IsModified gets no row, which stops that side effect from
			// recursing.
			_IsNull = new ColBitArray(this, 4);
			_IsNull.Reset(true);
			_IsModified = new ColBitArray(null, 4);
			_LANGUAGE_ID = 0;
			_ENGLISHNAME = "";
			_NATIONALNAME = "";
			_ISOCODE = "";
		}
		/// <summary>
		/// Every column starts null. A non-null field flips its flag to false, which marks it
		/// modified, and the property setters mark it again.
		/// </summary>
		public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
		{
			for (int i = 0; i < pReader.FieldCount; ++i)
			{
				// The assignment evaluates to IsDBNull's result, so null fields keep their flag
				// and default value and are skipped.
				if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
				switch ((ColIdx)i)
				{
					case ColIdx.LANGUAGE_ID: LANGUAGE_ID = (int)pReader[i]; break;
					case ColIdx.ENGLISHNAME: ENGLISHNAME = (string)pReader[i]; break;
					case ColIdx.NATIONALNAME: NATIONALNAME = (string)pReader[i]; break;
					case ColIdx.ISOCODE: ISOCODE = (string)pReader[i]; break;
				}
			}
			// Clears the marks left by loading so a freshly read row counts as unmodified and
			// Update does nothing for it.
			_IsModified.Reset(false);
		}
		
		public  bool IsRowModified()
		{
			return !_IsModified.AreAll(false);
		}
		
		public  int Key {
		    get {
		      return LANGUAGE_ID;
		    }
		    set {
		      LANGUAGE_ID = value;
		    }
		}

		public  int LANGUAGE_ID {
			get { return _LANGUAGE_ID; }
			set {
				// Writing the same value still counts as a change while the column is null. A new
				// Row has LANGUAGE_ID 0 flagged null, so assigning 0 clears the flag and marks it
				// modified.
				if (_LANGUAGE_ID != value || _IsNull[ColIdx.LANGUAGE_ID]) 
				{
					_LANGUAGE_ID = value;
					_IsNull[ColIdx.LANGUAGE_ID] = false; 
					_IsModified[ColIdx.LANGUAGE_ID] = true; 
				}
			}
		}
		
		public  string ENGLISHNAME {
			get { return _ENGLISHNAME; }
			set {
				// The length guard runs before any state changes. The limit comes from FieldSize,
				// 50 here.
				exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ENGLISHNAME], "Value exceeds maximum length.\nReader: LANGUAGE\nColumn: ENGLISHNAME\nValue: " + value + "\n");
				if (_ENGLISHNAME != value || _IsNull[ColIdx.ENGLISHNAME]) 
				{
					_ENGLISHNAME = value;
					_IsNull[ColIdx.ENGLISHNAME] = false; 
					_IsModified[ColIdx.ENGLISHNAME] = true; 
				}
			}
		}

		public  string NATIONALNAME {
			get { return _NATIONALNAME; }
			set {
				exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.NATIONALNAME], "Value exceeds maximum length.\nReader: LANGUAGE\nColumn: NATIONALNAME\nValue: " + value + "\n");
				if (_NATIONALNAME != value || _IsNull[ColIdx.NATIONALNAME]) 
				{
					_NATIONALNAME = value;
					_IsNull[ColIdx.NATIONALNAME] = false; 
					_IsModified[ColIdx.NATIONALNAME] = true; 
				}
			}
		}

		public  string ISOCODE {
			get { return _ISOCODE; }
			set {
				// With a limit of 2, "en" passes the guard while "eng" (3 > 2) trips it.
				exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ISOCODE], "Value exceeds maximum length.\nReader: LANGUAGE\nColumn: ISOCODE\nValue: " + value + "\n");
				if (_ISOCODE != value || _IsNull[ColIdx.ISOCODE]) 
				{
					_ISOCODE = value;
					_IsNull[ColIdx.ISOCODE] = false; 
					_IsModified[ColIdx.ISOCODE] = true; 
				}
			}
		}

		/// <summary>
		/// Called from ColBitArray when a column becomes null, returning the field to the same
		/// default the constructor uses.
		/// </summary>
		protected void Reset(ColIdx aColIdx)
		{
			switch (aColIdx) {
				case ColIdx.LANGUAGE_ID :_LANGUAGE_ID = 0; break;
				case ColIdx.ENGLISHNAME :_ENGLISHNAME = ""; break;
				case ColIdx.NATIONALNAME :_NATIONALNAME = ""; break;
				case ColIdx.ISOCODE :_ISOCODE = ""; break;
			}
		}

	/// <summary>
	/// Boxes the value for untyped access, as AsHashtable needs. The setter casts, so a value of
	/// the wrong type fails at the cast before any setter logic runs.
	/// </summary>
	public object this[ColIdx aColIdx] {
		get {
			switch (aColIdx) {
				case ColIdx.LANGUAGE_ID : return this.LANGUAGE_ID;
				case ColIdx.ENGLISHNAME : return this.ENGLISHNAME;
				case ColIdx.NATIONALNAME : return this.NATIONALNAME;
				case ColIdx.ISOCODE : return this.ISOCODE;
			default:
				exception.e.Throw("Unknown column.");
				break;
			}
			// Only reached after the default branch.
			return null;
		}
		set {
			switch (aColIdx) {
				case ColIdx.LANGUAGE_ID : LANGUAGE_ID = (int)value; break;
				case ColIdx.ENGLISHNAME : ENGLISHNAME = (string)value; break;
				case ColIdx.NATIONALNAME : NATIONALNAME = (string)value; break;
				case ColIdx.ISOCODE : ISOCODE = (string)value; break;
			default:
				exception.e.Throw("Unknown column.");
				break;
			}
		}
	}
		
		public class ColBitArray : BoolArray
		{
			Row _Row;
			
			public ColBitArray(Row aRow, int aSize) : base(aSize)
			{
				_Row = aRow;
			}
			
			public bool this[ColIdx aCol]
			{
				get { return _BitArray[(int)aCol]; }
				set 
				{
					// Acts only on a real change, so repeating the same flag leaves IsModified
					// alone.
					if (_BitArray[(int)aCol] != value) 
					{
						if (_Row != null)
						{
							// Only a switch to null clears the stored value. Clearing the flag
							// keeps whatever value the setter just wrote.
							if (value) 
								_Row.Reset(aCol);
							_Row.IsModified[aCol] = true;
						}
						_BitArray[(int)aCol] = value;
					}
				}
			}
		}
	}

#endregion

	/// <summary>
	/// Column order here has to match ColIdx, because the Row constructor maps reader ordinals
	/// straight to ColIdx.
	/// </summary>
	const string _SQLCOLUMNS = "\"LANGUAGE_ID\", \"ENGLISHNAME\", \"NATIONALNAME\", \"ISOCODE\"";
	protected override string FieldList { get { return _SQLCOLUMNS; } }

	protected override void CreateCurrentRow()
	{
		Row aRow = new Row(_Reader);
		// Validation runs before the row is published, so a failing row never becomes the current
		// row.
		DoValidate(aRow);
		_CurrentRow = aRow;
	}

	public Row Read()
	{
		base.Next();
		return (Row)_CurrentRow;
	}

	public void Insert(Row aRow) 
	{
		DoValidate(aRow);
		StringBuilder sql = new StringBuilder("INSERT INTO `LANGUAGE` (");
		if (aRow.IsModified[ColIdx.LANGUAGE_ID]) sql.Append("`LANGUAGE_ID`, ");
		if (aRow.IsModified[ColIdx.ENGLISHNAME]) sql.Append("`ENGLISHNAME`, ");
		if (aRow.IsModified[ColIdx.NATIONALNAME]) sql.Append("`NATIONALNAME`, ");
		if (aRow.IsModified[ColIdx.ISOCODE]) sql.Append("`ISOCODE`, ");
		// Drops the trailing ", " left by the last appended column.
		sql.Length = sql.Length - 2;
		sql.Append(") VALUES (");
		if (aRow.IsModified[ColIdx.LANGUAGE_ID]) sql.Append("@PLANGUAGE_ID, ");
		if (aRow.IsModified[ColIdx.ENGLISHNAME]) sql.Append("@PENGLISHNAME, ");
		if (aRow.IsModified[ColIdx.NATIONALNAME]) sql.Append("@PNATIONALNAME, ");
		if (aRow.IsModified[ColIdx.ISOCODE]) sql.Append("@PISOCODE, ");
		sql.Length = sql.Length - 2;
		sql.Append(")");
		using (FbCommand cursor = Connection.PrepareQuery(sql.ToString()))
		{
			// Parameters are added in the same modified-only pattern as the column list, so names
			// and placeholders line up. A column marked modified while null is bound as null.
			if (aRow.IsModified[ColIdx.LANGUAGE_ID]) 
				cursor.Parameters.Add("@PLANGUAGE_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.LANGUAGE_ID] ? null : (object)aRow.LANGUAGE_ID;
			if (aRow.IsModified[ColIdx.ENGLISHNAME]) 
				cursor.Parameters.Add("@PENGLISHNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.ENGLISHNAME] ? null : aRow.ENGLISHNAME;
			if (aRow.IsModified[ColIdx.NATIONALNAME]) 
				cursor.Parameters.Add("@PNATIONALNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.NATIONALNAME] ? null : aRow.NATIONALNAME;
			if (aRow.IsModified[ColIdx.ISOCODE]) 
				cursor.Parameters.Add("@PISOCODE", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.ISOCODE] ? null : aRow.ISOCODE;
			this.Connection.Execute(cursor, 1);
		}
	}
	public void Update(Row aRow)
	{
		DoValidate(aRow);
		// A row with no modified column sends no statement at all.
		if (aRow.IsRowModified()) {
			StringBuilder sql = new StringBuilder("UPDATE `LANGUAGE` SET ");
			if (aRow.IsModified[ColIdx.LANGUAGE_ID]) sql.Append("`LANGUAGE_ID`=@PLANGUAGE_ID, ");
			if (aRow.IsModified[ColIdx.ENGLISHNAME]) sql.Append("`ENGLISHNAME`=@PENGLISHNAME, ");
			if (aRow.IsModified[ColIdx.NATIONALNAME]) sql.Append("`NATIONALNAME`=@PNATIONALNAME, ");
			if (aRow.IsModified[ColIdx.ISOCODE]) sql.Append("`ISOCODE`=@PISOCODE, ");
			sql.Length = sql.Length - 2;
			// The where clause uses the key's current value.
			sql.Append(" where `LANGUAGE_ID`=" + aRow.LANGUAGE_ID.ToString());
			using (FbCommand cursor = Connection.PrepareQuery(sql.ToString()))
			{
				if (aRow.IsModified[ColIdx.LANGUAGE_ID]) 
						cursor.Parameters.Add("@PLANGUAGE_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.LANGUAGE_ID] ? null : (object)aRow.LANGUAGE_ID;
				if (aRow.IsModified[ColIdx.ENGLISHNAME]) 
						cursor.Parameters.Add("@PENGLISHNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.ENGLISHNAME] ? null : aRow.ENGLISHNAME;
				if (aRow.IsModified[ColIdx.NATIONALNAME]) 
						cursor.Parameters.Add("@PNATIONALNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.NATIONALNAME] ? null : aRow.NATIONALNAME;
				if (aRow.IsModified[ColIdx.ISOCODE]) 
						cursor.Parameters.Add("@PISOCODE", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.ISOCODE] ? null : aRow.ISOCODE;
			Connection.Execute(cursor, 1);
			}
		}
	}

	public override ArrayList AsArrayList()
	{
		ArrayList res = new ArrayList();
		Row aRow;
		while ((aRow = Read()) != null) {
			res.Add(aRow);
		}
		return res;
	}
	
	public Hashtable AsHashtable()
	{
		return AsHashtable(ColIdx.LANGUAGE_ID);
	}

	/// <summary>
	/// Hashtable.Add rejects duplicate keys, so keying on a non-unique column such as ENGLISHNAME
	/// fails on the second row with the same name.
	/// </summary>
	public Hashtable AsHashtable(ColIdx aColIdx)
	{
		Hashtable res = new Hashtable();
		Row aRow;
		while ((aRow = Read()) != null) {
			res.Add(aRow[aColIdx], aRow);
		}
		return res;
	}

	public void Verify(DBConnection aDB) {
		while (Read() != null);
	}
	
	/// <summary>
	/// The temporary reader is disposed when the using block ends, but the returned Row is a
	/// separate object built from its data.
	/// </summary>
	public static Row RowByKey(DBConnection aConnection, int aKeyValue)
	{
		using (LANGUAGEBase aTable = new LANGUAGEBase(aConnection)) {
			return aTable.ByKey(aKeyValue);
		}
	}
		
	public static Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist)
	{
		using (LANGUAGEBase aTable = new LANGUAGEBase(aConnection)) {
			return aTable.ByKey(aKeyValue, aMustExist);
		}
	}
		
	public Row ByKey(int aKeyValue)
	{
		SelectByKey(aKeyValue);
		return Read();
	}
		
	public Row ByKey(int aKeyValue, bool aMustExist)
	{
		if (aMustExist)
			return ByKey(aKeyValue, this.GetType().Name + " not found");
		else 
			return ByKey(aKeyValue);
	}
		
	public Row ByKey(int aKeyValue, string aMsg)
	{
		SelectByKey(aKeyValue);
		Row aRow = Read();
		exception.e.IfNull(aRow, aMsg + "(" + aKeyValue + ")");
		return aRow;		
	}
	
	protected void DoValidate(Row aRow)
	{
		try {
			Validate(aRow);
		}
		catch (EFailedRowValidation e) {
			// Extends the caught message with the table name and the row's Key. Key 7 appends
			// "\nLANGUAGE (7)\n".
			EFailedRowValidation.e.Throw(e.Message + "\nLANGUAGE (" + aRow.Key + ")\n");
		}
	}
		
	/// <summary>
	/// Empty by default. Overrides run on every row read and before every Insert and Update, and
	/// report failure with EFailedRowValidation to get the context added by DoValidate.
	/// </summary>
	public virtual void Validate(Row aRow)
	{
	}
	}
}
