/*
 * Maps the DEPLOY table to typed rows. A reader selects rows by key and builds each Row from a
 * Firebird data reader by column position. It writes rows back with INSERT and UPDATE statements
 * built only from columns whose modified flag is set. Every row passes DoValidate when it is read,
 * inserted or updated, so an override of Validate sees all three paths. Row keeps two 14-slot flag
 * arrays, IsNull and IsModified, indexed by ColIdx, and its property setters and the IsNull
 * indexer keep them in step with the backing fields.
 */
using System.Collections;
using System.Text;
using Torrerix.Core;
using ADOPlus;

namespace ADOPlusGen
{
  public partial class DEPLOYBase: TableReader
  {
    /// <summary>
    /// Protected, so outside code gets rows through the static RowByKey helpers or a derived class;
    /// the connection is handed on to TableReader.
    /// </summary>
    protected DEPLOYBase(DBConnection aConnection): base(aConnection){}

    /// <summary>
    /// Key column and table name are verbatim literals; the where clause in Update repeats
    /// DEPLOY_ID by hand, so renaming the key means changing both places.
    /// </summary>
    public override string KeyFieldName => @"DEPLOY_ID";
    public override string EntityName   => @"DEPLOY";

    /// <summary>
    /// Each Read builds a Row through CreateCurrentRow, which runs DoValidate, so the loop ends
    /// either at the first validation failure or when Read returns null.
    /// </summary>
    public void Verify(DBConnection aDB)
    { while(Read() != null); } // may throw exception

    /// <summary>
    /// Each static helper opens a short-lived reader in a using block, so it is disposed once the
    /// row is read; the returned Row holds copied values and no reference to the reader.
    /// </summary>
    public static new Row RowByKey(DBConnection aConnection, int aKeyValue)
    { using(DEPLOYBase DEPLOY = new DEPLOYBase(aConnection))  return DEPLOY.ByKey(aKeyValue); }
    public static new Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist)
    { using(DEPLOYBase DEPLOY = new DEPLOYBase(aConnection))
        return DEPLOY.ByKey(aKeyValue, aMustExist); }
    /// <summary>
    /// Selects by key, then reads the first matching row; that row has already passed validation in
    /// CreateCurrentRow before it is returned.
    /// </summary>
    public                           Row ByKey(int aKeyValue) // overload
    { SelectByKey(aKeyValue); return Read(); }
    /// <summary>
    /// GetType() gives the runtime type, so a derived class reports its own name. Example: for
    /// class DEPLOYBase and key 7 the message passed on is "(DEPLOYBase): 7 not found".
    /// </summary>
    public                           Row ByKey(int aKeyValue, bool aMustExist)
    { if(aMustExist) return ByKey(aKeyValue, "(" + this.GetType().Name + "): " + aKeyValue + " not found");
      return ByKey(aKeyValue); }
    /// <summary>
    /// Hands the read result to exception.e.IfNull with the message wrapped again, so with the
    /// example above the text becomes "((DEPLOYBase): 7 not found) (7)"; otherwise it returns
    /// _CurrentRow, the same Row that Read just gave.
    /// </summary>
    public                           Row ByKey(int aKeyValue, string aMsg)
    { SelectByKey(aKeyValue);
      exception.e.IfNull(Read(), "(" + aMsg + ") (" + aKeyValue + ")"); return(Row) this._CurrentRow; }

    /// <summary>
    /// This turns a row validation failure into an Torrerix.Core exception, adding the type name and
    /// the row key to the message.
    /// </summary>
    protected void DoValidate(Row aRow)
    {
      // Only EFailedRowValidation is rewrapped; any other exception from Validate passes through
      // unchanged. Example: a failure "bad type" on key 7 becomes "bad type\nDEPLOYBase (7)\n".
      try { Validate(aRow); } // can throw Torrerix.Core.EXCEPTION
      catch(EFailedRowValidation e) { exception.e.Throw(e.Message + "\n" + this.GetType().Name + " (" + aRow.Key + ")\n"); }
    }

    /// <summary>
    /// Does nothing here, so by default every row passes; an override is called for each row read,
    /// inserted or updated, and should throw EFailedRowValidation to get the type name and key
    /// added by DoValidate.
    /// </summary>
    public virtual void Validate(Row aRow)
    {
    }


    /// <summary>
    /// The 14 columns appear in ColIdx order; Row(FbDataReader) assigns reader column i to ColIdx
    /// i, so any reordering here must be matched in the enum and in FieldSize.
    /// </summary>
    protected override string FieldList => @"""DEPLOY_ID"", ""DEPLOY_TYPE"", ""PROJECT_ID"", ""DESCRIPTION"", ""DEPLOY_DEFAULT"", ""HTTPBASE"", ""FIELD1"", ""FIELD2"", ""FIELD3"", ""FIELD4"", ""FIELD5"", ""FIELD6"", ""OUTPUTTYPE"", ""DEPLOYSUPPORTFILES""";

    /// <summary>
    /// The Row is validated before it is stored, so a row that fails validation throws and never
    /// becomes _CurrentRow.
    /// </summary>
    protected override void CreateCurrentRow() { Row aCurrentRow = new Row(_Reader); DoValidate(aCurrentRow); this._CurrentRow = aCurrentRow; }

    /// <summary>
    /// Advances the underlying reader and returns the Row that CreateCurrentRow built; the loops in
    /// this class stop when this returns null.
    /// </summary>
    public         Row  Read() { Next(); return(Row) this._CurrentRow; }

    public         void Insert(Row aRow)
    {
      // Validation runs before any SQL is built, so a rejected row sends nothing to the database.
      DoValidate(aRow); StringBuilder lSQL = new StringBuilder(@"INSERT INTO `DEPLOY` (");

      // Only columns flagged modified are named; DEPLOY_ID is treated like every other column and
      // appears only when it was set.
      if(aRow.IsModified[ColIdx.DEPLOY_ID]) lSQL.Append("`DEPLOY_ID`, "); 
             
      if(aRow.IsModified[ColIdx.DEPLOY_TYPE]) lSQL.Append("`DEPLOY_TYPE`, "); 
      if(aRow.IsModified[ColIdx.PROJECT_ID]) lSQL.Append("`PROJECT_ID`, "); 
      if(aRow.IsModified[ColIdx.DESCRIPTION]) lSQL.Append("`DESCRIPTION`, "); 
      if(aRow.IsModified[ColIdx.DEPLOY_DEFAULT]) lSQL.Append("`DEPLOY_DEFAULT`, "); 
      if(aRow.IsModified[ColIdx.HTTPBASE]) lSQL.Append("`HTTPBASE`, "); 
      if(aRow.IsModified[ColIdx.FIELD1]) lSQL.Append("`FIELD1`, ");
      if(aRow.IsModified[ColIdx.FIELD2]) lSQL.Append("`FIELD2`, ");
      if(aRow.IsModified[ColIdx.FIELD3]) lSQL.Append("`FIELD3`, ");
      if(aRow.IsModified[ColIdx.FIELD4]) lSQL.Append("`FIELD4`, ");
      if(aRow.IsModified[ColIdx.FIELD5]) lSQL.Append("`FIELD5`, ");
      if(aRow.IsModified[ColIdx.FIELD6]) lSQL.Append("`FIELD6`, ");
      if(aRow.IsModified[ColIdx.OUTPUTTYPE]) lSQL.Append("`OUTPUTTYPE`, "); 
      if(aRow.IsModified[ColIdx.DEPLOYSUPPORTFILES]) lSQL.Append("`DEPLOYSUPPORTFILES`, "); 
      // Drops the trailing ", " of the last column name. Precondition: at least one column is
      // modified; with none, the cut removes " (" from the statement head instead.
      lSQL.Length = lSQL.Length - 2;
      lSQL.Append(") VALUES (");
      // Placeholders are appended in the same order and under the same tests as the column names,
      // so both lists stay aligned. Example: with only DEPLOY_TYPE and DESCRIPTION modified the
      // text is INSERT INTO `DEPLOY` (`DEPLOY_TYPE`, `DESCRIPTION`) VALUES (@PDEPLOY_TYPE,
      // @PDESCRIPTION).
      if(aRow.IsModified[ColIdx.DEPLOY_ID]) lSQL.Append("@PDEPLOY_ID, "); 
             
      if(aRow.IsModified[ColIdx.DEPLOY_TYPE]) lSQL.Append("@PDEPLOY_TYPE, "); 
      if(aRow.IsModified[ColIdx.PROJECT_ID]) lSQL.Append("@PPROJECT_ID, "); 
      if(aRow.IsModified[ColIdx.DESCRIPTION]) lSQL.Append("@PDESCRIPTION, "); 
      if(aRow.IsModified[ColIdx.DEPLOY_DEFAULT]) lSQL.Append("@PDEPLOY_DEFAULT, "); 
      if(aRow.IsModified[ColIdx.HTTPBASE]) lSQL.Append("@PHTTPBASE, "); 
      if(aRow.IsModified[ColIdx.FIELD1]) lSQL.Append("@PFIELD1, ");
      if(aRow.IsModified[ColIdx.FIELD2]) lSQL.Append("@PFIELD2, ");
      if(aRow.IsModified[ColIdx.FIELD3]) lSQL.Append("@PFIELD3, ");
      if(aRow.IsModified[ColIdx.FIELD4]) lSQL.Append("@PFIELD4, ");
      if(aRow.IsModified[ColIdx.FIELD5]) lSQL.Append("@PFIELD5, ");
      if(aRow.IsModified[ColIdx.FIELD6]) lSQL.Append("@PFIELD6, ");
      if(aRow.IsModified[ColIdx.OUTPUTTYPE]) lSQL.Append("@POUTPUTTYPE, ");
      if(aRow.IsModified[ColIdx.DEPLOYSUPPORTFILES]) lSQL.Append("@PDEPLOYSUPPORTFILES, ");
      lSQL.Length = lSQL.Length - 2;
      lSQL.Append(")");

      // prepare the SQL query
      using(FirebirdSql.Data.FirebirdClient.FbCommand lCmd = Connection.PrepareQuery(lSQL.ToString()))
        {
          // Each parameter is added under the same modified test as its placeholder, so every
          // placeholder gets exactly one value. A column flagged null sends null, and the (object)
          // cast lets the conditional mix null with a boxed int.
          if(aRow.IsModified[ColIdx.DEPLOY_ID]) lCmd.Parameters.Add("@PDEPLOY_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEPLOY_ID] ? null : (object)aRow.DEPLOY_ID;
      
          if(aRow.IsModified[ColIdx.DEPLOY_TYPE]) { lCmd.Parameters.Add("@PDEPLOY_TYPE", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEPLOY_TYPE] ? null : (object)aRow.DEPLOY_TYPE; }
          if(aRow.IsModified[ColIdx.PROJECT_ID]) lCmd.Parameters.Add("@PPROJECT_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = (aRow.IsNull[ColIdx.PROJECT_ID] ? null : (object)aRow.PROJECT_ID);
          // String columns need no cast, since a string expression already accepts null in the
          // conditional.
          if(aRow.IsModified[ColIdx.DESCRIPTION]) lCmd.Parameters.Add("@PDESCRIPTION", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = (aRow.IsNull[ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION);
          if(aRow.IsModified[ColIdx.DEPLOY_DEFAULT]) lCmd.Parameters.Add("@PDEPLOY_DEFAULT", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = (aRow.IsNull[ColIdx.DEPLOY_DEFAULT] ? null : aRow.DEPLOY_DEFAULT);
          if(aRow.IsModified[ColIdx.HTTPBASE]) lCmd.Parameters.Add("@PHTTPBASE", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = (aRow.IsNull[ColIdx.HTTPBASE] ? null : aRow.HTTPBASE);
          if(aRow.IsModified[ColIdx.FIELD1]) lCmd.Parameters.Add("@PFIELD1", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD1] ? null : aRow.FIELD1;
          if(aRow.IsModified[ColIdx.FIELD2]) lCmd.Parameters.Add("@PFIELD2", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD2] ? null : aRow.FIELD2;
          if(aRow.IsModified[ColIdx.FIELD3]) lCmd.Parameters.Add("@PFIELD3", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD3] ? null : aRow.FIELD3;
          if(aRow.IsModified[ColIdx.FIELD4]) lCmd.Parameters.Add("@PFIELD4", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD4] ? null : aRow.FIELD4;
          if(aRow.IsModified[ColIdx.FIELD5]) lCmd.Parameters.Add("@PFIELD5", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD5] ? null : aRow.FIELD5;
          if(aRow.IsModified[ColIdx.FIELD6]) lCmd.Parameters.Add("@PFIELD6", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD6] ? null : aRow.FIELD6;
          if(aRow.IsModified[ColIdx.OUTPUTTYPE]) { lCmd.Parameters.Add("@POUTPUTTYPE", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.OUTPUTTYPE] ? null : (object)aRow.OUTPUTTYPE; }
          if(aRow.IsModified[ColIdx.DEPLOYSUPPORTFILES]) lCmd.Parameters.Add("@PDEPLOYSUPPORTFILES", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.DEPLOYSUPPORTFILES] ? null : aRow.DEPLOYSUPPORTFILES;

          Connection.Execute(lCmd, 1); // execute the query
        }
    }


    public void Update(Row aRow)
    {
      // Validation runs even when nothing changed, so an unchanged row that fails validation still
      // throws.
      DoValidate(aRow);
      // This early return also guarantees at least one SET clause, so the trim of the trailing ",
      // " below always removes a separator.
      if(!aRow.IsRowModified()) return;// nothing to update

      StringBuilder lSQL = new StringBuilder(@"UPDATE `DEPLOY` SET ");

      // A modified DEPLOY_ID is set to itself, because the row is located by its current key
      // value in the where clause.
      if(aRow.IsModified[ColIdx.DEPLOY_ID]) lSQL.Append("`DEPLOY_ID`=@PDEPLOY_ID, ");
      if(aRow.IsModified[ColIdx.DEPLOY_TYPE]) lSQL.Append("`DEPLOY_TYPE`=@PDEPLOY_TYPE, "); 
      if(aRow.IsModified[ColIdx.PROJECT_ID]) lSQL.Append("`PROJECT_ID`=@PPROJECT_ID, "); 
      if(aRow.IsModified[ColIdx.DESCRIPTION]) lSQL.Append("`DESCRIPTION`=@PDESCRIPTION, "); 
      if(aRow.IsModified[ColIdx.DEPLOY_DEFAULT]) lSQL.Append("`DEPLOY_DEFAULT`=@PDEPLOY_DEFAULT, "); 
      if(aRow.IsModified[ColIdx.HTTPBASE]) lSQL.Append("`HTTPBASE`=@PHTTPBASE, "); 
      if(aRow.IsModified[ColIdx.FIELD1]) lSQL.Append("`FIELD1`=@PFIELD1, ");
      if(aRow.IsModified[ColIdx.FIELD2]) lSQL.Append("`FIELD2`=@PFIELD2, ");
      if(aRow.IsModified[ColIdx.FIELD3]) lSQL.Append("`FIELD3`=@PFIELD3, ");
      if(aRow.IsModified[ColIdx.FIELD4]) lSQL.Append("`FIELD4`=@PFIELD4, ");
      if(aRow.IsModified[ColIdx.FIELD5]) lSQL.Append("`FIELD5`=@PFIELD5, ");
      if(aRow.IsModified[ColIdx.FIELD6]) lSQL.Append("`FIELD6`=@PFIELD6, ");
      if(aRow.IsModified[ColIdx.OUTPUTTYPE]) lSQL.Append("`OUTPUTTYPE`=@POUTPUTTYPE, "); 
      if(aRow.IsModified[ColIdx.DEPLOYSUPPORTFILES]) lSQL.Append("`DEPLOYSUPPORTFILES`=@PDEPLOYSUPPORTFILES, "); 
      // Removes the last ", ". Example: with only DESCRIPTION changed on key 7 the statement
      // becomes UPDATE `DEPLOY` SET `DESCRIPTION`=@PDESCRIPTION where `DEPLOY_ID`=7.
      lSQL.Length = lSQL.Length - 2;
      lSQL.Append(" where `DEPLOY_ID`=" + aRow.DEPLOY_ID.ToString());

      // prepare the SQL query
      using(FirebirdSql.Data.FirebirdClient.FbCommand lCmd = Connection.PrepareQuery(lSQL.ToString()))
        {
          // Parameters mirror the SET clauses one to one, under the same modified and null tests
          // as in Insert.
          if(aRow.IsModified[ColIdx.DEPLOY_ID]) lCmd.Parameters.Add("@PDEPLOY_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEPLOY_ID] ? null : (object)aRow.DEPLOY_ID;
          if(aRow.IsModified[ColIdx.DEPLOY_TYPE]) lCmd.Parameters.Add("@PDEPLOY_TYPE", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEPLOY_TYPE] ? null : (object)aRow.DEPLOY_TYPE;
          if(aRow.IsModified[ColIdx.PROJECT_ID]) lCmd.Parameters.Add("@PPROJECT_ID", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.PROJECT_ID] ? null : (object)aRow.PROJECT_ID;
          if(aRow.IsModified[ColIdx.DESCRIPTION]) lCmd.Parameters.Add("@PDESCRIPTION", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION;
          if(aRow.IsModified[ColIdx.DEPLOY_DEFAULT]) lCmd.Parameters.Add("@PDEPLOY_DEFAULT", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.DEPLOY_DEFAULT] ? null : aRow.DEPLOY_DEFAULT;
          if(aRow.IsModified[ColIdx.HTTPBASE]) lCmd.Parameters.Add("@PHTTPBASE", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.HTTPBASE] ? null : aRow.HTTPBASE;
          if(aRow.IsModified[ColIdx.FIELD1]) lCmd.Parameters.Add("@PFIELD1", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD1] ? null : aRow.FIELD1;
          if(aRow.IsModified[ColIdx.FIELD2]) lCmd.Parameters.Add("@PFIELD2", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD2] ? null : aRow.FIELD2;
          if(aRow.IsModified[ColIdx.FIELD3]) lCmd.Parameters.Add("@PFIELD3", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD3] ? null : aRow.FIELD3;
          if(aRow.IsModified[ColIdx.FIELD4]) lCmd.Parameters.Add("@PFIELD4", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD4] ? null : aRow.FIELD4;
          if(aRow.IsModified[ColIdx.FIELD5]) lCmd.Parameters.Add("@PFIELD5", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD5] ? null : aRow.FIELD5;
          if(aRow.IsModified[ColIdx.FIELD6]) lCmd.Parameters.Add("@PFIELD6", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.FIELD6] ? null : aRow.FIELD6;
          if(aRow.IsModified[ColIdx.OUTPUTTYPE]) lCmd.Parameters.Add("@POUTPUTTYPE", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = aRow.IsNull[ColIdx.OUTPUTTYPE] ? null : (object)aRow.OUTPUTTYPE;
          if(aRow.IsModified[ColIdx.DEPLOYSUPPORTFILES]) lCmd.Parameters.Add("@PDEPLOYSUPPORTFILES", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = aRow.IsNull[ColIdx.DEPLOYSUPPORTFILES] ? null : aRow.DEPLOYSUPPORTFILES;

          Connection.Execute(lCmd, 1);
        }
    }

    /// <summary>
    /// Collects every row from the current position on; rows already read are not included, and a
    /// validation failure aborts the whole list.
    /// </summary>
    public override ArrayList AsArrayList()
    { ArrayList aList = new ArrayList(); Row aRow; while((aRow = Read()) != null) aList.Add(aRow); return aList; }

    public Hashtable AsHashtable()
    { return AsHashtable(ColIdx.DEPLOY_ID); } // Overload

    /// <summary>
    /// Each row is stored under the boxed value of the given column. Hashtable.Add throws
    /// ArgumentException on a repeated key, so keying by a column that two rows share, such as
    /// DEPLOY_TYPE, aborts the read.
    /// </summary>
    public Hashtable AsHashtable(ColIdx aColIdx)
    { Hashtable aList = new Hashtable(); Row aRow; while((aRow = Read()) != null) aList.Add(aRow[aColIdx], aRow); return aList; }




    public partial class Row: ADOPlus.Reader.Row
    {
      /// <summary>
      /// Maximum string lengths indexed by ColIdx; a 0 entry belongs to an int column, whose setter
      /// does no length check. The array is static, so it is shared by every Row.
      /// </summary>
      public static int[] FieldSize = new int[]{0, 0, 0, 50, 1, 255, 0, 0, 0, 0, 0, 0, 0, 0, };
      /// <summary>
      /// Runs after the field initializer and overrides those entries: FIELD1 to FIELD6 become 255
      /// and DEPLOYSUPPORTFILES 1, so for example a 256-character FIELD3 is rejected by its setter.
      /// </summary>
      static Row() { FieldSize[(int)ColIdx.FIELD1] = 255; FieldSize[(int)ColIdx.FIELD2] = 255; FieldSize[(int)ColIdx.FIELD3] = 255; FieldSize[(int)ColIdx.FIELD4] = 255; FieldSize[(int)ColIdx.FIELD5] = 255; FieldSize[(int)ColIdx.FIELD6] = 255; FieldSize[(int)ColIdx.DEPLOYSUPPORTFILES] = 1; }
      /// <summary>
      /// IsNull is bound to this row, so flipping a flag through its indexer also resets or marks
      /// the column (see ColBitArray).
      /// </summary>
      protected ColBitArray _IsNull;       public ColBitArray IsNull     { get { return _IsNull;     } }
      /// <summary>
      /// IsModified has no row, so its indexer only stores the bit; this keeps ColBitArray from
      /// calling itself again when it marks a column modified.
      /// </summary>
      protected ColBitArray _IsModified;   public ColBitArray IsModified { get { return _IsModified; } }

      /// <summary>
      /// A new row starts with every column flagged null; assigning a property clears that column's
      /// flag.
      /// </summary>
      public    Row()                      { _IsNull     = new ColBitArray(this, 14); _IsNull.Reset(true);
                                             _IsModified = new ColBitArray(null, 14); }
      /// <summary>
      /// Fills the row from the reader's current record by position, then clears the modified flags
      /// so a freshly read row counts as unchanged.
      /// </summary>
      public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
      {
        for (int i = 0; i < pReader.FieldCount; ++i)
        {
          // The assignment both records nullness and tests it. A null column keeps its default
          // value and is skipped; a non-null one flips its flag from true to false, which marks it
          // modified until the reset below.
          if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
          switch ((ColIdx)i)
          {
            // Unboxing casts require the exact stored type, so a column returned as any other type
            // throws InvalidCastException. String values longer than FieldSize also throw from
            // their setters, even while reading.
            case ColIdx.DEPLOY_ID: DEPLOY_ID = (int)pReader[i]; break;
            case ColIdx.DEPLOY_TYPE: DEPLOY_TYPE = (int)pReader[i]; break;
            case ColIdx.PROJECT_ID: PROJECT_ID = (int)pReader[i]; break;
            case ColIdx.DESCRIPTION: DESCRIPTION = (string)pReader[i]; break;
            case ColIdx.DEPLOY_DEFAULT: DEPLOY_DEFAULT = (string)pReader[i]; break;
            case ColIdx.HTTPBASE: HTTPBASE = (string)pReader[i]; break;
            case ColIdx.FIELD1: FIELD1 = (string)pReader[i]; break;
            case ColIdx.FIELD2: FIELD2 = (string)pReader[i]; break;
            case ColIdx.FIELD3: FIELD3 = (string)pReader[i]; break;
            case ColIdx.FIELD4: FIELD4 = (string)pReader[i]; break;
            case ColIdx.FIELD5: FIELD5 = (string)pReader[i]; break;
            case ColIdx.FIELD6: FIELD6 = (string)pReader[i]; break;
            case ColIdx.OUTPUTTYPE: OUTPUTTYPE = (int)pReader[i]; break;
            case ColIdx.DEPLOYSUPPORTFILES: DEPLOYSUPPORTFILES = (string)pReader[i]; break;
          }
        }
        // Must stay last, since the IsNull flips and property setters above have marked columns
        // modified.
        _IsModified.Reset(false);
      }
      /// <summary>
      /// True when any column's flag is set; Update uses it to skip the database entirely.
      /// </summary>
      public bool IsRowModified()          { return !_IsModified.AreAll(false); }

      /// <summary>
      /// Alias for DEPLOY_ID; setting it goes through that setter, so it marks the key modified and
      /// non-null.
      /// </summary>
      public             int     Key                      { get { return DEPLOY_ID; } set { DEPLOY_ID = value; } }

      private            int     _DEPLOY_ID              = 0;
      public             int     DEPLOY_ID                { get { return _DEPLOY_ID; }
        // The write happens when the value differs or the column is null. Assigning 0 to a null
        // column still clears null and marks it modified; assigning the same non-null value
        // changes nothing.
        set { if(_DEPLOY_ID != value || _IsNull[ColIdx.DEPLOY_ID])
                { _DEPLOY_ID = value; _IsNull[ColIdx.DEPLOY_ID] = false; _IsModified[ColIdx.DEPLOY_ID] = true; }
            }
      }

      private            int     _DEPLOY_TYPE            = 0;
      public             int     DEPLOY_TYPE              { get { return _DEPLOY_TYPE; }
        set { if(_DEPLOY_TYPE != value || _IsNull[ColIdx.DEPLOY_TYPE])
                { _DEPLOY_TYPE = value; _IsNull[ColIdx.DEPLOY_TYPE] = false; _IsModified[ColIdx.DEPLOY_TYPE] = true; }
            }
      }

      private            int     _PROJECT_ID             = 0;
      public             int     PROJECT_ID               { get { return _PROJECT_ID; }
        set { if(_PROJECT_ID != value || _IsNull[ColIdx.PROJECT_ID])
                { _PROJECT_ID = value; _IsNull[ColIdx.PROJECT_ID] = false; _IsModified[ColIdx.PROJECT_ID] = true; }
            }
      }

      private            string  _DESCRIPTION            = "";
      public             string  DESCRIPTION              { get { return _DESCRIPTION; }
        // A null string throws from value.Length before anything changes, so a column is made null
        // through IsNull rather than by assigning null. Example: with FieldSize 50, 51 characters
        // are rejected and 50 accepted.
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.DESCRIPTION], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: DESCRIPTION\nValue: " + value + "\n");
              if(_DESCRIPTION != value || _IsNull[ColIdx.DESCRIPTION]) { _DESCRIPTION = value; _IsNull[ColIdx.DESCRIPTION] = false; _IsModified[ColIdx.DESCRIPTION] = true; }
            }
      }

      private            string  _DEPLOY_DEFAULT         = "";
      public             string  DEPLOY_DEFAULT           { get { return _DEPLOY_DEFAULT; }
        // DEPLOY_DEFAULT allows one character, so only "" and single-character strings are
        // accepted.
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.DEPLOY_DEFAULT], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: DEPLOY_DEFAULT\nValue: " + value + "\n");
              if(_DEPLOY_DEFAULT != value || _IsNull[ColIdx.DEPLOY_DEFAULT]) { _DEPLOY_DEFAULT = value; _IsNull[ColIdx.DEPLOY_DEFAULT] = false; _IsModified[ColIdx.DEPLOY_DEFAULT] = true; }
            }
      }

      private            string  _HTTPBASE               = "";
      public             string  HTTPBASE                 { get { return _HTTPBASE; }
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.HTTPBASE], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: HTTPBASE\nValue: " + value + "\n");
              if(_HTTPBASE != value || _IsNull[ColIdx.HTTPBASE]) { _HTTPBASE = value; _IsNull[ColIdx.HTTPBASE] = false; _IsModified[ColIdx.HTTPBASE] = true; }
            }
      }

      private            string  _FIELD1                 = "";
      public             string  FIELD1                   { get { return _FIELD1; }
        // The 255 limit checked here comes from the static constructor, not from the array
        // initializer.
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.FIELD1], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: FIELD1\nValue: " + value + "\n");
              if(_FIELD1 != value || _IsNull[ColIdx.FIELD1]) { _FIELD1 = value; _IsNull[ColIdx.FIELD1] = false; 
                                                                    _IsModified[ColIdx.FIELD1] = true; }
            }
      }

      private            string  _FIELD2                 = "";
      public             string  FIELD2                   { get { return _FIELD2; }
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.FIELD2], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: FIELD2\nValue: " + value + "\n");
              if(_FIELD2 != value || _IsNull[ColIdx.FIELD2]) { _FIELD2 = value; _IsNull[ColIdx.FIELD2] = false; 
                                                                    _IsModified[ColIdx.FIELD2] = true; }
            }
      }

      private            string  _FIELD3                 = "";
      public             string  FIELD3                   { get { return _FIELD3; }
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.FIELD3], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: FIELD3\nValue: " + value + "\n");
              if(_FIELD3 != value || _IsNull[ColIdx.FIELD3]) { _FIELD3 = value; _IsNull[ColIdx.FIELD3] = false; 
                                                                    _IsModified[ColIdx.FIELD3] = true; }
            }
      }

      private            string  _FIELD4                 = "";
      public             string  FIELD4                   { get { return _FIELD4; }
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.FIELD4], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: FIELD4\nValue: " + value + "\n");
              if(_FIELD4 != value || _IsNull[ColIdx.FIELD4]) { _FIELD4 = value; _IsNull[ColIdx.FIELD4] = false; 
                                                                    _IsModified[ColIdx.FIELD4] = true; }
            }
      }

      private            string  _FIELD5                 = "";
      public             string  FIELD5                   { get { return _FIELD5; }
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.FIELD5], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: FIELD5\nValue: " + value + "\n");
              if(_FIELD5 != value || _IsNull[ColIdx.FIELD5]) { _FIELD5 = value; _IsNull[ColIdx.FIELD5] = false; 
                                                                    _IsModified[ColIdx.FIELD5] = true; }
            }
      }

      private            string  _FIELD6                 = "";
      public             string  FIELD6                   { get { return _FIELD6; }
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.FIELD6], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: FIELD6\nValue: " + value + "\n");
              if(_FIELD6 != value || _IsNull[ColIdx.FIELD6]) { _FIELD6 = value; _IsNull[ColIdx.FIELD6] = false; 
                                                                    _IsModified[ColIdx.FIELD6] = true; }
            }
      }

      private            int     _OUTPUTTYPE             = 0;
      public             int     OUTPUTTYPE               { get { return _OUTPUTTYPE; }
        set { if(_OUTPUTTYPE != value || _IsNull[ColIdx.OUTPUTTYPE])
                { _OUTPUTTYPE = value; _IsNull[ColIdx.OUTPUTTYPE] = false; _IsModified[ColIdx.OUTPUTTYPE] = true; }
            }
      }

      private            string  _DEPLOYSUPPORTFILES     = "";
      public             string  DEPLOYSUPPORTFILES       { get { return _DEPLOYSUPPORTFILES; }
        // Limited to one character by the static constructor.
        set { exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.DEPLOYSUPPORTFILES], "Value exceeds maximum length.\nReader: DEPLOY\nColumn: DEPLOYSUPPORTFILES\nValue: " + value + "\n");
              if(_DEPLOYSUPPORTFILES != value || _IsNull[ColIdx.DEPLOYSUPPORTFILES]) { _DEPLOYSUPPORTFILES = value; _IsNull[ColIdx.DEPLOYSUPPORTFILES] = false; _IsModified[ColIdx.DEPLOYSUPPORTFILES] = true; }
            }
      }

      /// <summary>
      /// Puts the backing field back to its type default without touching either flag. ColBitArray
      /// calls it when a column is flagged null, so a null column reads as 0 or "". Unknown indices
      /// fall to default and do nothing.
      /// </summary>
      protected void Reset(ColIdx aColIdx)
      { switch(aColIdx)
        { default: return;
          case ColIdx.DEPLOY_ID:  _DEPLOY_ID= 0; return;
          case ColIdx.DEPLOY_TYPE:  _DEPLOY_TYPE= 0; return;
          case ColIdx.PROJECT_ID:  _PROJECT_ID= 0; return;
          case ColIdx.DESCRIPTION:  _DESCRIPTION= ""; return;
          case ColIdx.DEPLOY_DEFAULT:  _DEPLOY_DEFAULT= ""; return;
          case ColIdx.HTTPBASE:  _HTTPBASE= ""; return;
          case ColIdx.FIELD1:  _FIELD1= ""; return;
          case ColIdx.FIELD2:  _FIELD2= ""; return;
          case ColIdx.FIELD3:  _FIELD3= ""; return;
          case ColIdx.FIELD4:  _FIELD4= ""; return;
          case ColIdx.FIELD5:  _FIELD5= ""; return;
          case ColIdx.FIELD6:  _FIELD6= ""; return;
          case ColIdx.OUTPUTTYPE:  _OUTPUTTYPE= 0; return;
          case ColIdx.DEPLOYSUPPORTFILES:  _DEPLOYSUPPORTFILES= ""; return;
        }
      }

      /// <summary>
      /// Boxes int columns on get; AsHashtable uses these boxed values as keys.
      /// </summary>
      public object this[ColIdx aColIdx]
      { get { switch(aColIdx)
              { case ColIdx.DEPLOY_ID: return DEPLOY_ID;
                case ColIdx.DEPLOY_TYPE: return DEPLOY_TYPE;
                case ColIdx.PROJECT_ID: return PROJECT_ID;
                case ColIdx.DESCRIPTION: return DESCRIPTION;
                case ColIdx.DEPLOY_DEFAULT: return DEPLOY_DEFAULT;
                case ColIdx.HTTPBASE: return HTTPBASE;
                case ColIdx.FIELD1: return FIELD1;
                case ColIdx.FIELD2: return FIELD2;
                case ColIdx.FIELD3: return FIELD3;
                case ColIdx.FIELD4: return FIELD4;
                case ColIdx.FIELD5: return FIELD5;
                case ColIdx.FIELD6: return FIELD6;
                case ColIdx.OUTPUTTYPE: return OUTPUTTYPE;
                case ColIdx.DEPLOYSUPPORTFILES: return DEPLOYSUPPORTFILES;
                // The compiler requires a value on every path, so null is returned after
                // exception.e.Throw.
                default: exception.e.Throw("Unknown column."); return null;
              }
            }
        // Set routes through the typed setters, so flags and length checks apply. An int column
        // given null or a non-int throws when unboxed, and a string column given null throws in
        // its length check.
        set { switch(aColIdx)
              { case ColIdx.DEPLOY_ID: DEPLOY_ID = (int) value; break;
                case ColIdx.DEPLOY_TYPE: DEPLOY_TYPE = (int) value; break;
                case ColIdx.PROJECT_ID: PROJECT_ID = (int) value; break;
                case ColIdx.DESCRIPTION: DESCRIPTION = (string) value; break;
                case ColIdx.DEPLOY_DEFAULT: DEPLOY_DEFAULT = (string) value; break;
                case ColIdx.HTTPBASE: HTTPBASE = (string) value; break;
                case ColIdx.FIELD1: FIELD1 = (string) value; break;
                case ColIdx.FIELD2: FIELD2 = (string) value; break;
                case ColIdx.FIELD3: FIELD3 = (string) value; break;
                case ColIdx.FIELD4: FIELD4 = (string) value; break;
                case ColIdx.FIELD5: FIELD5 = (string) value; break;
                case ColIdx.FIELD6: FIELD6 = (string) value; break;
                case ColIdx.OUTPUTTYPE: OUTPUTTYPE = (int) value; break;
                case ColIdx.DEPLOYSUPPORTFILES: DEPLOYSUPPORTFILES = (string) value; break;
                default: exception.e.Throw("Unknown column."); break;
              }
            }
      }

      /// <summary>
      /// Flag array indexed by ColIdx over the base BoolArray's _BitArray; the optional row decides
      /// whether flips have side effects.
      /// </summary>
      public class ColBitArray: BoolArray
      {
        private Row _Row = null;
        public ColBitArray(Row aRow, int aSize): base(aSize) { _Row = aRow; }
        public bool this[ColIdx aCol] { get { return _BitArray[(int)aCol]; }
          // Acts only when the bit changes. With a row attached, turning a flag on resets that
          // column to its default, and any change marks the column modified. Example:
          // IsNull[ColIdx.HTTPBASE] = true on a row holding "x" sets it to "" and flags HTTPBASE,
          // so the next Insert or Update sends null.
          set { if(_BitArray[(int)aCol] != value) { if(_Row != null) { if(value) _Row.Reset(aCol); _Row.IsModified[aCol] = true; } _BitArray[(int)aCol] = value; }
              }
        }
      }
    }

    /// <summary>
    /// Ordinals 0 to 13 index FieldSize, both flag arrays and the reader's column positions, so
    /// they must stay contiguous and in FieldList order.
    /// </summary>
    public enum ColIdx
    { DEPLOY_ID = 0,
      DEPLOY_TYPE = 1,
      PROJECT_ID = 2,
      DESCRIPTION = 3,
      DEPLOY_DEFAULT = 4,
      HTTPBASE = 5,
      FIELD1 = 6,
      FIELD2 = 7,
      FIELD3 = 8,
      FIELD4 = 9,
      FIELD5 = 10,
      FIELD6 = 11,
      OUTPUTTYPE = 12,
      DEPLOYSUPPORTFILES = 13,
    }
  }
}
