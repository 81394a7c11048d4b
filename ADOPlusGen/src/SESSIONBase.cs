/*
 * Maps the SESSION table's three columns onto a typed row, and reads, looks up by key, inserts and
 * updates those rows over a Firebird connection. Each advance of the reader builds a Row from the
 * current data reader and passes it through the overridable Validate hook before Read returns it.
 * The nested Row keeps a null bit and a modified bit per column in two ColBitArray instances.
 * Field setters and null changes set the modified bits, and Insert and Update write only the
 * modified columns, as parameters. Callers fetch single rows by key or drain the whole result into
 * a list or a hashtable.
 */
using System;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using ADOPlus;
using Torrerix.Core;

namespace ADOPlusGen
{
  public class SESSIONBase : TableReader
  {
    // Protected Construction.		
    protected SESSIONBase(DBConnection aConnection) : base(aConnection) { }
    // Abstract Method implementation(s).
    public override string KeyFieldName
    { get { return @"SESSION_ID"; } }
    public override string EntityName
    { get { return @"SESSION"; } }
    /// <summary>
    /// Reads every row to the end without keeping any, so each row still goes through DoValidate
    /// and a failing row raises here.
    /// </summary>
    public void Verify(DBConnection aDB) { for (Row r = Read(); r != null; r = Read()) ; }
    /// <summary>
    /// The using block disposes this short-lived reader as soon as the first Read after the key
    /// selection has been returned.
    /// </summary>
    public static Row RowByKey(DBConnection aConnection, int aKeyValue)
    { using (SESSIONBase c = new SESSIONBase(aConnection)) return c.ByKey(aKeyValue); }
    public static Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist)
    { using (SESSIONBase c = new SESSIONBase(aConnection))
        return c.ByKey(aKeyValue, aMustExist); }
    public Row ByKey(int aKeyValue)
    { SelectByKey(aKeyValue); return Read ();  }
    /// <summary>
    /// The message uses the runtime class name, so a subclass named X reports "X not found"
    /// followed by the key, e.g. "X not found(42)".
    /// </summary>
    public Row ByKey(int aKeyValue, bool aMustExist)
    { if (aMustExist) return ByKey(aKeyValue, base.GetType().Name + " not found");
      else return ByKey(aKeyValue); 
    }
    public Row ByKey(int aKeyValue, string aMsg)
    { SelectByKey(aKeyValue); Row r = Read();
      // The key is appended in parentheses after the caller's message.
      exception.e.IfNull(r, aMsg + "(" + aKeyValue + ")");
      return r; }
    protected void DoValidate(Row aRow)
    {
      // Only EFailedRowValidation is caught and rethrown with the table name and the row key on
      // extra lines; any other exception from Validate passes through unchanged.
      try { Validate(aRow); }
      catch (EFailedRowValidation e)
      { exception.e.Throw(e.Message + "\n" + "SESSION" + " (" + aRow.Key + ")\n"); }
    }
    /// <summary>
    /// Subclass hook: the base accepts every row. It runs for each row read and before each Insert
    /// and Update.
    /// </summary>
    public virtual void Validate(Row aRow) { }
    protected override string FieldList
    {
      get
      {
        // Row(FbDataReader) reads columns by ordinal in this same order (0 SESSION_ID, 1 USER_ID,
        // 2 EXPIRES), so a reordering must be mirrored there.
        return @"""SESSION_ID"", ""USER_ID"", ""EXPIRES""";
      }
    }
    protected override void CreateCurrentRow()
    {
      Row aRow = new Row(_Reader);
      // Validation runs before the row becomes current, so a rejected row is never stored in
      // _CurrentRow.
      DoValidate(aRow);
      _CurrentRow = aRow;
    }
    public Row Read()
    {
      Next();
      return (Row)_CurrentRow;
    }
    public void Insert(Row aRow)
    {
      DoValidate(aRow);
      // The column list and the placeholder list come from the same IsModified tests in the same
      // order, so names and values line up. Each entry ends in ", ", which is trimmed off. With
      // only USER_ID and EXPIRES modified, this gives INSERT INTO `SESSION` (`USER_ID`, `EXPIRES`)
      // VALUES (@PUSER_ID, @PEXPIRES).
      StringBuilder SQL = new StringBuilder(@"INSERT INTO `SESSION` (");
      if (aRow.IsModified[ColIdx.SESSION_ID]) SQL.Append(@"`SESSION_ID`, ");
      if (aRow.IsModified[ColIdx.USER_ID]) SQL.Append(@"`USER_ID`, ");
      if (aRow.IsModified[ColIdx.EXPIRES]) SQL.Append(@"`EXPIRES`, ");
      SQL.Length -= 2;
      SQL.Append(") VALUES (");
      if (aRow.IsModified[ColIdx.SESSION_ID]) SQL.Append(@"@PSESSION_ID, ");
      if (aRow.IsModified[ColIdx.USER_ID]) SQL.Append(@"@PUSER_ID, ");
      if (aRow.IsModified[ColIdx.EXPIRES]) SQL.Append(@"@PEXPIRES, ");
      SQL.Length -= 2;
      SQL.Append(")");
      // Parameters are added for the same modified columns only. A column whose null bit is set is
      // sent as null rather than its default field value.
      using (FbCommand C = Connection.PrepareQuery(SQL.ToString()))
      {
        if (aRow.IsModified[ColIdx.SESSION_ID])
        {
          FbParameter P = C.Parameters.Add(@"@PSESSION_ID", FbDbType.VarChar);
          P.Value = aRow.IsNull[ColIdx.SESSION_ID] ? null : aRow.SESSION_ID;
        }
        if (aRow.IsModified[ColIdx.USER_ID])
        {
          FbParameter P = C.Parameters.Add("@PUSER_ID", FbDbType.Integer);
          // The object cast lets the conditional mix null with an int (likewise DateTime below);
          // the string branch needs none.
          P.Value = aRow.IsNull[ColIdx.USER_ID] ? null : (object)aRow.USER_ID;
        }
        if (aRow.IsModified[ColIdx.EXPIRES])
        {
          FbParameter P = C.Parameters.Add("@PEXPIRES", FbDbType.TimeStamp);
          P.Value = aRow.IsNull[ColIdx.EXPIRES] ? null : (object)aRow.EXPIRES;
        }
        Connection.Execute(C, 1);
      }
    }
    public void Update(Row aRow)
    {
      DoValidate(aRow);
      // Validation has already run, so even a row with no changes is validated before the write is
      // skipped.
      if (!aRow.IsRowModified()) return;
      StringBuilder SQL = new StringBuilder(@"UPDATE `SESSION` SET ");
      // A modified SESSION_ID is set to itself; it only selects the row, so changing the key
      // through Update does not rename the stored row.
      if (aRow.IsModified[ColIdx.SESSION_ID]) SQL.Append(@"`SESSION_ID`=@PSESSION_ID, ");
      if (aRow.IsModified[ColIdx.USER_ID]) SQL.Append(@"`USER_ID`=@PUSER_ID, ");
      if (aRow.IsModified[ColIdx.EXPIRES]) SQL.Append(@"`EXPIRES`=@PEXPIRES, ");
      SQL.Length -= 2;
      SQL.Append(@" where `SESSION_ID`=@PSESSION_ID");
      using (FbCommand C = Connection.PrepareQuery(SQL.ToString()))
      {
        {
          // Added unconditionally because the where clause always names @PSESSION_ID, even when
          // only USER_ID or EXPIRES changed.
          FbParameter P = C.Parameters.Add("@PSESSION_ID", FbDbType.VarChar);
          P.Value = aRow.IsNull[ColIdx.SESSION_ID] ? null : aRow.SESSION_ID;
        }
        if (aRow.IsModified[ColIdx.USER_ID])
        {
          FbParameter P = C.Parameters.Add("@PUSER_ID", FbDbType.Integer);
          P.Value = aRow.IsNull[ColIdx.USER_ID] ? null : (object)aRow.USER_ID;
        }
        if (aRow.IsModified[ColIdx.EXPIRES])
        {
          FbParameter P = C.Parameters.Add("@PEXPIRES", FbDbType.TimeStamp);
          P.Value = aRow.IsNull[ColIdx.EXPIRES] ? null : (object)aRow.EXPIRES;
        }
        Connection.Execute(C, 1);
      }
    }
    public override System.Collections.ArrayList AsArrayList()
    {
      System.Collections.ArrayList a = new System.Collections.ArrayList();
      // Drains from the reader's current position; rows already consumed by earlier Reads are not
      // included.
      for (Row aRow; null != (aRow = Read()); ) a.Add(aRow);
      return a;
    }
    public System.Collections.Hashtable AsHashtable()
    { return AsHashtable(ColIdx.SESSION_ID); }
    public System.Collections.Hashtable AsHashtable(ColIdx aColIdx)
    {
      System.Collections.Hashtable a = new System.Collections.Hashtable();
      // Hashtable.Add throws on a duplicate key, so the chosen column must be unique across the
      // rows read. Keys are boxed column values, and a null column contributes its default.
      for (Row aRow; null != (aRow = Read()); ) a.Add(aRow[aColIdx], aRow);
      return a;
    }
    public class Row : ADOPlus.Reader.Row
    {
      public static int[] FieldSize;
      /// <summary>
      /// Only SESSION_ID gets a limit (16); the other entries stay 0 and no setter checks them.
      /// </summary>
      static Row() { FieldSize = new int[3]; FieldSize[(int)ColIdx.SESSION_ID] = 16; }
      protected Row.ColBitArray _IsNull;
      public Row.ColBitArray IsNull
      { get { return _IsNull; } }
      protected Row.ColBitArray _IsModified;
      public Row.ColBitArray IsModified
      { get { return _IsModified; } }
      public Row()
      {
        // IsNull is bound to this row and starts all true, so a new row reads as all-null until
        // fields are set.
        _IsNull = new Row.ColBitArray(this, 3);
        _IsNull.Reset(true);
        _IsModified = new Row.ColBitArray(null, 3);
      }
      public Row(FbDataReader pReader) : this()
      {
        _IsNull[ColIdx.SESSION_ID] = pReader.IsDBNull(0);
        if (!_IsNull[ColIdx.SESSION_ID]) SESSION_ID = (string)pReader[0];
        _IsNull[ColIdx.USER_ID] = pReader.IsDBNull(1);
        if (!_IsNull[ColIdx.USER_ID]) USER_ID = (int)pReader[1];
        _IsNull[ColIdx.EXPIRES] = pReader.IsDBNull(2);
        if (!_IsNull[ColIdx.EXPIRES]) EXPIRES = (DateTime)pReader[2];
        // Filling the fields above sets modified bits through the setters and the IsNull indexer;
        // clearing them here makes a freshly read row count as unmodified.
        _IsModified.Reset(false);
      }
      public bool IsRowModified() { return !_IsModified.AreAll(false); }
      public string Key { get { return SESSION_ID; } set { SESSION_ID = value; } }
      private string _SESSION_ID = "";
      public string SESSION_ID
      {
        get { return _SESSION_ID; }
        set
        {
          // The length check runs before any change, so a 17-character value raises and leaves the
          // row untouched.
          exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.SESSION_ID],
            "Value exceeds maximum length.\n" +
            "Reader: " + "SESSION" + "\n" +
            "Column: " + "SESSION_ID" + "\n" +
            "Value: " + value + "\n"
          );
          // The write also happens when the column is null, so assigning "" to a null column
          // clears the null bit and marks it modified, even though "" equals the default.
          if (_SESSION_ID != value || _IsNull[ColIdx.SESSION_ID])
          { _SESSION_ID = value; _IsNull[ColIdx.SESSION_ID] = false; _IsModified[ColIdx.SESSION_ID] = true; }
        }
      }
      private int _USER_ID = 0;
      public int USER_ID
      {
        get { return _USER_ID; }
        set
        {
          if (_USER_ID != value || _IsNull[ColIdx.USER_ID])
          { _USER_ID = value; _IsNull[ColIdx.USER_ID] = false; _IsModified[ColIdx.USER_ID] = true; }
        }
      }
      private DateTime _EXPIRES = DateTime.MinValue;
      public DateTime EXPIRES
      {
        get { return _EXPIRES; }
        set
        {
          if (_EXPIRES != value || _IsNull[ColIdx.EXPIRES])
          { _EXPIRES = value; _IsNull[ColIdx.EXPIRES] = false; _IsModified[ColIdx.EXPIRES] = true; }
        }
      }
      /// <summary>
      /// Restores the field default; ColBitArray calls this when a null bit is turned on, so a
      /// nulled column reads as "", 0 or MinValue.
      /// </summary>
      protected void Reset(ColIdx aColIdx)
      { switch (aColIdx)
        {
          case ColIdx.SESSION_ID: _SESSION_ID = ""; break;
          case ColIdx.USER_ID: _USER_ID = 0; break;
          case ColIdx.EXPIRES: _EXPIRES = DateTime.MinValue; break;
        } }
      /// <summary>
      /// The getters ignore IsNull, so a null column returns its default here, not null.
      /// </summary>
      public object this[ColIdx aColIdx]
      {
        get
        { switch (aColIdx)
          {
            case ColIdx.SESSION_ID: return SESSION_ID;
            case ColIdx.USER_ID: return USER_ID;
            case ColIdx.EXPIRES: return EXPIRES;
            default: exception.e.Throw("Unknown column."); break; /* never here */
          }
          return null; 
        }
      }
      public class ColBitArray : Torrerix.Core.BoolArray
      {
        /// <summary>
        /// The row-bound instance (_Row set) is IsNull; IsModified is built with null so flipping a
        /// modified bit never recurses into a reset or another modified flag.
        /// </summary>
        public ColBitArray(Row aRow, int aSize) : base(aSize) { this._Row = aRow; }
        public bool this[ColIdx aCol]
        {
          get { return this._BitArray[(int)aCol]; }
          // Acts only on a real change. On the row-bound IsNull array, setting true first resets
          // the field, and either direction marks the column modified. For example,
          // IsNull[USER_ID] = true makes USER_ID 0 and sets IsModified[USER_ID].
          set { if (this._BitArray[(int)aCol] != value)
            { if (this._Row != null)
              { if (value) _Row.Reset(aCol);
                _Row.IsModified[aCol] = true;
              }
              _BitArray[(int)aCol] = value;
            } 
          }
        }
        private Row _Row;
      }
    }
    /// <summary>
    /// The values 0, 1 and 2 index FieldSize and both bit arrays, and match the reader ordinals.
    /// </summary>
    public enum ColIdx
    {
      SESSION_ID, USER_ID, EXPIRES
    }
  }
}
