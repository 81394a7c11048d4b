/*
 * Maps rows of the PROJECTHASDEVELOPER table to typed Row objects and writes them back through
 * Firebird commands. Reading goes through the base reader's Next, which calls CreateCurrentRow;
 * that builds a Row from the data reader and validates it before Read returns it. Each Row keeps
 * its four column values plus two bit arrays: one records which columns are null, the other which
 * changed. Insert and Update read those arrays to name and bind only the changed columns, and
 * ByKey runs SelectByKey before Read.
 */
using System;
using System.Collections;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using Torrerix.Core;
using ADOPlus;

namespace ADOPlusGen {

  public class PROJECTHASDEVELOPERBase : ADOPlus.TableReader {

    protected PROJECTHASDEVELOPERBase(DBConnection aConnection) : base(aConnection) {}

    public override String KeyFieldName {
      get { return "PROJECTHASDEV_ID"; }
    }

    public override String EntityName {
      get { return "PROJECTHASDEVELOPER"; }
    }

    #region Validate the Table

    /// <summary>
    /// Drains the result set. Each row passes through CreateCurrentRow and DoValidate, so the first
    /// row that fails Validate stops the loop with an exception.
    /// </summary>
    public void Verify(DBConnection aDB) {
      while (Read() != null) ;
    }

    #endregion

    #region ByKey
    /// <summary>
    /// Static call to the function ByKey
    /// </summary>
    public static PROJECTHASDEVELOPERBase.Row RowByKey(DBConnection aConnection, int aKeyValue) {
      // The reader is disposed once ByKey returns, but the returned Row stays usable because its
      // constructor copied every column into its own fields.
      using (PROJECTHASDEVELOPERBase R = new PROJECTHASDEVELOPERBase(aConnection))
        return R.ByKey(aKeyValue);
    }
    
    /// <summary>
    /// Overload of table static call by key with mustExist flag added.
    /// </summary>
    public static PROJECTHASDEVELOPERBase.Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist) {
      using (PROJECTHASDEVELOPERBase R = new PROJECTHASDEVELOPERBase(aConnection))
        return R.ByKey(aKeyValue, aMustExist);
    }
    
    /// <summary>
    /// Creates a SQL SELECT statement to filter the Table by the supplied key value and return the single matching row.
    /// </summary>
    public PROJECTHASDEVELOPERBase.Row ByKey(int aKeyValue) {    
      SelectByKey(aKeyValue);
      return Read();
    }

    /// <summary>
    /// Overload of ByKey to throw an exception if the row does not exist.
    /// </summary>
    public PROJECTHASDEVELOPERBase.Row ByKey(int aKeyValue, bool aMustExist) {
      // With aMustExist set, the message uses the runtime type name, so a subclass reports its own
      // name, e.g. key 5 gives "(5) <type name> not found".
      return aMustExist ? ByKey(aKeyValue, this.GetType().Name + " not found") : ByKey(aKeyValue);
    }

    /// <summary>
    /// Overload of ByKey to assign a message on key not found
    /// </summary>
    public PROJECTHASDEVELOPERBase.Row ByKey(int aKeyValue, String aMsg) {
      SelectByKey(aKeyValue);
      PROJECTHASDEVELOPERBase.Row R = Read();
      exception.e.IfNull(R, "(" + aKeyValue + ") " + aMsg);
      return R;
    }
    #endregion

    /// <summary>
    /// Adds the table name and the row's key to a validation failure's message, then raises it
    /// again through exception.e.Throw. Any other exception passes through untouched.
    /// </summary>
    protected void DoValidate(PROJECTHASDEVELOPERBase.Row aRow) {
      try {
        Validate(aRow);
      }
      catch (EFailedRowValidation x) {
        exception.e.Throw(x.Message + "\n" 
          + "PROJECTHASDEVELOPER (" + aRow.Key + ")\n");
      }
    }

    /// <summary>
    /// Empty hook that subclasses override. DoValidate calls it for every row read, inserted or
    /// updated.
    /// </summary>
    public virtual void Validate(PROJECTHASDEVELOPERBase.Row aRow) {
    }

    #region New Functions

    #region Reading Functions

    protected override String FieldList {
      // The column order must match the ordinals 0 to 3 that the Row(FbDataReader) constructor
      // reads by position.
      get { return "\"PROJECTHASDEV_ID\", \"DEVELOPER_ID\", \"PROJECT_ID\", \"ISPROJECTADMIN\""; }
    }

    protected override void CreateCurrentRow() { 
      PROJECTHASDEVELOPERBase.Row R = new PROJECTHASDEVELOPERBase.Row(_Reader);
      // Validation happens before _CurrentRow is assigned, so a row that fails never becomes the
      // current row.
      DoValidate(R);
      _CurrentRow = R;
    }
  
    /// <summary>
    /// The loops in this class stop when this returns null.
    /// </summary>
    public PROJECTHASDEVELOPERBase.Row Read() {
      base.Next();
      return (PROJECTHASDEVELOPERBase.Row)_CurrentRow;
    }
  
    #endregion
    #region Write Methods

    public void Insert(PROJECTHASDEVELOPERBase.Row aRow) {
      DoValidate(aRow);
      // Only columns flagged as modified are named. For example, if only DEVELOPER_ID and
      // PROJECT_ID were set, this builds INSERT INTO `PROJECTHASDEVELOPER` (`DEVELOPER_ID`,
      // `PROJECT_ID`) VALUES (@PDEVELOPER_ID, @PPROJECT_ID).
      StringBuilder SB = new StringBuilder("INSERT INTO `PROJECTHASDEVELOPER` (");
      if (aRow.IsModified[ColIdx.PROJECTHASDEV_ID])
        SB.Append("`PROJECTHASDEV_ID`, ");
      if (aRow.IsModified[ColIdx.DEVELOPER_ID])
        SB.Append("`DEVELOPER_ID`, ");
      if (aRow.IsModified[ColIdx.PROJECT_ID])
        SB.Append("`PROJECT_ID`, ");
      if (aRow.IsModified[ColIdx.ISPROJECTADMIN])
        SB.Append("`ISPROJECTADMIN`, ");
      // Removes the trailing ", " left by the last appended column.
      SB.Length -= 2;
      SB.Append(") VALUES (");
      if (aRow.IsModified[ColIdx.PROJECTHASDEV_ID]) 
        SB.Append("@PPROJECTHASDEV_ID, ");
      if (aRow.IsModified[ColIdx.DEVELOPER_ID]) 
        SB.Append("@PDEVELOPER_ID, ");
      if (aRow.IsModified[ColIdx.PROJECT_ID]) 
        SB.Append("@PPROJECT_ID, ");
      if (aRow.IsModified[ColIdx.ISPROJECTADMIN]) 
        SB.Append("@PISPROJECTADMIN, ");
      SB.Length -= 2;
      SB.Append(")");
      using (FbCommand Query = Connection.PrepareQuery(SB.ToString())) {
        {
          // Parameters are added under the same IsModified tests used for the placeholders, so
          // every named parameter has a matching placeholder.
          if (aRow.IsModified[ColIdx.PROJECTHASDEV_ID]) {
            FbParameter Param = Query.Parameters.Add("@PPROJECTHASDEV_ID", FbDbType.Integer);
            if (aRow.IsNull[ColIdx.PROJECTHASDEV_ID])
              Param.Value = null;
            else Param.Value = aRow.PROJECTHASDEV_ID;
          }
          if (aRow.IsModified[ColIdx.DEVELOPER_ID]) {
            FbParameter Param = Query.Parameters.Add("@PDEVELOPER_ID", FbDbType.Integer);
            // The (object) cast gives the conditional a common type, because int and null have
            // none. The string columns need no cast.
            Param.Value = aRow.IsNull[ColIdx.DEVELOPER_ID] ? null : (object)aRow.DEVELOPER_ID;
          }
          if (aRow.IsModified[ColIdx.PROJECT_ID]) {
            FbParameter Param = Query.Parameters.Add("@PPROJECT_ID", FbDbType.Integer);
            if (aRow.IsNull[ColIdx.PROJECT_ID])
              Param.Value = null;
            else Param.Value = aRow.PROJECT_ID;
          }
          if (aRow.IsModified[ColIdx.ISPROJECTADMIN]) {
            FbParameter Param = Query.Parameters.Add("@PISPROJECTADMIN", FbDbType.VarChar);
            Param.Value = aRow.IsNull[ColIdx.ISPROJECTADMIN] ? null : aRow.ISPROJECTADMIN;
          }
        }
        Connection.Execute(Query, 1);
      }
    }
  
    public void Update(PROJECTHASDEVELOPERBase.Row aRow) {
      DoValidate(aRow);
      // Validation runs before this check, so even an unchanged row is validated. When nothing is
      // modified, no SQL is sent.
      if (!aRow.IsRowModified())
        return;
      StringBuilder SB = new StringBuilder("UPDATE `PROJECTHASDEVELOPER` SET ");
      if (aRow.IsModified[ColIdx.PROJECTHASDEV_ID])
        SB.Append("`PROJECTHASDEV_ID`=@PPROJECTHASDEV_ID, ");
      if (aRow.IsModified[ColIdx.DEVELOPER_ID])
        SB.Append("`DEVELOPER_ID`=@PDEVELOPER_ID, ");
      if (aRow.IsModified[ColIdx.PROJECT_ID])
        SB.Append("`PROJECT_ID`=@PPROJECT_ID, ");
      if (aRow.IsModified[ColIdx.ISPROJECTADMIN])
        SB.Append("`ISPROJECTADMIN`=@PISPROJECTADMIN, ");

      SB.Length -= 2;
      // For example, with only ISPROJECTADMIN modified and key 7, the statement is UPDATE
      // `PROJECTHASDEVELOPER` SET `ISPROJECTADMIN`=@PISPROJECTADMIN where `PROJECTHASDEV_ID`=7.
      SB.Append(" where `PROJECTHASDEV_ID`=" + aRow.PROJECTHASDEV_ID.ToString());
      using (FbCommand Query = Connection.PrepareQuery(SB.ToString())) {
        if (aRow.IsModified[ColIdx.PROJECTHASDEV_ID]) {
          FbParameter Param = Query.Parameters.Add("@PPROJECTHASDEV_ID", FbDbType.Integer);
          if (aRow.IsNull[ColIdx.PROJECTHASDEV_ID])
            Param.Value = null;
          else Param.Value = aRow.PROJECTHASDEV_ID;
        }
        if (aRow.IsModified[ColIdx.DEVELOPER_ID]) {
          FbParameter Param = Query.Parameters.Add("@PDEVELOPER_ID", FbDbType.Integer);
          if (aRow.IsNull[ColIdx.DEVELOPER_ID])
            Param.Value = null;
          else Param.Value = aRow.DEVELOPER_ID;
        }
        if (aRow.IsModified[ColIdx.PROJECT_ID]) {
          FbParameter Param = Query.Parameters.Add("@PPROJECT_ID", FbDbType.Integer);
          Param.Value = aRow.IsNull[ColIdx.PROJECT_ID] ? null : (object)aRow.PROJECT_ID;
        }
        if (aRow.IsModified[ColIdx.ISPROJECTADMIN]) {
          FbParameter Param = Query.Parameters.Add("@PISPROJECTADMIN", FbDbType.VarChar);
          Param.Value = aRow.IsNull[ColIdx.ISPROJECTADMIN] ? null : aRow.ISPROJECTADMIN;
        }
        Connection.Execute(Query, 1);
      }
    }
  
    #endregion
    #region Helper Methods

    public override ArrayList AsArrayList() {
      ArrayList RowList = new ArrayList();
      PROJECTHASDEVELOPERBase.Row R;
      while ((R = Read()) != null)
        RowList.Add(R);
      return RowList;
    }

    /// <summary>
    /// Keys each row by its PROJECTHASDEV_ID value.
    /// </summary>
    public Hashtable AsHashtable() {
      return AsHashtable(ColIdx.PROJECTHASDEV_ID);
    }

    public Hashtable AsHashtable(ColIdx aColIdx) {
      Hashtable RowList = new Hashtable();
      PROJECTHASDEVELOPERBase.Row R;
      // Hashtable.Add throws ArgumentException on a duplicate key. Keying by a non-unique column
      // such as DEVELOPER_ID fails as soon as two rows share a value.
      while ((R = Read()) != null)
        RowList.Add(R[aColIdx], R);
      return RowList;
    }

    #endregion

    #region The Row

    /// <summary>
    /// Each member's position is used as the bit index in IsNull and IsModified, and as the reader
    /// ordinal in Row(FbDataReader).
    /// </summary>
    public enum ColIdx { PROJECTHASDEV_ID, DEVELOPER_ID, PROJECT_ID, ISPROJECTADMIN }
    
    public class Row : Reader.Row {

      /// <summary>
      /// Maximum lengths, indexed by ColIdx. Only ISPROJECTADMIN gets a value, 1, and only the
      /// ISPROJECTADMIN setter checks it.
      /// </summary>
      public static int[] FieldSize = new int[4];

      static Row() {
      FieldSize[(int)ColIdx.ISPROJECTADMIN] = 1;
}

      /// <summary>
      /// A bit array that can notify its owning Row. Row passes itself for IsNull and null for
      /// IsModified, so only changes to null flags have side effects.
      /// </summary>
      public class ColBitArray : BoolArray {
        private Row    _Row;
        public ColBitArray(Row aRow, int aSize) : base(aSize) {
          _Row = aRow;
        }

        public new bool this [ColIdx aCol] {
          get {
            return this._BitArray[(int)aCol];
          }
          set {
            // Nothing happens unless the bit actually changes. Marking a column null resets its
            // field to the default and flags it modified, so Insert and Update then bind a null
            // for it.
            if (_BitArray[(int)aCol] != value) {
              if (_Row != null) {
                if (value == true)
                  _Row.Reset(aCol);
                _Row.IsModified[aCol] = true;
              }
              _BitArray[(int)aCol] = value;
            }
          }
        }
      }

      protected ColBitArray _IsNull;
      protected ColBitArray _IsModified;

      public ColBitArray IsNull {
        get { return _IsNull; }
      }

      public ColBitArray IsModified {
        get { return _IsModified; }
      }

      private int  _PROJECTHASDEV_ID = 0;
      private int  _DEVELOPER_ID = 0;
      private int  _PROJECT_ID = 0;
      private String _ISPROJECTADMIN = "";

      public Row() {
        {
          _IsNull = new ColBitArray(this, 4);
          _IsNull.Reset(true);
          _IsModified = new ColBitArray(null, 4);
        }
      }

      /// <summary>
      /// Each column's null flag is set from the reader, and a non-null value is assigned through
      /// its property setter.
      /// </summary>
      public Row(FbDataReader pReader) : this() {
        {
          ColBitArray IN = _IsNull;
          IN[ColIdx.PROJECTHASDEV_ID] = pReader.IsDBNull(0);
          if (!IN[ColIdx.PROJECTHASDEV_ID])
            PROJECTHASDEV_ID = (int)pReader[0];
          IN[ColIdx.DEVELOPER_ID] = pReader.IsDBNull(1);
          if (!IN[ColIdx.DEVELOPER_ID])
            DEVELOPER_ID = (int)pReader[1];
          IN[ColIdx.PROJECT_ID] = pReader.IsDBNull(2);
          if (!IN[ColIdx.PROJECT_ID])
            PROJECT_ID = (int)pReader[2];
          IN[ColIdx.ISPROJECTADMIN] = pReader.IsDBNull(3);
          if (!IN[ColIdx.ISPROJECTADMIN])
            ISPROJECTADMIN = (String)pReader[3];
        };
        // The setters above also raise modification flags. This resets them so that IsRowModified
        // reflects only changes made after loading.
        _IsModified.Reset(false);
      }

      public bool IsRowModified() {
        return !_IsModified.AreAll(false);
      }

      public int Key {
        get { return PROJECTHASDEV_ID; }
        set { PROJECTHASDEV_ID = value; }
      }

      

      public int PROJECTHASDEV_ID {
        get { return _PROJECTHASDEV_ID; }
        set {
          // The null test makes assigning the default value still count as a change on a null
          // column. For example, setting 0 on a fresh row clears the null flag and marks the
          // column modified.
          if (_PROJECTHASDEV_ID != value || _IsNull[ColIdx.PROJECTHASDEV_ID] == true) {
            _PROJECTHASDEV_ID = value;
            // Clearing the null flag through the ColBitArray indexer also flags the column as
            // modified.
            _IsNull[ColIdx.PROJECTHASDEV_ID] = false;
            _IsModified[ColIdx.PROJECTHASDEV_ID] = true;
          }
        }
      }

      public int DEVELOPER_ID {
        get { return _DEVELOPER_ID; }
        set {
          if (_DEVELOPER_ID != value || _IsNull[ColIdx.DEVELOPER_ID] == true) {
            _DEVELOPER_ID = value;
            _IsNull[ColIdx.DEVELOPER_ID] = false;
            _IsModified[ColIdx.DEVELOPER_ID] = true;
          }
        }
      }

      public int PROJECT_ID {
        get { return _PROJECT_ID; }
        set {
          if (_PROJECT_ID != value || _IsNull[ColIdx.PROJECT_ID] == true) {
            _PROJECT_ID = value;
            _IsNull[ColIdx.PROJECT_ID] = false;
            _IsModified[ColIdx.PROJECT_ID] = true;
          }
        }
      }

      public String ISPROJECTADMIN {
        get { return _ISPROJECTADMIN; }
        set {
          // The length is checked before any state changes. "Y" is accepted, while "YES" (length 3
          // > 1) is rejected. A null value fails at value.Length.
          exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ISPROJECTADMIN],
            "Value exceeds maximum length.\n"
            + "Reader: PROJECTHASDEVELOPER\n"
            + "Column: ISPROJECTADMIN\n"
            + "Value: " + value + "\n"
          );
          if (_ISPROJECTADMIN != value || _IsNull[ColIdx.ISPROJECTADMIN] == true) {
            _ISPROJECTADMIN = value;
            _IsNull[ColIdx.ISPROJECTADMIN] = false;
            _IsModified[ColIdx.ISPROJECTADMIN] = true;
          }
        }
      }

      /// <summary>
      /// Restores a column's field to its initial default. The IsNull array calls this when a
      /// column becomes null.
      /// </summary>
      protected void Reset(ColIdx aColIdx) {
        switch (aColIdx) {
                                                        case ColIdx.PROJECTHASDEV_ID:
                _PROJECTHASDEV_ID = 0;
              break;

                                                                  case ColIdx.PROJECT_ID:
                _PROJECT_ID = 0;
              break;

                                                                  case ColIdx.DEVELOPER_ID:
                _DEVELOPER_ID = 0;
              break;

                                                                  case ColIdx.ISPROJECTADMIN:
                _ISPROJECTADMIN = "";
              break;

        }
      }

      /// <summary>
      /// Returns the column value boxed as object. AsHashtable uses it to pick the key column.
      /// </summary>
      public object this[ColIdx aColIdx] {
        get {
          switch (aColIdx) {        
            case ColIdx.PROJECTHASDEV_ID:    return PROJECTHASDEV_ID;
            case ColIdx.PROJECT_ID:    return PROJECT_ID;
            case ColIdx.DEVELOPER_ID:    return DEVELOPER_ID;
            case ColIdx.ISPROJECTADMIN:    return ISPROJECTADMIN;
          }
          exception.e.Throw("Unknown column.");
          // Reached only if exception.e.Throw returns. It satisfies the compiler's rule that the
          // getter must return a value on every path.
          return null;
        }
      }

    }    // End Row class

    #endregion


    #endregion

  }    // PROJECTHASDEVELOPERBase Class

}
