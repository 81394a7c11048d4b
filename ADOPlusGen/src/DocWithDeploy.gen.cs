/*
 * Reads DOC left-joined with DEPLOYEDDOC and returns each result as a typed Row. The SELECT list,
 * ColIdx and FieldList share one column order, which the Row constructor relies on to map fields
 * by position. Each Row keeps per-column null and modified flags: a property set clears the null
 * flag and marks the column, and switching a null flag on resets the field. ByKey, Verify and the
 * collection helpers all read through Read.
 */
namespace ADOPlusGen
{
	using System;
	using ADOPlus;
	
	/// <summary>
	/// Should not be modified. Create (or modify) a subclass instead.
	/// </summary>
	public partial class DocWithDeployBase : SQLReader 
	{
		/// <summary>
		/// Qualified with the table because DEPLOYEDDOC also has a DOC_ID column in the join, where
		/// a bare name would be ambiguous.
		/// </summary>
		protected DocWithDeployBase(DBConnection aConnection) : base(aConnection) { _KeyName = "DOC.`DOC_ID`"; }
		/// <summary>
		/// Positions match the SELECT list in _SQL; adding or reordering a column means changing
		/// both together.
		/// </summary>
		public enum ColIdx
		{
			DOC_ID,
			FOLDER,
			NAME,
			UNIQUEREF,
			DESCRIPTION,
			DOCUMENT_TYPE,
			ISHIDDEN,
			TEMPLATE_ID,
			PROJECT,
			INDEXVALUE,
			SHOULDBEDEPLOYED,
			DEPLOY_ID
		}	
		public partial class Row : Reader.Row 
		{
			/// <summary>
			/// Maximum lengths, indexed by ColIdx, checked only by the string setters: NAME 200,
			/// UNIQUEREF 10, DESCRIPTION int.MaxValue, ISHIDDEN 1.
			/// </summary>
			public static int[] FieldSize = new int[] 
			{
				0, 
				0, 
				200, 
				10, 
				int.MaxValue, 
				0, 
				1, 
				0, 
				0, 
				0, 
				0, 
				0
			};
			/// <summary>
			/// Flag set tied to a row: with fRow set, a change marks that column modified, and
			/// switching a flag on also resets the field. The modification flags pass null, since
			/// marking them through their own indexer would recurse without end.
			/// </summary>
			public class ColBitArray : Torrerix.Core.BoolArray
			{
				private Row fRow;
				public ColBitArray(Row aRow, int aSize):base(aSize)
				{
					fRow = aRow;
				}
				public bool this[ColIdx aCol]
				{
					get
					{
						return _BitArray[(int)aCol];
					}
					set
					{
						// Only a real change acts: setting IsNull[NAME] to true while it is false
						// empties fNAME and marks NAME modified; setting it true again does
						// nothing.
						if (_BitArray[(int)aCol] != value)
						{
							if (fRow != null)
							{
								if (value)
									fRow.Reset(aCol);
								fRow.IsModified[aCol] = true;
								
							}
							
							_BitArray[(int)aCol] = value;
						}
					}
				}
			}
		
			protected ColBitArray _IsNull;
			public ColBitArray IsNull
			{
				get { return _IsNull; }
			}
		
			protected ColBitArray _IsModified;
			public ColBitArray IsModified
			{
				get { return _IsModified; }
			}
	
	        /// <summary>
	        /// Only the null flags get this row as owner, so only they reset fields and mark
	        /// columns modified.
	        /// </summary>
	        public Row() : base()
	        {
	            _IsNull = new ColBitArray(this, 12);
	            _IsNull.Reset(true);
	            _IsModified = new ColBitArray(null, 12);
				
			}
	        /// <summary>
	        /// Fills fields by position, so the SELECT order must match ColIdx. The casts unbox, so
	        /// the provider must return exactly int, string or short for each column, or an
	        /// InvalidCastException follows.
	        /// </summary>
	        public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
	        {
	        	for (int i = 0; i < pReader.FieldCount; ++i)
	        	{
	        		// The flag is assigned and tested at once: a DBNull field leaves the column
	        		// null and skips its setter.
	        		if (_IsNull[(ColIdx)i] = pReader.IsDBNull(i)) continue;
	        		switch ((ColIdx)i)
	        		{
	        			case ColIdx.DOC_ID: DOC_ID = (int)pReader[i]; break;
	        			case ColIdx.FOLDER: FOLDER = (int)pReader[i]; break;
	        			case ColIdx.NAME: NAME = (string)pReader[i]; break;
	        			case ColIdx.UNIQUEREF: UNIQUEREF = (string)pReader[i]; break;
	        			case ColIdx.DESCRIPTION: DESCRIPTION = (string)pReader[i]; break;
	        			case ColIdx.DOCUMENT_TYPE: DOCUMENT_TYPE = (int)pReader[i]; break;
	        			case ColIdx.ISHIDDEN: ISHIDDEN = (string)pReader[i]; break;
	        			case ColIdx.TEMPLATE_ID: TEMPLATE_ID = (int)pReader[i]; break;
	        			case ColIdx.PROJECT: PROJECT = (int)pReader[i]; break;
	        			case ColIdx.INDEXVALUE: INDEXVALUE = (int)pReader[i]; break;
	        			case ColIdx.SHOULDBEDEPLOYED: SHOULDBEDEPLOYED = (short)pReader[i]; break;
	        			case ColIdx.DEPLOY_ID: DEPLOY_ID = (int)pReader[i]; break;
	        		}
	        	}
	        	// Loading used the setters, which mark columns modified, so the flags are reset
	        	// and a fresh row does not count as changed.
	        	_IsModified.Reset(false);
	        }
			
			public bool IsRowModified()
			{
				return !_IsModified.AreAll(false);
			}

			public int Key
			{
				get { return DOC_ID; }
				set { DOC_ID = value; }
			}
	        		
			private int fDOC_ID = 0;
			public int DOC_ID 
			{ 
				get 
				{
					return fDOC_ID;
				}
				// A null column counts as a change even for an equal value: assigning 0 to a null
				// DOC_ID clears its null flag and marks it modified. Every setter below follows
				// this pattern.
				set 
				{
					if (fDOC_ID != value || _IsNull[ColIdx.DOC_ID])
					{
						fDOC_ID = value;
						_IsNull[ColIdx.DOC_ID] = false;
						_IsModified[ColIdx.DOC_ID] = true;
					}
				} 
			}

			private int fFOLDER = 0;
			public int FOLDER 
			{ 
				get 
				{
					return fFOLDER;
				}
				set 
				{
					if (fFOLDER != value || _IsNull[ColIdx.FOLDER])
					{
						fFOLDER = value;
						_IsNull[ColIdx.FOLDER] = false;
						_IsModified[ColIdx.FOLDER] = true;
					}
				} 
			}

			private string fNAME = "";
			public string NAME 
			{ 
				get 
				{
					return fNAME;
				}
				// The length test runs before the comparison, and a null value fails at
				// value.Length. A 201-character name gives 201 > 200, so e.IfTrue receives true
				// with a message naming the column and value.
				set 
				{
					Torrerix.Core.exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.NAME],
						"Value exceeds maximum length." +
						"\nReader: DocWithDeploy" +
						"\nColumn: NAME" +
						"\nValue: " + value + "\n");
					if (fNAME != value || _IsNull[ColIdx.NAME])
					{
						fNAME = value;
						_IsNull[ColIdx.NAME] = false;
						_IsModified[ColIdx.NAME] = true;
					}
				} 
			}

			private string fUNIQUEREF = "";
			public string UNIQUEREF 
			{ 
				get 
				{
					return fUNIQUEREF;
				}
				set 
				{
					// Limit 10, so an 11-character value gives 11 > 10.
					Torrerix.Core.exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.UNIQUEREF],
						"Value exceeds maximum length." +
						"\nReader: DocWithDeploy" +
						"\nColumn: UNIQUEREF" +
						"\nValue: " + value + "\n");
					if (fUNIQUEREF != value || _IsNull[ColIdx.UNIQUEREF])
					{
						fUNIQUEREF = value;
						_IsNull[ColIdx.UNIQUEREF] = false;
						_IsModified[ColIdx.UNIQUEREF] = true;
					}
				} 
			}

			private string fDESCRIPTION = "";
			public string DESCRIPTION 
			{ 
				get 
				{
					return fDESCRIPTION;
				}
				set 
				{
					// With the limit at int.MaxValue this test is never true for a real string.
					Torrerix.Core.exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.DESCRIPTION],
						"Value exceeds maximum length." +
						"\nReader: DocWithDeploy" +
						"\nColumn: DESCRIPTION" +
						"\nValue: " + value + "\n");
					if (fDESCRIPTION != value || _IsNull[ColIdx.DESCRIPTION])
					{
						fDESCRIPTION = value;
						_IsNull[ColIdx.DESCRIPTION] = false;
						_IsModified[ColIdx.DESCRIPTION] = true;
					}
				} 
			}

			private int fDOCUMENT_TYPE = 0;
			public int DOCUMENT_TYPE 
			{ 
				get 
				{
					return fDOCUMENT_TYPE;
				}
				set 
				{
					if (fDOCUMENT_TYPE != value || _IsNull[ColIdx.DOCUMENT_TYPE])
					{
						fDOCUMENT_TYPE = value;
						_IsNull[ColIdx.DOCUMENT_TYPE] = false;
						_IsModified[ColIdx.DOCUMENT_TYPE] = true;
					}
				} 
			}

			private string fISHIDDEN = "";
			public string ISHIDDEN 
			{ 
				get 
				{
					return fISHIDDEN;
				}
				set 
				{
					// At most one character; an empty string passes, as 0 > 1 is false.
					Torrerix.Core.exception.e.IfTrue(value.Length > FieldSize[(int)ColIdx.ISHIDDEN],
						"Value exceeds maximum length." +
						"\nReader: DocWithDeploy" +
						"\nColumn: ISHIDDEN" +
						"\nValue: " + value + "\n");
					if (fISHIDDEN != value || _IsNull[ColIdx.ISHIDDEN])
					{
						fISHIDDEN = value;
						_IsNull[ColIdx.ISHIDDEN] = false;
						_IsModified[ColIdx.ISHIDDEN] = true;
					}
				} 
			}

			private int fTEMPLATE_ID = 0;
			public int TEMPLATE_ID 
			{ 
				get 
				{
					return fTEMPLATE_ID;
				}
				set 
				{
					if (fTEMPLATE_ID != value || _IsNull[ColIdx.TEMPLATE_ID])
					{
						fTEMPLATE_ID = value;
						_IsNull[ColIdx.TEMPLATE_ID] = false;
						_IsModified[ColIdx.TEMPLATE_ID] = true;
					}
				} 
			}

			private int fPROJECT = 0;
			public int PROJECT 
			{ 
				get 
				{
					return fPROJECT;
				}
				set 
				{
					if (fPROJECT != value || _IsNull[ColIdx.PROJECT])
					{
						fPROJECT = value;
						_IsNull[ColIdx.PROJECT] = false;
						_IsModified[ColIdx.PROJECT] = true;
					}
				} 
			}

			private int fINDEXVALUE = 0;
			public int INDEXVALUE 
			{ 
				get 
				{
					return fINDEXVALUE;
				}
				set 
				{
					if (fINDEXVALUE != value || _IsNull[ColIdx.INDEXVALUE])
					{
						fINDEXVALUE = value;
						_IsNull[ColIdx.INDEXVALUE] = false;
						_IsModified[ColIdx.INDEXVALUE] = true;
					}
				} 
			}

			private short fSHOULDBEDEPLOYED = 0;
			public short SHOULDBEDEPLOYED 
			{ 
				get 
				{
					return fSHOULDBEDEPLOYED;
				}
				set 
				{
					if (fSHOULDBEDEPLOYED != value || _IsNull[ColIdx.SHOULDBEDEPLOYED])
					{
						fSHOULDBEDEPLOYED = value;
						_IsNull[ColIdx.SHOULDBEDEPLOYED] = false;
						_IsModified[ColIdx.SHOULDBEDEPLOYED] = true;
					}
				} 
			}

			private int fDEPLOY_ID = 0;
			public int DEPLOY_ID 
			{ 
				get 
				{
					return fDEPLOY_ID;
				}
				set 
				{
					if (fDEPLOY_ID != value || _IsNull[ColIdx.DEPLOY_ID])
					{
						fDEPLOY_ID = value;
						_IsNull[ColIdx.DEPLOY_ID] = false;
						_IsModified[ColIdx.DEPLOY_ID] = true;
					}
				} 
			}
	
			/// <summary>
			/// Restores one field to 0 or an empty string without touching any flag; ColBitArray
			/// calls it when a null flag is switched on.
			/// </summary>
			protected void Reset(ColIdx aColIdx)
			{
				switch (aColIdx)
				{
					case ColIdx.DOC_ID : fDOC_ID = 0;
						break;
					case ColIdx.FOLDER : fFOLDER = 0;
						break;
					case ColIdx.NAME : fNAME = "";
						break;
					case ColIdx.UNIQUEREF : fUNIQUEREF = "";
						break;
					case ColIdx.DESCRIPTION : fDESCRIPTION = "";
						break;
					case ColIdx.DOCUMENT_TYPE : fDOCUMENT_TYPE = 0;
						break;
					case ColIdx.ISHIDDEN : fISHIDDEN = "";
						break;
					case ColIdx.TEMPLATE_ID : fTEMPLATE_ID = 0;
						break;
					case ColIdx.PROJECT : fPROJECT = 0;
						break;
					case ColIdx.INDEXVALUE : fINDEXVALUE = 0;
						break;
					case ColIdx.SHOULDBEDEPLOYED : fSHOULDBEDEPLOYED = 0;
						break;
					case ColIdx.DEPLOY_ID : fDEPLOY_ID = 0;
						break;
				}					
			}
			
			/// <summary>
			/// Untyped access by column, used by AsHashtable. Setting goes through the typed
			/// property, so flags and length checks apply, and the unboxing cast must match
			/// exactly: a boxed int 1 stored into SHOULDBEDEPLOYED throws InvalidCastException.
			/// </summary>
			public object this[ColIdx aColIdx]
			{
				get
				{
					switch(aColIdx)
					{
						case ColIdx.DOC_ID : 
							return DOC_ID;
						case ColIdx.FOLDER : 
							return FOLDER;
						case ColIdx.NAME : 
							return NAME;
						case ColIdx.UNIQUEREF : 
							return UNIQUEREF;
						case ColIdx.DESCRIPTION : 
							return DESCRIPTION;
						case ColIdx.DOCUMENT_TYPE : 
							return DOCUMENT_TYPE;
						case ColIdx.ISHIDDEN : 
							return ISHIDDEN;
						case ColIdx.TEMPLATE_ID : 
							return TEMPLATE_ID;
						case ColIdx.PROJECT : 
							return PROJECT;
						case ColIdx.INDEXVALUE : 
							return INDEXVALUE;
						case ColIdx.SHOULDBEDEPLOYED : 
							return SHOULDBEDEPLOYED;
						case ColIdx.DEPLOY_ID : 
							return DEPLOY_ID;
						default:
							Torrerix.Core.exception.e.Throw("Unknown column.");
							return null;
					}
				}
				set
				{
					switch(aColIdx)
					{
						case ColIdx.DOC_ID : 
							DOC_ID = (int) value;
							break;
						case ColIdx.FOLDER : 
							FOLDER = (int) value;
							break;
						case ColIdx.NAME : 
							NAME = (string) value;
							break;
						case ColIdx.UNIQUEREF : 
							UNIQUEREF = (string) value;
							break;
						case ColIdx.DESCRIPTION : 
							DESCRIPTION = (string) value;
							break;
						case ColIdx.DOCUMENT_TYPE : 
							DOCUMENT_TYPE = (int) value;
							break;
						case ColIdx.ISHIDDEN : 
							ISHIDDEN = (string) value;
							break;
						case ColIdx.TEMPLATE_ID : 
							TEMPLATE_ID = (int) value;
							break;
						case ColIdx.PROJECT : 
							PROJECT = (int) value;
							break;
						case ColIdx.INDEXVALUE : 
							INDEXVALUE = (int) value;
							break;
						case ColIdx.SHOULDBEDEPLOYED : 
							SHOULDBEDEPLOYED = (short) value;
							break;
						case ColIdx.DEPLOY_ID : 
							DEPLOY_ID = (int) value;
							break;
						default:
							Torrerix.Core.exception.e.Throw("Unknown column.");
							break;
					}
				}
			}
		}

		public override String KeyFieldName
		{
			get
			{
				return "DOC_ID";
			}
		}

		/// <summary>
		/// LEFT JOIN keeps documents without a DEPLOYEDDOC row, with the columns only DEPLOYEDDOC
		/// supplies coming back null, and repeats a document once per matching DEPLOYEDDOC row.
		/// MODIFIED is aliased to match ColIdx.
		/// </summary>
		protected override string _SQL
		{
			get
			{
				return "SELECT\n"+
"       DOC.DOC_ID DOC_ID,\n"+
"       FOLDER ,\n"+
"       NAME ,\n"+
"       UNIQUEREF ,\n"+
"       DESCRIPTION ,\n"+
"       DOCUMENT_TYPE ,\n"+
"       ISHIDDEN,\n"+
"       TEMPLATE_ID ,\n"+
"       PROJECT ,\n"+
"       INDEXVALUE,\n"+
"       MODIFIED SHOULDBEDEPLOYED,\n"+
"       DEPLOY_ID\n"+
"FROM DOC\n"+
"left JOIN DEPLOYEDDOC ON\n"+
"DEPLOYEDDOC.DOC_ID = DOC.DOC_ID\n";
			}
		}

		/// <summary>
		/// Reads and discards rows until Read returns null, taking every remaining row through the
		/// normal loading path.
		/// </summary>
		public void Verify(DBConnection aDB)
		{
			while (Read() != null);
		}

		/// <summary>
		/// A temporary base-class reader is disposed after the read and the Row returned; since it
		/// is a DocWithDeployBase, subclass Validate overrides are not applied.
		/// </summary>
		public static Row RowByKey(DBConnection aConnection, int aKeyValue)
		{
			using (DocWithDeployBase oclReader = new DocWithDeployBase(aConnection))
				return oclReader.ByKey(aKeyValue);
		}

		public static Row RowByKey(DBConnection aConnection, int aKeyValue, bool aMustExist)
		{
			using (DocWithDeployBase oclReader = new DocWithDeployBase(aConnection))
				return oclReader.ByKey(aKeyValue, aMustExist);
		}

		public Row ByKey(int aKeyValue)
		{
			SelectByKey(aKeyValue);
			return Read();
		}

		/// <summary>
		/// The message uses the runtime type name: a DocWithDeployQry looking up 42 gives
		/// "DocWithDeployQry not found(42)".
		/// </summary>
		public Row ByKey(int aKeyValue, bool aMustExist)
		{
			if (aMustExist)
				return ByKey(aKeyValue, this.GetType().Name + " not found");
			else
				return ByKey(aKeyValue);
		}

		public Row ByKey(int aKeyValue, string aMsg)
		{
			SelectByKey(aKeyValue);
			Row oclR = Read();
			Torrerix.Core.exception.e.IfNull(oclR, aMsg + "(" + aKeyValue + ")");
			return oclR;
		}	

		/// <summary>
		/// Only EFailedRowValidation is caught; the reader name and key are appended to its message
		/// as a new line such as "DocWithDeploy (42)". Other exceptions pass through.
		/// </summary>
		protected void DoValidate(Row aRow)
		{
			try
			{
				Validate(aRow);
			}
			catch (ADOPlus.EFailedRowValidation e)
			{
				ADOPlus.EFailedRowValidation.e.Throw(e.Message + "\nDocWithDeploy (" + aRow.Key + ")\n");
			}
		}

		public virtual void Validate(Row aRow)
		{
		}

		protected override String FieldList
		{
			get
			{
				return "\"DOC_ID\", \"FOLDER\", \"NAME\", \"UNIQUEREF\", \"DESCRIPTION\", \"DOCUMENT_TYPE\", \"ISHIDDEN\", \"TEMPLATE_ID\", \"PROJECT\", \"INDEXVALUE\", \"SHOULDBEDEPLOYED\", \"DEPLOY_ID\"";
			}
		}

		/// <summary>
		/// Validation runs before the assignment, so if it throws, _CurrentRow keeps its previous
		/// value.
		/// </summary>
		protected override void CreateCurrentRow()
		{
			Row oclR = new Row(_Reader); 
			DoValidate(oclR);
			_CurrentRow = oclR;
		}

		/// <summary>
		/// Callers treat a null result as the end of the results.
		/// </summary>
		public Row Read() 
		{
			base.Next();
			return (Row) _CurrentRow;
		}
	
		/// <summary>
		/// Collects only the rows not yet read, up to the end.
		/// </summary>
		public override System.Collections.ArrayList AsArrayList()
		{
			System.Collections.ArrayList oclResult = new System.Collections.ArrayList();
			Row oclR;
			while ((oclR = Read()) != null)
				oclResult.Add(oclR);
			return oclResult;
		}
		
		public System.Collections.Hashtable AsHashtable()
		{
			return AsHashtable(ColIdx.DOC_ID);
		}

		/// <summary>
		/// A later row with the same key replaces an earlier one: keyed by FOLDER, two documents in
		/// folder 3 leave only the last one read. DOC_ID can repeat too, once per matching
		/// DEPLOYEDDOC row.
		/// </summary>
		public System.Collections.Hashtable AsHashtable(ColIdx aColIdx)
		{
			System.Collections.Hashtable oclResult = new System.Collections.Hashtable();
			for (Row oclR = Read(); oclR != null; oclR = Read())
				oclResult[oclR[aColIdx]] = oclR;
			return oclResult;
		}
	}
}
