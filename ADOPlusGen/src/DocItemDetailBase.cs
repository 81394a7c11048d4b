/*
 * Reads document-item rows, each joined to the name of the developer who holds its lock, and turns
 * every data-reader record into a typed Row with per-column null and modified flags.
 * CreateCurrentRow builds a Row from _Reader, validates it, and only then stores it as the current
 * row. Read calls the base Next and returns that current row, and the ByKey, AsArrayList,
 * AsHashtable and Verify methods are all built on Read. Row's null flags are a ColBitArray bound
 * to the row, so marking a column null also resets its value and marks it modified.
 */
using System;
using ADOPlus;
using System.Collections;
using Torrerix.Core;

namespace ADOPlusGen
{
	public partial class DocItemDetailBase : SQLReader
	{
		protected DocItemDetailBase( DBConnection aConnection ) : base( aConnection )	{}

		/// <summary>
		/// Names DOCITEM_ID as the key column, the same column that Row.Key wraps.
		/// </summary>
		public override string KeyFieldName
		{
			get { return "DOCITEM_ID"; }
		}

		protected override string _SQL
		{
			get
			{
//@@begin _SQL
				return "SELECT DOCITEM_ID, DI.LOCKEDBY LOCKEDBYID, D.USERNAME LOCKEDBY, DOC_ID,TEMPLATE,TITLE,DI.CREATED CREATED,MODIFIED,DATASIZE,LANGUAGE,ISINSYNC,SUMMARY\nFROM DOCITEM DI\nleft JOIN DEVELOPER D ON\nD.DEVELOPER_ID = DI.LOCKEDBY\n";
//@@end
			}
		}

		/// <summary>
		/// Drains the reader, so every remaining row goes through DoValidate and the first failing
		/// row throws from here.
		/// </summary>
		public void Verify( DBConnection aDB )
		{
			Row oRow;
			while( (oRow = Read()) != null );
		}

		public static Row RowByKey( DBConnection aConnection, int aKeyValue )
		{
			// The reader is disposed after one Read, so only the first matching row is returned.
			using( DocItemDetailBase reader = new DocItemDetailBase(aConnection) )
				return reader.ByKey( aKeyValue );
		}

		public static Row RowByKey( DBConnection aConnection, int aKeyValue, bool aMustExist )
		{
			using( DocItemDetailBase reader = new DocItemDetailBase(aConnection) )
				return reader.ByKey( aKeyValue, aMustExist );
		}

		public Row ByKey( int aKeyValue )
		{
			SelectByKey( aKeyValue );
			// Gives null when nothing matches, which is the same end-of-rows signal the loops
			// below test for.
			return Read();
		}

		public Row ByKey( int aKeyValue, bool aMustExist )
		{
			if( aMustExist ) return ByKey( aKeyValue, this.GetType().Name + " not found" );
			else return ByKey( aKeyValue );
		}

		public Row ByKey( int aKeyValue, string aMsg )
		{
			SelectByKey( aKeyValue );
			Row oRow = Read();
			exception.e.IfNull( oRow, aMsg+"("+aKeyValue+")" );
			return oRow;
		}

		/// <summary>
		/// Adds the reader name and the row key to a validation failure. For example, "bad title"
		/// on key 7 becomes "bad title\nDocItemDetail (7)\n".
		/// </summary>
		protected void DoValidate( Row aRow )
		{
			try{ this.Validate( aRow ); }
			catch( EFailedRowValidation x ) { EFailedRowValidation.e.Throw(x.Message + "\nDocItemDetail ("+aRow.Key+")\n" ); }
		}

		/// <summary>
		/// Empty hook; override it to reject rows as they are read.
		/// </summary>
		public virtual void Validate( Row aRow )
		{ 
		}

		protected override string FieldList
		{
			// The quoted names follow the same order as _SQL and ColIdx.
			get { return @"""DOCITEM_ID"", ""LOCKEDBYID"", ""LOCKEDBY"", ""DOC_ID"", ""TEMPLATE"", ""TITLE"", ""CREATED"", ""MODIFIED"", ""DATASIZE"", ""LANGUAGE"", ""ISINSYNC"", ""SUMMARY"""; } 
		}

		protected override void CreateCurrentRow()
		{
			Row oRow = new Row( _Reader );
			// Validation runs before the assignment, so a row that fails never becomes
			// _CurrentRow.
			DoValidate( oRow );
			_CurrentRow = oRow;
		}

		public Row Read()
		{
			Next();
			return (Row)_CurrentRow;
		}

		public override ArrayList AsArrayList()
		{
			var list = new ArrayList();
			Row oRow;
			// Starts from the reader's current position, so rows already consumed by Read are not
			// included.
			while( (oRow = Read()) != null )
			{ list.Add( oRow ); }
			return list;
		}

		public Hashtable AsHashtable()
		{
			return AsHashtable(ColIdx.DOCITEM_ID);
		}

		public Hashtable AsHashtable( ColIdx aColIdx )
		{
			var list = new Hashtable();
			Row oRow;
			// Hashtable.Add throws on a duplicate key, so keying by a repeating column such as
			// DOC_ID fails at the second repeat. A null column still gives a non-null key, because
			// the indexer returns defaults.
			while( (oRow = Read()) != null )
			{ list.Add( oRow[aColIdx], oRow ); }
			return list;
		}

		public partial class Row : Reader.Row
		{
			/// <summary>
			/// _IsNull is bound to this row, so setting a flag to true resets the value.
			/// _IsModified is unbound and only stores flags.
			/// </summary>
			protected ColBitArray _IsNull;
			protected ColBitArray _IsModified;

			public static int[] FieldSize;

			static Row()
			{
				// Only the string columns get a limit. The other slots stay 0 and are never
				// checked, and SUMMARY is effectively unbounded.
				FieldSize = new int[12];
				FieldSize[(int)ColIdx.LOCKEDBY] = 50;
				FieldSize[(int)ColIdx.TITLE] = 255;
				FieldSize[(int)ColIdx.ISINSYNC] = 1;
				FieldSize[(int)ColIdx.SUMMARY] = Int32.MaxValue;
			}

		public ColBitArray IsNull
		{
			get { return _IsNull; }
		}

		public ColBitArray IsModified
		{
			get { return _IsModified; }
		}

		public Row()
		{	
		// Every column starts as null. _IsModified gets a null row so that writing its flags
		// cannot trigger a reset.
		_IsNull = new ColBitArray(this,12);
			_IsNull.Reset(true);
		_IsModified = new ColBitArray(null,12);
		}
		public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
		{
			for (int i = 0; i < pReader.FieldCount; ++i)
			{
				// Stores the null flag and skips null columns. Non-null values go through the
				// property setters, which clear the null flag and set the modified flag.
				if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
				switch ((ColIdx)i)
				{
					case ColIdx.DOCITEM_ID: DOCITEM_ID = (int)pReader[i]; break;
					case ColIdx.LOCKEDBYID: LOCKEDBYID = (int)pReader[i]; break;
					case ColIdx.LOCKEDBY: LOCKEDBY = (string)pReader[i]; break;
					case ColIdx.DOC_ID: DOC_ID = (int)pReader[i]; break;
					case ColIdx.TEMPLATE: TEMPLATE = (int)pReader[i]; break;
					case ColIdx.TITLE: TITLE = (string)pReader[i]; break;
					case ColIdx.CREATED: CREATED = (System.DateTime)pReader[i]; break;
					case ColIdx.MODIFIED: MODIFIED = (System.DateTime)pReader[i]; break;
					case ColIdx.DATASIZE: DATASIZE = (int)pReader[i]; break;
					case ColIdx.LANGUAGE: LANGUAGE = (int)pReader[i]; break;
					case ColIdx.ISINSYNC: ISINSYNC = (string)pReader[i]; break;
					case ColIdx.SUMMARY: SUMMARY = (string)pReader[i]; break;
				}
			}
			// Clears the modified flags set while loading, so a freshly read row counts as
			// unmodified.
			_IsModified.Reset(false);
		}

		/// <summary>
		/// True once any column has been set to a new value or marked null.
		/// </summary>
		public bool IsRowModified() { return !_IsModified.AreAll(false); }
		public int Key 
		{
			get { return this.DOCITEM_ID; }
			set { this.DOCITEM_ID = value; }
		}

		private int _DOCITEM_ID = 0;
		public int DOCITEM_ID
		{
			get{ return _DOCITEM_ID; }
			// Also writes when the value is equal but the column is null. For example, assigning 0
			// to a null DOCITEM_ID clears the null flag and marks the column modified.
			set{ if( _DOCITEM_ID != value || _IsNull[ColIdx.DOCITEM_ID] ) { _DOCITEM_ID = value; _IsNull[ColIdx.DOCITEM_ID] = false; _IsModified[ColIdx.DOCITEM_ID] = true; } }
		}

		private int _LOCKEDBYID = 0;
		public int LOCKEDBYID
		{
			get{ return _LOCKEDBYID; }
			set{ if( _LOCKEDBYID != value || _IsNull[ColIdx.LOCKEDBYID] ) { _LOCKEDBYID = value; _IsNull[ColIdx.LOCKEDBYID] = false; _IsModified[ColIdx.LOCKEDBYID] = true; } }
		}

		private string _LOCKEDBY = "";
		public string LOCKEDBY
		{
			get { return _LOCKEDBY; }
			// The length check runs before the change test. A 51-character name raises even if the
			// stored value is the same.
			set{ exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.LOCKEDBY], "Value exceeds maximum length.\nReader: DocItemDetail\nColumn: LOCKEDBY\nValue: " + value + "\n"); if( _LOCKEDBY != value ||  _IsNull[ColIdx.LOCKEDBY] ) { _LOCKEDBY = value; _IsNull[ColIdx.LOCKEDBY] = false; _IsModified[ColIdx.LOCKEDBY] = true; } }
		}

		private int _DOC_ID = 0;
		public int DOC_ID
		{
			get{ return _DOC_ID; }
			set{ if( _DOC_ID != value || _IsNull[ColIdx.DOC_ID] ) { _DOC_ID = value; _IsNull[ColIdx.DOC_ID] = false; _IsModified[ColIdx.DOC_ID] = true; } }
		}

		private int _TEMPLATE = 0;
		public int TEMPLATE
		{
			get{ return _TEMPLATE; }
			set{ if( _TEMPLATE != value || _IsNull[ColIdx.TEMPLATE] ) { _TEMPLATE = value; _IsNull[ColIdx.TEMPLATE] = false; _IsModified[ColIdx.TEMPLATE] = true; } }
		}

		private string _TITLE = "";
		public string TITLE
		{
			get { return _TITLE; }
			set{ exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.TITLE], "Value exceeds maximum length.\nReader: DocItemDetail\nColumn: TITLE\nValue: " + value + "\n"); if( _TITLE != value ||  _IsNull[ColIdx.TITLE] ) { _TITLE = value; _IsNull[ColIdx.TITLE] = false; _IsModified[ColIdx.TITLE] = true; } }
		}

		private DateTime _CREATED = DateTime.MinValue;
		public DateTime CREATED
		{
			get{ return _CREATED; }
			set{ if( _CREATED != value || _IsNull[ColIdx.CREATED] ) { _CREATED = value; _IsNull[ColIdx.CREATED] = false; _IsModified[ColIdx.CREATED] = true; } }
		}

		private DateTime _MODIFIED = DateTime.MinValue;
		public DateTime MODIFIED
		{
			get{ return _MODIFIED; }
			set{ if( _MODIFIED != value || _IsNull[ColIdx.MODIFIED] ) { _MODIFIED = value; _IsNull[ColIdx.MODIFIED] = false; _IsModified[ColIdx.MODIFIED] = true; } }
		}

		private int _DATASIZE = 0;
		public int DATASIZE
		{
			get{ return _DATASIZE; }
			set{ if( _DATASIZE != value || _IsNull[ColIdx.DATASIZE] ) { _DATASIZE = value; _IsNull[ColIdx.DATASIZE] = false; _IsModified[ColIdx.DATASIZE] = true; } }
		}

		private int _LANGUAGE = 0;
		public int LANGUAGE
		{
			get{ return _LANGUAGE; }
			set{ if( _LANGUAGE != value || _IsNull[ColIdx.LANGUAGE] ) { _LANGUAGE = value; _IsNull[ColIdx.LANGUAGE] = false; _IsModified[ColIdx.LANGUAGE] = true; } }
		}

		private string _ISINSYNC = "";
		public string ISINSYNC
		{
			get { return _ISINSYNC; }
			set{ exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ISINSYNC], "Value exceeds maximum length.\nReader: DocItemDetail\nColumn: ISINSYNC\nValue: " + value + "\n"); if( _ISINSYNC != value ||  _IsNull[ColIdx.ISINSYNC] ) { _ISINSYNC = value; _IsNull[ColIdx.ISINSYNC] = false; _IsModified[ColIdx.ISINSYNC] = true; } }
		}

		private string _SUMMARY = "";
		public string SUMMARY
		{
			get { return _SUMMARY; }
			set{ exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.SUMMARY], "Value exceeds maximum length.\nReader: DocItemDetail\nColumn: SUMMARY\nValue: " + value + "\n"); if( _SUMMARY != value ||  _IsNull[ColIdx.SUMMARY] ) { _SUMMARY = value; _IsNull[ColIdx.SUMMARY] = false; _IsModified[ColIdx.SUMMARY] = true; } }
		}

		/// <summary>
		/// Restores only the default value and leaves both flag arrays alone. ColBitArray calls it
		/// when a column becomes null.
		/// </summary>
		protected void Reset( ColIdx aColIdx )
		{
			switch( aColIdx )
			{
				case ColIdx.DOCITEM_ID: { _DOCITEM_ID = 0; break; }
				case ColIdx.LOCKEDBYID: { _LOCKEDBYID = 0; break; }
				case ColIdx.LOCKEDBY: { _LOCKEDBY = ""; break; }
				case ColIdx.DOC_ID: { _DOC_ID = 0; break; }
				case ColIdx.TEMPLATE: { _TEMPLATE = 0; break; }
				case ColIdx.TITLE: { _TITLE = ""; break; }
				case ColIdx.CREATED: { _CREATED = DateTime.MinValue; break; }
				case ColIdx.MODIFIED: { _MODIFIED = DateTime.MinValue; break; }
				case ColIdx.DATASIZE: { _DATASIZE = 0; break; }
				case ColIdx.LANGUAGE: { _LANGUAGE = 0; break; }
				case ColIdx.ISINSYNC: { _ISINSYNC = ""; break; }
				case ColIdx.SUMMARY: { _SUMMARY = ""; break; }
			}
		}

		/// <summary>
		/// Returns boxed values. A null column yields its default (0, "" or MinValue), so callers
		/// must test IsNull to tell the two apart.
		/// </summary>
		public object this[ColIdx aColIdx] 
		{ 
			get
			{ 
				switch( aColIdx )
				{
					case ColIdx.DOCITEM_ID: return DOCITEM_ID;
					case ColIdx.LOCKEDBYID: return LOCKEDBYID;
					case ColIdx.LOCKEDBY: return LOCKEDBY;
					case ColIdx.DOC_ID: return DOC_ID;
					case ColIdx.TEMPLATE: return TEMPLATE;
					case ColIdx.TITLE: return TITLE;
					case ColIdx.CREATED: return CREATED;
					case ColIdx.MODIFIED: return MODIFIED;
					case ColIdx.DATASIZE: return DATASIZE;
					case ColIdx.LANGUAGE: return LANGUAGE;
					case ColIdx.ISINSYNC: return ISINSYNC;
					case ColIdx.SUMMARY: return SUMMARY;
				}

				// Reached only by integers cast to ColIdx outside 0–11.
				exception.e.Throw("Unknown column.");  return null;
			}
		}

		public class ColBitArray : Torrerix.Core.BoolArray
		{
			/// <summary>
			/// A null _Row makes this a plain flag array with no side effects.
			/// </summary>
			private Row _Row;
			
			public ColBitArray( Row aRow, int aSize ) : base( aSize ) { _Row = aRow; }
			
			public bool this[ ColIdx aCol ]
			{
				get { return _BitArray[(int)aCol]; }
				set
				{ 
					// Acts only on a real change. Flagging a column null resets its value and
					// marks it modified before the bit is stored.
					if( _BitArray[(int)aCol] != value )
					{
						if( _Row != null )
						{
							if( value ) _Row.Reset( aCol );
							_Row.IsModified[aCol] = true;
						}
						_BitArray[(int)aCol] = value;
					}
				}
			}
		}
	}
		
		/// <summary>
		/// The values index FieldSize, both bit arrays and the reader's columns, so the order and
		/// the count of 12 must stay in step with _SQL.
		/// </summary>
		public enum ColIdx
		{
			DOCITEM_ID = 0,
			LOCKEDBYID = 1,
			LOCKEDBY = 2,
			DOC_ID = 3,
			TEMPLATE = 4,
			TITLE = 5,
			CREATED = 6,
			MODIFIED = 7,
			DATASIZE = 8,
			LANGUAGE = 9,
			ISINSYNC = 10,
			SUMMARY = 11,
		}
	}
}
