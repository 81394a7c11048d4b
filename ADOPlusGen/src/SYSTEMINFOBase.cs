/*
 * Reads, validates, inserts and updates rows of the SYSTEMINFO table through an
 * ADOPlus.TableReader cursor over a Firebird connection. Read advances the cursor with Next and
 * returns the current row, and the CreateCurrentRow override builds that row from the data reader
 * and validates it first. Row keeps two ColBitArrays, one marking null columns and one marking
 * modified columns, and its property setters keep both in step. Insert and Update put only the
 * modified columns into their SQL, so a Row must be changed through its setters before it is
 * saved.
 */
namespace ADOPlusGen {
	public class SYSTEMINFOBase: ADOPlus.TableReader {
		/// <summary>
		/// Constructor which uses external connection.
		/// </summary>
		protected SYSTEMINFOBase(ADOPlus.DBConnection aConnection): base(aConnection) {
		}
		public override string KeyFieldName { get {return "SYSTEMINFO_ID";} }
		public override string EntityName { get {return "SYSTEMINFO";} }
		/// <summary>
		/// Drains the rest of the current cursor so that every remaining row passes through
		/// CreateCurrentRow and so through Validate.
		/// </summary>
		public void Verify(ADOPlus.DBConnection aDB) {
			while (Read() != null) {	
			}
		}
		/// <summary>
		/// Factory instancing method which selects row by its key.
		/// </summary>
		/// <param name="aConnection">Connection to be used.</param>
		/// <param name="aKeyValue">Row's key.</param>
		public static Row RowByKey(ADOPlus.DBConnection aConnection, int aKeyValue) {
			// The temporary reader is disposed once the row is read; the returned Row holds its
			// own copies of the column values.
			using (SYSTEMINFOBase me = new SYSTEMINFOBase(aConnection))
				return me.ByKey(aKeyValue);
		}

		/// <summary>
		/// Factory instancing method which selects row by its key.
		/// </summary>
		/// <param name="aConnection">Connection to be used.</param>
		/// <param name="aKeyValue">Row's key.</param>
		/// <param name="aMustExist">If true, exception is thrown when no row is found.</param>
		public static Row RowByKey(ADOPlus.DBConnection aConnection, int aKeyValue, bool aMustExist) {
			using (SYSTEMINFOBase me = new SYSTEMINFOBase(aConnection))
				return me.ByKey(aKeyValue, aMustExist);
		}
		
		/// <summary>
		/// Cursor which selects row by its key.
		/// </summary>
		/// <param name="aKeyValue">Row's key.</param>
		public Row ByKey (int aKeyValue) {
			// Returns the first row of the key-filtered cursor, or null when no row has that key.
			SelectByKey(aKeyValue);
			return Read();
		}

		/// <summary>
		/// Cursor which selects row by its key.
		/// </summary>
		/// <param name="aKeyValue">Row's key.</param>
		/// <param name="aMustExist">If true, exception is thrown when no row is found.</param>
		public Row ByKey (int aKeyValue, bool aMustExist) {
			// Uses the runtime type name, so a subclass reports its own name, e.g. "SYSTEMINFOBase
			// not found(5)" for key 5.
			if (aMustExist)
				return ByKey(aKeyValue, this.GetType().Name + " not found");
			return ByKey(aKeyValue);
		}
		public Row ByKey (int aKeyValue, string aMsg) {
			SelectByKey(aKeyValue);
			Row row = Read();
			// The key is appended to the message, so key 7 yields "... not found(7)".
			Torrerix.Core.exception.e.IfNull(row, aMsg + "("+aKeyValue+")");
			return row;
		}
		/// <summary>
		/// Rethrows validation failures with the table name and row key added, e.g. the message
		/// plus "\nSYSTEMINFO (3)\n". A fresh row with no key set reports key 0.
		/// </summary>
		protected void DoValidate (Row aRow) {
			try {
				Validate(aRow);

			} catch (ADOPlus.EFailedRowValidation e) {
				ADOPlus.EFailedRowValidation.e.Throw(e.Message+"\nSYSTEMINFO ("+aRow.Key+")\n");
			}

		}
		/// <summary>
		/// Empty hook: an override rejects a row by throwing EFailedRowValidation, which DoValidate
		/// then decorates.
		/// </summary>
		public virtual void Validate (Row aRow) {}
		
		protected override string FieldList { 
			// The order here fixes reader ordinals 0 and 1, which Row(FbDataReader) reads by
			// position.
			get {return "\"SYSTEMINFO_ID\", \"SYSTEMVER\"";}
		}

		protected override void CreateCurrentRow () {
			Row row = new Row(_Reader);
			// Validation runs before the assignment, so a row that fails never becomes the current
			// row.
			DoValidate(row);
			_CurrentRow = row;
		}
		
		/// <summary>
		/// Returns next row in current cursor.
		/// </summary>
		public Row Read () {
			Next();
			// Null once the cursor is exhausted, which every draining loop here relies on.
			return (Row)_CurrentRow;
		}
		public void Insert(Row aRow) {
			DoValidate(aRow);
			// The column list and the values list test the same flags in the same order, so each
			// name lines up with its parameter.
			System.Text.StringBuilder sb = new System.Text.StringBuilder("INSERT INTO `SYSTEMINFO` (");			if (aRow.IsModified[ColIdx.SYSTEMINFO_ID]) {
				sb.Append("`SYSTEMINFO_ID`, ");
			}
			if (aRow.IsModified[ColIdx.SYSTEMVER]) {
				sb.Append("`SYSTEMVER`, ");
			}
			// Drops the trailing ", " left by the last appended column.
			sb.Length = sb.Length - 2;
			sb.Append(") VALUES (");
			if (aRow.IsModified[ColIdx.SYSTEMINFO_ID]) {
				sb.Append("@PSYSTEMINFO_ID, ");
			}
			if (aRow.IsModified[ColIdx.SYSTEMVER]) {
				sb.Append("@PSYSTEMVER, ");
			}
			sb.Length = sb.Length - 2;
			sb.Append(")");
			using (FirebirdSql.Data.FirebirdClient.FbCommand cmd = Connection.PrepareQuery(sb.ToString())) {
				if (aRow.IsModified[ColIdx.SYSTEMINFO_ID]) {
					// A column flagged null is sent as null instead of the backing field's 0.
					cmd.Parameters.Add("@PSYSTEMINFO_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = (aRow.IsNull[ColIdx.SYSTEMINFO_ID]? null : (object)aRow.SYSTEMINFO_ID);
				}
				if (aRow.IsModified[ColIdx.SYSTEMVER]) {
					cmd.Parameters.Add("@PSYSTEMVER", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = (aRow.IsNull[ColIdx.SYSTEMVER]? null : (object)aRow.SYSTEMVER);
				}
				Connection.Execute(cmd, 1);
			}
		}
		public void Update(Row aRow) {
			DoValidate(aRow);
			// When no column is flagged modified, no SQL is built or run.
			if (aRow.IsRowModified()) {
				System.Text.StringBuilder sb = new System.Text.StringBuilder("UPDATE `SYSTEMINFO` SET ");
				if (aRow.IsModified[ColIdx.SYSTEMINFO_ID]) {
					sb.Append("`SYSTEMINFO_ID`=@PSYSTEMINFO_ID, ");
				}
				if (aRow.IsModified[ColIdx.SYSTEMVER]) {
					sb.Append("`SYSTEMVER`=@PSYSTEMVER, ");
				}
				// Drops the trailing ", " left by the last column appended to SET.
				sb.Length -= 2;
				// The row is located by its current in-memory key, appended as text rather than as
				// a parameter.
				sb.Append(" where `SYSTEMINFO_ID`=" + aRow.SYSTEMINFO_ID.ToString());
				using (FirebirdSql.Data.FirebirdClient.FbCommand cmd = Connection.PrepareQuery(sb.ToString())) {
					if (aRow.IsModified[ColIdx.SYSTEMINFO_ID]) {
						cmd.Parameters.Add("@PSYSTEMINFO_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = (aRow.IsNull[ColIdx.SYSTEMINFO_ID]? null : (object)aRow.SYSTEMINFO_ID);
					}
					if (aRow.IsModified[ColIdx.SYSTEMVER]) {
						cmd.Parameters.Add("@PSYSTEMVER", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = (aRow.IsNull[ColIdx.SYSTEMVER]? null : (object)aRow.SYSTEMVER);
					}
					Connection.Execute(cmd, 1);
				}
			}
		}

		/// <summary>
		/// Collects only the rows still unread in the current cursor.
		/// </summary>
		public override System.Collections.ArrayList AsArrayList() {
			System.Collections.ArrayList result = new System.Collections.ArrayList();
			while (true) {
				Row row = Read();
				if (row == null)
					return result;
				result.Add(row);
			}
		}
		
		public System.Collections.Hashtable AsHashtable() {
			return AsHashtable(ColIdx.SYSTEMINFO_ID);
		}
		
		public System.Collections.Hashtable AsHashtable(ColIdx aColIdx) {
			System.Collections.Hashtable result = new System.Collections.Hashtable();
			Row row;
			while ((row = Read()) != null)
				result.Add(row[aColIdx], row);
			return result;
		}
		
		/// <summary>
		/// Row of SYSTEMINFO.
		/// </summary>
		public class Row : ADOPlus.Reader.Row {
			public static int[] FieldSize = new int[]{0, 0};
			protected ColBitArray _IsNull;
			public ColBitArray IsNull { get {return _IsNull;}}

			protected ColBitArray _IsModified;
			public ColBitArray IsModified { get {return _IsModified;}}

			private int _SYSTEMINFO_ID = 0; //SYSTEMINFO_ID
			private int _SYSTEMVER = 0; //SYSTEMVER
			
			/// <summary>
			/// Empty constructor.
			/// </summary>
			public Row() {
				// IsNull gets this row so that its changes zero fields and mark columns modified;
				// IsModified gets null so that its own changes have no side effects. All columns
				// start out null.
				_IsNull = new ColBitArray(this, 2);
				_IsNull.Reset(true);
				_IsModified = new ColBitArray(null, 2);
			}
			public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader): this() {
				_IsNull[ColIdx.SYSTEMINFO_ID] = pReader.IsDBNull(0);
				if (!_IsNull[ColIdx.SYSTEMINFO_ID])
					SYSTEMINFO_ID = (int)pReader[0];
				_IsNull[ColIdx.SYSTEMVER] = pReader.IsDBNull(1);
				if (!_IsNull[ColIdx.SYSTEMVER])
					SYSTEMVER = (int)pReader[1];
				// The setters above flagged the columns as modified, so this clears them and a
				// freshly read row counts as unchanged.
				_IsModified.Reset(false);
			}
			
			public bool IsRowModified() {
				// True when any column's modified flag is set.
				return !_IsModified.AreAll(false);
			}
			/// <summary>
			/// Returns value of the current row's key.
			/// </summary>
			public int Key {
				get { return SYSTEMINFO_ID; }
				set { SYSTEMINFO_ID = value; }
			}
			
			/// <summary>
			/// Gets or sets value of 'SYSTEMINFO_ID' field based on its key. 
			/// </summary>
			public int SYSTEMINFO_ID {
				get {return _SYSTEMINFO_ID;}
				// Also writes when the column is null, so setting 0 on a new row (field 0, null
				// flag set) still records the value and marks it modified.
				set {if (_SYSTEMINFO_ID != value || _IsNull[ColIdx.SYSTEMINFO_ID]) {
                    _SYSTEMINFO_ID = value; 
                    _IsNull[ColIdx.SYSTEMINFO_ID] = false;
                    _IsModified[ColIdx.SYSTEMINFO_ID] = true;
				}}
			}

			/// <summary>
			/// Gets or sets value of 'SYSTEMVER' field. 
			/// </summary>
			public int SYSTEMVER {
				get {return _SYSTEMVER;}
				set {if (_SYSTEMVER != value || _IsNull[ColIdx.SYSTEMVER]) {
                    _SYSTEMVER = value; 
                    _IsNull[ColIdx.SYSTEMVER] = false;
                    _IsModified[ColIdx.SYSTEMVER] = true;
				}}
			}

			/// <summary>
			/// Called when a column is flagged null, so the backing field reads 0 rather than a
			/// stale value.
			/// </summary>
			protected void Reset(ColIdx aColIdx) {
				switch (aColIdx) {
					case ColIdx.SYSTEMINFO_ID :
						_SYSTEMINFO_ID = 0;
						break;
					case ColIdx.SYSTEMVER :
						_SYSTEMVER = 0;
						break;
				}
			}
			
			public object this[ColIdx aColIdx] {
				get {
					switch (aColIdx) {
						case ColIdx.SYSTEMINFO_ID :
							return SYSTEMINFO_ID;
						case ColIdx.SYSTEMVER :
							return SYSTEMVER;
					}
					Torrerix.Core.exception.e.Throw("Unknown column."); 
					return null;
				}
				set {
					switch (aColIdx) {
						case ColIdx.SYSTEMINFO_ID :
							// The cast unboxes, so a value that is not a boxed int throws
							// InvalidCastException.
							SYSTEMINFO_ID = (int)value;
							break;
						case ColIdx.SYSTEMVER :
							SYSTEMVER = (int)value;
							break;
						default :
							Torrerix.Core.exception.e.Throw("Unknown column."); break;
					}
				}
			}
			
		
			/// <summary>
			/// A BoolArray indexed by column that can carry side effects on an owning Row.
			/// </summary>
			public class ColBitArray: Torrerix.Core.BoolArray {
				private Row _Row;
				public ColBitArray(Row aRow, int aSize): base(aSize) {
					_Row = aRow;
				}
				
				public bool this [ColIdx aCol] {
					get{ return _BitArray[(int)aCol];}
					set {
						// Acts only on an actual change. With an owner, setting IsNull[SYSTEMVER]
						// to true zeroes _SYSTEMVER and sets IsModified[SYSTEMVER]; clearing it
						// also marks the column modified.
						if (_BitArray[(int)aCol] != value) {
							if (_Row != null) {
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
		/// <summary>
		/// The values double as bit-array indexes and as reader ordinals, so they must match the
		/// order in FieldList.
		/// </summary>
		public enum ColIdx {SYSTEMINFO_ID = 0, SYSTEMVER = 1}
	}
}
