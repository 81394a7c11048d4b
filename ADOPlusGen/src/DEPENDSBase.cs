using System;
using System.Collections;
using System.Text;
using ADOPlus;
using Torrerix.Core;
using FirebirdSql.Data.FirebirdClient;

namespace ADOPlusGen
{
    /// <summary>
    /// Reader and writer for the DEPENDS table with the integer columns DEPENDS_ID (the key),
    /// DOCITEM_ID and DEPENDS_ON_DOC_ID.
    /// </summary>
    public class DEPENDSBase : TableReader
    {
        /// <summary>
        /// Values are column positions; FieldList and Row(FbDataReader) depend on this exact order.
        /// </summary>
        public enum ColIdx
        {
            DEPENDS_ID = 0,
            DOCITEM_ID,
            DEPENDS_ON_DOC_ID
        };

        protected DEPENDSBase(DBConnection aConnection) : base(aConnection)
        {
        }

        public override string KeyFieldName { get { return "DEPENDS_ID"; } }
        public override string EntityName { get { return "DEPENDS"; } }

        /// <summary>
        /// Reads every row so each one passes DoValidate; the first row that fails throws.
        /// </summary>
        public void Verify(DBConnection aDB)
        {
            Row row;
            while( (row = Read()) != null )
            {
            };
        }

        /// <summary>
        /// Returns null when no row has the key.
        /// </summary>
        static public Row RowByKey(DBConnection aConnection, int aKeyValue)
        {
            using(DEPENDSBase recordSource = new DEPENDSBase(aConnection))
                return recordSource.ByKey(aKeyValue);
        }

        static public Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist)
        {
            using(DEPENDSBase recordSource = new DEPENDSBase(aConnection))
                return recordSource.ByKey(aKeyValue, aMustExist);
        }

        /// <summary>
        /// Returns null when no row matches; the query stays open until Close or the end of data.
        /// </summary>
        public Row ByKey(int aKeyValue)
        {
            this.SelectByKey(aKeyValue);
            return Read();
        }

        public Row ByKey(int aKeyValue, bool aMustExist)
        {
            // Uses the runtime type name, so a subclass reports its own name.
            if (aMustExist)
                return ByKey(aKeyValue, GetType().Name + " not found");
            else
                return ByKey(aKeyValue);
        }

        public Row ByKey(int aKeyValue, String aMsg)
        {
            this.SelectByKey(aKeyValue);
            Row row = Read();

            // Throws when no row is found, e.g. "DEPENDSBase not found(42)".
            exception.e.IfNull(row, aMsg + "(" + aKeyValue.ToString() + ")");

            return row;
        }

        protected void DoValidate(Row aRow)
        {
            try
            {
                Validate(aRow);
            }
            catch (EFailedRowValidation e)
            {
                // Rethrows with the table name and key added so the failing row can be found.
                EFailedRowValidation.e.Throw(e.Message + "\nDEPENDS (" + aRow.Key + ")\n");
            }
        }

        /// <summary>
        /// Hook for subclasses; it runs on every row that is read, inserted or updated.
        /// </summary>
        public virtual void Validate(Row aRow)
        {
        }

        protected override string FieldList
            { get { return "\"DEPENDS_ID\", \"DOCITEM_ID\", \"DEPENDS_ON_DOC_ID\""; } }

        /// <summary>
        /// Validation runs before the row becomes current, so a row that fails is never returned.
        /// </summary>
        protected override void CreateCurrentRow()
        {
            
            Row row = new Row(_Reader);
            DoValidate( row);
            _CurrentRow = row;
            return;
        }
    
        /// <summary>
        /// Hides the base Read so callers get the table-specific Row type.
        /// </summary>
        public Row Read()
        {
            Next();

            return (Row)_CurrentRow;
        }

        public void Insert(Row aRow)
        {
            DoValidate(aRow);

            // PrepareQuery turns the backticks into double quotes.
            StringBuilder lSb = new StringBuilder("INSERT INTO " + '`' + "DEPENDS" + '`' + " (");
            Row.ColBitArray lMod = aRow.IsModified;
            // Only modified columns are listed, so unset columns get the database default; 3 is
            // the column count.
            for (int index = 0; index < 3; index++)
            {
                if (lMod[(ColIdx)index])
                {
                    switch (index)
                    {
                    case (int)ColIdx.DEPENDS_ID:
                        lSb.Append('`' + "DEPENDS_ID" + '`' + ", ");
                        break;
                    
                    case (int)ColIdx.DOCITEM_ID:
                        lSb.Append('`' + "DOCITEM_ID" + '`' + ", ");
                        break;
                    
                    case (int)ColIdx.DEPENDS_ON_DOC_ID:
                        lSb.Append('`' + "DEPENDS_ON_DOC_ID" + '`' + ", ");
                        break;
                    }
                }
            }

            // Drops the trailing ", " after the last column name.
            lSb.Length -= 2;
            lSb.Append(") VALUES (");
            // Must test the same flags in the same order as the column list, so that names and
            // values line up.
            if (aRow.IsModified[ColIdx.DEPENDS_ID])
                lSb.Append("@P" + "DEPENDS_ID" + ", ");
            if (aRow.IsModified[ColIdx.DOCITEM_ID])
                lSb.Append("@P" + "DOCITEM_ID" + ", ");
            if (aRow.IsModified[ColIdx.DEPENDS_ON_DOC_ID])
                lSb.Append("@P" + "DEPENDS_ON_DOC_ID" + ", ");
            lSb.Length -= 2;
            lSb.Append(")");

            FbCommand lCmd = Connection.PrepareQuery(lSb.ToString());
            using (lCmd)
            {
                Row.ColBitArray lIsNull = aRow.IsNull;
                if (aRow.IsModified[ColIdx.DEPENDS_ID])
                {
                    // When the null flag is set, null is sent instead of the field value.
                    lCmd.Parameters.Add("@P" + "DEPENDS_ID", FbDbType.Integer).Value =
                    lIsNull[ColIdx.DEPENDS_ID] ? null : (object)aRow.DEPENDS_ID;
                }

                if (aRow.IsModified[ColIdx.DOCITEM_ID])
                {
                    lCmd.Parameters.Add("@P" + "DOCITEM_ID", FbDbType.Integer).Value =
                    lIsNull[ColIdx.DOCITEM_ID] ? null : (object)aRow.DOCITEM_ID;
                }

                if (aRow.IsModified[ColIdx.DEPENDS_ON_DOC_ID])
                {
                    lCmd.Parameters.Add("@P" + "DEPENDS_ON_DOC_ID", FbDbType.Integer).Value =
                    lIsNull[ColIdx.DEPENDS_ON_DOC_ID] ? null : (object)aRow.DEPENDS_ON_DOC_ID;
                }

                // Exactly one row must be inserted, or Execute throws.
                Connection.Execute(lCmd, 1);
            }
        }

        public void Update(Row aRow)
        {
            DoValidate(aRow);

            // A row with no modified column issues no statement.
            if (aRow.IsRowModified())
            {
                StringBuilder lSb = new StringBuilder("UPDATE " + '`' + "DEPENDS" + '`' + " SET ");
                if (aRow.IsModified[ColIdx.DEPENDS_ID])
                    lSb.Append('`' + "DEPENDS_ID" + '`' + "=@P" + "DEPENDS_ID" + ", ");
                if (aRow.IsModified[ColIdx.DOCITEM_ID])
                    lSb.Append('`' + "DOCITEM_ID" + '`' + "=@P" + "DOCITEM_ID" + ", ");
                if (aRow.IsModified[ColIdx.DEPENDS_ON_DOC_ID])
                    lSb.Append('`' + "DEPENDS_ON_DOC_ID" + '`' + "=@P" + "DEPENDS_ON_DOC_ID" + ", ");
                lSb.Length -= 2;
                // The key goes in as an integer literal; Execute below throws unless exactly one
                // row is updated.
                lSb.Append(" where " + '`' + "DEPENDS_ID" + '`' + "=" + aRow.DEPENDS_ID.ToString());

                FbCommand lCmd = Connection.PrepareQuery(lSb.ToString());
                using( lCmd )
                {
                    if (aRow.IsModified[ColIdx.DEPENDS_ID])
                        lCmd.Parameters.Add("@P" + "DEPENDS_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEPENDS_ID] ? null : (object)aRow.DEPENDS_ID;
                    if (aRow.IsModified[ColIdx.DOCITEM_ID])
                        lCmd.Parameters.Add("@P" + "DOCITEM_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.DOCITEM_ID] ? null : (object)aRow.DOCITEM_ID;
                    if (aRow.IsModified[ColIdx.DEPENDS_ON_DOC_ID])
                        lCmd.Parameters.Add("@P" + "DEPENDS_ON_DOC_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEPENDS_ON_DOC_ID] ? null : (object)aRow.DEPENDS_ON_DOC_ID;
                    Connection.Execute(lCmd, 1);
                }
            }
        }

        /// <summary>
        /// Reads from the current position to the end, which also closes the query.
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
            return AsHashtable(ColIdx.DEPENDS_ID);
        }

        public System.Collections.Hashtable AsHashtable(ColIdx aColIdx)
        {
            System.Collections.Hashtable ret = new System.Collections.Hashtable();
            while( true )
            {
                Row row = Read();
                if( row == null )
                    break;
                // Hashtable.Add throws on a duplicate key, so the chosen column must be unique
                // among the rows that are read.
                ret.Add( row[aColIdx], row );
            }
            return ret;
        }

/// <summary>
/// One DEPENDS record carrying a null flag and a modified flag for each column.
/// </summary>
public class Row : ADOPlus.Reader.Row
{
    
    /// <summary>
    /// Allocated with one slot per column.
    /// </summary>
    public static int[] FieldSize;
    protected ColBitArray _IsNull, _IsModified;
    static Row()
    {
        FieldSize = new int[3];
    }

    public ColBitArray IsNull { get { return _IsNull; } }
    public ColBitArray IsModified { get { return _IsModified; } }

    public Row()
    {
        // _IsNull is bound to this row, so changing a null flag zeroes the value and marks the
        // column modified; _IsModified has no row and only records.
        _IsNull = new ColBitArray( this, 3 );
        _IsNull.Reset( true );
        _IsModified = new ColBitArray( null, 3 );
    }

    public Row(FbDataReader pReader) : this()
    {
        // The query must return exactly these three integer columns in ColIdx order; an extra
        // field hits "Unknown column".
        for (int i = 0; i < pReader.FieldCount; ++i)
        {
            bool isNull = _IsNull[(ColIdx)i] = pReader.IsDBNull(i);
            // Goes through the property setter, which sets the modified flag; the flags are
            // cleared after the loop so a freshly read row counts as unchanged.
            if (!isNull) this[(ColIdx)i] = (int)pReader[i];
        }
        IsModified.Reset(false);
    }

    public bool IsRowModified()
    {
        return !_IsModified.AreAll( false );
    }

    public int  Key { get { return DEPENDS_ID; } set { DEPENDS_ID = value; } }
    /// <summary>
    /// Setting a value clears its null flag and marks it modified; assigning the same non-null
    /// value changes nothing, but 0 on a null column counts as a change.
    /// </summary>
    private int _DEPENDS_ID = 0; public int DEPENDS_ID { get { return _DEPENDS_ID; } set { if( _DEPENDS_ID != value || _IsNull[ColIdx.DEPENDS_ID] ) { _DEPENDS_ID = value; _IsNull[ColIdx.DEPENDS_ID] = false; _IsModified[ColIdx.DEPENDS_ID] = true; } } }
    private int _DOCITEM_ID = 0; public int DOCITEM_ID { get { return _DOCITEM_ID; } set { if( _DOCITEM_ID != value || _IsNull[ColIdx.DOCITEM_ID] ) { _DOCITEM_ID = value; _IsNull[ColIdx.DOCITEM_ID] = false; _IsModified[ColIdx.DOCITEM_ID] = true; } } }
    private int _DEPENDS_ON_DOC_ID = 0; public int DEPENDS_ON_DOC_ID { get { return _DEPENDS_ON_DOC_ID; } set { if( _DEPENDS_ON_DOC_ID != value || _IsNull[ColIdx.DEPENDS_ON_DOC_ID] ) { _DEPENDS_ON_DOC_ID = value; _IsNull[ColIdx.DEPENDS_ON_DOC_ID] = false; _IsModified[ColIdx.DEPENDS_ON_DOC_ID] = true; } } }

    /// <summary>
    /// Zeroes only the stored value; the flags are left to the caller.
    /// </summary>
    protected void Reset(ColIdx aColIdx)
    {
        switch(aColIdx)
        {
            case ColIdx.DEPENDS_ID: _DEPENDS_ID = 0; return;
            case ColIdx.DOCITEM_ID: _DOCITEM_ID = 0; return;
            case ColIdx.DEPENDS_ON_DOC_ID: _DEPENDS_ON_DOC_ID = 0; return;
        }
    }
    
    public object this[ColIdx aColIdx]
    {
        get
        {
            switch(aColIdx)
            {
                case ColIdx.DEPENDS_ID: return DEPENDS_ID;
                case ColIdx.DOCITEM_ID: return DOCITEM_ID;
                case ColIdx.DEPENDS_ON_DOC_ID: return DEPENDS_ON_DOC_ID;
            }

            exception.e.Throw("Unknown column.");
            return null;
        }

        set
        {
            switch(aColIdx)
            {
                case ColIdx.DEPENDS_ID: DEPENDS_ID = (int)value; break;
                case ColIdx.DOCITEM_ID: DOCITEM_ID = (int)value; break;
                case ColIdx.DEPENDS_ON_DOC_ID: DEPENDS_ON_DOC_ID = (int)value; break;
                default: exception.e.Throw("Unknown column."); break;
            }
        }
    }

    /// <summary>
    /// Per-column flags; when bound to a Row, an actual change also updates that row.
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
                // Only a real change has side effects, so setting a flag to its current value
                // marks nothing.
                if (_BitArray[(int) aCol] != value)
                {
                    if( _Row != null )
                    {
                        // Turning null on zeroes the value, so a null column reads as 0.
                        if( value )
                            _Row.Reset(aCol);
                        // A change in null state counts as a modification, so Insert and Update
                        // send the column.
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
