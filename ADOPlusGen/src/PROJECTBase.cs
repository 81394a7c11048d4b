/*
 * Maps the PROJECT table's seven columns to typed Row objects and writes them back with
 * parameterised INSERT and UPDATE statements. Reading goes through the base reader: the
 * CreateCurrentRow override builds a Row from _Reader and runs the Validate hook before the row
 * becomes current, and Read, AsArrayList and AsHashtable hand those rows out. Each Row keeps
 * per-column null and modified flags in two ColBitArray objects, and its property setters keep
 * them in step. Insert and Update send only the columns whose modified flag is set. ColIdx order
 * must match FieldList, because the Row constructor maps reader ordinal i to (ColIdx)i.
 */
using System;
using System.Collections;
using System.Text;
using ADOPlus;
using ADOPlusGen;
using FirebirdSql.Data.FirebirdClient;

namespace ADOPlusGen
{
    public class PROJECTBase : ADOPlus.TableReader
    {   
        /// <summary>
        /// Protected, so outside code reaches rows through the static RowByKey helpers or through a
        /// derived type.
        /// </summary>
        protected PROJECTBase(ADOPlus.DBConnection aConnection) : base(aConnection) {}   
        
        public override string KeyFieldName { get { return "PROJECT_ID"; } } 
        
        public override string EntityName { get { return "PROJECT"; } } 
        
        /// <summary>
        /// Reads and discards every remaining row, so each one passes through CreateCurrentRow and
        /// therefore through DoValidate and Validate.
        /// </summary>
        public void Verify(ADOPlus.DBConnection aDB)
        {
            while(Read() != null) ;
        }
        
        /// <summary>
        /// Creates a reader, fetches one row by key and disposes the reader when the using block
        /// ends. The Row keeps its own copies of the field values, so it stays usable afterwards; a
        /// missing key yields whatever Read returns at the end of data.
        /// </summary>
        public static PROJECTBase.Row RowByKey(ADOPlus.DBConnection aConnection, int aKeyValue)
        {
            using(PROJECTBase o = new    PROJECTBase(aConnection)) 
                return o.ByKey(aKeyValue);
        }
        
        /// <summary>
        /// Here GetType().Name is always "PROJECTBase", so with aMustExist true a missing key 7
        /// gives the message "PROJECTBase not found(7)".
        /// </summary>
        public static PROJECTBase.Row RowByKey(ADOPlus.DBConnection aConnection, int aKeyValue, bool aMustExist)
        {
            using(PROJECTBase o = new    PROJECTBase(aConnection)) 
                return o.ByKey(aKeyValue, aMustExist);
        }
        
        /// <summary>
        /// SelectByKey must run before Read so that Next walks this key's result; only the first
        /// row is returned.
        /// </summary>
        public PROJECTBase.Row ByKey(int aKeyValue)
        {
            SelectByKey(aKeyValue);
            return Read();
        }
        
        /// <summary>
        /// The message uses the runtime type name, so a derived reader reports its own class name
        /// instead of PROJECTBase.
        /// </summary>
        public PROJECTBase.Row ByKey(int aKeyValue, bool aMustExist)
        {
            if(aMustExist)
                return ByKey(aKeyValue, GetType().Name + " not found");
            return ByKey(aKeyValue);
        }   
        
        public PROJECTBase.Row ByKey(int aKeyValue, string aMsg)
        {
            SelectByKey(aKeyValue);
            PROJECTBase.Row o = Read();
            // The row and the text aMsg + "(" + key + ")" are passed to e.IfNull; for aMsg
            // "Missing" and key 7 that text is "Missing(7)".
            Torrerix.Core.exception.e.IfNull(o, aMsg + "(" + aKeyValue + ")");
            return o;        
        }
        
        /// <summary>
        /// Adds the entity and key to a failed validation. Message "bad name" on key 7 becomes "bad
        /// name\nPROJECT (7)\n" and is handed to EFailedRowValidation.e.Throw. Exceptions of any
        /// other type are not caught here and pass through unchanged.
        /// </summary>
        protected void DoValidate(PROJECTBase.Row aRow)
        {
            try 
            {
                Validate(aRow);
            }
            catch(ADOPlus.EFailedRowValidation e)
            {
                ADOPlus.EFailedRowValidation.e.Throw(e.Message + "\nPROJECT (" + aRow.Key + ")\n");
            }     
        }
        
        /// <summary>
        /// Empty hook for derived readers; it runs on every row that is read, inserted or updated,
        /// before the row is used.
        /// </summary>
        public virtual void Validate(PROJECTBase.Row aRow) {} 

        /// <summary>
        /// Each value is both a column position in FieldList and an index into the Row flag arrays
        /// and FieldSize. Reordering or adding a member needs the same change in FieldList, the Row
        /// constructor's switch and the Row array sizes of 7.
        /// </summary>
        public enum ColIdx { PROJECT_ID=0, NAME=1, DESCRIPTION=2, DATESTARTED=3, ROOTFOLDER=4, DEFAULTLANGUAGE=5, SHORTNAME=6 };
        
        /// <summary>
        /// The order here fixes the reader ordinals that the Row constructor casts to ColIdx.
        /// </summary>
        protected override string FieldList { get { return "\"PROJECT_ID\", \"NAME\", \"DESCRIPTION\", \"DATESTARTED\", \"ROOTFOLDER\", \"DEFAULTLANGUAGE\", \"SHORTNAME\""; } }
        
        protected override void CreateCurrentRow()
        {  
            PROJECTBase.Row r = new PROJECTBase.Row(_Reader);
            
            // Validation runs before _CurrentRow is assigned, so a row that fails leaves the
            // previous current row in place.
            DoValidate(r);
            
            _CurrentRow = r; 
        }

        public PROJECTBase.Row Read()
        {
            Next();
            // CreateCurrentRow only ever stores a PROJECTBase.Row, which makes this cast hold.
            // Callers treat a null result as the end of the rows.
            return (PROJECTBase.Row) _CurrentRow;  
        }
  
        public void Insert(PROJECTBase.Row aRow)
        {
            // Only modified columns appear, in ColIdx order, in the column list, the VALUES list
            // and the parameters, and these three blocks must stay in step. For a new Row with
            // only NAME and SHORTNAME set, the text becomes INSERT INTO `PROJECT` (`NAME`,
            // `SHORTNAME`) VALUES (@PNAME, @PSHORTNAME).
            DoValidate(aRow);
            
            StringBuilder sb = new StringBuilder("INSERT INTO `PROJECT` (");

            if(aRow.IsModified[ColIdx.PROJECT_ID]) sb.Append("`PROJECT_ID`, ");
            if(aRow.IsModified[ColIdx.NAME]) sb.Append("`NAME`, ");
            if(aRow.IsModified[ColIdx.DESCRIPTION]) sb.Append("`DESCRIPTION`, ");
            if(aRow.IsModified[ColIdx.DATESTARTED]) sb.Append("`DATESTARTED`, ");
            if(aRow.IsModified[ColIdx.ROOTFOLDER]) sb.Append("`ROOTFOLDER`, ");
            if(aRow.IsModified[ColIdx.DEFAULTLANGUAGE]) sb.Append("`DEFAULTLANGUAGE`, ");
            if(aRow.IsModified[ColIdx.SHORTNAME]) sb.Append("`SHORTNAME`, ");
            
            // Removes the trailing ", " left by the last column that was appended.
            sb.Length -= 2;

            sb.Append(") VALUES (");

            if(aRow.IsModified[ColIdx.PROJECT_ID]) sb.Append("@PPROJECT_ID, ");
            if(aRow.IsModified[ColIdx.NAME]) sb.Append("@PNAME, ");
            if(aRow.IsModified[ColIdx.DESCRIPTION]) sb.Append("@PDESCRIPTION, ");
            if(aRow.IsModified[ColIdx.DATESTARTED]) sb.Append("@PDATESTARTED, ");
            if(aRow.IsModified[ColIdx.ROOTFOLDER]) sb.Append("@PROOTFOLDER, ");
            if(aRow.IsModified[ColIdx.DEFAULTLANGUAGE]) sb.Append("@PDEFAULTLANGUAGE, ");
            if(aRow.IsModified[ColIdx.SHORTNAME]) sb.Append("@PSHORTNAME, ");
            sb.Length -= 2;
            
            sb.Append(")");
              
            FbCommand cmd = Connection.PrepareQuery(sb.ToString());
            using (cmd)
            {
                // A column flagged null is bound as a null value, and otherwise as its typed
                // field. Value types are cast to object so that both branches of the conditional
                // share one type.
                if(aRow.IsModified[ColIdx.PROJECT_ID]) 
                    cmd.Parameters.Add("@PPROJECT_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.PROJECT_ID] ? null : (object)aRow.PROJECT_ID;
    
                if(aRow.IsModified[ColIdx.NAME]) 
                    cmd.Parameters.Add("@PNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.NAME] ? null : aRow.NAME;
    
                if(aRow.IsModified[ColIdx.DESCRIPTION]) 
                    cmd.Parameters.Add("@PDESCRIPTION", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION;
    
                if(aRow.IsModified[ColIdx.DATESTARTED])       
                    cmd.Parameters.Add("@PDATESTARTED", FbDbType.TimeStamp).Value = aRow.IsNull[ColIdx.DATESTARTED] ? null :(object) aRow.DATESTARTED;
    
                if(aRow.IsModified[ColIdx.ROOTFOLDER])       
                    cmd.Parameters.Add("@PROOTFOLDER", FbDbType.Integer).Value = aRow.IsNull[ColIdx.ROOTFOLDER] ? null :(object) aRow.ROOTFOLDER;
    
                if(aRow.IsModified[ColIdx.DEFAULTLANGUAGE]) 
                    cmd.Parameters.Add("@PDEFAULTLANGUAGE", FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEFAULTLANGUAGE] ? null : (object) aRow.DEFAULTLANGUAGE;
    
                if(aRow.IsModified[ColIdx.SHORTNAME]) 
                    cmd.Parameters.Add("@PSHORTNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.SHORTNAME] ? null : aRow.SHORTNAME;

                Connection.Execute(cmd, 1);
            }
        }   
        
        public void Update(PROJECTBase.Row aRow)
        {
            // Validation runs even when nothing has changed; the statement is built and run only
            // when at least one column is flagged modified. The modified flags are not cleared
            // here, so a second Update on the same row sends the same columns again.
            DoValidate(aRow);
            
            if(aRow.IsRowModified())
            {
                StringBuilder sb = new StringBuilder("UPDATE `PROJECT` SET ");
     
                // A modified PROJECT_ID is set to itself; the key picks the row in the where
                // clause and is not changed by Update.
                if(aRow.IsModified[ColIdx.PROJECT_ID]) sb.Append("`PROJECT_ID`=@PPROJECT_ID, ");
                if(aRow.IsModified[ColIdx.NAME]) sb.Append("`NAME`=@PNAME, ");
                if(aRow.IsModified[ColIdx.DESCRIPTION]) sb.Append("`DESCRIPTION`=@PDESCRIPTION, ");
                if(aRow.IsModified[ColIdx.DATESTARTED]) sb.Append("`DATESTARTED`=@PDATESTARTED, ");
                if(aRow.IsModified[ColIdx.ROOTFOLDER]) sb.Append("`ROOTFOLDER`=@PROOTFOLDER, ");
                if(aRow.IsModified[ColIdx.DEFAULTLANGUAGE]) sb.Append("`DEFAULTLANGUAGE`=@PDEFAULTLANGUAGE, ");
                if(aRow.IsModified[ColIdx.SHORTNAME]) sb.Append("`SHORTNAME`=@PSHORTNAME, ");
                
                sb.Length -= 2;
    
                // The key is written into the SQL text rather than bound, and it comes from the
                // row's current PROJECT_ID; for key 7 this appends where `PROJECT_ID`=7.
                sb.Append(" where " + "`PROJECT_ID`=" + aRow.PROJECT_ID.ToString());
                
                FbCommand cmd = Connection.PrepareQuery(sb.ToString());
                using (cmd)
                {
                    if(aRow.IsModified[ColIdx.PROJECT_ID]) 
                        cmd.Parameters.Add("@PPROJECT_ID", FbDbType.Integer).Value = aRow.IsNull[ColIdx.PROJECT_ID] ? null : (object)aRow.PROJECT_ID;
    
                    if(aRow.IsModified[ColIdx.NAME]) 
                        cmd.Parameters.Add("@PNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.NAME] ? null : aRow.NAME;
    
                    if(aRow.IsModified[ColIdx.DESCRIPTION]) 
                        cmd.Parameters.Add("@PDESCRIPTION", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION;
    
                    if(aRow.IsModified[ColIdx.DATESTARTED])       
                        cmd.Parameters.Add("@PDATESTARTED", FbDbType.TimeStamp).Value = aRow.IsNull[ColIdx.DATESTARTED] ? null : (object)aRow.DATESTARTED;
    
                    if(aRow.IsModified[ColIdx.ROOTFOLDER])       
                        cmd.Parameters.Add("@PROOTFOLDER", FbDbType.Integer).Value = aRow.IsNull[ColIdx.ROOTFOLDER] ? null : (object)aRow.ROOTFOLDER;
    
                    if(aRow.IsModified[ColIdx.DEFAULTLANGUAGE]) 
                        cmd.Parameters.Add("@PDEFAULTLANGUAGE", FbDbType.Integer).Value = aRow.IsNull[ColIdx.DEFAULTLANGUAGE] ? null : (object)aRow.DEFAULTLANGUAGE;
    
                    if(aRow.IsModified[ColIdx.SHORTNAME]) 
                        cmd.Parameters.Add("@PSHORTNAME", FbDbType.VarChar).Value = aRow.IsNull[ColIdx.SHORTNAME] ? null : aRow.SHORTNAME;

                    Connection.Execute(cmd, 1);
                }
            }
        }

        public override ArrayList AsArrayList()
        {
            // Collects every row that Read still yields from the current selection, in reader
            // order.
            ArrayList l = new ArrayList();
            Row r;
            while((r = Read()) != null)
                l.Add(r);
            return l;
        }
        
        public Hashtable AsHashtable()
        {
            return AsHashtable(ColIdx.PROJECT_ID);
        }
        
        public Hashtable AsHashtable(ColIdx aColIdx)
        {
            // Each row is stored under its aColIdx value as returned by the Row indexer. A null
            // column gives the field default (0, "" or DateTime.MinValue), so two rows with a null
            // NAME both map to "" and Hashtable.Add throws ArgumentException on the second.
            Hashtable o = new Hashtable();
            Row r;
            while((r = Read()) != null)
                o.Add(r[aColIdx], r);
            return o;
        }

        public class Row : ADOPlus.Reader.Row
        {        
            /// <summary>
            /// Static field initializers run before this constructor body, so FieldSize already
            /// exists here. Only the string columns get a limit, which their setters check;
            /// DESCRIPTION gets Int32.MaxValue, so its check can never be exceeded.
            /// </summary>
            static Row()
            {
                FieldSize[(int)ColIdx.NAME] = 200;
                FieldSize[(int)ColIdx.DESCRIPTION] = Int32.MaxValue;
                FieldSize[(int)ColIdx.SHORTNAME] = 16;
            }
            
            /// <summary>
            /// Shared by every Row and indexed by ColIdx; the non-string slots stay 0 and are never
            /// read.
            /// </summary>
            public static int[] FieldSize = new int[7];

            protected ColBitArray _IsNull;

            public ColBitArray IsNull { get { return _IsNull; } } 

            protected  ColBitArray _IsModified;

            public ColBitArray IsModified { get { return  _IsModified; } } 
            
            public Row() 
            {
                // _IsNull is bound to this row, so flipping one of its flags resets the value or
                // marks the column modified. _IsModified is bound to no row, so its flags change
                // without side effects.
                _IsNull = new ColBitArray(this, 7);
                _IsNull.Reset(true);
                _IsModified = new ColBitArray(null, 7);
            }
            public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
            {
              for (int i = 0; i < pReader.FieldCount; ++i)
              {
                // The null flag is assigned from IsDBNull inside the if test. A null column skips
                // the switch and keeps its initializer default.
                if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
                switch ((ColIdx)i)
                {
                  // Values are assigned through the property setters, so the string length limits
                  // also apply to loaded data; a 17-character SHORTNAME exceeds its limit of 16.
                  case ColIdx.PROJECT_ID: PROJECT_ID = (int)pReader[i]; break;
                  case ColIdx.NAME: NAME = (string)pReader[i]; break;
                  case ColIdx.DESCRIPTION: DESCRIPTION = (string)pReader[i]; break;
                  case ColIdx.DATESTARTED: DATESTARTED = (System.DateTime)pReader[i]; break;
                  case ColIdx.ROOTFOLDER: ROOTFOLDER = (int)pReader[i]; break;
                  case ColIdx.DEFAULTLANGUAGE: DEFAULTLANGUAGE = (int)pReader[i]; break;
                  case ColIdx.SHORTNAME: SHORTNAME = (string)pReader[i]; break;
                }
              }
              // While loading, the setters and any null-flag change mark columns modified. The
              // flags are cleared here so that a freshly read row counts as unchanged and Update
              // skips it.
              _IsModified.Reset(false);
            }

            /// <summary>
            /// Update uses this to decide whether to build a statement at all.
            /// </summary>
            public bool IsRowModified() { return !_IsModified.AreAll(false); }

            private int _PROJECT_ID  = 0;                           
            private string _NAME  = "";                             
            private string _DESCRIPTION  = "";                      
            private DateTime _DATESTARTED  = DateTime.MinValue;     
            private int _ROOTFOLDER  = 0;                       
            private int _DEFAULTLANGUAGE  = 0;                  
            private string _SHORTNAME  = "";                        
            
            /// <summary>
            /// Aliases PROJECT_ID, so setting Key goes through the same null and modified
            /// bookkeeping.
            /// </summary>
            public int Key { get { return PROJECT_ID; } set { PROJECT_ID = value; } }

            public int PROJECT_ID          
            { 
                get { return _PROJECT_ID; } 
                set 
                { 
                    // Writes only when the value differs or the column is null. Setting 0 on a
                    // null PROJECT_ID still clears the null flag and marks the column modified,
                    // while setting an equal value on a non-null column changes nothing.
                    if(_PROJECT_ID != value || this._IsNull[ColIdx.PROJECT_ID])
                    {
                        _PROJECT_ID = value;
                        // Clearing a set null flag through ColBitArray already marks the column
                        // modified; the next line also covers the case where the flag was already
                        // clear.
                        _IsNull[ColIdx.PROJECT_ID] = false; 
                        _IsModified[ColIdx.PROJECT_ID] = true; 
                    }
                } 
            }
            public string NAME          
            { 
                get { return _NAME; } 
                set 
                { 
                    // The length is tested against FieldSize before the comparison and assignment;
                    // for NAME, a 201-character value exceeds the limit of 200. A null value
                    // throws NullReferenceException at value.Length.
                    Torrerix.Core.exception.e.IfTrue((value.Length > FieldSize[(int)ColIdx.NAME]), "Value exceeds maximum length." + "\nReader: PROJECT\nColumn: NAME" + "\nValue: " + value + "\n");
                    if(_NAME != value || this._IsNull[ColIdx.NAME])
                    {
                        _NAME = value;
                        _IsNull[ColIdx.NAME] = false; 
                        _IsModified[ColIdx.NAME] = true; 
                    }
                } 
            }
            public string DESCRIPTION          
            { 
                get { return _DESCRIPTION; } 
                set 
                { 
                    Torrerix.Core.exception.e.IfTrue((value.Length > FieldSize[(int)ColIdx.DESCRIPTION]), "Value exceeds maximum length." + "\nReader: PROJECT\nColumn: DESCRIPTION" + "\nValue: " + value + "\n");
                    if(_DESCRIPTION != value || this._IsNull[ColIdx.DESCRIPTION])
                    {
                        _DESCRIPTION = value;
                        _IsNull[ColIdx.DESCRIPTION] = false; 
                        _IsModified[ColIdx.DESCRIPTION] = true; 
                    }
                } 
            }
            public DateTime DATESTARTED          
            { 
                get { return _DATESTARTED; } 
                set 
                { 
                    if(_DATESTARTED != value || this._IsNull[ColIdx.DATESTARTED])
                    {
                        _DATESTARTED = value;
                        _IsNull[ColIdx.DATESTARTED] = false; 
                        _IsModified[ColIdx.DATESTARTED] = true; 
                    }
                } 
            }
            public int ROOTFOLDER          
            { 
                get { return _ROOTFOLDER; } 
                set 
                { 
                    if(_ROOTFOLDER != value || this._IsNull[ColIdx.ROOTFOLDER])
                    {
                        _ROOTFOLDER = value;
                        _IsNull[ColIdx.ROOTFOLDER] = false; 
                        _IsModified[ColIdx.ROOTFOLDER] = true; 
                    }
                } 
            }
            public int DEFAULTLANGUAGE          
            { 
                get { return _DEFAULTLANGUAGE; } 
                set 
                { 
                    if(_DEFAULTLANGUAGE != value || this._IsNull[ColIdx.DEFAULTLANGUAGE])
                    {
                        _DEFAULTLANGUAGE = value;
                        _IsNull[ColIdx.DEFAULTLANGUAGE] = false; 
                        _IsModified[ColIdx.DEFAULTLANGUAGE] = true; 
                    }
                } 
            }
            public string SHORTNAME          
            { 
                get { return _SHORTNAME; } 
                set 
                { 
                    Torrerix.Core.exception.e.IfTrue((value.Length > FieldSize[(int)ColIdx.SHORTNAME]), "Value exceeds maximum length." + "\nReader: PROJECT\nColumn: SHORTNAME" + "\nValue: " + value + "\n");
                    if(_SHORTNAME != value || this._IsNull[ColIdx.SHORTNAME])
                    {
                        _SHORTNAME = value;
                        _IsNull[ColIdx.SHORTNAME] = false; 
                        _IsModified[ColIdx.SHORTNAME] = true; 
                    }
                } 
            }

            /// <summary>
            /// Restores the initializer default without touching any flag. ColBitArray calls this
            /// when a null flag goes from false to true, so row.IsNull[ColIdx.NAME] = true empties
            /// NAME and marks it modified, and Insert or Update then bind null for it.
            /// </summary>
            protected void Reset(ColIdx aColIdx)
            {
                switch(aColIdx)
                {
                    case ColIdx.PROJECT_ID       : _PROJECT_ID     = 0;            break;
                    case ColIdx.NAME       : _NAME     = "";            break;
                    case ColIdx.DESCRIPTION       : _DESCRIPTION     = "";            break;
                    case ColIdx.DATESTARTED       : _DATESTARTED     = DateTime.MinValue;            break;
                    case ColIdx.ROOTFOLDER       : _ROOTFOLDER     = 0;            break;
                    case ColIdx.DEFAULTLANGUAGE       : _DEFAULTLANGUAGE     = 0;            break;
                    case ColIdx.SHORTNAME       : _SHORTNAME     = "";            break;
                }
            }

            public object this[ColIdx aColIdx]
            {
                get 
                { 
                    // Returns the field boxed as object. A null column returns its default, so
                    // IsNull is needed to tell a null from 0 or "".
                    switch(aColIdx)
                    {
                        case ColIdx.DATESTARTED: return this.DATESTARTED;
                        case ColIdx.ROOTFOLDER: return this.ROOTFOLDER;
                        case ColIdx.DEFAULTLANGUAGE: return this.DEFAULTLANGUAGE;
                        case ColIdx.PROJECT_ID         : return this.PROJECT_ID;
                        case ColIdx.NAME         : return this.NAME;
                        case ColIdx.DESCRIPTION         : return this.DESCRIPTION;
                        case ColIdx.SHORTNAME         : return this.SHORTNAME;
                        default                  : Torrerix.Core.exception.e.Throw("Unknown column."); return null;
                    }
                    
                } 
                set
                {
                    // The value must be exactly the boxed type of the column: an int column given
                    // a long throws InvalidCastException. Null given to a string column passes the
                    // cast and then fails in the setter at value.Length.
                    switch(aColIdx)
                    {
                        case ColIdx.ROOTFOLDER: this.ROOTFOLDER = (int)value; return;
                        case ColIdx.DEFAULTLANGUAGE: this.DEFAULTLANGUAGE = (int)value; return;
                        case ColIdx.PROJECT_ID        : this.PROJECT_ID = (int)value; return;
                        case ColIdx.DESCRIPTION        : this.DESCRIPTION = (string)value; return;
                        case ColIdx.NAME        : this.NAME = (string)value; return;
                        case ColIdx.DATESTARTED: this.DATESTARTED = (DateTime)value; return;
                        case ColIdx.SHORTNAME        : this.SHORTNAME = (string)value; return;
                        default                 : Torrerix.Core.exception.e.Throw("Unknown column."); return;
                    }
                }
            }

            /// <summary>
            /// Indexes the base array's _BitArray by ColIdx. When bound to a row, it passes changes
            /// back to that row: a flag that becomes true resets the column's value, and any change
            /// marks the column modified.
            /// </summary>
            public class ColBitArray : Torrerix.Core.BoolArray
            {
                private Row _Row;

                public ColBitArray(Row aRow, int aSize) : base(aSize)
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
                        // The side effects happen only when the flag actually changes, and the new
                        // bit is stored in either case.
                        if(_BitArray[(int) aCol] != value)
                        {
                            if(_Row != null)
                            {
                                if(value) 
                                    _Row.Reset(aCol);
                                _Row.IsModified[aCol] = true;
                            }
                        }  
                        _BitArray[(int) aCol] = value; 
                    }
                }               
            }
        }
    }
}
