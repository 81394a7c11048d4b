/*
 * Reads, validates and writes rows of a table with a single integer key column, through a Firebird
 * data reader and commands. Each Row keeps a null flag and a modified flag per column, so that
 * only columns that were assigned are written. Every row that is read goes through
 * CreateCurrentRow, which validates it before it becomes the current row. Insert and Update
 * validate the row too, then build their SQL only from the modified columns.
 */
namespace ADOPlusGen {
  using System;
  using System.Collections;
  using System.Text;
  using ADOPlus;

  public partial class DualBase : TableReader {

    protected DualBase(DBConnection aConnection) : base(aConnection) {}

    public override string KeyFieldName { get { return "Dual_ID"; } }

    public override string EntityName { get { return "Dual"; } }

    public enum ColIdx {
      Dual_ID ///< Int32
    }

    /// <summary>
    /// Reads through every remaining row, so that each one gets validated as it is created.
    /// </summary>
    public void Verify(DBConnection aDB) {
      while(Read() != null) {}
    }

    public partial class Row : ADOPlus.Reader.Row {

      public static int[] FieldSize = new int[] {
        0 //"Dual_ID"
      };

      protected ColBitArray _IsNull;
      protected ColBitArray _IsModified;

      public ColBitArray IsNull { get { return _IsNull; } }

      public ColBitArray IsModified { get { return _IsModified; } }

      /// <summary>
      /// Flags indexed by column. When bound to a row, changing a flag also marks that column
      /// modified. IsModified is built unbound, so setting a modified flag does not recurse.
      /// </summary>
      public class ColBitArray : Torrerix.Core.BoolArray {
        private Row _Row;

        public ColBitArray(Row aRow, int aSize) : base(aSize) {
          _Row = aRow;
        }

        public bool this[ColIdx aCol] {
          get { return _BitArray[(int)aCol]; }
          set {
            if(_BitArray[(int)aCol] != value) {
              if(_Row != null) {
                // Flagging a column null also resets its stored value, so a null column always
                // holds the default.
                if(value) {
                  _Row.Reset(aCol);
                }
                _Row.IsModified[aCol] = true;
              }
              _BitArray[(int)aCol] = value;
            }
          }
        }
			}

      /// <summary>
      /// A new row starts with every column null and none modified.
      /// </summary>
      public Row() {
        _IsNull     = new ColBitArray(this, 1);
        _IsNull.Reset(true);
        _IsModified = new ColBitArray(null, 1);
      }
      public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
      {
        for (int i = 0; i < pReader.FieldCount; ++i)
        {
          // The assignment records the null state and decides whether to skip the value. Flipping
          // a null flag marks the column modified, which the Reset below clears, so a freshly read
          // row counts as unmodified.
          if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
          switch ((ColIdx)i)
          {
            case ColIdx.Dual_ID: Dual_ID = (int)pReader[i]; break;
          }
        }
        _IsModified.Reset(false);
      }

      public bool IsRowModified() {
        return !_IsModified.AreAll(false);
      }

      public int Key {
        get { return Dual_ID; }
        set { Dual_ID = value; }
      }

      private int _Dual_ID = 0;  // #1 @IsKey
      public int Dual_ID { // primary integer key
        get { return _Dual_ID; }
        set {
          // The early return needs both non-null and equal. On a new row, Dual_ID = 0 still clears
          // the null flag and marks the column modified, even though _Dual_ID was already 0.
          if(!_IsNull[ColIdx.Dual_ID] && (_Dual_ID == value)) return;
          _Dual_ID = value;
          _IsNull[ColIdx.Dual_ID] = false;
          _IsModified[ColIdx.Dual_ID] = true;
        }
      }

      protected void Reset(ColIdx aColIdx) {
        switch(aColIdx) {
          case ColIdx.Dual_ID: _Dual_ID = 0; break;
        }
      }

      public object this[ColIdx aColIdx] {
        get {
          switch(aColIdx) {
            case ColIdx.Dual_ID: return Dual_ID;
          }
          Torrerix.Core.exception.e.Throw("Unknown column.");
					return null;
        }
      }
    }

    /// <summary>
    /// The temporary reader is disposed when the using block ends, after the row has been read.
    /// </summary>
    public static Row RowByKey(DBConnection aConnection, int aKeyValue) {
      using(DualBase aTable = new DualBase(aConnection)) {
        return aTable.ByKey(aKeyValue);
      }
    }

    public static Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist) {
      using(DualBase aTable = new DualBase(aConnection)) {
        return aTable.ByKey(aKeyValue, aMustExist);
      }
    }
    public Row ByKey(int aKeyValue) {
      SelectByKey(aKeyValue);
      return Read();
    }
    public Row ByKey(int aKeyValue, bool aMustExist) {
      // The error message uses the runtime type name, so a subclass reports its own name.
      return (aMustExist) ?
             ByKey(aKeyValue, GetType().Name+" not found")
           : ByKey(aKeyValue);
    }
    public Row ByKey(int aKeyValue, string aMsg) {
      SelectByKey(aKeyValue);
      Row aRow = Read();
      Torrerix.Core.exception.e.IfNull(aRow, aMsg+"("+aKeyValue+")");
      return aRow; 
    }

    /// <summary>
    /// Adds the row key to the message of a validation failure and throws it again.
    /// </summary>
    protected void DoValidate(Row aRow) {
      try {
        Validate(aRow);
      }
      catch(EFailedRowValidation aE) {
        Torrerix.Core.exception.e.Throw(aE.Message+"\nDual ("+aRow.Key+")\n");
      }
    }
    public virtual void Validate(Row aRow) {}

    protected override string FieldList {
      get { return @"""Dual_ID""";
      }
    }

    /// <summary>
    /// A row is published as the current row only after it passes validation.
    /// </summary>
    protected override void CreateCurrentRow() {
      Row aRow = new Row(_Reader);
      DoValidate(aRow);
      _CurrentRow = aRow;
    }


    public Row Read() {
      Next();
      return (Row)_CurrentRow;
    }

    public void Insert(Row aRow) {
      DoValidate(aRow);
      StringBuilder aFields = new StringBuilder("INSERT INTO `Dual` (");

      if(aRow.IsModified[ColIdx.Dual_ID]) {
        aFields.Append(@"`Dual_ID`, ");
      }
      // Drops the trailing ", " left by the last column that was added.
      aFields.Length -= 2;
      aFields.Append(") VALUES (");
      if(aRow.IsModified[ColIdx.Dual_ID]) {
        aFields.Append("@PDual_ID, ");
      }
      aFields.Length -= 2;
      aFields.Append(")");

      using(FirebirdSql.Data.FirebirdClient.FbCommand cmd = Connection.PrepareQuery(aFields.ToString()))
      {
        // A column that is modified and flagged null is sent as a null parameter value.
        if(aRow.IsModified[ColIdx.Dual_ID])
          {cmd.Parameters.Add("@PDual_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.Dual_ID] ? null : (Int32?) aRow.Dual_ID;}
        Connection.Execute(cmd, 1);
      }
    }

    public void Update(Row aRow) {
      DoValidate(aRow);
      // An unmodified row causes no database call, although it is still validated.
      if(aRow.IsRowModified()) {
        StringBuilder aFields = new StringBuilder("UPDATE `Dual` SET ");
        if(aRow.IsModified[ColIdx.Dual_ID]) {
          aFields.Append(@"`Dual_ID`=@PDual_ID, ");
        }
        aFields.Length -= 2;
        aFields.Append(" where `Dual_ID`="+aRow.Dual_ID.ToString());
        FirebirdSql.Data.FirebirdClient.FbCommand cmd = Connection.PrepareQuery(aFields.ToString());
        using(cmd){
          if(aRow.IsModified[ColIdx.Dual_ID])
            {cmd.Parameters.Add("@PDual_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.Dual_ID] ? null : (Int32?) aRow.Dual_ID;}
          Connection.Execute(cmd, 1);
        }
      }
    }

    public override ArrayList AsArrayList() {
      ArrayList aList = new ArrayList();
      while(Read() != null) {
        aList.Add(_CurrentRow);
      }
      return aList;
    }
    public Hashtable AsHashtable() {
      return AsHashtable(ColIdx.Dual_ID);
    }
    /// <summary>
    /// Hashtable.Add throws on a duplicate key, so the chosen column must be unique across the rows
    /// read.
    /// </summary>
    public Hashtable AsHashtable(ColIdx aColIdx) {
      Hashtable aList = new Hashtable();
      Row aRow;
      while((aRow = Read()) != null) {
        aList.Add(aRow[aColIdx], aRow);
      }
      return aList;
    }
  }
}
