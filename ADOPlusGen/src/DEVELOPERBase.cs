/*
 * Maps the DEVELOPER table of a Firebird database to a typed reader and a typed row class. Read
 * advances the base reader, and CreateCurrentRow builds a Row from the current record and runs
 * Validate on it before the row becomes current. Helpers drain the reader into a list or a
 * hashtable, or fetch a single row by key. Each Row keeps two flags per column, one for null and
 * one for modified: setters clear the null flag and set the modified flag, and marking a column
 * null resets its value to the default. Insert and Update read those flags to build SQL that names
 * only the modified columns and sends null for columns flagged null.
 */
using System;
using System.Data;
using ADOPlus;
using Torrerix.Core;
using FirebirdSql.Data.FirebirdClient;
using System.Collections;

namespace ADOPlusGen
{
	/// <summary>
	/// A reader for one table. Subclasses can override Validate to reject rows, and ByKey's
	/// not-found message uses the runtime subclass name.
	/// </summary>
	public class DEVELOPERBase : TableReader
	{																								
		protected DEVELOPERBase(DBConnection aConnection) : base(aConnection) {}
		
	
		public override string KeyFieldName	{ get { return "DEVELOPER_ID"; }}
		public override string EntityName 	{ get { return "DEVELOPER"; }}

		
		/// <summary>
		/// Reads every remaining row and discards it, so each row still passes through
		/// CreateCurrentRow and its validation. A failing row ends the loop with the exception
		/// DoValidate raises.
		/// </summary>
		public void Verify( DBConnection aDB )
		{
			while (Read()!=null);
		}	

		
		/// <summary>
		/// Creates a short-lived reader on the connection, fetches one row by key and disposes the
		/// reader when the using block ends. The returned Row holds its values in its own fields.
		/// </summary>
		public static Row RowByKey( DBConnection aConnection, int aKeyValue )
		{
			using (DEVELOPERBase t = new DEVELOPERBase(aConnection))
				return t.ByKey( aKeyValue );
		}	
	
		/// <summary>
		/// Same as above, but with aMustExist true a missing key is reported instead of returning
		/// what Read gives at the end of the results.
		/// </summary>
		public static Row RowByKey( DBConnection aConnection, int aKeyValue, bool aMustExist )
		{
			using (DEVELOPERBase t = new DEVELOPERBase(aConnection))
				return t.ByKey( aKeyValue, aMustExist );
		}
		
		/// <summary>
		/// When no row matches, this returns what Read gives at the end of the results, which the
		/// loops in this class treat as null.
		/// </summary>
		public Row ByKey( int aKeyValue )
		{		
			SelectByKey( aKeyValue );
			return Read();
		}
		
		public Row ByKey( int aKeyValue, bool aMustExist )
		{
			// Example: key 7 on a DEVELOPERBase gives the message "DEVELOPERBase not found(7)". A
			// subclass shows its own name instead, because GetType returns the runtime type.
			return aMustExist ? 
				ByKey( aKeyValue, GetType().Name+" not found" ) : ByKey( aKeyValue );
		}
		
		public Row ByKey( int aKeyValue, string aMsg )
		{
			SelectByKey( aKeyValue );
			Row lRow = Read();
			exception.e.IfNull( lRow, aMsg+"("+aKeyValue+")" );
			return lRow;
		}							

		
		/// <summary>
		/// Wraps Validate so that a failure carries the table name and the row key. Only
		/// EFailedRowValidation is caught; other exceptions pass through unchanged.
		/// </summary>
		protected void DoValidate( Row aRow )
		{
			try
			{			
				Validate( aRow );
			}
			catch ( EFailedRowValidation e )
			{	
				// Example: the message "bad email" on key 3 becomes "bad email\nDEVELOPER (3)\n".
				exception.e.Throw( e.Message+"\nDEVELOPER ("+aRow.Key+")\n" );
			}				
		}
		
		/// <summary>
		/// Hook for subclasses; the base accepts every row. It runs on every row read and before
		/// every Insert and Update, and a rejection is signalled by throwing EFailedRowValidation.
		/// </summary>
		public virtual void Validate( Row aRow )
		{
		}	

		
		/// <summary>
		/// Column order here must match ColIdx and the ordinals 0 through 8 that Row(FbDataReader)
		/// reads. Reordering one without the others puts values in the wrong fields or breaks the
		/// casts.
		/// </summary>
		protected override string FieldList { get { return @"""DEVELOPER_ID"", ""NAME"", ""DESCRIPTION"", ""USERNAME"", ""USERPASS"", ""EMAIL"", ""ISDBADMIN"", ""ISACTIVE"", ""CREATED"""; } }		
		/// <summary>
		/// The row becomes current only after validation passes, so a rejected record never
		/// replaces the previous _CurrentRow.
		/// </summary>
		protected override void CreateCurrentRow()
		{
			Row lRow = new Row(_Reader);
			DoValidate( lRow );
			_CurrentRow = lRow;
		}
		
		/// <summary>
		/// Advances the underlying reader and returns the row that CreateCurrentRow produced. The
		/// loops below treat null as the end of the results.
		/// </summary>
		public Row Read()
		{
			Next();			
			return (Row) _CurrentRow;
		}																		

		/// <summary>
		/// These values are positions in FieldList and in the reader, and also indexes into
		/// FieldSize and into the two flag arrays of size 9.
		/// </summary>
		public enum ColIdx
		{
			DEVELOPER_ID = 0,
			NAME = 1,
			DESCRIPTION = 2,
			USERNAME = 3,
			USERPASS = 4,
			EMAIL = 5,
			ISDBADMIN = 6,
			ISACTIVE = 7,
			CREATED = 8
		}
		
		public class Row :  ADOPlus.Reader.Row
		{	
			
			/// <summary>
			/// Maximum string lengths per column, indexed by ColIdx. The DEVELOPER_ID and CREATED
			/// slots stay 0 and are never checked, because those setters do no length check.
			/// </summary>
			public static int[] FieldSize;
			
			static  Row()
			{	
				FieldSize = new int[9];
				FieldSize[(int)ColIdx.NAME] = 200;
				FieldSize[(int)ColIdx.DESCRIPTION] = System.Int32.MaxValue;
				FieldSize[(int)ColIdx.USERNAME] = 50;
				FieldSize[(int)ColIdx.USERPASS] = 50;
				FieldSize[(int)ColIdx.EMAIL] = 200;
				FieldSize[(int)ColIdx.ISDBADMIN] = 1;
				FieldSize[(int)ColIdx.ISACTIVE] = 1;
			}	
			
			/// <summary>
			/// _IsNull knows its row, so flipping one of its bits also resets the value and marks
			/// the column modified. _IsModified has no row and only stores flags.
			/// </summary>
			protected ColBitArray _IsNull;
			protected ColBitArray _IsModified;
			public ColBitArray IsNull { get { return _IsNull; } }
			public ColBitArray IsModified { get { return _IsModified; } }
			
			
			private int									_DEVELOPER_ID;
			private string								_NAME;
			private string								_DESCRIPTION;
			private string								_USERNAME;
			private string								_USERPASS;
			private string								_EMAIL;
			private string								_ISDBADMIN;
			private string								_ISACTIVE;
			private DateTime							_CREATED;
			
			public Row()
			{	
				// Every column starts null, and the field values below are the defaults that Reset
				// restores.
				_IsNull = new ColBitArray( this, 9 );
				_IsNull.Reset( true );
				_IsModified = new ColBitArray( null, 9 );
				
				_DEVELOPER_ID = 0;
				_NAME = "";
				_DESCRIPTION = "";
				_USERNAME = "";
				_USERPASS = "";
				_EMAIL = "";
				_ISDBADMIN = "";
				_ISACTIVE = "";
				_CREATED = DateTime.MinValue;
				
			}
			
			/// <summary>
			/// For each non-null column, the null flag is cleared first and then the property is
			/// set. Both steps mark the column modified, so the final Reset(false) is what leaves a
			/// freshly read row unmodified. Database nulls keep the null flag and the default
			/// value.
			/// </summary>
			public Row( FbDataReader pReader ) : this()
			{
				if (!pReader.IsDBNull(0)) {_IsNull[ColIdx.DEVELOPER_ID] = false; DEVELOPER_ID = (System.Int32)pReader[0]; }
				if (!pReader.IsDBNull(1)) {_IsNull[ColIdx.NAME] = false; NAME = (System.String)pReader[1]; }
				if (!pReader.IsDBNull(2)) {_IsNull[ColIdx.DESCRIPTION] = false; DESCRIPTION = (System.String)pReader[2]; }
				if (!pReader.IsDBNull(3)) {_IsNull[ColIdx.USERNAME] = false; USERNAME = (System.String)pReader[3]; }
				if (!pReader.IsDBNull(4)) {_IsNull[ColIdx.USERPASS] = false; USERPASS = (System.String)pReader[4]; }
				if (!pReader.IsDBNull(5)) {_IsNull[ColIdx.EMAIL] = false; EMAIL = (System.String)pReader[5]; }
				if (!pReader.IsDBNull(6)) {_IsNull[ColIdx.ISDBADMIN] = false; ISDBADMIN = (System.String)pReader[6]; }
				if (!pReader.IsDBNull(7)) {_IsNull[ColIdx.ISACTIVE] = false; ISACTIVE = (System.String)pReader[7]; }
				if (!pReader.IsDBNull(8)) {_IsNull[ColIdx.CREATED] = false; CREATED = (System.DateTime)pReader[8]; }
				_IsModified.Reset(false);
			}
			
			
			
			
			/// <summary>
			/// True when any column's modified flag is set; Update sends nothing when this is
			/// false.
			/// </summary>
			public bool IsRowModified()
			{
				return !_IsModified.AreAll( false );
			}
			
			/// <summary>
			/// An alias for DEVELOPER_ID, so setting Key goes through the same change tracking.
			/// </summary>
			public int Key
			{
				get { return DEVELOPER_ID; }
				set { DEVELOPER_ID = value; }
			}

			
			public int DEVELOPER_ID
			{
				get { return _DEVELOPER_ID; }
				set
				{
					// The write happens when the value differs or the column is currently null, so
					// assigning 0 to a null id still clears its null flag and marks it modified.
					if ( _DEVELOPER_ID != value || _IsNull[ColIdx.DEVELOPER_ID] )
					{
						_DEVELOPER_ID = value;
						_IsNull[ColIdx.DEVELOPER_ID] = false;
						_IsModified[ColIdx.DEVELOPER_ID] = true;

					} 
				}
			}
			
			public string NAME
			{
				get { return _NAME; }
				set
				{
					// A null value fails at value.Length; to store a database null, set
					// IsNull[ColIdx.NAME] to true instead. Example: a 201-character name is
					// rejected, because FieldSize for NAME is 200.
					exception.e.IfTrue( value.Length > FieldSize[(int)ColIdx.NAME] , "Value exceeds maximum length.\nReader: DEVELOPER\nColumn: NAME\nValue: "+ value +"\n" );
					// Example: on a new row, assigning "" leaves _NAME unchanged but clears the
					// null flag and marks the column modified, so Insert sends an empty string
					// rather than null.
					if ( _NAME != value || _IsNull[ColIdx.NAME] )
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
					// The bound is Int32.MaxValue, so this check never rejects a string; only a
					// null value stops here.
					exception.e.IfTrue( value.Length > FieldSize[(int)ColIdx.DESCRIPTION] , "Value exceeds maximum length.\nReader: DEVELOPER\nColumn: DESCRIPTION\nValue: "+ value +"\n" );
					if ( _DESCRIPTION != value || _IsNull[ColIdx.DESCRIPTION] )
					{
						_DESCRIPTION = value;
						_IsNull[ColIdx.DESCRIPTION] = false;
						_IsModified[ColIdx.DESCRIPTION] = true;

					} 
				}
			}
			
			public string USERNAME
			{
				get { return _USERNAME; }
				set
				{
					// USERNAME and USERPASS each allow up to 50 characters.
					exception.e.IfTrue( value.Length > FieldSize[(int)ColIdx.USERNAME] , "Value exceeds maximum length.\nReader: DEVELOPER\nColumn: USERNAME\nValue: "+ value +"\n" );
					if ( _USERNAME != value || _IsNull[ColIdx.USERNAME] )
					{
						_USERNAME = value;
						_IsNull[ColIdx.USERNAME] = false;
						_IsModified[ColIdx.USERNAME] = true;

					} 
				}
			}
			
			public string USERPASS
			{
				get { return _USERPASS; }
				set
				{
					exception.e.IfTrue( value.Length > FieldSize[(int)ColIdx.USERPASS] , "Value exceeds maximum length.\nReader: DEVELOPER\nColumn: USERPASS\nValue: "+ value +"\n" );
					if ( _USERPASS != value || _IsNull[ColIdx.USERPASS] )
					{
						_USERPASS = value;
						_IsNull[ColIdx.USERPASS] = false;
						_IsModified[ColIdx.USERPASS] = true;

					} 
				}
			}
			
			public string EMAIL
			{
				get { return _EMAIL; }
				set
				{
					exception.e.IfTrue( value.Length > FieldSize[(int)ColIdx.EMAIL] , "Value exceeds maximum length.\nReader: DEVELOPER\nColumn: EMAIL\nValue: "+ value +"\n" );
					if ( _EMAIL != value || _IsNull[ColIdx.EMAIL] )
					{
						_EMAIL = value;
						_IsNull[ColIdx.EMAIL] = false;
						_IsModified[ColIdx.EMAIL] = true;

					} 
				}
			}
			
			public string ISDBADMIN
			{
				get { return _ISDBADMIN; }
				set
				{
					// ISDBADMIN and ISACTIVE allow one character, so "Y" passes and "YES" is
					// rejected.
					exception.e.IfTrue( value.Length > FieldSize[(int)ColIdx.ISDBADMIN] , "Value exceeds maximum length.\nReader: DEVELOPER\nColumn: ISDBADMIN\nValue: "+ value +"\n" );
					if ( _ISDBADMIN != value || _IsNull[ColIdx.ISDBADMIN] )
					{
						_ISDBADMIN = value;
						_IsNull[ColIdx.ISDBADMIN] = false;
						_IsModified[ColIdx.ISDBADMIN] = true;

					} 
				}
			}
			
			public string ISACTIVE
			{
				get { return _ISACTIVE; }
				set
				{
					exception.e.IfTrue( value.Length > FieldSize[(int)ColIdx.ISACTIVE] , "Value exceeds maximum length.\nReader: DEVELOPER\nColumn: ISACTIVE\nValue: "+ value +"\n" );
					if ( _ISACTIVE != value || _IsNull[ColIdx.ISACTIVE] )
					{
						_ISACTIVE = value;
						_IsNull[ColIdx.ISACTIVE] = false;
						_IsModified[ColIdx.ISACTIVE] = true;

					} 
				}
			}
			
			/// <summary>
			/// CREATED has no length check. DateTime.MinValue is both its default and what a null
			/// CREATED reads as.
			/// </summary>
			public System.DateTime CREATED
			{
				get { return _CREATED; }
				set
				{
					if ( _CREATED != value || _IsNull[ColIdx.CREATED] )
					{
						_CREATED = value;
						_IsNull[ColIdx.CREATED] = false;
						_IsModified[ColIdx.CREATED] = true;

					} 
				}
			}
			
			
			/// <summary>
			/// Restores one field to its constructor default. ColBitArray calls this when a column
			/// is marked null, so a null column never keeps its old value.
			/// </summary>
			protected void Reset( ColIdx aColIdx )
			{
				switch( aColIdx )
				{
		        
					case ColIdx.DEVELOPER_ID:
						_DEVELOPER_ID = 0;
						break;
		        
					case ColIdx.NAME:
						_NAME = "";
						break;
		        
					case ColIdx.DESCRIPTION:
						_DESCRIPTION = "";
						break;
		        
					case ColIdx.USERNAME:
						_USERNAME = "";
						break;
		        
					case ColIdx.USERPASS:
						_USERPASS = "";
						break;
		        
					case ColIdx.EMAIL:
						_EMAIL = "";
						break;
		        
					case ColIdx.ISDBADMIN:
						_ISDBADMIN = "";
						break;
		        
					case ColIdx.ISACTIVE:
						_ISACTIVE = "";
						break;
		        
					case ColIdx.CREATED:
						_CREATED = DateTime.MinValue;
						break;

					}
			}
			
			/// <summary>
			/// Returns the current value boxed. A null column returns its default ("", 0 or
			/// DateTime.MinValue), not null, so check IsNull to tell the two apart.
			/// </summary>
			public object this[ColIdx aColIdx]
			{
				get
				{ 
					switch( aColIdx )
					{
		        
						case ColIdx.DEVELOPER_ID:
							return DEVELOPER_ID;
		        
						case ColIdx.NAME:
							return NAME;
		        
						case ColIdx.DESCRIPTION:
							return DESCRIPTION;
		        
						case ColIdx.USERNAME:
							return USERNAME;
		        
						case ColIdx.USERPASS:
							return USERPASS;
		        
						case ColIdx.EMAIL:
							return EMAIL;
		        
						case ColIdx.ISDBADMIN:
							return ISDBADMIN;
		        
						case ColIdx.ISACTIVE:
							return ISACTIVE;
		        
						case ColIdx.CREATED:
							return CREATED;

						default:
							// The return after Throw is there because every path of a getter must
							// return a value.
							exception.e.Throw( "Unknown column." );
							return null;			
						}
					}
			}
			
			
			/// <summary>
			/// Per-column boolean flags stored in BoolArray's _BitArray, with an optional owning
			/// row.
			/// </summary>
			public class ColBitArray : Torrerix.Core.BoolArray
			{
				private Row _Row;

				public ColBitArray( Row aRow, int aSize ) : base( aSize ) 
				{
					_Row = aRow;
				}

				public bool this[ColIdx aCol]
				{
					get { return _BitArray[(int)aCol]; } 
					set
					{
						// Nothing happens when the bit already holds the requested value, so a
						// repeated assignment does not re-mark a column as modified.
						if ( _BitArray[(int)aCol] != value )
						{
							if ( _Row != null )
							{
								// Setting a column null clears its value before marking it
								// modified, while clearing the flag only marks it modified. The
								// write goes to _IsModified, whose _Row is null, so it stores the
								// bit without recursing.
								if ( value ) _Row.Reset( aCol );
								_Row.IsModified[aCol] = true;
							}
							_BitArray[(int)aCol] = value;
						}
					} 
				} 		

			}
			
		}

		/// <summary>
		/// Drains the reader from its current position, so rows already read are not included.
		/// </summary>
		public override ArrayList AsArrayList()
		{
			ArrayList list = new ArrayList();
			Row lRow;
			while ((lRow = Read()) != null) list.Add(lRow);
			return list;
		}

		public Hashtable AsHashtable()
		{
		    return AsHashtable( ColIdx.DEVELOPER_ID );
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so the chosen column must be unique among the
		/// rows read. Null columns are keyed by their default value, so two null EMAILs collide as
		/// "".
		/// </summary>
		public Hashtable AsHashtable( ColIdx aColIdx )
		{
		    Hashtable list = new Hashtable();
		    Row lRow;
		    while ((lRow = Read()) != null) list.Add( lRow[aColIdx], lRow );
		    return list;
		}

		
		public void Insert( Row aRow )
		{	
			DoValidate( aRow );

						
			System.Text.StringBuilder lInsert = new System.Text.StringBuilder("INSERT INTO `DEVELOPER` (");
			if (aRow.IsModified[ColIdx.DEVELOPER_ID]) lInsert.Append("`DEVELOPER_ID`, ");
			if (aRow.IsModified[ColIdx.NAME]) lInsert.Append("`NAME`, ");
			if (aRow.IsModified[ColIdx.DESCRIPTION]) lInsert.Append("`DESCRIPTION`, ");
			if (aRow.IsModified[ColIdx.USERNAME]) lInsert.Append("`USERNAME`, ");
			if (aRow.IsModified[ColIdx.USERPASS]) lInsert.Append("`USERPASS`, ");
			if (aRow.IsModified[ColIdx.EMAIL]) lInsert.Append("`EMAIL`, ");
			if (aRow.IsModified[ColIdx.ISDBADMIN]) lInsert.Append("`ISDBADMIN`, ");
			if (aRow.IsModified[ColIdx.ISACTIVE]) lInsert.Append("`ISACTIVE`, ");
			if (aRow.IsModified[ColIdx.CREATED]) lInsert.Append("`CREATED`, ");
			
			// Drops the trailing ", " after the last column. At least one column must be marked
			// modified for this trim to remove only that separator.
			lInsert.Length = lInsert.Length - 2;
			lInsert.Append(") VALUES (");
			
			if (aRow.IsModified[ColIdx.DEVELOPER_ID]) lInsert.Append("@PDEVELOPER_ID, ");
			if (aRow.IsModified[ColIdx.NAME]) lInsert.Append("@PNAME, ");
			if (aRow.IsModified[ColIdx.DESCRIPTION]) lInsert.Append("@PDESCRIPTION, ");
			if (aRow.IsModified[ColIdx.USERNAME]) lInsert.Append("@PUSERNAME, ");
			if (aRow.IsModified[ColIdx.USERPASS]) lInsert.Append("@PUSERPASS, ");
			if (aRow.IsModified[ColIdx.EMAIL]) lInsert.Append("@PEMAIL, ");
			if (aRow.IsModified[ColIdx.ISDBADMIN]) lInsert.Append("@PISDBADMIN, ");
			if (aRow.IsModified[ColIdx.ISACTIVE]) lInsert.Append("@PISACTIVE, ");
			if (aRow.IsModified[ColIdx.CREATED]) lInsert.Append("@PCREATED, ");
			lInsert.Length = lInsert.Length - 2;
			lInsert.Append(")");
			


			using ( FbCommand lCmd = Connection.PrepareQuery(lInsert.ToString()) )
			{	
				// The (object) cast gives both branches of the conditional one type, so an int or
				// DateTime column flagged null is sent with a parameter value of null.
				if (aRow.IsModified[ColIdx.DEVELOPER_ID]) 	    lCmd.Parameters.Add("@PDEVELOPER_ID", FbDbType.Integer).Value = ( aRow.IsNull[ColIdx.DEVELOPER_ID] ? null : (object) aRow.DEVELOPER_ID );		
				if (aRow.IsModified[ColIdx.NAME]) 	    lCmd.Parameters.Add("@PNAME", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.NAME] ? null : aRow.NAME );		
				if (aRow.IsModified[ColIdx.DESCRIPTION]) 	    lCmd.Parameters.Add("@PDESCRIPTION", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION );		
				if (aRow.IsModified[ColIdx.USERNAME]) 	    lCmd.Parameters.Add("@PUSERNAME", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.USERNAME] ? null : aRow.USERNAME );		
				if (aRow.IsModified[ColIdx.USERPASS]) 	    lCmd.Parameters.Add("@PUSERPASS", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.USERPASS] ? null : aRow.USERPASS );		
				if (aRow.IsModified[ColIdx.EMAIL]) 	    lCmd.Parameters.Add("@PEMAIL", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.EMAIL] ? null : aRow.EMAIL );		
				if (aRow.IsModified[ColIdx.ISDBADMIN]) 	    lCmd.Parameters.Add("@PISDBADMIN", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.ISDBADMIN] ? null : aRow.ISDBADMIN );		
				if (aRow.IsModified[ColIdx.ISACTIVE]) 	    lCmd.Parameters.Add("@PISACTIVE", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.ISACTIVE] ? null : aRow.ISACTIVE );		
				if (aRow.IsModified[ColIdx.CREATED]) 	    lCmd.Parameters.Add("@PCREATED", FbDbType.TimeStamp).Value = (!aRow.IsNull[ColIdx.CREATED] ?  aRow.CREATED : (object) null );		

				// The row's modified flags are not cleared here, so the same Row still reports
				// IsRowModified after the insert.
				Connection.Execute(lCmd, 1);
			}
			
		}

		/// <summary>
		/// When no column is modified, this only validates and returns without touching the
		/// database.
		/// </summary>
		public void Update( Row aRow )
		{	
			DoValidate( aRow );
			
			if (aRow.IsRowModified()) 
			{
				// A modified DEVELOPER_ID is set to itself. It only selects the row, and the value
				// used is the one the row holds now.
				System.Text.StringBuilder lUpdt = new System.Text.StringBuilder("UPDATE `DEVELOPER` SET ");
				if (aRow.IsModified[ColIdx.DEVELOPER_ID]) 	    	    lUpdt.Append("`DEVELOPER_ID`=@PDEVELOPER_ID, ");
				if (aRow.IsModified[ColIdx.NAME]) 	    	    lUpdt.Append("`NAME`=@PNAME, ");
				if (aRow.IsModified[ColIdx.DESCRIPTION]) 	    	    lUpdt.Append("`DESCRIPTION`=@PDESCRIPTION, ");
				if (aRow.IsModified[ColIdx.USERNAME]) 	    	    lUpdt.Append("`USERNAME`=@PUSERNAME, ");
				if (aRow.IsModified[ColIdx.USERPASS]) 	    	    lUpdt.Append("`USERPASS`=@PUSERPASS, ");
				if (aRow.IsModified[ColIdx.EMAIL]) 	    	    lUpdt.Append("`EMAIL`=@PEMAIL, ");
				if (aRow.IsModified[ColIdx.ISDBADMIN]) 	    	    lUpdt.Append("`ISDBADMIN`=@PISDBADMIN, ");
				if (aRow.IsModified[ColIdx.ISACTIVE]) 	    	    lUpdt.Append("`ISACTIVE`=@PISACTIVE, ");
				if (aRow.IsModified[ColIdx.CREATED]) 	    	    lUpdt.Append("`CREATED`=@PCREATED, ");
				
				lUpdt.Length = lUpdt.Length - 2;
				// Example: a row read with id 5 whose NAME was changed gives "UPDATE `DEVELOPER`
				// SET `NAME`=@PNAME where `DEVELOPER_ID`=5".
				lUpdt.Append(" where `DEVELOPER_ID`="+aRow.DEVELOPER_ID.ToString());


				using ( FbCommand lCmd = Connection.PrepareQuery(lUpdt.ToString()) )
				{
				if (aRow.IsModified[ColIdx.DEVELOPER_ID]) 		lCmd.Parameters.Add("@PDEVELOPER_ID", FbDbType.Integer).Value = ( aRow.IsNull[ColIdx.DEVELOPER_ID] ? null : (object) aRow.DEVELOPER_ID );		
				if (aRow.IsModified[ColIdx.NAME]) 		lCmd.Parameters.Add("@PNAME", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.NAME] ? null : aRow.NAME );		
				if (aRow.IsModified[ColIdx.DESCRIPTION]) 		lCmd.Parameters.Add("@PDESCRIPTION", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION );		
				if (aRow.IsModified[ColIdx.USERNAME]) 		lCmd.Parameters.Add("@PUSERNAME", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.USERNAME] ? null : aRow.USERNAME );		
				if (aRow.IsModified[ColIdx.USERPASS]) 		lCmd.Parameters.Add("@PUSERPASS", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.USERPASS] ? null : aRow.USERPASS );		
				if (aRow.IsModified[ColIdx.EMAIL]) 		lCmd.Parameters.Add("@PEMAIL", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.EMAIL] ? null : aRow.EMAIL );		
				if (aRow.IsModified[ColIdx.ISDBADMIN]) 		lCmd.Parameters.Add("@PISDBADMIN", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.ISDBADMIN] ? null : aRow.ISDBADMIN );		
				if (aRow.IsModified[ColIdx.ISACTIVE]) 		lCmd.Parameters.Add("@PISACTIVE", FbDbType.VarChar).Value = ( aRow.IsNull[ColIdx.ISACTIVE] ? null : aRow.ISACTIVE );		
				if (aRow.IsModified[ColIdx.CREATED]) 		lCmd.Parameters.Add("@PCREATED", FbDbType.TimeStamp).Value = (!aRow.IsNull[ColIdx.CREATED] ?  (object) aRow.CREATED : null );		

					// As with Insert, the modified flags stay set after the statement runs.
					Connection.Execute(lCmd, 1);	
				}
			}
		}		
	}
}
