/*
 * Maps the FOLDER table to typed rows that track which columns are null or changed, and writes
 * them back with parameterized INSERT and UPDATE statements through a Firebird command. Reading
 * goes through CreateCurrentRow, which builds a Row from the data reader, runs the Validate hook
 * and stores it as the current row that Read returns. The key lookups and the list and hashtable
 * collectors all get their rows through Read. Each Row keeps two 13-entry flag arrays indexed by
 * ColIdx, one for null columns and one for modified columns, and its setters and the null array
 * keep the two in step. Insert and Update write only columns whose modified flag is set.
 */
using System.Text;
using ADOPlus;
using Torrerix.Core;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections;

namespace ADOPlusGen
{
    #region Self-tracking entities

    /// <SUMMARY>
    /// A base FOLDER class that can select, insert, update and delete from the table FOLDER.
    /// </SUMMARY>
    /// <REMARK>
    /// This is an automatically generated class. Any changes made to this class will be lost
    /// when the class is regenerated. Make changes to the derived class instead.
    /// </REMARK>
    public partial class FOLDERBase : TableReader
    {
        #region Constructors and destructor

        /// <summary>
        /// Protected, so outside code gets instances through derived classes or the static RowByKey
        /// helpers, which create a FOLDERBase directly.
        /// </summary>
        protected FOLDERBase(DBConnection aConnection)
            : base(aConnection)
        {
        }

        #endregion Constructors and destructor

        #region Columns and fields

        /// <summary>
        /// FOLDER_ID is also the column behind Row.Key and the WHERE clause that Update builds.
        /// </summary>
        public override string KeyFieldName { get { return "FOLDER_ID"; } }

        public override string EntityName
        {
            get { return "FOLDER"; }
        }

        /// <summary>
        /// Calls Read until it returns null and discards the rows, so an exception raised while
        /// reading surfaces here. That includes a failed Validate or an over-length string rejected
        /// by a Row setter.
        /// </summary>
        public void Verify(DBConnection aDB)
        {
            while (Read() != null)
            {
            }
        }

        /// <summary>
        /// Opens a short-lived FOLDERBase on the connection, selects the row with this key and
        /// returns it before the using block disposes the instance. The Row copied its column
        /// values out of the data reader in its constructor, so it stays readable afterwards.
        /// </summary>
        public static Row RowByKey(DBConnection aConnection, int aKeyValue)
        {
            using (FOLDERBase t = new FOLDERBase(aConnection))
            {
                return t.ByKey(aKeyValue);
            }
        }

        /// <summary>
        /// With aMustExist true a missing row throws. GetType().Name here is FOLDERBase, because
        /// the instance is created directly, so key 42 gives the message "FOLDERBase not
        /// found(42)".
        /// </summary>
        public static Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist)
        {
            using (FOLDERBase t = new FOLDERBase(aConnection))
            {
                return t.ByKey(aKeyValue, aMustExist);
            }
        }

        /// <summary>
        /// Selects by key and returns whatever the first Read yields, with no check. Callers that
        /// need a row to exist should use a throwing overload.
        /// </summary>
        public Row ByKey(int aKeyValue)
        {
            SelectByKey(aKeyValue);
            return Read();
        }

        /// <summary>
        /// The message comes from the runtime type name, so a derived class reports its own name
        /// rather than FOLDERBase.
        /// </summary>
        public Row ByKey(int aKeyValue, bool aMustExist)
        {
            if (aMustExist)
                return ByKey(aKeyValue, GetType().Name + " not found");

            return ByKey(aKeyValue);
        }

        /// <summary>
        /// Reads one row for the key and passes it to exception.e.IfNull with the caller's message
        /// followed by the key in parentheses. For example, "Folder missing" and key 9 give "Folder
        /// missing(9)". Only the first matching row is read.
        /// </summary>
        public Row ByKey(int aKeyValue, string aMsg)
        {
            SelectByKey(aKeyValue);
            Row r = Read();

            exception.e.IfNull(r,
                aMsg +
                "(" + aKeyValue + ")"
            );

            return r;
        }

        /// <summary>
        /// Wraps Validate so that an EFailedRowValidation is raised again with the row's key
        /// appended: "bad name" on key 7 becomes "bad name\nFOLDER (7)\n". Exceptions of any other
        /// type pass through unchanged. Insert, Update and CreateCurrentRow all call this before
        /// doing their work.
        /// </summary>
        protected void DoValidate(Row aRow)
        {
            try
            {
                Validate(aRow);
            }
            catch (EFailedRowValidation e)
            {
                EFailedRowValidation.e.Throw(
                    e.Message +
                    "\nFOLDER (" + aRow.Key + ")\n"
                );
            }
        }

        /// <summary>
        /// Empty hook for derived classes. Throwing EFailedRowValidation here rejects the row: in
        /// Insert and Update before any SQL is built, and in CreateCurrentRow before the row
        /// becomes current.
        /// </summary>
        public virtual void Validate(Row aRow)
        {
        }

        /// <summary>
        /// Quoted column names in ColIdx order. Row's reader constructor maps reader ordinal i to
        /// ColIdx i. A select built from this list must therefore keep all 13 names in this order,
        /// or values land in the wrong properties.
        /// </summary>
        protected override string FieldList
        {
            get
            {
                return "\"FOLDER_ID\", " +
                       "\"PARENTFOLDER\", " +
                       "\"NAME\", " +
                       "\"ISHIDDEN\", " +
                       "\"TITLE\", " +
                       "\"DEFAULT_TEMPLATE\", " +
                       "\"INDEXVALUE\", " +
                       "\"ORDERSUBFOLDERSBYNAME\", " +
                       "\"ORDERFILESBYNAME\", " +
                       "\"RSSDEPLOY\", " +
                       "\"RSSNUMBEROFDOCSTOSHOW\", " +
                       "\"RSSDESCRIPTION\", " +
                       "\"INHERITTEMPLATE\"";
            }
        }

        /// <summary>
        /// Builds the Row at the reader's current position and validates it before storing it, so a
        /// row that fails Validate never becomes _CurrentRow. The assignment inside the call gives
        /// both steps the same reference.
        /// </summary>
        protected override void CreateCurrentRow()
        {
            Row r;
            DoValidate(r = new Row(this._Reader));
            this._CurrentRow = r;
        }

        #endregion Columns and fields

        #region Select, Next, Read

        /// <summary>
        /// Advances the base reader and returns its current row cast to this table's Row type. The
        /// collectors below loop until this returns null.
        /// </summary>
        public Row Read()
        {
            Next();
            return (Row)_CurrentRow;
        }

        #endregion Select, Next, Read

        #region Insert

        /// <summary>
        /// Validates first, then walks the same IsModified tests three times: once for column
        /// names, once for placeholders and once for parameter bindings. Keeping the tests
        /// identical keeps the three lists aligned. Columns that were never modified are left out
        /// of the statement entirely.
        /// </summary>
        public void Insert(Row aRow)
        {
            DoValidate(aRow);

            // With only NAME and TITLE modified, the finished text is INSERT INTO `FOLDER`
            // (`NAME`, `TITLE`) VALUES (@PNAME, @PTITLE).
            StringBuilder r = new StringBuilder("INSERT INTO `FOLDER` (");

            if (aRow.IsModified[ColIdx.FOLDER_ID])
            {
                r.Append("`FOLDER_ID`, ");
            }

            if (aRow.IsModified[ColIdx.PARENTFOLDER])
            {
                r.Append("`PARENTFOLDER`, ");
            }

            if (aRow.IsModified[ColIdx.NAME])
            {
                r.Append("`NAME`, ");
            }

            if (aRow.IsModified[ColIdx.ISHIDDEN])
            {
                r.Append("`ISHIDDEN`, ");
            }

            if (aRow.IsModified[ColIdx.TITLE])
            {
                r.Append("`TITLE`, ");
            }

            if (aRow.IsModified[ColIdx.DEFAULT_TEMPLATE])
            {
                r.Append("`DEFAULT_TEMPLATE`, ");
            }

            if (aRow.IsModified[ColIdx.INDEXVALUE])
            {
                r.Append("`INDEXVALUE`, ");
            }

            if (aRow.IsModified[ColIdx.ORDERSUBFOLDERSBYNAME])
            {
                r.Append("`ORDERSUBFOLDERSBYNAME`, ");
            }

            if (aRow.IsModified[ColIdx.ORDERFILESBYNAME])
            {
                r.Append("`ORDERFILESBYNAME`, ");
            }

            if (aRow.IsModified[ColIdx.RSSDEPLOY])
            {
                r.Append("`RSSDEPLOY`, ");
            }

            if (aRow.IsModified[ColIdx.RSSNUMBEROFDOCSTOSHOW])
            {
                r.Append("`RSSNUMBEROFDOCSTOSHOW`, ");
            }

            if (aRow.IsModified[ColIdx.RSSDESCRIPTION])
            {
                r.Append("`RSSDESCRIPTION`, ");
            }

            if (aRow.IsModified[ColIdx.INHERITTEMPLATE])
            {
                r.Append("`INHERITTEMPLATE`, ");
            }

            // Each entry ends in ", ", so dropping two characters removes the last separator. This
            // relies on at least one column being modified.
            r.Length = r.Length - 2;
            r.Append(") VALUES (");

            if (aRow.IsModified[ColIdx.FOLDER_ID])
            {
                r.Append("@PFOLDER_ID, ");
            }

            if (aRow.IsModified[ColIdx.PARENTFOLDER])
            {
                r.Append("@PPARENTFOLDER, ");
            }

            if (aRow.IsModified[ColIdx.NAME])
            {
                r.Append("@PNAME, ");
            }

            if (aRow.IsModified[ColIdx.ISHIDDEN])
            {
                r.Append("@PISHIDDEN, ");
            }

            if (aRow.IsModified[ColIdx.TITLE])
            {
                r.Append("@PTITLE, ");
            }

            if (aRow.IsModified[ColIdx.DEFAULT_TEMPLATE])
            {
                r.Append("@PDEFAULT_TEMPLATE, ");
            }

            if (aRow.IsModified[ColIdx.INDEXVALUE])
            {
                r.Append("@PINDEXVALUE, ");
            }

            if (aRow.IsModified[ColIdx.ORDERSUBFOLDERSBYNAME])
            {
                r.Append("@PORDERSUBFOLDERSBYNAME, ");
            }

            if (aRow.IsModified[ColIdx.ORDERFILESBYNAME])
            {
                r.Append("@PORDERFILESBYNAME, ");
            }

            if (aRow.IsModified[ColIdx.RSSDEPLOY])
            {
                r.Append("@PRSSDEPLOY, ");
            }

            if (aRow.IsModified[ColIdx.RSSNUMBEROFDOCSTOSHOW])
            {
                r.Append("@PRSSNUMBEROFDOCSTOSHOW, ");
            }

            if (aRow.IsModified[ColIdx.RSSDESCRIPTION])
            {
                r.Append("@PRSSDESCRIPTION, ");
            }

            if (aRow.IsModified[ColIdx.INHERITTEMPLATE])
            {
                r.Append("@PINHERITTEMPLATE, ");
            }

            // Same trim for the placeholder list before it is closed.
            r.Length = r.Length - 2;
            r.Append(")");


            // A column flagged in IsNull is bound with a null Value instead of its placeholder
            // field value (0 or ""). The null state comes from the flag, not from the field.
            using (FbCommand c = Connection.PrepareQuery(r.ToString()))
            {
                if (aRow.IsModified[ColIdx.FOLDER_ID])
                {
                    // The parameter types follow the column kinds: Integer for the int properties
                    // and VarChar for every string property, RSSDESCRIPTION included.
                    FbParameter p = c.Parameters.Add("@PFOLDER_ID", FbDbType.Integer);
                    // The int is boxed explicitly because both branches of the conditional must
                    // share the object type. String columns need no cast.
                    p.Value = aRow.IsNull[ColIdx.FOLDER_ID] ? null : (object)aRow.FOLDER_ID;
                }

                if (aRow.IsModified[ColIdx.PARENTFOLDER])
                {
                    FbParameter p = c.Parameters.Add("@PPARENTFOLDER", FbDbType.Integer);
                    p.Value = aRow.IsNull[ColIdx.PARENTFOLDER] ? null : (object)aRow.PARENTFOLDER;
                }

                if (aRow.IsModified[ColIdx.NAME])
                {
                    FbParameter p = c.Parameters.Add("@PNAME", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.NAME] ? null : aRow.NAME;
                }

                if (aRow.IsModified[ColIdx.ISHIDDEN])
                {
                    FbParameter p = c.Parameters.Add("@PISHIDDEN", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.ISHIDDEN] ? null : aRow.ISHIDDEN;
                }

                if (aRow.IsModified[ColIdx.TITLE])
                {
                    FbParameter p = c.Parameters.Add("@PTITLE", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.TITLE] ? null : aRow.TITLE;
                }

                if (aRow.IsModified[ColIdx.DEFAULT_TEMPLATE])
                {
                    FbParameter p = c.Parameters.Add("@PDEFAULT_TEMPLATE", FbDbType.Integer);
                    p.Value = aRow.IsNull[ColIdx.DEFAULT_TEMPLATE] ? null : (object)aRow.DEFAULT_TEMPLATE;
                }

                if (aRow.IsModified[ColIdx.INDEXVALUE])
                {
                    FbParameter p = c.Parameters.Add("@PINDEXVALUE", FbDbType.Integer);
                    p.Value = aRow.IsNull[ColIdx.INDEXVALUE] ? null : (object)aRow.INDEXVALUE;
                }

                if (aRow.IsModified[ColIdx.ORDERSUBFOLDERSBYNAME])
                {
                    FbParameter p = c.Parameters.Add("@PORDERSUBFOLDERSBYNAME", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.ORDERSUBFOLDERSBYNAME] ? null : aRow.ORDERSUBFOLDERSBYNAME;
                }

                if (aRow.IsModified[ColIdx.ORDERFILESBYNAME])
                {
                    FbParameter p = c.Parameters.Add("@PORDERFILESBYNAME", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.ORDERFILESBYNAME] ? null : aRow.ORDERFILESBYNAME;
                }

                if (aRow.IsModified[ColIdx.RSSDEPLOY])
                {
                    FbParameter p = c.Parameters.Add("@PRSSDEPLOY", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.RSSDEPLOY] ? null : aRow.RSSDEPLOY;
                }

                if (aRow.IsModified[ColIdx.RSSNUMBEROFDOCSTOSHOW])
                {
                    FbParameter p = c.Parameters.Add("@PRSSNUMBEROFDOCSTOSHOW", FbDbType.Integer);
                    p.Value = aRow.IsNull[ColIdx.RSSNUMBEROFDOCSTOSHOW] ? null : (object) aRow.RSSNUMBEROFDOCSTOSHOW;
                }

                if (aRow.IsModified[ColIdx.RSSDESCRIPTION])
                {
                    FbParameter p = c.Parameters.Add("@PRSSDESCRIPTION", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.RSSDESCRIPTION] ? null : aRow.RSSDESCRIPTION;
                }

                if (aRow.IsModified[ColIdx.INHERITTEMPLATE])
                {
                    FbParameter p = c.Parameters.Add("@PINHERITTEMPLATE", FbDbType.VarChar);
                    p.Value = aRow.IsNull[ColIdx.INHERITTEMPLATE] ? null : aRow.INHERITTEMPLATE;
                }

                // IsModified is not cleared after execution, so calling Insert or Update again
                // with the same row sends the same columns again.
                Connection.Execute(c, 1);
            }
        }

        #endregion Insert

        #region Update

        /// <summary>
        /// Validates, then does nothing more when no column is flagged modified. Otherwise it
        /// builds the SET list and the bindings with the same IsModified tests, as Insert does.
        /// </summary>
        public void Update(Row aRow)
        {
            DoValidate(aRow);

            if (aRow.IsRowModified())
            {
                // A modified FOLDER_ID is set to itself. The row is picked out by its current
                // FOLDER_ID value.
                StringBuilder r = new StringBuilder("UPDATE `FOLDER` SET ");

                if (aRow.IsModified[ColIdx.FOLDER_ID])
                {
                    r.Append("`FOLDER_ID`=@PFOLDER_ID, ");
                }

                if (aRow.IsModified[ColIdx.PARENTFOLDER])
                {
                    r.Append("`PARENTFOLDER`=@PPARENTFOLDER, ");
                }

                if (aRow.IsModified[ColIdx.NAME])
                {
                    r.Append("`NAME`=@PNAME, ");
                }

                if (aRow.IsModified[ColIdx.ISHIDDEN])
                {
                    r.Append("`ISHIDDEN`=@PISHIDDEN, ");
                }

                if (aRow.IsModified[ColIdx.TITLE])
                {
                    r.Append("`TITLE`=@PTITLE, ");
                }

                if (aRow.IsModified[ColIdx.DEFAULT_TEMPLATE])
                {
                    r.Append("`DEFAULT_TEMPLATE`=@PDEFAULT_TEMPLATE, ");
                }

                if (aRow.IsModified[ColIdx.INDEXVALUE])
                {
                    r.Append("`INDEXVALUE`=@PINDEXVALUE, ");
                }

                if (aRow.IsModified[ColIdx.ORDERSUBFOLDERSBYNAME])
                {
                    r.Append("`ORDERSUBFOLDERSBYNAME`=@PORDERSUBFOLDERSBYNAME, ");
                }

                if (aRow.IsModified[ColIdx.ORDERFILESBYNAME])
                {
                    r.Append("`ORDERFILESBYNAME`=@PORDERFILESBYNAME, ");
                }

                if (aRow.IsModified[ColIdx.RSSDEPLOY])
                {
                    r.Append("`RSSDEPLOY`=@PRSSDEPLOY, ");
                }

                if (aRow.IsModified[ColIdx.RSSNUMBEROFDOCSTOSHOW])
                {
                    r.Append("`RSSNUMBEROFDOCSTOSHOW`=@PRSSNUMBEROFDOCSTOSHOW, ");
                }

                if (aRow.IsModified[ColIdx.RSSDESCRIPTION])
                {
                    r.Append("`RSSDESCRIPTION`=@PRSSDESCRIPTION, ");
                }

                if (aRow.IsModified[ColIdx.INHERITTEMPLATE])
                {
                    r.Append("`INHERITTEMPLATE`=@PINHERITTEMPLATE, ");
                }

                // Drops the trailing ", " of the last assignment; IsRowModified above ensures at
                // least one assignment was appended. For example, NAME changed on row 5 gives
                // UPDATE `FOLDER` SET `NAME`=@PNAME where `FOLDER_ID`=5.
                r.Length = r.Length - 2;
                // The key is written into the text as an integer literal taken from the row's
                // in-memory FOLDER_ID, not bound as a parameter.
                r.Append(" where `FOLDER_ID`=" + aRow.FOLDER_ID);

                // Bindings mirror Insert: the same names and types, with IsNull choosing between
                // null and the field value.
                using (FbCommand c = Connection.PrepareQuery(r.ToString()))
                {
                    if (aRow.IsModified[ColIdx.FOLDER_ID])
                    {
                        FbParameter p = c.Parameters.Add("@PFOLDER_ID", FbDbType.Integer);
                        p.Value = aRow.IsNull[ColIdx.FOLDER_ID] ? null : (object) aRow.FOLDER_ID;
                    }

                    if (aRow.IsModified[ColIdx.PARENTFOLDER])
                    {
                        FbParameter p = c.Parameters.Add("@PPARENTFOLDER", FbDbType.Integer);
                        p.Value = aRow.IsNull[ColIdx.PARENTFOLDER] ? null : (object) aRow.PARENTFOLDER;
                    }

                    if (aRow.IsModified[ColIdx.NAME])
                    {
                        FbParameter p = c.Parameters.Add("@PNAME", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.NAME] ? null : aRow.NAME;
                    }

                    if (aRow.IsModified[ColIdx.ISHIDDEN])
                    {
                        FbParameter p = c.Parameters.Add("@PISHIDDEN", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.ISHIDDEN] ? null : aRow.ISHIDDEN;
                    }

                    if (aRow.IsModified[ColIdx.TITLE])
                    {
                        FbParameter p = c.Parameters.Add("@PTITLE", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.TITLE] ? null : aRow.TITLE;
                    }

                    if (aRow.IsModified[ColIdx.DEFAULT_TEMPLATE])
                    {
                        FbParameter p = c.Parameters.Add("@PDEFAULT_TEMPLATE", FbDbType.Integer);
                        p.Value = aRow.IsNull[ColIdx.DEFAULT_TEMPLATE] ? null : (object) aRow.DEFAULT_TEMPLATE;
                    }

                    if (aRow.IsModified[ColIdx.INDEXVALUE])
                    {
                        FbParameter p = c.Parameters.Add("@PINDEXVALUE", FbDbType.Integer);
                        p.Value = aRow.IsNull[ColIdx.INDEXVALUE] ? null : (object) aRow.INDEXVALUE;
                    }

                    if (aRow.IsModified[ColIdx.ORDERSUBFOLDERSBYNAME])
                    {
                        FbParameter p = c.Parameters.Add("@PORDERSUBFOLDERSBYNAME", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.ORDERSUBFOLDERSBYNAME] ? null : aRow.ORDERSUBFOLDERSBYNAME;
                    }

                    if (aRow.IsModified[ColIdx.ORDERFILESBYNAME])
                    {
                        FbParameter p = c.Parameters.Add("@PORDERFILESBYNAME", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.ORDERFILESBYNAME] ? null : aRow.ORDERFILESBYNAME;
                    }

                    if (aRow.IsModified[ColIdx.RSSDEPLOY])
                    {
                        FbParameter p = c.Parameters.Add("@PRSSDEPLOY", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.RSSDEPLOY] ? null : aRow.RSSDEPLOY;
                    }

                    if (aRow.IsModified[ColIdx.RSSNUMBEROFDOCSTOSHOW])
                    {
                        FbParameter p = c.Parameters.Add("@PRSSNUMBEROFDOCSTOSHOW", FbDbType.Integer);
                        p.Value = aRow.IsNull[ColIdx.RSSNUMBEROFDOCSTOSHOW] ? null : (object) aRow.RSSNUMBEROFDOCSTOSHOW;
                    }

                    if (aRow.IsModified[ColIdx.RSSDESCRIPTION])
                    {
                        FbParameter p = c.Parameters.Add("@PRSSDESCRIPTION", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.RSSDESCRIPTION] ? null : aRow.RSSDESCRIPTION;
                    }

                    if (aRow.IsModified[ColIdx.INHERITTEMPLATE])
                    {
                        FbParameter p = c.Parameters.Add("@PINHERITTEMPLATE", FbDbType.VarChar);
                        p.Value = aRow.IsNull[ColIdx.INHERITTEMPLATE] ? null : aRow.INHERITTEMPLATE;
                    }

                    Connection.Execute(c, 1);
                }
            }
        }

        #endregion Update
        
        /// <summary>
        /// Collects every remaining row of the current result into a list, in read order. The list
        /// is empty when no rows remain.
        /// </summary>
        public override ArrayList AsArrayList()
        {
            ArrayList r = new ArrayList();
            Row row;

            while ((row = Read()) != null)
                r.Add(row);

            return r;
        }

        /// <summary>
        /// Keys the table by FOLDER_ID boxed as an int, so lookups must use an int key, not a long
        /// or a string.
        /// </summary>
        public Hashtable AsHashtable()
        {
            return AsHashtable(ColIdx.FOLDER_ID);
        }

        /// <summary>
        /// Keys each row by the boxed value of the chosen column. Hashtable.Add throws on a
        /// repeated key, so a non-unique column such as NAME fails at the first duplicate. Null
        /// columns read back as 0 or "", so two rows with a null NAME also collide under the key
        /// "".
        /// </summary>
        public Hashtable AsHashtable(ColIdx aColIdx)
        {
            Hashtable r = new Hashtable();
            Row row;

            while ((row = Read()) != null)
                r.Add(row[aColIdx], row);

            return r;
        }

        #region Row class

        /// <SUMMARY>
        /// Class for selecting from the table FOLDER.
        /// </SUMMARY>
        /// <REMARK>
        /// This is an automatically generated class. Any changes made to this class will be lost
        /// when the class is regenerated. Make changes to the derived class instead.
        /// </REMARK>
        public partial class Row : Reader.Row
        {
            #region Constructors and destructor

            /// <summary>
            /// Maximum string length per column, indexed by ColIdx, with 13 slots to match the
            /// enum. Integer columns keep 0 and are never checked. RSSDESCRIPTION uses
            /// int.MaxValue, so its check cannot fire.
            /// </summary>
            public static int[] FieldSize = new int[13];

            /// <summary>
            /// Fills in the string limits once, before any Row setter can run its length check.
            /// </summary>
            static Row()
            {
                FieldSize[(int)ColIdx.NAME] = 200;
                FieldSize[(int)ColIdx.ISHIDDEN] = 1;
                FieldSize[(int)ColIdx.TITLE] = 100;
                FieldSize[(int)ColIdx.ORDERSUBFOLDERSBYNAME] = 1;
                FieldSize[(int)ColIdx.ORDERFILESBYNAME] = 1;
                FieldSize[(int)ColIdx.RSSDEPLOY] = 1;
                FieldSize[(int)ColIdx.RSSDESCRIPTION] = int.MaxValue;
                FieldSize[(int)ColIdx.INHERITTEMPLATE] = 1;
            }

            /// <summary>
            /// A new row starts with every column null and none modified. The null array holds a
            /// back-reference to this row, so its changes reset values and mark columns modified.
            /// The modified array gets null, so writing to it never cascades.
            /// </summary>
            public Row()
            {
                _IsNull = new ColBitArray(this, 13);
                _IsNull.Reset(true);
                _IsModified = new ColBitArray(null, 13);
            }
            /// <summary>
            /// Copies one reader record into a fresh row. For a non-null column, clearing its null
            /// flag and calling its typed setter both mark it modified. The final Reset(false)
            /// clears those marks, so a freshly read row counts as unmodified.
            /// </summary>
            public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
            {
              // Ordinal i is cast straight to ColIdx, so the reader's column order must match the
              // enum.
              for (int i = 0; i < pReader.FieldCount; ++i)
              {
                // The assignment doubles as the test. A null column keeps its placeholder value
                // and skips the switch.
                if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
                switch ((ColIdx)i)
                {
                  // These unboxing casts need the reader to return exactly an Int32 or a String
                  // for each column. The string setters also run their FieldSize checks here, so a
                  // stored value longer than the limit throws during the read.
                  case ColIdx.FOLDER_ID: FOLDER_ID = (int)pReader[i]; break;
                  case ColIdx.PARENTFOLDER: PARENTFOLDER = (int)pReader[i]; break;
                  case ColIdx.NAME: NAME = (string)pReader[i]; break;
                  case ColIdx.ISHIDDEN: ISHIDDEN = (string)pReader[i]; break;
                  case ColIdx.TITLE: TITLE = (string)pReader[i]; break;
                  case ColIdx.DEFAULT_TEMPLATE: DEFAULT_TEMPLATE = (int)pReader[i]; break;
                  case ColIdx.INDEXVALUE: INDEXVALUE = (int)pReader[i]; break;
                  case ColIdx.ORDERSUBFOLDERSBYNAME: ORDERSUBFOLDERSBYNAME = (string)pReader[i]; break;
                  case ColIdx.ORDERFILESBYNAME: ORDERFILESBYNAME = (string)pReader[i]; break;
                  case ColIdx.RSSDEPLOY: RSSDEPLOY = (string)pReader[i]; break;
                  case ColIdx.RSSNUMBEROFDOCSTOSHOW: RSSNUMBEROFDOCSTOSHOW = (int)pReader[i]; break;
                  case ColIdx.RSSDESCRIPTION: RSSDESCRIPTION = (string)pReader[i]; break;
                  case ColIdx.INHERITTEMPLATE: INHERITTEMPLATE = (string)pReader[i]; break;
                }
              }
              // Without this, Update would send again every non-null column of a row that was only
              // read.
              _IsModified.Reset(false);
            }

            #endregion Constructors and destructor

            #region Columns and fields

            public ColBitArray IsNull
            {
                get { return _IsNull; }
            }

            public ColBitArray IsModified
            {
                get { return _IsModified; }
            }

            /// <summary>
            /// True when any column carries a modified flag. Update uses this to skip rows with no
            /// changes.
            /// </summary>
            public bool IsRowModified()
            {
                return !_IsModified.AreAll(false);
            }

            /// <summary>
            /// Alias for FOLDER_ID; setting it goes through that setter and so marks the column
            /// modified.
            /// </summary>
            public int Key
            {
                get { return FOLDER_ID; }
                set
                {
                    FOLDER_ID = value;
                }
            }

            /// <summary>
            /// Null flags per column. Changing a bit through this array resets the value and marks
            /// the column modified on the owning Row.
            /// </summary>
            protected ColBitArray _IsNull;

            /// <summary>
            /// Modified flags per column; Insert and Update send only the columns whose bit is set.
            /// </summary>
            protected ColBitArray _IsModified;


            /// <summary>
            /// Holds the placeholder 0 while the column is null; Reset puts it back when the column
            /// is set to null.
            /// </summary>
            private int _FOLDER_ID = 0;

            public int FOLDER_ID
            {
                get { return _FOLDER_ID; }
                // Writes only when the value differs or the column is null. Setting 0 on a null
                // column clears the null flag and marks the column modified, even though the
                // stored number stays 0. Setting an unchanged non-null value leaves the row
                // unmodified.
                set
                {
                    if (_FOLDER_ID != value || _IsNull[ColIdx.FOLDER_ID])
                    {
                        _FOLDER_ID = value;
                        _IsNull[ColIdx.FOLDER_ID] = false;
                        _IsModified[ColIdx.FOLDER_ID] = true;
                    }
                }
            }

            private int _PARENTFOLDER = 0;

            public int PARENTFOLDER
            {
                get { return _PARENTFOLDER; }
                // Same rule as FOLDER_ID: a different value or a write to a null column sets both
                // flags; a repeat of the current value is ignored.
                set
                {
                    if (_PARENTFOLDER != value || _IsNull[ColIdx.PARENTFOLDER])
                    {
                        _PARENTFOLDER = value;
                        _IsNull[ColIdx.PARENTFOLDER] = false;
                        _IsModified[ColIdx.PARENTFOLDER] = true;
                    }
                }
            }

            private string _NAME = "";

            public string NAME
            {
                get { return _NAME; }
                set
                {
                    // Checks the length before comparing, so an over-length value throws and
                    // leaves the stored value and both flags as they were. NAME allows up to 200
                    // characters. A null value throws at value.Length, so a database null must be
                    // set through IsNull instead.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.NAME], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "NAME" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_NAME != value || _IsNull[ColIdx.NAME])
                    {
                        _NAME = value;
                        _IsNull[ColIdx.NAME] = false;
                        _IsModified[ColIdx.NAME] = true;
                    }
                }
            }

            private string _ISHIDDEN = "";

            public string ISHIDDEN
            {
                get { return _ISHIDDEN; }
                set
                {
                    // The limit is one character: "a" passes, while "ab" has length 2, which is
                    // greater than 1, and throws.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ISHIDDEN], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "ISHIDDEN" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_ISHIDDEN != value || _IsNull[ColIdx.ISHIDDEN])
                    {
                        _ISHIDDEN = value;
                        _IsNull[ColIdx.ISHIDDEN] = false;
                        _IsModified[ColIdx.ISHIDDEN] = true;
                    }
                }
            }

            private string _TITLE = "";

            public string TITLE
            {
                get { return _TITLE; }
                set
                {
                    // Allows up to 100 characters; the comparison and flag updates then follow the
                    // same rule as NAME.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.TITLE], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "TITLE" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_TITLE != value || _IsNull[ColIdx.TITLE])
                    {
                        _TITLE = value;
                        _IsNull[ColIdx.TITLE] = false;
                        _IsModified[ColIdx.TITLE] = true;
                    }
                }
            }

            private int _DEFAULT_TEMPLATE = 0;

            public int DEFAULT_TEMPLATE
            {
                get { return _DEFAULT_TEMPLATE; }
                set
                {
                    // A change, or a write to a null column, marks DEFAULT_TEMPLATE modified; the
                    // value is not range-checked.
                    if (_DEFAULT_TEMPLATE != value || _IsNull[ColIdx.DEFAULT_TEMPLATE])
                    {
                        _DEFAULT_TEMPLATE = value;
                        _IsNull[ColIdx.DEFAULT_TEMPLATE] = false;
                        _IsModified[ColIdx.DEFAULT_TEMPLATE] = true;
                    }
                }
            }

            private int _INDEXVALUE = 0;

            public int INDEXVALUE
            {
                get { return _INDEXVALUE; }
                set
                {
                    if (_INDEXVALUE != value || _IsNull[ColIdx.INDEXVALUE])
                    {
                        _INDEXVALUE = value;
                        _IsNull[ColIdx.INDEXVALUE] = false;
                        _IsModified[ColIdx.INDEXVALUE] = true;
                    }
                }
            }

            private string _ORDERSUBFOLDERSBYNAME = "";

            public string ORDERSUBFOLDERSBYNAME
            {
                get { return _ORDERSUBFOLDERSBYNAME; }
                set
                {
                    // One-character limit, checked the same way as ISHIDDEN.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ORDERSUBFOLDERSBYNAME], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "ORDERSUBFOLDERSBYNAME" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_ORDERSUBFOLDERSBYNAME != value || _IsNull[ColIdx.ORDERSUBFOLDERSBYNAME])
                    {
                        _ORDERSUBFOLDERSBYNAME = value;
                        _IsNull[ColIdx.ORDERSUBFOLDERSBYNAME] = false;
                        _IsModified[ColIdx.ORDERSUBFOLDERSBYNAME] = true;
                    }
                }
            }

            private string _ORDERFILESBYNAME = "";

            public string ORDERFILESBYNAME
            {
                get { return _ORDERFILESBYNAME; }
                set
                {
                    // One-character limit, checked the same way as ISHIDDEN.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ORDERFILESBYNAME], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "ORDERFILESBYNAME" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_ORDERFILESBYNAME != value || _IsNull[ColIdx.ORDERFILESBYNAME])
                    {
                        _ORDERFILESBYNAME = value;
                        _IsNull[ColIdx.ORDERFILESBYNAME] = false;
                        _IsModified[ColIdx.ORDERFILESBYNAME] = true;
                    }
                }
            }

            private string _RSSDEPLOY = "";

            public string RSSDEPLOY
            {
                get { return _RSSDEPLOY; }
                set
                {
                    // One-character limit, checked the same way as ISHIDDEN.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.RSSDEPLOY], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "RSSDEPLOY" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_RSSDEPLOY != value || _IsNull[ColIdx.RSSDEPLOY])
                    {
                        _RSSDEPLOY = value;
                        _IsNull[ColIdx.RSSDEPLOY] = false;
                        _IsModified[ColIdx.RSSDEPLOY] = true;
                    }
                }
            }

            private int _RSSNUMBEROFDOCSTOSHOW = 0;

            public int RSSNUMBEROFDOCSTOSHOW
            {
                get { return _RSSNUMBEROFDOCSTOSHOW; }
                set
                {
                    if (_RSSNUMBEROFDOCSTOSHOW != value || _IsNull[ColIdx.RSSNUMBEROFDOCSTOSHOW])
                    {
                        _RSSNUMBEROFDOCSTOSHOW = value;
                        _IsNull[ColIdx.RSSNUMBEROFDOCSTOSHOW] = false;
                        _IsModified[ColIdx.RSSNUMBEROFDOCSTOSHOW] = true;
                    }
                }
            }

            private string _RSSDESCRIPTION = "";

            public string RSSDESCRIPTION
            {
                get { return _RSSDESCRIPTION; }
                set
                {
                    // With FieldSize at int.MaxValue the length test is always false, so only a
                    // null value throws here.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.RSSDESCRIPTION], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "RSSDESCRIPTION" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_RSSDESCRIPTION != value || _IsNull[ColIdx.RSSDESCRIPTION])
                    {
                        _RSSDESCRIPTION = value;
                        _IsNull[ColIdx.RSSDESCRIPTION] = false;
                        _IsModified[ColIdx.RSSDESCRIPTION] = true;
                    }
                }
            }

            private string _INHERITTEMPLATE = "";

            public string INHERITTEMPLATE
            {
                get { return _INHERITTEMPLATE; }
                set
                {
                    // One-character limit, checked the same way as ISHIDDEN.
                    exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.INHERITTEMPLATE], "Value exceeds maximum length.\nReader: FOLDER\nColumn: " +
                                                 "INHERITTEMPLATE" +
                                                 "\nValue: " +
                                                 value +
                                                 "\n");
                    if (_INHERITTEMPLATE != value || _IsNull[ColIdx.INHERITTEMPLATE])
                    {
                        _INHERITTEMPLATE = value;
                        _IsNull[ColIdx.INHERITTEMPLATE] = false;
                        _IsModified[ColIdx.INHERITTEMPLATE] = true;
                    }
                }
            }

            #region Column

            /// <summary>
            /// Puts a column back to its placeholder (0 or "") without touching either flag array.
            /// ColBitArray calls this when a column becomes null, so the property stops showing the
            /// old value. An unknown index does nothing.
            /// </summary>
            protected void Reset(ColIdx aColIdx)
            {
                switch (aColIdx)
                {
                    case ColIdx.FOLDER_ID: _FOLDER_ID = 0; break;
                    case ColIdx.PARENTFOLDER: _PARENTFOLDER = 0; break;
                    case ColIdx.NAME: _NAME = ""; break;
                    case ColIdx.ISHIDDEN: _ISHIDDEN = ""; break;
                    case ColIdx.TITLE: _TITLE = ""; break;
                    case ColIdx.DEFAULT_TEMPLATE: _DEFAULT_TEMPLATE = 0; break;
                    case ColIdx.INDEXVALUE: _INDEXVALUE = 0; break;
                    case ColIdx.ORDERSUBFOLDERSBYNAME: _ORDERSUBFOLDERSBYNAME = ""; break;
                    case ColIdx.ORDERFILESBYNAME: _ORDERFILESBYNAME = ""; break;
                    case ColIdx.RSSDEPLOY: _RSSDEPLOY = ""; break;
                    case ColIdx.RSSNUMBEROFDOCSTOSHOW: _RSSNUMBEROFDOCSTOSHOW = 0; break;
                    case ColIdx.RSSDESCRIPTION: _RSSDESCRIPTION = ""; break;
                    case ColIdx.INHERITTEMPLATE: _INHERITTEMPLATE = ""; break;
                    default: break;
                }
            }

            /// <summary>
            /// Boxed access by column index, used by AsHashtable. The getter returns the
            /// placeholder for a null column, not null, so check IsNull to tell the two apart. The
            /// setter casts and goes through the typed setters, so length checks and flag updates
            /// still apply. A value of the wrong type throws InvalidCastException, and an unknown
            /// index goes to exception.e.Throw.
            /// </summary>
            public object this[ColIdx aColIdx]
            {
                get
                {
                    switch (aColIdx)
                    {
                        case ColIdx.FOLDER_ID: return FOLDER_ID;
                        case ColIdx.PARENTFOLDER: return PARENTFOLDER;
                        case ColIdx.NAME: return NAME;
                        case ColIdx.ISHIDDEN: return ISHIDDEN;
                        case ColIdx.TITLE: return TITLE;
                        case ColIdx.DEFAULT_TEMPLATE: return DEFAULT_TEMPLATE;
                        case ColIdx.INDEXVALUE: return INDEXVALUE;
                        case ColIdx.ORDERSUBFOLDERSBYNAME: return ORDERSUBFOLDERSBYNAME;
                        case ColIdx.ORDERFILESBYNAME: return ORDERFILESBYNAME;
                        case ColIdx.RSSDEPLOY: return RSSDEPLOY;
                        case ColIdx.RSSNUMBEROFDOCSTOSHOW: return RSSNUMBEROFDOCSTOSHOW;
                        case ColIdx.RSSDESCRIPTION: return RSSDESCRIPTION;
                        case ColIdx.INHERITTEMPLATE: return INHERITTEMPLATE;
                        default: exception.e.Throw("Unknown column."); return null;
                    }
                }
                set
                {
                    switch (aColIdx)
                    {
                        case ColIdx.FOLDER_ID: FOLDER_ID = (int) value; break;
                        case ColIdx.PARENTFOLDER: PARENTFOLDER = (int) value; break;
                        case ColIdx.NAME: NAME = (string) value; break;
                        case ColIdx.ISHIDDEN: ISHIDDEN = (string) value; break;
                        case ColIdx.TITLE: TITLE = (string) value; break;
                        case ColIdx.DEFAULT_TEMPLATE: DEFAULT_TEMPLATE = (int) value; break;
                        case ColIdx.INDEXVALUE: INDEXVALUE = (int) value; break;
                        case ColIdx.ORDERSUBFOLDERSBYNAME: ORDERSUBFOLDERSBYNAME = (string) value; break;
                        case ColIdx.ORDERFILESBYNAME: ORDERFILESBYNAME = (string) value; break;
                        case ColIdx.RSSDEPLOY: RSSDEPLOY = (string) value; break;
                        case ColIdx.RSSNUMBEROFDOCSTOSHOW: RSSNUMBEROFDOCSTOSHOW = (int) value; break;
                        case ColIdx.RSSDESCRIPTION: RSSDESCRIPTION = (string) value; break;
                        case ColIdx.INHERITTEMPLATE: INHERITTEMPLATE = (string) value; break;
                        default: exception.e.Throw("Unknown column."); break;
                    }
                }
            }

            #endregion Column

            /// <summary>
            /// Per-column bit array built on BoolArray's _BitArray. When _Row is set, as for a
            /// row's null flags, each change of a bit also updates that row: turning a bit on
            /// resets the column's value, and any change marks the column modified. The modified
            /// array is built with no row, so its writes stay local and cannot recurse.
            /// </summary>
            public class ColBitArray : BoolArray
            {
                Row _Row;

                public ColBitArray(Row aRow, int aSize)
                    : base(aSize)
                {
                    _Row = aRow;
                }

                public bool this[ColIdx aCol]
                {
                    get { return _BitArray[(int)aCol]; }
                    set
                    {
                        // Writing the bit's current value does nothing, so IsNull[col] = true on a
                        // column that is already null neither resets it nor marks it. For example,
                        // if NAME holds "Docs", IsNull[NAME] = true sets _NAME to "" and
                        // IsModified[NAME] to true, and the next Update binds null for NAME.
                        if (_BitArray[(int)aCol] != value)
                        {
                            if (_Row != null)
                            {
                                if (value)
                                    _Row.Reset(aCol);

                                // This runs before the bit itself changes, and it writes to the
                                // modified array, whose null row stops any further cascade.
                                _Row.IsModified[aCol] = true;
                            }

                            _BitArray[(int)aCol] = value;
                        }
                    }
                }
            }
            #endregion Columns and fields
        }


        /// <summary>
        /// Column indexes 0 to 12 in table order. They index both flag arrays and FieldSize, and
        /// Row's reader constructor treats them as reader ordinals. Adding or moving a column
        /// therefore means changing FieldList, the array size 13, the switches and these values
        /// together.
        /// </summary>
        public enum ColIdx
        {
            FOLDER_ID = 0,
            PARENTFOLDER = 1,
            NAME = 2,
            ISHIDDEN = 3,
            TITLE = 4,
            DEFAULT_TEMPLATE = 5,
            INDEXVALUE = 6,
            ORDERSUBFOLDERSBYNAME = 7,
            ORDERFILESBYNAME = 8,
            RSSDEPLOY = 9,
            RSSNUMBEROFDOCSTOSHOW = 10,
            RSSDESCRIPTION = 11,
            INHERITTEMPLATE = 12,
        }
        #endregion Row class
    }

    #endregion Self-tracking entities
}
