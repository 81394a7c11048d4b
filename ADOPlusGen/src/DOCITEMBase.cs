/*
 * Maps the DOCITEM table to typed rows over a Firebird connection. A reader selects rows, builds a
 * Row from each data reader record, validates it, and writes rows back with INSERT or UPDATE
 * statements that include only columns flagged as modified. Each Row keeps two per-column flag
 * arrays, one for null and one for modified. Property setters and the null flags keep these in
 * step, so a freshly read row has no modified flags and any later change sets them. The ColIdx
 * ordinal ties together the FieldList position, the data reader index, the FieldSize slot and the
 * flag bit of each column.
 */
using System;
using System.Text;
using System.Collections;
using FirebirdSql.Data.FirebirdClient;
using Torrerix.Core;
using ADOPlus;

namespace ADOPlusGen
{
	/// <summary>
	/// Table reader for DOCITEM whose Read, ByKey and collection helpers return DOCITEMBase.Row
	/// instead of the base row type, with DOCITEM_ID as the key column.
	/// </summary>
	public class DOCITEMBase : TableReader
	{
		// constructor
		protected DOCITEMBase(DBConnection aConnection) : base(aConnection) { }

		public override string KeyFieldName { get { return "DOCITEM_ID"; } }
		public override string EntityName { get { return "DOCITEM"; } }

		/// <summary>
		/// Reads every remaining row so each one passes through CreateCurrentRow and DoValidate;
		/// the first row that fails validation raises an exception and stops the loop.
		/// </summary>
		public void Verify(DBConnection aDB)
		{
			while ( Read() != null ) ;
		}

		/// <summary>
		/// Opens a short-lived reader, fetches one row and disposes the reader; the returned row
		/// stays usable because its constructor copies every column into its own fields.
		/// </summary>
		public static DOCITEMBase.Row RowByKey(DBConnection aConnection, int aKeyValue) {
			using ( DOCITEMBase o = new DOCITEMBase(aConnection) ) {
				return o.ByKey(aKeyValue);
			}
		}

		/// <summary>
		/// Same as the two-argument form, but with aMustExist true a missing key raises an
		/// exception instead of returning null.
		/// </summary>
		public static DOCITEMBase.Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist) {
			using ( DOCITEMBase o = new DOCITEMBase(aConnection) ) {
				return o.ByKey(aKeyValue, aMustExist);
			}
		}

		// Get row by KeyField
		public new DOCITEMBase.Row ByKey(int aKeyValue) {
			// Returns null when no row has the key, since Read yields null once no row remains.
			SelectByKey(aKeyValue);
			return Read();
		}

		// Get row by KeyField
		public new DOCITEMBase.Row ByKey(int aKeyValue, bool aMustExist) {
			// Without aMustExist this behaves exactly like ByKey(int); with it, the message uses
			// the runtime type name, so a subclass's name appears in the error.
			if ( !aMustExist ) {
				return ByKey(aKeyValue);
			}
			else {
				return ByKey(aKeyValue, this.GetType().Name+" not found");
			}
		}

		// Get row by KeyField
		public new DOCITEMBase.Row ByKey(int aKeyValue, string aMsg) {
			// When nothing matches, IfNull raises with the key appended, e.g. "DOCITEMBase not
			// found" and key 42 give "DOCITEMBase not found(42)".
			SelectByKey(aKeyValue);
			var result = Read();
			exception.e.IfNull(result, aMsg + "(" + aKeyValue + ")");
			return result;
		}


		/// <summary>
		/// Runs the overridable Validate and turns an EFailedRowValidation into a new exception
		/// whose message adds the table name and row key, so the failing row can be identified.
		/// </summary>
		protected void DoValidate(DOCITEMBase.Row aRow)
		{
			try {
				Validate(aRow);	
			}
			catch ( EFailedRowValidation E ) {
				exception.e.Throw(E.Message + "\nDOCITEM (" + aRow.Key + ")\n");
			}
		}
		
		/// <summary>
		/// Hook for subclasses to reject a row by throwing EFailedRowValidation; the default
		/// accepts every row.
		/// </summary>
		public virtual void Validate(DOCITEMBase.Row aRow) {}

		/// <summary>
		/// Column order here must match the ColIdx enum, because Row(FbDataReader) reads each
		/// column by the enum's ordinal.
		/// </summary>
		protected override String FieldList { get {
			return "\"DOCITEM_ID\", \"DOC_ID\", \"TEMPLATE\", \"TITLE\", \"CREATED\", "
			+      "\"MODIFIED\", \"DATASIZE\", \"LOCKEDBY\", \"LANGUAGE\", \"ISINSYNC\", "
			+      "\"SUMMARY\"";
		}}

    	/// <summary>
    	/// The new row becomes the current row only after validation passes; a failing row throws
    	/// before _CurrentRow is replaced.
    	/// </summary>
    	protected override void CreateCurrentRow()
	    {
			DOCITEMBase.Row aRow = new DOCITEMBase.Row(_Reader);
			DoValidate(aRow);
			_CurrentRow = aRow;
	    }

		/// <summary>
		/// Advances the base reader and returns the current row cast to this table's Row type;
		/// callers loop until it returns null.
		/// </summary>
		public new DOCITEMBase.Row Read()
		{
			base.Next();
			return (DOCITEMBase.Row)_CurrentRow;
		}

		/// <summary>
		/// Validates the row, then builds the column list and the VALUES list from the same
		/// modified flags in the same order, so the nth column always pairs with the nth parameter.
		/// </summary>
		public void Insert(DOCITEMBase.Row aRow)
		{
			DoValidate(aRow);
			// Unmodified columns are left out entirely, so the database applies its own defaults
			// to them rather than the row's default field values.
			StringBuilder SB = new StringBuilder("INSERT INTO `DOCITEM` (");
			if ( aRow.IsModified[DOCITEMBase.ColIdx.DOCITEM_ID] ) {
				SB.Append("`DOCITEM_ID`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.DOC_ID] ) {
				SB.Append("`DOC_ID`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.TEMPLATE] ) {
				SB.Append("`TEMPLATE`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.TITLE] ) {
				SB.Append("`TITLE`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.CREATED] ) {
				SB.Append("`CREATED`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.MODIFIED] ) {
				SB.Append("`MODIFIED`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.DATASIZE] ) {
				SB.Append("`DATASIZE`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.LOCKEDBY] ) {
				SB.Append("`LOCKEDBY`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.LANGUAGE] ) {
				SB.Append("`LANGUAGE`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.ISINSYNC] ) {
				SB.Append("`ISINSYNC`, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.SUMMARY] ) {
				SB.Append("`SUMMARY`, ");
			}
			// Drops the trailing ", " left by the last appended column.
			SB.Length = SB.Length - 2;
			SB.Append(") VALUES (");
			if ( aRow.IsModified[DOCITEMBase.ColIdx.DOCITEM_ID] ) {
				SB.Append("@PDOCITEM_ID, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.DOC_ID] ) {
				SB.Append("@PDOC_ID, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.TEMPLATE] ) {
				SB.Append("@PTEMPLATE, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.TITLE] ) {
				SB.Append("@PTITLE, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.CREATED] ) {
				SB.Append("@PCREATED, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.MODIFIED] ) {
				SB.Append("@PMODIFIED, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.DATASIZE] ) {
				SB.Append("@PDATASIZE, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.LOCKEDBY] ) {
				SB.Append("@PLOCKEDBY, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.LANGUAGE] ) {
				SB.Append("@PLANGUAGE, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.ISINSYNC] ) {
				SB.Append("@PISINSYNC, ");
			}
			if ( aRow.IsModified[DOCITEMBase.ColIdx.SUMMARY] ) {
				SB.Append("@PSUMMARY, ");
			}
			// Drops the trailing ", " after the last parameter name.
			SB.Length = SB.Length - 2;
			SB.Append(@")");
			// Each parameter is bound only for a modified column, matching the placeholders above;
			// a column flagged null binds null instead of the row's default field value.
			using ( FbCommand cmd = Connection.PrepareQuery(SB.ToString()) ) {
				if ( aRow.IsModified[DOCITEMBase.ColIdx.DOCITEM_ID] ) {
					cmd.Parameters.Add("@PDOCITEM_ID", FbDbType.Integer).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.DOCITEM_ID] ? null : (object)aRow.DOCITEM_ID;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.DOC_ID] ) {
					cmd.Parameters.Add("@PDOC_ID", FbDbType.Integer).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.DOC_ID] ? null : (object)aRow.DOC_ID;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.TEMPLATE] ) {
					cmd.Parameters.Add("@PTEMPLATE", FbDbType.Integer).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.TEMPLATE] ? null : (object)aRow.TEMPLATE;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.TITLE] ) {
					cmd.Parameters.Add("@PTITLE", FbDbType.VarChar).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.TITLE] ? null : aRow.TITLE;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.CREATED] ) {
					cmd.Parameters.Add("@PCREATED", FbDbType.TimeStamp).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.CREATED] ? null : (object)aRow.CREATED;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.MODIFIED] ) {
					cmd.Parameters.Add("@PMODIFIED", FbDbType.TimeStamp).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.MODIFIED] ? null : (object)aRow.MODIFIED;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.DATASIZE] ) {
					cmd.Parameters.Add("@PDATASIZE", FbDbType.Integer).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.DATASIZE] ? null : (object)aRow.DATASIZE;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.LOCKEDBY] ) {
					cmd.Parameters.Add("@PLOCKEDBY", FbDbType.Integer).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.LOCKEDBY] ? null : (object)aRow.LOCKEDBY;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.LANGUAGE] ) {
					cmd.Parameters.Add("@PLANGUAGE", FbDbType.Integer).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.LANGUAGE] ? null : (object)aRow.LANGUAGE;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.ISINSYNC] ) {
					cmd.Parameters.Add("@PISINSYNC", FbDbType.VarChar).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.ISINSYNC] ? null : aRow.ISINSYNC;
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.SUMMARY] ) {
					cmd.Parameters.Add("@PSUMMARY", FbDbType.VarChar).Value = 
						aRow.IsNull[DOCITEMBase.ColIdx.SUMMARY] ? null : aRow.SUMMARY;
				}
				Connection.Execute(cmd, 1);				
			}
		}

		/// <summary>
		/// Validates first, then issues an UPDATE only when at least one column is flagged
		/// modified; an unmodified row causes no database call.
		/// </summary>
		public void Update(DOCITEMBase.Row aRow) {
			DoValidate(aRow);
			if ( aRow.IsRowModified() ) {
				// The SET list holds only modified columns, e.g. after setting only TITLE and
				// SUMMARY it becomes "`TITLE`=@PTITLE, `SUMMARY`=@PSUMMARY".
				StringBuilder SB = new StringBuilder("UPDATE `DOCITEM` SET ");
				// The key column is in the SET list when modified; the row is located by its current
				// DOCITEM_ID value.
				if ( aRow.IsModified[DOCITEMBase.ColIdx.DOCITEM_ID] ) {
					SB.Append("`DOCITEM_ID`=@PDOCITEM_ID, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.DOC_ID] ) {
					SB.Append("`DOC_ID`=@PDOC_ID, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.TEMPLATE] ) {
					SB.Append("`TEMPLATE`=@PTEMPLATE, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.TITLE] ) {
					SB.Append("`TITLE`=@PTITLE, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.CREATED] ) {
					SB.Append("`CREATED`=@PCREATED, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.MODIFIED] ) {
					SB.Append("`MODIFIED`=@PMODIFIED, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.DATASIZE] ) {
					SB.Append("`DATASIZE`=@PDATASIZE, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.LOCKEDBY] ) {
					SB.Append("`LOCKEDBY`=@PLOCKEDBY, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.LANGUAGE] ) {
					SB.Append("`LANGUAGE`=@PLANGUAGE, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.ISINSYNC] ) {
					SB.Append("`ISINSYNC`=@PISINSYNC, ");
				}
				if ( aRow.IsModified[DOCITEMBase.ColIdx.SUMMARY] ) {
					SB.Append("`SUMMARY`=@PSUMMARY, ");
				}
				// Removes the trailing ", " before the WHERE clause; this is safe here because
				// IsRowModified guaranteed at least one SET entry.
				SB.Length = SB.Length - 2;
				SB.Append(" where `DOCITEM_ID`=" + aRow.DOCITEM_ID);
				using ( FbCommand cmd = Connection.PrepareQuery(SB.ToString()) ) {
					// A key parameter is added when the key was modified, matching the SET list.
					if ( aRow.IsModified[DOCITEMBase.ColIdx.DOCITEM_ID] ) {
						cmd.Parameters.Add("@PDOCITEM_ID", FbDbType.Integer).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.DOCITEM_ID] ? null : (object)aRow.DOCITEM_ID;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.DOC_ID] ) {
						cmd.Parameters.Add("@PDOC_ID", FbDbType.Integer).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.DOC_ID] ? null : (object)aRow.DOC_ID;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.TEMPLATE] ) {
						cmd.Parameters.Add("@PTEMPLATE", FbDbType.Integer).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.TEMPLATE] ? null : (object)aRow.TEMPLATE;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.TITLE] ) {
						cmd.Parameters.Add("@PTITLE", FbDbType.VarChar).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.TITLE] ? null : aRow.TITLE;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.CREATED] ) {
						cmd.Parameters.Add("@PCREATED", FbDbType.TimeStamp).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.CREATED] ? null : (object)aRow.CREATED;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.MODIFIED] ) {
						cmd.Parameters.Add("@PMODIFIED", FbDbType.TimeStamp).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.MODIFIED] ? null : (object)aRow.MODIFIED;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.DATASIZE] ) {
						cmd.Parameters.Add("@PDATASIZE", FbDbType.Integer).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.DATASIZE] ? null : (object)aRow.DATASIZE;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.LOCKEDBY] ) {
						cmd.Parameters.Add("@PLOCKEDBY", FbDbType.Integer).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.LOCKEDBY] ? null : (object)aRow.LOCKEDBY;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.LANGUAGE] ) {
						cmd.Parameters.Add("@PLANGUAGE", FbDbType.Integer).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.LANGUAGE] ? null : (object)aRow.LANGUAGE;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.ISINSYNC] ) {
						cmd.Parameters.Add("@PISINSYNC", FbDbType.VarChar).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.ISINSYNC] ? null : aRow.ISINSYNC;
					}
					if ( aRow.IsModified[DOCITEMBase.ColIdx.SUMMARY] ) {
						cmd.Parameters.Add("@PSUMMARY", FbDbType.VarChar).Value = 
							aRow.IsNull[DOCITEMBase.ColIdx.SUMMARY] ? null : aRow.SUMMARY;
					}
					Connection.Execute(cmd, 1);
				}
			}
		}


		/// <summary>
		/// Drains the reader from its current position, so rows already read by the caller are not
		/// included.
		/// </summary>
		public override ArrayList AsArrayList()
		{
			ArrayList R = new ArrayList();
			DOCITEMBase.Row aRow;
			while ( (aRow = this.Read()) != null ) {
				R.Add(aRow);
			}
			return R;
		}

		/// <summary>
		/// Keys the table by DOCITEM_ID.
		/// </summary>
		public Hashtable AsHashtable() {
			return AsHashtable(ColIdx.DOCITEM_ID);
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so a column repeated across rows (such as
		/// DOC_ID) fails on the second occurrence. Null columns yield their default value (0, "" or
		/// DateTime.MinValue), which can also collide.
		/// </summary>
		public Hashtable AsHashtable(ColIdx aColIdx)
		{
			Hashtable R = new Hashtable();
			DOCITEMBase.Row aRow;
			while ( (aRow = this.Read()) != null ) {
				R.Add(aRow[aColIdx], aRow);
			}
			return R;
		}


		/// <summary>
		/// Ordinals 0 to 10 index the data reader columns, the FieldSize entries and both flag
		/// arrays; adding or reordering a member must be matched in FieldList and in the array size
		/// of 11.
		/// </summary>
		public enum ColIdx { 
			DOCITEM_ID, 
			DOC_ID, 
			TEMPLATE, 
			TITLE, 
			CREATED, 
			MODIFIED, 
			DATASIZE, 
			LOCKEDBY, 
			LANGUAGE, 
			ISINSYNC, 
			SUMMARY, 
		};
			
		/* Embedded Class: Row */
		public new class Row : ADOPlus.Reader.Row
		{
			/// <summary>
			/// Maximum string length per column, indexed by ColIdx; entries not set stay 0 and are
			/// only consulted by the string setters.
			/// </summary>
			public static int[] FieldSize;
			/// <summary>
			/// Null flags; this array is bound to its row, so flipping a bit resets the value and
			/// marks the column modified.
			/// </summary>
			protected DOCITEMBase.Row.ColBitArray _IsNull;
			/// <summary>
			/// Modified flags; Insert and Update build their column lists from these.
			/// </summary>
			protected DOCITEMBase.Row.ColBitArray _IsModified;
			/// <summary>
			/// SUMMARY is given int.MaxValue, so its length check can never fail; TITLE allows 255
			/// characters and ISINSYNC allows one.
			/// </summary>
			static Row() {
				FieldSize = new int[11];
				FieldSize[(int)ColIdx.TITLE] = 255;
				FieldSize[(int)ColIdx.ISINSYNC] = 1;
				FieldSize[(int)ColIdx.SUMMARY] = int.MaxValue;
			}

			public new DOCITEMBase.Row.ColBitArray IsNull {get{return _IsNull;}}
			public new DOCITEMBase.Row.ColBitArray IsModified {get{return _IsModified;}}

			private int _DOCITEM_ID = 0; 
			private int _DOC_ID = 0; 
			private int _TEMPLATE = 0; 
			private string _TITLE = ""; 
			private DateTime _CREATED = DateTime.MinValue; 
			private DateTime _MODIFIED = DateTime.MinValue; 
			private int _DATASIZE = 0; 
			private int _LOCKEDBY = 0; 
			private int _LANGUAGE = 0; 
			private string _ISINSYNC = ""; 
			private string _SUMMARY = ""; 
		
			/// <summary>
			/// A new row starts with every column flagged null and none flagged modified. The
			/// modified array is given no row, so writing to it never cascades back into a reset.
			/// </summary>
			public Row() : base() {
				this._IsNull = new DOCITEMBase.Row.ColBitArray(this, 11);
				this._IsNull.Reset(true);
				this._IsModified = new DOCITEMBase.Row.ColBitArray(null, 11);
			}
			
			/// <summary>
			/// Sets each column's null flag from the record, then copies non-null values through
			/// the property setters.
			/// </summary>
			public Row(FbDataReader pReader) : this() {
				foreach ( DOCITEMBase.ColIdx Col in Enum.GetValues(typeof(ColIdx)) ) {
					// Clearing a null flag goes through ColBitArray and marks the column modified,
					// which is why all modified flags are cleared at the end.
					if ( (this._IsNull[Col] = pReader.IsDBNull((int)Col)) == false ) {
						switch ( Col ) {
							case ColIdx.DOCITEM_ID : {
								DOCITEM_ID = (int)pReader[(int)Col];
							}
							break;
							case ColIdx.DOC_ID : {
								DOC_ID = (int)pReader[(int)Col];
							}
							break;
							case ColIdx.TEMPLATE : {
								TEMPLATE = (int)pReader[(int)Col];
							}
							break;
							case ColIdx.TITLE : {
								TITLE = (string)pReader[(int)Col];
							}
							break;
							case ColIdx.CREATED : {
								CREATED = (DateTime)pReader[(int)Col];
							}
							break;
							case ColIdx.MODIFIED : {
								MODIFIED = (DateTime)pReader[(int)Col];
							}
							break;
							case ColIdx.DATASIZE : {
								DATASIZE = (int)pReader[(int)Col];
							}
							break;
							case ColIdx.LOCKEDBY : {
								LOCKEDBY = (int)pReader[(int)Col];
							}
							break;
							case ColIdx.LANGUAGE : {
								LANGUAGE = (int)pReader[(int)Col];
							}
							break;
							case ColIdx.ISINSYNC : {
								ISINSYNC = (string)pReader[(int)Col];
							}
							break;
							case ColIdx.SUMMARY : {
								SUMMARY = (string)pReader[(int)Col];
							}
							break;
						};
					}
				}
				// Leaves a freshly read row unmodified, so an Update straight after reading sends
				// nothing.
				this._IsModified.Reset(false);
			}
			
			/// <summary>
			/// True when at least one column carries a modified flag.
			/// </summary>
			public bool IsRowModified() {
				return this._IsModified.AreAll(false) == false;
			}

	  	    /// <summary>
	  	    /// Alias for DOCITEM_ID; setting it goes through the same change tracking.
	  	    /// </summary>
	  	    public int Key {get { return DOCITEM_ID; } set { DOCITEM_ID = value; } }

			public int DOCITEM_ID { get { return _DOCITEM_ID; }
				set { 
					// Also assigns when the value is unchanged but the column is null. For
					// example, on a new row, setting DOCITEM_ID to 0 still clears the null flag
					// and marks the column modified, so it is written.
					if ( (this._DOCITEM_ID != value) || (this._IsNull[ColIdx.DOCITEM_ID]) ) {
					    this._DOCITEM_ID = value;
					    this._IsNull[ColIdx.DOCITEM_ID] = false;
					    this._IsModified[ColIdx.DOCITEM_ID] = true;
					}
				}
			}
			
			public int DOC_ID { get { return _DOC_ID; }
				set { 
					if ( (this._DOC_ID != value) || (this._IsNull[ColIdx.DOC_ID]) ) {
					    this._DOC_ID = value;
					    this._IsNull[ColIdx.DOC_ID] = false;
					    this._IsModified[ColIdx.DOC_ID] = true;
					}
				}
			}
			
			public int TEMPLATE { get { return _TEMPLATE; }
				set { 
					if ( (this._TEMPLATE != value) || (this._IsNull[ColIdx.TEMPLATE]) ) {
					    this._TEMPLATE = value;
					    this._IsNull[ColIdx.TEMPLATE] = false;
					    this._IsModified[ColIdx.TEMPLATE] = true;
					}
				}
			}
			
			public string TITLE { get { return _TITLE;} set {
				// The length check runs before any change, so a 256-character title raises and
				// leaves the row untouched.
				exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.TITLE], "Value exceeds maximum length.\nReader: " + "DOCITEM" + "\nColumn: " + "TITLE" + "\nValue: " + value + "\n");
				if ( (this._TITLE != value) ||  this._IsNull[ColIdx.TITLE] ) {
					this._TITLE = value;
					this._IsNull[ColIdx.TITLE] = false;
					this._IsModified[ColIdx.TITLE] = true;
				}
			} }
			
			public DateTime CREATED { get { return _CREATED; }
				set { 
					if ( (this._CREATED != value) || (this._IsNull[ColIdx.CREATED]) ) {
					    this._CREATED = value;
					    this._IsNull[ColIdx.CREATED] = false;
					    this._IsModified[ColIdx.CREATED] = true;
					}
				}
			}
			
			public DateTime MODIFIED { get { return _MODIFIED; }
				set { 
					if ( (this._MODIFIED != value) || (this._IsNull[ColIdx.MODIFIED]) ) {
					    this._MODIFIED = value;
					    this._IsNull[ColIdx.MODIFIED] = false;
					    this._IsModified[ColIdx.MODIFIED] = true;
					}
				}
			}
			
			public int DATASIZE { get { return _DATASIZE; }
				set { 
					if ( (this._DATASIZE != value) || (this._IsNull[ColIdx.DATASIZE]) ) {
					    this._DATASIZE = value;
					    this._IsNull[ColIdx.DATASIZE] = false;
					    this._IsModified[ColIdx.DATASIZE] = true;
					}
				}
			}
			
			public int LOCKEDBY { get { return _LOCKEDBY; }
				set { 
					if ( (this._LOCKEDBY != value) || (this._IsNull[ColIdx.LOCKEDBY]) ) {
					    this._LOCKEDBY = value;
					    this._IsNull[ColIdx.LOCKEDBY] = false;
					    this._IsModified[ColIdx.LOCKEDBY] = true;
					}
				}
			}
			
			public int LANGUAGE { get { return _LANGUAGE; }
				set { 
					if ( (this._LANGUAGE != value) || (this._IsNull[ColIdx.LANGUAGE]) ) {
					    this._LANGUAGE = value;
					    this._IsNull[ColIdx.LANGUAGE] = false;
					    this._IsModified[ColIdx.LANGUAGE] = true;
					}
				}
			}
			
			public string ISINSYNC { get { return _ISINSYNC;} set {
				// Only a value of length 0 or 1 passes this check.
				exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ISINSYNC], "Value exceeds maximum length.\nReader: " + "DOCITEM" + "\nColumn: " + "ISINSYNC" + "\nValue: " + value + "\n");
				if ( (this._ISINSYNC != value) || this._IsNull[ColIdx.ISINSYNC] ) {
					this._ISINSYNC = value;
					this._IsNull[ColIdx.ISINSYNC] = false;
					this._IsModified[ColIdx.ISINSYNC] = true;
				}
			} }
			
			public string SUMMARY { get { return _SUMMARY;} set {
				exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.SUMMARY], "Value exceeds maximum length.\nReader: " + "DOCITEM" + "\nColumn: " + "SUMMARY" + "\nValue: " + value + "\n");
				if ( (this._SUMMARY != value) ||  this._IsNull[ColIdx.SUMMARY] ) {
					this._SUMMARY = value;
					this._IsNull[ColIdx.SUMMARY] = false;
					this._IsModified[ColIdx.SUMMARY] = true;
				}
			} }
			
			/// <summary>
			/// Restores one column's backing field to its default; ColBitArray calls it when the
			/// column is flagged null, so the getter then returns 0, "" or DateTime.MinValue. Flags
			/// are not touched here.
			/// </summary>
			protected void Reset(DOCITEMBase.ColIdx aColIdx)
			{
				switch ( aColIdx ) {
					case DOCITEMBase.ColIdx.DOCITEM_ID : {
						this._DOCITEM_ID = 0;
					} break;
					case DOCITEMBase.ColIdx.DOC_ID : {
						this._DOC_ID = 0;
					} break;
					case DOCITEMBase.ColIdx.TEMPLATE : {
						this._TEMPLATE = 0;
					} break;
					case DOCITEMBase.ColIdx.TITLE : {
						this._TITLE = "";
					} break;
					case DOCITEMBase.ColIdx.CREATED : {
						this._CREATED = DateTime.MinValue;
					} break;
					case DOCITEMBase.ColIdx.MODIFIED : {
						this._MODIFIED = DateTime.MinValue;
					} break;
					case DOCITEMBase.ColIdx.DATASIZE : {
						this._DATASIZE = 0;
					} break;
					case DOCITEMBase.ColIdx.LOCKEDBY : {
						this._LOCKEDBY = 0;
					} break;
					case DOCITEMBase.ColIdx.LANGUAGE : {
						this._LANGUAGE = 0;
					} break;
					case DOCITEMBase.ColIdx.ISINSYNC : {
						this._ISINSYNC = "";
					} break;
					case DOCITEMBase.ColIdx.SUMMARY : {
						this._SUMMARY = "";
					} break;
					default:{
					} break;
				}
			}
			
			/// <summary>
			/// Boxes the column's value through its property getter; a null column returns its
			/// default value rather than null, so check IsNull to tell the two apart.
			/// </summary>
			public new object this[DOCITEMBase.ColIdx aColIdx]
			{
				get {
					switch (aColIdx) {
						case ColIdx.DOCITEM_ID : {
							return DOCITEM_ID;
						}
						case ColIdx.DOC_ID : {
							return DOC_ID;
						}
						case ColIdx.TEMPLATE : {
							return TEMPLATE;
						}
						case ColIdx.TITLE : {
							return TITLE;
						}
						case ColIdx.CREATED : {
							return CREATED;
						}
						case ColIdx.MODIFIED : {
							return MODIFIED;
						}
						case ColIdx.DATASIZE : {
							return DATASIZE;
						}
						case ColIdx.LOCKEDBY : {
							return LOCKEDBY;
						}
						case ColIdx.LANGUAGE : {
							return LANGUAGE;
						}
						case ColIdx.ISINSYNC : {
							return ISINSYNC;
						}
						case ColIdx.SUMMARY : {
							return SUMMARY;
						}
						default: {
							// Reached only by a ColIdx value outside the declared members, such as
							// a cast integer.
							exception.e.Throw("Unknown column.");
							return null;
						}
					}
				}
			}

			// Embedded Classes
			public class ColBitArray : BoolArray {
				private DOCITEMBase.Row _Row;
				/// <summary>
				/// aRow may be null; only a row-bound array resets values and marks columns
				/// modified when a bit changes.
				/// </summary>
				public ColBitArray(DOCITEMBase.Row aRow, int aSize) : base(aSize) {
					_Row = aRow;
				}
				public bool this[DOCITEMBase.ColIdx aCol] {
					get {
						return _BitArray[(int)aCol];
					}
					set {
						// Nothing happens when the bit already has the requested value, so
						// repeated assignments do not mark the column modified.
						if ( _BitArray[(int)aCol] != value ) {
							// For example, row.IsNull[ColIdx.TITLE] = true sets _TITLE to "" and
							// marks TITLE modified, so the next Insert or Update binds null for
							// it.
							if ( value == true && _Row != null ) {
								_Row.Reset(aCol);
							}
							if ( _Row != null ) {
								_Row.IsModified[aCol] = true;
							}
							_BitArray[(int)aCol] = value;
						}
					}
				}
			}
		}
	}
}
