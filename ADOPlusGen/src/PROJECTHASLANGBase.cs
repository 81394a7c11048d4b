/*
 * Maps the PROJECTHASLANG table, with its key column and two id columns (all integers), onto typed
 * Row objects over a Firebird connection. Read advances the underlying reader with Next and
 * returns the current Row. CreateCurrentRow builds that Row from the reader and validates it.
 * ByKey, AsArrayList and AsHashtable all consume rows through Read. Each Row keeps per-column null
 * and modified bits in two ColBitArray instances, and its property setters keep those bits in
 * step. Insert and Update validate a row first, then write only the columns whose modified bit is
 * set, each bound as a named parameter.
 */
using System;
using System.Collections;
using System.Text;
using ADOPlus;
using Torrerix.Core;
using FirebirdSql.Data.FirebirdClient;

namespace ADOPlusGen
{
    public partial class PROJECTHASLANGBase : TableReader
    {
        /// <summary>
        /// Ordinals match the column order in FieldList and so the reader's column positions; the
        /// loops over 0..3 depend on there being exactly three columns.
        /// </summary>
        public enum ColIdx
        {
            PROJECTHASLANG_ID = 0,
            PROJECT_ID,
            LANGUAGE_ID
        };

        protected PROJECTHASLANGBase(DBConnection aConnection) : base(aConnection)
        {
        }

        public override string KeyFieldName { get { return "PROJECTHASLANG_ID"; } }
        public override string EntityName { get { return "PROJECTHASLANG"; } }

        /// <summary>
        /// Drains the reader; every row built by CreateCurrentRow passes through DoValidate, so a
        /// row that fails validation surfaces here as an exception.
        /// </summary>
        public void Verify(DBConnection aDB)
        {
            Row row;
            while( (row = Read()) != null )
            {
            };
        }

        /// <summary>
        /// Opens a short-lived reader for a single lookup and disposes it; returns null when no row
        /// has the key, since Read yields null once no row is left.
        /// </summary>
        static public Row RowByKey(DBConnection aConnection, int aKeyValue)
        {
            using(PROJECTHASLANGBase recordSource = new PROJECTHASLANGBase(aConnection))
                return recordSource.ByKey(aKeyValue);
        }

        static public Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist)
        {
            using(PROJECTHASLANGBase recordSource = new PROJECTHASLANGBase(aConnection))
                return recordSource.ByKey(aKeyValue, aMustExist);
        }

        public Row ByKey(int aKeyValue)
        {
            this.SelectByKey(aKeyValue);
            return Read();
        }

        /// <summary>
        /// With aMustExist the message uses the runtime type name, so a miss on key 42 in this
        /// class reports "PROJECTHASLANGBase not found(42)".
        /// </summary>
        public Row ByKey(int aKeyValue, bool aMustExist)
        {
            if (aMustExist)
                return ByKey(aKeyValue, GetType().Name + " not found");
            else
                return ByKey(aKeyValue);
        }

        /// <summary>
        /// Unlike ByKey(int), a missing row does not come back as null; the null check throws with
        /// the message plus the key in parentheses.
        /// </summary>
        public Row ByKey(int aKeyValue, String aMsg)
        {
            this.SelectByKey(aKeyValue);
            Row row = Read();

            exception.e.IfNull(row, aMsg + "(" + aKeyValue.ToString() + ")");

            return row;
        }

        /// <summary>
        /// Only EFailedRowValidation is rewrapped; any other exception from Validate propagates
        /// unchanged.
        /// </summary>
        protected void DoValidate(Row aRow)
        {
            try
            {
                Validate(aRow);
            }
            catch (EFailedRowValidation e)
            {
                // Appends table and key, so a message "bad" for key 7 becomes "bad\nPROJECTHASLANG
                // (7)\n".
                EFailedRowValidation.e.Throw(e.Message + "\nPROJECTHASLANG (" + aRow.Key + ")\n");
            }
        }

        /// <summary>
        /// Empty hook that accepts every row; override it to reject a row by throwing
        /// EFailedRowValidation.
        /// </summary>
        public virtual void Validate(Row aRow)
        {
        }

        protected override string FieldList
            { get { return "\"PROJECTHASLANG_ID\", \"PROJECT_ID\", \"LANGUAGE_ID\""; } }

        /// <summary>
        /// Validation runs before the row becomes current, so a failing record never becomes
        /// _CurrentRow.
        /// </summary>
        protected override void CreateCurrentRow()
        {
            
            Row row = new Row(_Reader);
            DoValidate( row);
            _CurrentRow = row;
            return;
        }
    
        public Row Read()
        {
            Next();

            return (Row)_CurrentRow;
        }

        public void Insert(Row aRow)
        {
            DoValidate(aRow);

            StringBuilder lSb = new StringBuilder("INSERT INTO " + '`' + "PROJECTHASLANG" + '`' + " (");
            Row.ColBitArray lMod = aRow.IsModified;
            for (int index = 0; index < 3; index++)
            {
                if (lMod[(ColIdx)index])
                {
                    switch (index)
                    {
                    case (int)ColIdx.PROJECTHASLANG_ID:
                        lSb.Append('`' + "PROJECTHASLANG_ID" + '`' + ", ");
                        break;
                    
                    case (int)ColIdx.PROJECT_ID:
                        lSb.Append('`' + "PROJECT_ID" + '`' + ", ");
                        break;
                    
                    case (int)ColIdx.LANGUAGE_ID:
                        lSb.Append('`' + "LANGUAGE_ID" + '`' + ", ");
                        break;
                    }
                }
            }

            // Drops the trailing ", " left by the last appended column name.
            lSb.Length -= 2;
            lSb.Append(") VALUES (");
            if (aRow.IsModified[ColIdx.PROJECTHASLANG_ID])
                lSb.Append("@P" + "PROJECTHASLANG_ID" + ", ");
            if (aRow.IsModified[ColIdx.PROJECT_ID])
                lSb.Append("@P" + "PROJECT_ID" + ", ");
            if (aRow.IsModified[ColIdx.LANGUAGE_ID])
                lSb.Append("@P" + "LANGUAGE_ID" + ", ");
            lSb.Length -= 2;
            lSb.Append(")");

            FbCommand lCmd = Connection.PrepareQuery(lSb.ToString());
            using (lCmd)
            {
                // A column that is modified and flagged null is bound with a null value, so the
                // insert writes SQL NULL for it rather than 0.
                Row.ColBitArray lIsNull = aRow.IsNull;
                if (aRow.IsModified[ColIdx.PROJECTHASLANG_ID])
                {
                    lCmd.Parameters.Add("@P" + "PROJECTHASLANG_ID", FbDbType.Integer).Value =
                    lIsNull[ColIdx.PROJECTHASLANG_ID] ? null : (object)aRow.PROJECTHASLANG_ID;
                }

                if (aRow.IsModified[ColIdx.PROJECT_ID])
                {
                    lCmd.Parameters.Add("@P" + "PROJECT_ID", FbDbType.Integer).Value =
                    lIsNull[ColIdx.PROJECT_ID] ? null : (object)aRow.PROJECT_ID;
                }

                if (aRow.IsModified[ColIdx.LANGUAGE_ID])
                {
                    lCmd.Parameters.Add("@P" + "LANGUAGE_ID", FbDbType.Integer).Value =
                    lIsNull[ColIdx.LANGUAGE_ID] ? null : (object)aRow.LANGUAGE_ID;
                }

                Connection.Execute(lCmd, 1);
            }
        }

        public void Update(Row aRow)
        {
            DoValidate(aRow);

            if (aRow.IsRowModified())
            {
                StringBuilder lSb = new StringBuilder("UPDATE " + '`' + "PROJECTHASLANG" + '`' + " SET ");
                // A modified key is set to itself; the row is located by its current key value
                // embedded in the where clause, so changing the key on a row cannot move it.
                if (aRow.IsModified[ColIdx.PROJECTHASLANG_ID])
                    lSb.Append('`' + "PROJECTHASLANG_ID" + '`' + "=@P" + "PROJECTHASLANG_ID" + ", ");
                if (aRow.IsModified[ColIdx.PROJECT_ID])
                    lSb.Append('`' + "PROJECT_ID" + '`' + "=@P" + "PROJECT_ID" + ", ");
                if (aRow.IsModified[ColIdx.LANGUAGE_ID])
                    lSb.Append('`' + "LANGUAGE_ID" + '`' + "=@P" + "LANGUAGE_ID" + ", ");
                lSb.Length -= 2;
                // IsRowModified guarantees at least one assignment before the trimming above.
                lSb.Append(" where " + '`' + "PROJECTHASLANG_ID" + '`' + "=" + aRow.PROJECTHASLANG_ID.ToString());

                FbCommand lCmd = Connection.PrepareQuery(lSb.ToString());
                using( lCmd )
                {
                    // The key parameter is added when the key is modified, matching its
                    // placeholder in the SET list.
                    if (aRow.IsModified[ColIdx.PROJECTHASLANG_ID])
                        lCmd.Parameters.Add("@P" + "PROJECTHASLANG_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.PROJECTHASLANG_ID] ? null : (object)aRow.PROJECTHASLANG_ID;
                    if (aRow.IsModified[ColIdx.PROJECT_ID])
                        lCmd.Parameters.Add("@P" + "PROJECT_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.PROJECT_ID] ? null : (object)aRow.PROJECT_ID;
                    if (aRow.IsModified[ColIdx.LANGUAGE_ID])
                        lCmd.Parameters.Add("@P" + "LANGUAGE_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.LANGUAGE_ID] ? null : (object)aRow.LANGUAGE_ID;
                    Connection.Execute(lCmd, 1);
                }
            }
        }

        /// <summary>
        /// Collects every remaining row from the current position; rows already consumed by Read
        /// are not included.
        /// </summary>
        public override System.Collections.ArrayList AsArrayList()
        {
            System.Collections.ArrayList ret = new System.Collections.ArrayList();
            while( true )
            {
                Row row = Read();
                if( row == null )
                    break;
                ret.Add( row );
            }
            return ret;
        }

        public System.Collections.Hashtable AsHashtable()
        {
            return AsHashtable(ColIdx.PROJECTHASLANG_ID);
        }

        /// <summary>
        /// Keys each row by the boxed value of the chosen column; Hashtable.Add throws
        /// ArgumentException when two rows share a value, and a null column keys as 0.
        /// </summary>
        public System.Collections.Hashtable AsHashtable(ColIdx aColIdx)
        {
            System.Collections.Hashtable ret = new System.Collections.Hashtable();
            while( true )
            {
                Row row = Read();
                if( row == null )
                    break;
                ret.Add( row[aColIdx], row );
            }
            return ret;
        }

public partial class Row : ADOPlus.Reader.Row
{
    
    /// <summary>
    /// Allocated with one zero-filled slot per column.
    /// </summary>
    public static int[] FieldSize;
    protected ColBitArray _IsNull, _IsModified;
    static Row()
    {
        FieldSize = new int[3];
    }

    public ColBitArray IsNull { get { return _IsNull; } }
    public ColBitArray IsModified { get { return _IsModified; } }

    // constructors
    public Row()
    {
        // A new row starts with every column null; the null array is bound to this row, so
        // changing a null bit also zeroes the field and marks the column modified.
        _IsNull = new ColBitArray( this, 3 );
        _IsNull.Reset( true );
        // Bound to no row, so setting a modified bit only stores the bit and starts no further
        // updates.
        _IsModified = new ColBitArray( null, 3 );
    }
    public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
    {
      // Column i is taken as ColIdx i, which relies on the select using FieldList order; the cast
      // to int needs the value to come back boxed as exactly int.
      for (int i = 0; i < pReader.FieldCount; ++i)
      {
        // The assignment doubles as the test: null columns keep their default 0 and are skipped.
        if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
        switch ((ColIdx)i)
        {
          case ColIdx.PROJECTHASLANG_ID: PROJECTHASLANG_ID = (int)pReader[i]; break;
          case ColIdx.PROJECT_ID: PROJECT_ID = (int)pReader[i]; break;
          case ColIdx.LANGUAGE_ID: LANGUAGE_ID = (int)pReader[i]; break;
        }
      }
      // Loading clears null bits and assigns properties, both of which set modified bits; clearing
      // them here leaves a freshly read row unmodified.
      _IsModified.Reset(false);
    }

    // public methods
    public bool IsRowModified()
    {
        return !_IsModified.AreAll( false );
    }

    // properties, fields and methods
    public int  Key { get { return PROJECTHASLANG_ID; } set { PROJECTHASLANG_ID = value; } }
    /// <summary>
    /// The setter acts only when the value differs or the column is null, so assigning the same
    /// non-null value leaves the modified bit unset; otherwise it clears the null bit and marks the
    /// column modified.
    /// </summary>
    private int _PROJECTHASLANG_ID = 0; public int PROJECTHASLANG_ID { get { return _PROJECTHASLANG_ID; } set { if( _PROJECTHASLANG_ID != value || _IsNull[ColIdx.PROJECTHASLANG_ID] ) { _PROJECTHASLANG_ID = value; _IsNull[ColIdx.PROJECTHASLANG_ID] = false; _IsModified[ColIdx.PROJECTHASLANG_ID] = true; } } }
    private int _PROJECT_ID = 0; public int PROJECT_ID { get { return _PROJECT_ID; } set { if( _PROJECT_ID != value || _IsNull[ColIdx.PROJECT_ID] ) { _PROJECT_ID = value; _IsNull[ColIdx.PROJECT_ID] = false; _IsModified[ColIdx.PROJECT_ID] = true; } } }
    private int _LANGUAGE_ID = 0; public int LANGUAGE_ID { get { return _LANGUAGE_ID; } set { if( _LANGUAGE_ID != value || _IsNull[ColIdx.LANGUAGE_ID] ) { _LANGUAGE_ID = value; _IsNull[ColIdx.LANGUAGE_ID] = false; _IsModified[ColIdx.LANGUAGE_ID] = true; } } }

    /// <summary>
    /// Zeroes the backing field without touching any flags; ColBitArray calls it when a column is
    /// marked null.
    /// </summary>
    protected void Reset(ColIdx aColIdx)
    {
        switch(aColIdx)
        {
            case ColIdx.PROJECTHASLANG_ID: _PROJECTHASLANG_ID = 0; return;
            case ColIdx.PROJECT_ID: _PROJECT_ID = 0; return;
            case ColIdx.LANGUAGE_ID: _LANGUAGE_ID = 0; return;
        }
    }
    
    /// <summary>
    /// The getter returns the stored int even for a null column, so a null column reads as 0; the
    /// setter unboxes, so a non-int value such as a long or null throws InvalidCastException.
    /// </summary>
    public object this[ColIdx aColIdx]
    {
        get
        {
            switch(aColIdx)
            {
                case ColIdx.PROJECTHASLANG_ID: return PROJECTHASLANG_ID;
                case ColIdx.PROJECT_ID: return PROJECT_ID;
                case ColIdx.LANGUAGE_ID: return LANGUAGE_ID;
            }

            exception.e.Throw("Unknown column.");
            return null;
        }

        set
        {
            switch(aColIdx)
            {
                case ColIdx.PROJECTHASLANG_ID: PROJECTHASLANG_ID = (int)value; break;
                case ColIdx.PROJECT_ID: PROJECT_ID = (int)value; break;
                case ColIdx.LANGUAGE_ID: LANGUAGE_ID = (int)value; break;
                default: exception.e.Throw("Unknown column."); break;
            }
        }
    }

    /// <summary>
    /// Bit set indexed by ColIdx; when bound to a row it is the null array, and each change there
    /// cascades to the field and to the modified bits.
    /// </summary>
    public class ColBitArray: BoolArray
    {
        Row _Row;
        public ColBitArray(Row aRow, int aSize): base(aSize)
        {
            _Row = aRow;
        }

        public bool this[ColIdx aCol]
        {
            get
            {
                return _BitArray[(int) aCol];
            }

            set
            {
                // Only a real change has side effects; setting IsNull[PROJECT_ID] to true on a row
                // holding 5 zeroes the field and marks PROJECT_ID modified, so Update then writes
                // NULL.
                if (_BitArray[(int) aCol] != value)
                {
                    if( _Row != null )
                    {
                        if( value )
                            _Row.Reset(aCol);
                        _Row.IsModified[aCol] = true;
                    }
                    _BitArray[(int) aCol] = value;
                }
            }
        }
    }
}
        
    }
}
