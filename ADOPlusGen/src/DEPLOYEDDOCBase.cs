/*
 * Reads, validates, inserts and updates rows of the DEPLOYEDDOC table over a Firebird connection.
 * Read advances the inherited cursor with Next and returns the current Row. CreateCurrentRow
 * builds that Row from _Reader and passes it through DoValidate, which calls the overridable
 * Validate hook. Each Row keeps two per-column flag arrays, one for null and one for modified.
 * Insert and Update build their SQL only from columns whose modified flag is set.
 */
#pragma warning disable 168, 219

using System;
using System.Collections;
using System.Text;

using ADOPlus;
using Torrerix.Core;
using FirebirdSql.Data.FirebirdClient;

namespace ADOPlusGen {
	public partial class DEPLOYEDDOCBase : TableReader {
		#region Class Constructor
		/// <summary>
		/// Protected, so outside code reaches a one-off instance through the static RowByKey
		/// overloads, which dispose it with using before returning the row.
		/// </summary>
		protected DEPLOYEDDOCBase(DBConnection aConnection) : base(aConnection) {
		}
		#endregion

		#region Column Enum
		/// <summary>
		/// The declaration order must match FieldList, because the reading constructor casts each
		/// reader ordinal straight to ColIdx.
		/// </summary>
		public enum ColIdx {
			DEPLOYEDDOC_ID,DOC_ID,DEPLOY_ID,MODIFIED
		}
		#endregion

		#region Class Properties
		public override string KeyFieldName { get { return "DEPLOYEDDOC_ID"; } }
		public override string EntityName { get { return "DEPLOYEDDOC"; } }
		#endregion

		#region Verify
		public void Verify(DBConnection aDB) {
			while (Read() != null) {
			}
		}
		#endregion

		#region RowByKey
		public static Row RowByKey(DBConnection aConnection, int aKeyValue) {
			using (DEPLOYEDDOCBase query = new DEPLOYEDDOCBase(aConnection)) {
				return query.ByKey(aKeyValue);
			}
		}

		public static Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist) {
			using (DEPLOYEDDOCBase query = new DEPLOYEDDOCBase(aConnection)) {
				return query.ByKey(aKeyValue, aMustExist);
			}
		}

		public Row ByKey(int aKeyValue) {
			SelectByKey(aKeyValue);
			return Read();
		}

		public Row ByKey(int aKeyValue, bool aMustExist) {
			// When aMustExist is true, the message is the runtime type name plus " not found". For
			// key 42 on this class the string overload then yields "DEPLOYEDDOCBase not found
			// (42)".
			return aMustExist ? ByKey(aKeyValue, this.GetType().Name + " not found") : ByKey(aKeyValue);
		}

		public Row ByKey(int aKeyValue, string aMsg) {
			SelectByKey(aKeyValue);
			Row row = Read();
			exception.e.IfNull(row, aMsg + " (" + aKeyValue + ")");
			return row;
		}
		#endregion

		#region Validate
		/// <summary>
		/// Only EFailedRowValidation is caught. It is thrown again with "\nDEPLOYEDDOC (key)\n"
		/// appended, and other exceptions pass through unchanged.
		/// </summary>
		protected void DoValidate(Row aRow) {
			try {
				Validate(aRow);
			} catch (EFailedRowValidation e) {
			  EFailedRowValidation.e.Throw(e.Message + "\nDEPLOYEDDOC (" + aRow.Key + ")\n");
			}
		}

		public virtual void Validate(Row aRow) {
		}
		#endregion

		#region Row
		public partial class Row : ADOPlus.Reader.Row {
			/// <summary>
			/// Sized from the enum span, MODIFIED minus DEPLOYEDDOC_ID plus one, which gives 4
			/// slots.
			/// </summary>
			public static int[] FieldSize = new int[(int)ColIdx.MODIFIED - (int)ColIdx.DEPLOYEDDOC_ID + 1];

			protected ColBitArray _IsNull;
			protected ColBitArray _IsModified;
			public ColBitArray IsNull { get { return _IsNull; } }
			public ColBitArray IsModified { get { return _IsModified; } }

			#region Class Constructor
			public Row() {
				// _IsNull is owned by this row, so flipping one of its flags zeros the field and
				// marks the column modified. Every column starts as null.
				_IsNull = new ColBitArray(this, (int)ColIdx.MODIFIED - (int)ColIdx.DEPLOYEDDOC_ID + 1);
				_IsNull.Reset( true );
				// No owner is given, so setting a modified flag has no side effects. This also
				// stops the owner callback in ColBitArray from recursing into itself.
				_IsModified = new ColBitArray(null, (int)ColIdx.MODIFIED - (int)ColIdx.DEPLOYEDDOC_ID + 1);
			}
			public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
			{
				for (int i = 0; i < pReader.FieldCount; ++i)
				{
					// The assignment inside the condition records the null flag and skips the
					// value read for nulls. A non-null column flips its flag from true to false,
					// which marks it modified, so the flags are cleared after the loop.
					if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
					switch ((ColIdx)i)
					{
						case ColIdx.DEPLOYEDDOC_ID: DEPLOYEDDOC_ID = (int)pReader[i]; break;
						case ColIdx.DOC_ID: DOC_ID = (int)pReader[i]; break;
						case ColIdx.DEPLOY_ID: DEPLOY_ID = (int)pReader[i]; break;
						// The direct cast to short only succeeds if the provider returns an Int16
						// for this column.
						case ColIdx.MODIFIED: MODIFIED = (short)pReader[i]; break;
					}
				}
				_IsModified.Reset(false);
			}
			#endregion

			#region IsRowModified
			public bool IsRowModified() {
				// True as soon as any single column flag is set.
				return !_IsModified.AreAll(false);
			}
			#endregion

			#region Class Properties
			public int Key { get { return DEPLOYEDDOC_ID; } set { DEPLOYEDDOC_ID = value; } }
			private int _DEPLOYEDDOC_ID = 0;
			public int DEPLOYEDDOC_ID {
				get {
					return _DEPLOYEDDOC_ID;
				}
				set {
					// The setter also runs when the value is equal but the column is null.
					// Assigning 0 to a null column therefore clears its null flag and marks it
					// modified.
					if (_DEPLOYEDDOC_ID != value || _IsNull[ColIdx.DEPLOYEDDOC_ID]) {
						_DEPLOYEDDOC_ID = value;
						_IsNull[ColIdx.DEPLOYEDDOC_ID] = false;
						_IsModified[ColIdx.DEPLOYEDDOC_ID] = true;
					}
				}
			}
			private int _DOC_ID = 0;
			public int DOC_ID {
				get {
					return _DOC_ID;
				}
				set {
					if (_DOC_ID != value || _IsNull[ColIdx.DOC_ID]) {
						_DOC_ID = value;
						_IsNull[ColIdx.DOC_ID] = false;
						_IsModified[ColIdx.DOC_ID] = true;
					}
				}
			}
			private int _DEPLOY_ID = 0;
			public int DEPLOY_ID {
				get {
					return _DEPLOY_ID;
				}
				set {
					if (_DEPLOY_ID != value || _IsNull[ColIdx.DEPLOY_ID]) {
						_DEPLOY_ID = value;
						_IsNull[ColIdx.DEPLOY_ID] = false;
						_IsModified[ColIdx.DEPLOY_ID] = true;
					}
				}
			}
			private short _MODIFIED = 0;
			public short MODIFIED {
				get {
					return _MODIFIED;
				}
				set {
					if (_MODIFIED != value || _IsNull[ColIdx.MODIFIED]) {
						_MODIFIED = value;
						_IsNull[ColIdx.MODIFIED] = false;
						_IsModified[ColIdx.MODIFIED] = true;
					}
				}
			}
			#endregion

			#region Reset
			/// <summary>
			/// Called by ColBitArray when a column is set to null, so that the backing field reads
			/// back as 0.
			/// </summary>
			protected void Reset(ColIdx aColIdx) {
				switch (aColIdx) {
				case ColIdx.DEPLOYEDDOC_ID: _DEPLOYEDDOC_ID = 0; break;
				case ColIdx.DOC_ID: _DOC_ID = 0; break;
				case ColIdx.DEPLOY_ID: _DEPLOY_ID = 0; break;
				case ColIdx.MODIFIED: _MODIFIED = 0; break;
				}
			}
			#endregion

			#region This
			/// <summary>
			/// Returns boxed values, and AsHashtable uses them as keys.
			/// </summary>
			public object this[ColIdx aColIdx] {
				get {
					switch (aColIdx) {
					case ColIdx.DEPLOY_ID: return DEPLOY_ID;
					case ColIdx.MODIFIED: return MODIFIED;
					case ColIdx.DEPLOYEDDOC_ID: return DEPLOYEDDOC_ID;
					case ColIdx.DOC_ID: return DOC_ID;
					}
					exception.e.Throw("Unknown column.");
					return null;
				}
			}
			#endregion

			#region ColBitArray
			public class ColBitArray : Torrerix.Core.BoolArray {
				private Row _Owner;

				public ColBitArray(Row aRow, int aSize) : base(aSize) {
					_Owner = aRow;
				}

				#region This
				public bool this[ColIdx aCol] {
					get {
						return _BitArray[(int)aCol];
					}
					set {
						// Only a real change acts. For example, setting IsNull[DOC_ID] to true on
						// a row with DOC_ID 7 sets _DOC_ID to 0 and marks DOC_ID modified, so the
						// next Insert or Update writes NULL.
						if (_BitArray[(int)aCol] != value) {
							if (_Owner != null) {
								if (value) {
									_Owner.Reset(aCol);
								}
								_Owner.IsModified[aCol] = true;
							}
							_BitArray[(int)aCol] = value;
						}
					}
				}
				#endregion
			}
			#endregion

		}
		#endregion
		
		#region FieldList
		protected override string FieldList { get { return "\"DEPLOYEDDOC_ID\", \"DOC_ID\", \"DEPLOY_ID\", \"MODIFIED\""; } }
		#endregion
		
		#region CreateCurrentRow
		/// <summary>
		/// The row is validated before it becomes current, so a validation failure leaves
		/// _CurrentRow unchanged.
		/// </summary>
		protected override void CreateCurrentRow() {
			Row row = new Row(_Reader);
			DoValidate(row);
			_CurrentRow = row;
		}
		#endregion
		
		#region Read
		public Row Read() {
			base.Next();
			return (Row)_CurrentRow;
		}
		#endregion
		
		#region Insert
		public void Insert(Row aRow) {
			DoValidate(aRow);

			// Each column name is followed by ", " and the last two characters are then cut off.
			// With DOC_ID and DEPLOY_ID modified, this yields INSERT INTO `DEPLOYEDDOC` (`DOC_ID`,
			// `DEPLOY_ID`) VALUES (@PDOC_ID, @PDEPLOY_ID).
			StringBuilder sql = new StringBuilder("INSERT INTO `DEPLOYEDDOC` (");
			if (aRow.IsModified[ColIdx.DEPLOYEDDOC_ID]) { sql.Append("`DEPLOYEDDOC_ID`, "); }
			if (aRow.IsModified[ColIdx.DOC_ID]) { sql.Append("`DOC_ID`, "); }
			if (aRow.IsModified[ColIdx.DEPLOY_ID]) { sql.Append("`DEPLOY_ID`, "); }
			if (aRow.IsModified[ColIdx.MODIFIED]) { sql.Append("`MODIFIED`, "); }
			sql.Length = (sql.Length - 2);
			sql.Append(") VALUES (");

			if (aRow.IsModified[ColIdx.DEPLOYEDDOC_ID]) { sql.Append("@PDEPLOYEDDOC_ID, "); }
			if (aRow.IsModified[ColIdx.DOC_ID]) { sql.Append("@PDOC_ID, "); }
			if (aRow.IsModified[ColIdx.DEPLOY_ID]) { sql.Append("@PDEPLOY_ID, "); }
			if (aRow.IsModified[ColIdx.MODIFIED]) { sql.Append("@PMODIFIED, "); }
			sql.Length = (sql.Length - 2);
			sql.Append(")");

			using (FbCommand cmd = Connection.PrepareQuery(sql.ToString())) {
				if (aRow.IsModified[ColIdx.DEPLOYEDDOC_ID]) {
					// A column that is modified but flagged null is bound as a null parameter
					// value instead of its stored 0.
					cmd.Parameters.Add("@PDEPLOYEDDOC_ID", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.DEPLOYEDDOC_ID]) ? null : (object)aRow.DEPLOYEDDOC_ID;
				}
				if (aRow.IsModified[ColIdx.DOC_ID]) {
					cmd.Parameters.Add("@PDOC_ID", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.DOC_ID]) ? null : (object)aRow.DOC_ID;
				}
				if (aRow.IsModified[ColIdx.DEPLOY_ID]) {
					cmd.Parameters.Add("@PDEPLOY_ID", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.DEPLOY_ID]) ? null : (object)aRow.DEPLOY_ID;
				}
				if (aRow.IsModified[ColIdx.MODIFIED]) {
					// The short value is bound with the Integer type, the same as the other
					// columns.
					cmd.Parameters.Add("@PMODIFIED", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.MODIFIED]) ? null : (object)aRow.MODIFIED;
				}

				Connection.Execute(cmd, 1);
			}
		}
		#endregion
		
		#region Update
		public void Update(Row aRow) {
			DoValidate(aRow);

			// When no column outside the key changed, no statement is built or run.
			if (aRow.IsModified[ColIdx.DOC_ID] || aRow.IsModified[ColIdx.DEPLOY_ID] || aRow.IsModified[ColIdx.MODIFIED]) {
				StringBuilder sql = new StringBuilder("UPDATE `DEPLOYEDDOC` SET ");
				if (aRow.IsModified[ColIdx.DOC_ID]) { sql.Append("`DOC_ID`=@PDOC_ID, "); }
				if (aRow.IsModified[ColIdx.DEPLOY_ID]) { sql.Append("`DEPLOY_ID`=@PDEPLOY_ID, "); }
				if (aRow.IsModified[ColIdx.MODIFIED]) { sql.Append("`MODIFIED`=@PMODIFIED, "); }
				sql.Length = (sql.Length - 2);
				// The key is taken from the row's current DEPLOYEDDOC_ID and concatenated as text.
				// With DOC_ID modified and key 42, this gives UPDATE `DEPLOYEDDOC` SET
				// `DOC_ID`=@PDOC_ID where `DEPLOYEDDOC_ID`=42.
				sql.Append(" where `DEPLOYEDDOC_ID`=" + aRow.DEPLOYEDDOC_ID.ToString());

				using (FbCommand cmd = Connection.PrepareQuery(sql.ToString())) {
					if (aRow.IsModified[ColIdx.DEPLOYEDDOC_ID]) {
						cmd.Parameters.Add("@PDEPLOYEDDOC_ID", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.DEPLOYEDDOC_ID]) ? null : (object)aRow.DEPLOYEDDOC_ID;
					}
					if (aRow.IsModified[ColIdx.DOC_ID]) {
						cmd.Parameters.Add("@PDOC_ID", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.DOC_ID]) ? null : (object)aRow.DOC_ID;
					}
					if (aRow.IsModified[ColIdx.DEPLOY_ID]) {
						cmd.Parameters.Add("@PDEPLOY_ID", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.DEPLOY_ID]) ? null : (object)aRow.DEPLOY_ID;
					}
					if (aRow.IsModified[ColIdx.MODIFIED]) {
						cmd.Parameters.Add("@PMODIFIED", FbDbType.Integer).Value = (aRow.IsNull[ColIdx.MODIFIED]) ? null : (object)aRow.MODIFIED;
					}

					Connection.Execute(cmd, 1);
				}
			}
		}
		#endregion

		#region AsArray
		/// <summary>
		/// Consumes every remaining row from the current cursor position, so a second call on the
		/// same reader starts where the first one stopped.
		/// </summary>
		public override ArrayList AsArrayList() {
			ArrayList a = new ArrayList();
			Row row;
			while ((row = Read()) != null) {
				a.Add(row);
			}
			return a;
		}

		public Hashtable AsHashtable() {
			return AsHashtable(ColIdx.DEPLOYEDDOC_ID);
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException on a duplicate key. Keying on a column such as
		/// DOC_ID therefore fails when two rows share a value.
		/// </summary>
		public Hashtable AsHashtable(ColIdx aColIdx) {
			Hashtable a = new Hashtable();
			Row row;
			while ((row = Read()) != null) {
				a.Add(row[aColIdx], row);
			}
			return a;
		}
		#endregion

	}
	
}
