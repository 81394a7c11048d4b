/*
 * Maps the DOC table to a typed row class, and reads, validates, inserts and updates its rows
 * through a Firebird connection. CreateCurrentRow builds a Row from the open data reader, passes
 * it through Validate and stores it as the current row, which Read returns after advancing. Row
 * keeps one value per column plus two bit arrays indexed by ColIdx: one flags null columns, the
 * other flags columns changed since the row was built. Insert and Update consult the modified
 * flags so that only changed columns are written, and they send null for columns flagged null.
 * Column order in FieldList, ColIdx and the reader loop in Row must agree.
 */
using System.Data;
using ADOPlus;
using Torrerix.Core;
using System.Text;
using System.Collections;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;

namespace ADOPlusGen
{
	/// <summary>
	/// Reader and writer for the DOC table; key lookups, bulk reads and writes all route rows
	/// through DoValidate.
	/// </summary>
	public class DOCBase : ADOPlus.TableReader
	{
		/// <summary>
		/// Protected, so outside code goes through the static RowByKey helpers or a subclass.
		/// </summary>
		protected DOCBase(ADOPlus.DBConnection aConnection) : base(aConnection) {}


		/// <summary>
		/// DOC_ID is the key column here, and Update also builds its WHERE clause on DOC_ID
		/// directly.
		/// </summary>
		public override string KeyFieldName { get { return "DOC_ID"; } }

		public override string EntityName { get { return "DOC"; } }

		/// <summary>
		/// Reads and discards every remaining row, calling Read until it returns null. Its effect
		/// is that each row built along the way passes DoValidate, so the first row that fails
		/// validation ends the loop with an exception.
		/// </summary>
		public void Verify(ADOPlus.DBConnection aDB)
		{
			do
			{
			}
			while (Read() != null);
		}

		/// <summary>
		/// Opens a short-lived reader, looks up one row and disposes the reader on return; a
		/// missing key gives null, as Read does at the end of a result.
		/// </summary>
		public static DOCBase.Row RowByKey(ADOPlus.DBConnection aConnection, int aKeyValue)
		{
			using (DOCBase DOC = new DOCBase(aConnection))
				return DOC.ByKey(aKeyValue);
		}

		/// <summary>
		/// With aMustExist true, a missing key throws instead of returning null.
		/// </summary>
		public static DOCBase.Row RowByKey(ADOPlus.DBConnection aConnection, int aKeyValue, bool aMustExist)
		{
			using (DOCBase DOC = new DOCBase(aConnection))
				return DOC.ByKey(aKeyValue, aMustExist);
		}

		/// <summary>
		/// Selects by key and returns the first row read, or null when nothing matches.
		/// </summary>
		public DOCBase.Row ByKey(int aKeyValue)
		{
		  SelectByKey(aKeyValue);
		  return Read();
		}

		/// <summary>
		/// Example: on a DOCBase with key 7 missing and aMustExist true, the message becomes
		/// "DOCBase not found(7)"; a subclass puts its own type name first.
		/// </summary>
		public DOCBase.Row ByKey(int aKeyValue, bool aMustExist)
		{
			if (aMustExist)
				return ByKey(aKeyValue, GetType().Name + " not found");

			return ByKey(aKeyValue);
		}

		/// <summary>
		/// Throws with aMsg followed by the key in parentheses when the read yields null; otherwise
		/// returns the row.
		/// </summary>
		public DOCBase.Row ByKey(int aKeyValue, string aMsg)
		{
		  SelectByKey(aKeyValue);
			DOCBase.Row row = Read();
			exception.e.IfNull(row, aMsg + "(" + aKeyValue + ")");
			return row;
		}

		/// <summary>
		/// Rethrows a failed row validation with the table name and row key appended, e.g. the
		/// original message plus "\nDOC (12)\n". Exceptions of other types pass through unchanged.
		/// </summary>
		protected void DoValidate(DOCBase.Row aRow)
		{
			try
			{
				Validate(aRow);
			}
			catch (ADOPlus.EFailedRowValidation e)
			{
				exception.e.Throw(e.Message + "\nDOC (" + aRow.Key + ")\n");
			}
		}

		/// <summary>
		/// Hook for subclasses; the base accepts every row. It runs on each row read and before
		/// each Insert and Update, and a rejection should be raised as EFailedRowValidation so
		/// DoValidate adds the row context.
		/// </summary>
		public virtual void Validate(DOCBase.Row aRow) { }

		/// <summary>
		/// Columns selected from DOC. Their order must match ColIdx, because the Row reader
		/// constructor maps reader position i to ColIdx i.
		/// </summary>
		protected override string FieldList { get { return @"""DOC_ID"", ""FOLDER"", ""NAME"", ""UNIQUEREF"", ""DESCRIPTION"", ""DOCUMENT_TYPE"", ""ISHIDDEN"", ""TEMPLATE_ID"", ""PROJECT"", ""INDEXVALUE"", ""INCLUDEINRSSFEED"", ""ALWAYSDEPLOY"""; } }

		/// <summary>
		/// Collects the rows that remain from the current read position; rows already read are not
		/// included, and an empty result gives an empty list.
		/// </summary>
		public override System.Collections.ArrayList AsArrayList()
		{
			System.Collections.ArrayList list = new ArrayList();

			while (true)
			{
				DOCBase.Row row = Read();
				if (row == null)
					break;

				list.Add(row);
			}

			return list;
		}

		/// <summary>
		/// Keyed by DOC_ID.
		/// </summary>
		public Hashtable AsHashtable()
		{
			return AsHashtable(DOCBase.ColIdx.DOC_ID);
		}

		/// <summary>
		/// Keys are the boxed column values from the Row indexer, so a null column contributes its
		/// default (0 or ""). Hashtable.Add throws on a repeated key, so the chosen column must be
		/// unique across the rows read, and that includes repeated null or default values.
		/// </summary>
		public Hashtable AsHashtable(DOCBase.ColIdx aColIdx)
		{
			Hashtable hash = new Hashtable();

			for (DOCBase.Row row;  (row = Read()) != null;  )
				hash.Add(row[aColIdx], row);

			return hash;
		}

		/// <summary>
		/// Validates before publishing, so a rejected row is never stored in _CurrentRow.
		/// </summary>
		protected override void CreateCurrentRow()
		{
			DOCBase.Row row = new DOCBase.Row(_Reader);
			DoValidate(row);
			_CurrentRow = row;
		}

		/// <summary>
		/// Advances the reader and returns the current row cast to the typed Row.
		/// </summary>
		public DOCBase.Row Read()
		{
			Next();
			return (DOCBase.Row)_CurrentRow;
		}

		public void Insert(DOCBase.Row aRow)
		{
			DoValidate(aRow);
			StringBuilder sb = new StringBuilder("INSERT INTO `DOC` (");
			if (aRow.IsModified[DOCBase.ColIdx.DOC_ID])
		    sb.Append("`DOC_ID`, ");
			if (aRow.IsModified[DOCBase.ColIdx.FOLDER])
		    sb.Append("`FOLDER`, ");
			if (aRow.IsModified[DOCBase.ColIdx.NAME])
		    sb.Append("`NAME`, ");
			if (aRow.IsModified[DOCBase.ColIdx.UNIQUEREF])
		    sb.Append("`UNIQUEREF`, ");
			if (aRow.IsModified[DOCBase.ColIdx.DESCRIPTION])
		    sb.Append("`DESCRIPTION`, ");
			if (aRow.IsModified[DOCBase.ColIdx.DOCUMENT_TYPE])
		    sb.Append("`DOCUMENT_TYPE`, ");
			if (aRow.IsModified[DOCBase.ColIdx.ISHIDDEN])
		    sb.Append("`ISHIDDEN`, ");
			if (aRow.IsModified[DOCBase.ColIdx.TEMPLATE_ID])
		    sb.Append("`TEMPLATE_ID`, ");
			if (aRow.IsModified[DOCBase.ColIdx.PROJECT])
		    sb.Append("`PROJECT`, ");
			if (aRow.IsModified[DOCBase.ColIdx.INDEXVALUE])
		    sb.Append("`INDEXVALUE`, ");
			if (aRow.IsModified[DOCBase.ColIdx.INCLUDEINRSSFEED])
		    sb.Append("`INCLUDEINRSSFEED`, ");
			if (aRow.IsModified[DOCBase.ColIdx.ALWAYSDEPLOY])
		    sb.Append("`ALWAYSDEPLOY`, ");
			// Drops the ", " after the last listed column.
			sb.Length = sb.Length - 2;
			sb.Append(") VALUES (");
			// Placeholders are appended in the same column order and under the same conditions as
			// the names above, so the two lists stay aligned.
			if (aRow.IsModified[DOCBase.ColIdx.DOC_ID])
				sb.Append("@PDOC_ID, ");
			if (aRow.IsModified[DOCBase.ColIdx.FOLDER])
				sb.Append("@PFOLDER, ");
			if (aRow.IsModified[DOCBase.ColIdx.NAME])
				sb.Append("@PNAME, ");
			if (aRow.IsModified[DOCBase.ColIdx.UNIQUEREF])
				sb.Append("@PUNIQUEREF, ");
			if (aRow.IsModified[DOCBase.ColIdx.DESCRIPTION])
				sb.Append("@PDESCRIPTION, ");
			if (aRow.IsModified[DOCBase.ColIdx.DOCUMENT_TYPE])
				sb.Append("@PDOCUMENT_TYPE, ");
			if (aRow.IsModified[DOCBase.ColIdx.ISHIDDEN])
				sb.Append("@PISHIDDEN, ");
			if (aRow.IsModified[DOCBase.ColIdx.TEMPLATE_ID])
				sb.Append("@PTEMPLATE_ID, ");
			if (aRow.IsModified[DOCBase.ColIdx.PROJECT])
				sb.Append("@PPROJECT, ");
			if (aRow.IsModified[DOCBase.ColIdx.INDEXVALUE])
				sb.Append("@PINDEXVALUE, ");
			if (aRow.IsModified[DOCBase.ColIdx.INCLUDEINRSSFEED])
				sb.Append("@PINCLUDEINRSSFEED, ");
			if (aRow.IsModified[DOCBase.ColIdx.ALWAYSDEPLOY])
				sb.Append("@PALWAYSDEPLOY, ");
			sb.Length = sb.Length - 2;
			sb.Append(")");
			// Parameters are added under the same modified tests as the placeholders, and a column
			// flagged null sends null rather than its stored default. The (object) cast gives the
			// int and null branches of each conditional a common type.
			using (FbCommand cmdInsert = Connection.PrepareQuery(sb.ToString()))
			{
				if (aRow.IsModified[DOCBase.ColIdx.DOC_ID])	
					cmdInsert.Parameters.Add("@PDOC_ID", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.DOC_ID] ? null : (object)aRow.DOC_ID;
				if (aRow.IsModified[DOCBase.ColIdx.FOLDER])	
					cmdInsert.Parameters.Add("@PFOLDER", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.FOLDER] ? null : (object)aRow.FOLDER;
				if (aRow.IsModified[DOCBase.ColIdx.NAME])	
					cmdInsert.Parameters.Add("@PNAME", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.NAME] ? null : aRow.NAME;
				if (aRow.IsModified[DOCBase.ColIdx.UNIQUEREF])	
					cmdInsert.Parameters.Add("@PUNIQUEREF", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.UNIQUEREF] ? null : aRow.UNIQUEREF;
				if (aRow.IsModified[DOCBase.ColIdx.DESCRIPTION])	
					cmdInsert.Parameters.Add("@PDESCRIPTION", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION;
				if (aRow.IsModified[DOCBase.ColIdx.DOCUMENT_TYPE])	
					cmdInsert.Parameters.Add("@PDOCUMENT_TYPE", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.DOCUMENT_TYPE] ? null : (object)aRow.DOCUMENT_TYPE;
				if (aRow.IsModified[DOCBase.ColIdx.ISHIDDEN])	
					cmdInsert.Parameters.Add("@PISHIDDEN", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.ISHIDDEN] ? null : aRow.ISHIDDEN;
				if (aRow.IsModified[DOCBase.ColIdx.TEMPLATE_ID])	
					cmdInsert.Parameters.Add("@PTEMPLATE_ID", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.TEMPLATE_ID] ? null : (object)aRow.TEMPLATE_ID;
				if (aRow.IsModified[DOCBase.ColIdx.PROJECT])	
					cmdInsert.Parameters.Add("@PPROJECT", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.PROJECT] ? null : (object)aRow.PROJECT;
				if (aRow.IsModified[DOCBase.ColIdx.INDEXVALUE])	
					cmdInsert.Parameters.Add("@PINDEXVALUE", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.INDEXVALUE] ? null : (object)aRow.INDEXVALUE;
				if (aRow.IsModified[DOCBase.ColIdx.INCLUDEINRSSFEED])	
					cmdInsert.Parameters.Add("@PINCLUDEINRSSFEED", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.INCLUDEINRSSFEED] ? null : aRow.INCLUDEINRSSFEED;
				if (aRow.IsModified[DOCBase.ColIdx.ALWAYSDEPLOY])	
					cmdInsert.Parameters.Add("@PALWAYSDEPLOY", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.ALWAYSDEPLOY] ? null : aRow.ALWAYSDEPLOY;
				Connection.Execute(cmdInsert, 1);
			}
		}

		/// <summary>
		/// Validates first, then sets only the modified columns on the row whose key is the current
		/// DOC_ID.
		/// </summary>
		public void Update(DOCBase.Row aRow)
		{
			DoValidate(aRow);
			// An unmodified row sends no statement at all. This also prevents the trim below
			// from cutting into "SET ".
			if (aRow.IsRowModified())
		  {
				StringBuilder sb = new StringBuilder("UPDATE `DOC` SET ");
				if (aRow.IsModified[DOCBase.ColIdx.DOC_ID])
					sb.Append("`DOC_ID`=@PDOC_ID, ");
				if (aRow.IsModified[DOCBase.ColIdx.FOLDER])
					sb.Append("`FOLDER`=@PFOLDER, ");
				if (aRow.IsModified[DOCBase.ColIdx.NAME])
					sb.Append("`NAME`=@PNAME, ");
				if (aRow.IsModified[DOCBase.ColIdx.UNIQUEREF])
					sb.Append("`UNIQUEREF`=@PUNIQUEREF, ");
				if (aRow.IsModified[DOCBase.ColIdx.DESCRIPTION])
					sb.Append("`DESCRIPTION`=@PDESCRIPTION, ");
				if (aRow.IsModified[DOCBase.ColIdx.DOCUMENT_TYPE])
					sb.Append("`DOCUMENT_TYPE`=@PDOCUMENT_TYPE, ");
				if (aRow.IsModified[DOCBase.ColIdx.ISHIDDEN])
					sb.Append("`ISHIDDEN`=@PISHIDDEN, ");
				if (aRow.IsModified[DOCBase.ColIdx.TEMPLATE_ID])
					sb.Append("`TEMPLATE_ID`=@PTEMPLATE_ID, ");
				if (aRow.IsModified[DOCBase.ColIdx.PROJECT])
					sb.Append("`PROJECT`=@PPROJECT, ");
				if (aRow.IsModified[DOCBase.ColIdx.INDEXVALUE])
					sb.Append("`INDEXVALUE`=@PINDEXVALUE, ");
				if (aRow.IsModified[DOCBase.ColIdx.INCLUDEINRSSFEED])
					sb.Append("`INCLUDEINRSSFEED`=@PINCLUDEINRSSFEED, ");
				if (aRow.IsModified[DOCBase.ColIdx.ALWAYSDEPLOY])
					sb.Append("`ALWAYSDEPLOY`=@PALWAYSDEPLOY, ");
				// Drops the trailing ", " before the WHERE clause.
				sb.Length = sb.Length - 2;
				// The key is appended as literal integer text, so only the SET values are
				// parameters; for DOC_ID 5 the tail reads where `DOC_ID`=5.
				sb.Append(" where `DOC_ID`=" + aRow.DOC_ID);
				using (FbCommand cmdUpdate = Connection.PrepareQuery(sb.ToString()))
				{
					// DOC_ID is set to itself whenever it is flagged modified.
					if (aRow.IsModified[DOCBase.ColIdx.DOC_ID])	
						cmdUpdate.Parameters.Add("@PDOC_ID", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.DOC_ID] ? null : (object)aRow.DOC_ID;
					if (aRow.IsModified[DOCBase.ColIdx.FOLDER])
						cmdUpdate.Parameters.Add("@PFOLDER", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.FOLDER] ? null : (object)aRow.FOLDER;
					if (aRow.IsModified[DOCBase.ColIdx.NAME])
						cmdUpdate.Parameters.Add("@PNAME", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.NAME] ? null : aRow.NAME;
					if (aRow.IsModified[DOCBase.ColIdx.UNIQUEREF])
						cmdUpdate.Parameters.Add("@PUNIQUEREF", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.UNIQUEREF] ? null : aRow.UNIQUEREF;
					if (aRow.IsModified[DOCBase.ColIdx.DESCRIPTION])
						cmdUpdate.Parameters.Add("@PDESCRIPTION", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.DESCRIPTION] ? null : aRow.DESCRIPTION;
					if (aRow.IsModified[DOCBase.ColIdx.DOCUMENT_TYPE])
						cmdUpdate.Parameters.Add("@PDOCUMENT_TYPE", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.DOCUMENT_TYPE] ? null : (object)aRow.DOCUMENT_TYPE;
					if (aRow.IsModified[DOCBase.ColIdx.ISHIDDEN])
						cmdUpdate.Parameters.Add("@PISHIDDEN", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.ISHIDDEN] ? null : aRow.ISHIDDEN;
					if (aRow.IsModified[DOCBase.ColIdx.TEMPLATE_ID])
						cmdUpdate.Parameters.Add("@PTEMPLATE_ID", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.TEMPLATE_ID] ? null : (object)aRow.TEMPLATE_ID;
					if (aRow.IsModified[DOCBase.ColIdx.PROJECT])
						cmdUpdate.Parameters.Add("@PPROJECT", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.PROJECT] ? null : (object)aRow.PROJECT;
					if (aRow.IsModified[DOCBase.ColIdx.INDEXVALUE])
						cmdUpdate.Parameters.Add("@PINDEXVALUE", FbDbType.Integer).Value = aRow.IsNull[DOCBase.ColIdx.INDEXVALUE] ? null : (object)aRow.INDEXVALUE;
					if (aRow.IsModified[DOCBase.ColIdx.INCLUDEINRSSFEED])
						cmdUpdate.Parameters.Add("@PINCLUDEINRSSFEED", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.INCLUDEINRSSFEED] ? null : aRow.INCLUDEINRSSFEED;
					if (aRow.IsModified[DOCBase.ColIdx.ALWAYSDEPLOY])
						cmdUpdate.Parameters.Add("@PALWAYSDEPLOY", FbDbType.VarChar).Value = aRow.IsNull[DOCBase.ColIdx.ALWAYSDEPLOY] ? null : aRow.ALWAYSDEPLOY;

					Connection.Execute(cmdUpdate, 1);
				}
			}
		}

		/// <summary>
		/// Holds one DOC record: a value per column plus null and modified flags. A null column
		/// keeps its default value (0 or "") in the field.
		/// </summary>
		public class Row : ADOPlus.Reader.Row
		{
			#region FieldSize
			/// <summary>
			/// Maximum string length per column, indexed by ColIdx. Integer columns keep 0 because
			/// only the string setters check this array, and no string can be longer than
			/// DESCRIPTION's int.MaxValue.
			/// </summary>
			public static int[] FieldSize;
			static Row()
			{
				FieldSize = new int[12];
				FieldSize[(int)DOCBase.ColIdx.NAME] = 200;
				FieldSize[(int)DOCBase.ColIdx.UNIQUEREF] = 10;
				FieldSize[(int)DOCBase.ColIdx.DESCRIPTION] = int.MaxValue;
				FieldSize[(int)DOCBase.ColIdx.ISHIDDEN] = 1;
				FieldSize[(int)DOCBase.ColIdx.INCLUDEINRSSFEED] = 1;
				FieldSize[(int)DOCBase.ColIdx.ALWAYSDEPLOY] = 1;
			}
			#endregion

			/// <summary>
			/// Writing IsNull[col] = true resets that column to its default and marks it modified;
			/// see ColBitArray.
			/// </summary>
			public DOCBase.Row.ColBitArray IsNull { get { return _IsNull; } }
			public DOCBase.Row.ColBitArray IsModified { get { return _IsModified; } }
			protected DOCBase.Row.ColBitArray _IsNull;
			protected DOCBase.Row.ColBitArray _IsModified;
		  /// <summary>
		  /// These defaults match what Reset restores when a column becomes null.
		  /// </summary>
		  private int _DOC_ID = 0;
		  private int _FOLDER = 0;
		  private string _NAME = "";
		  private string _UNIQUEREF = "";
		  private string _DESCRIPTION = "";
		  private int _DOCUMENT_TYPE = 0;
		  private string _ISHIDDEN = "";
		  private int _TEMPLATE_ID = 0;
		  private int _PROJECT = 0;
		  private int _INDEXVALUE = 0;
		  private string _INCLUDEINRSSFEED = "";
		  private string _ALWAYSDEPLOY = "";

			/// <summary>
			/// A new row starts with every column flagged null. The modified flags have no owner
			/// row, so setting one never cascades back into the row.
			/// </summary>
			public Row()
			{
				_IsNull = new ColBitArray(this, 12);
				_IsNull.Reset(true);
				_IsModified = new ColBitArray(null, 12);
			}

			/// <summary>
			/// Fills the row from the reader's current record. Columns are read by position, so
			/// reader column i must be ColIdx i. The (int) and (string) casts unbox the provider's
			/// value and throw InvalidCastException if the column type differs.
			/// </summary>
			public Row(FirebirdSql.Data.FirebirdClient.FbDataReader pReader) : this()
			{
				bool isNull;
				for (int i = 0;  i < pReader.FieldCount;  ++i)
				{
					// Null flags are set before the typed setters run, so each setter's "changed
					// or was null" test sees the stored state. Because _IsNull is tied to this
					// row, every change here also marks the column as modified. The Reset(false) after
					// the loop clears those marks so a freshly read row starts out unmodified.
					_IsNull[(DOCBase.ColIdx)i] = isNull = pReader.IsDBNull(i);

					switch ((DOCBase.ColIdx)i)
					{
						case DOCBase.ColIdx.DOC_ID:
							if (!isNull) DOC_ID = (int) pReader[i];
							break;
						case DOCBase.ColIdx.FOLDER:
							if (!isNull) FOLDER = (int) pReader[i];
							break;
						case DOCBase.ColIdx.NAME:
							if (!isNull) NAME = (string) pReader[i];
							break;
						case DOCBase.ColIdx.UNIQUEREF:
							if (!isNull) UNIQUEREF = (string) pReader[i];
							break;
						case DOCBase.ColIdx.DESCRIPTION:
							if (!isNull) DESCRIPTION = (string) pReader[i];
							break;
						case DOCBase.ColIdx.DOCUMENT_TYPE:
							if (!isNull) DOCUMENT_TYPE = (int) pReader[i];
							break;
						case DOCBase.ColIdx.ISHIDDEN:
							if (!isNull) ISHIDDEN = (string) pReader[i];
							break;
						case DOCBase.ColIdx.TEMPLATE_ID:
							if (!isNull) TEMPLATE_ID = (int) pReader[i];
							break;
						case DOCBase.ColIdx.PROJECT:
							if (!isNull) PROJECT = (int) pReader[i];
							break;
						case DOCBase.ColIdx.INDEXVALUE:
							if (!isNull) INDEXVALUE = (int) pReader[i];
							break;
						case DOCBase.ColIdx.INCLUDEINRSSFEED:
							if (!isNull) INCLUDEINRSSFEED = (string) pReader[i];
							break;
						case DOCBase.ColIdx.ALWAYSDEPLOY:
							if (!isNull) ALWAYSDEPLOY = (string) pReader[i];
							break;
					}
				}
				IsModified.Reset(false);
			}

			/// <summary>
			/// True when any column's modified flag is set.
			/// </summary>
			public bool IsRowModified() { return !_IsModified.AreAll(false); }

			/// <summary>
			/// Alias for DOC_ID, used in DoValidate's error message.
			/// </summary>
			public int Key
			{
				get { return DOC_ID; }
				set { DOC_ID = value; }
			}

			/// <summary>
			/// Each setter writes only when the value differs or the column is null. Clearing the
			/// null flag marks the column modified through ColBitArray, and the explicit write
			/// covers a change to a non-null column. Example: on a new row, DOC_ID = 0 stores 0
			/// even though it matches the default, because the column was null; a second DOC_ID = 0
			/// changes nothing.
			/// </summary>
			public int DOC_ID
			{
				get { return _DOC_ID; }
				set
				{
					if (_DOC_ID != value  ||  _IsNull[DOCBase.ColIdx.DOC_ID])
					{
						_DOC_ID = value;
						_IsNull[DOCBase.ColIdx.DOC_ID] = false;
						_IsModified[DOCBase.ColIdx.DOC_ID] = true;
					}
				}
			}

			public int FOLDER
			{
				get { return _FOLDER; }
				set
				{
					if (_FOLDER != value  ||  _IsNull[DOCBase.ColIdx.FOLDER])
					{
						_FOLDER = value;
						_IsNull[DOCBase.ColIdx.FOLDER] = false;
						_IsModified[DOCBase.ColIdx.FOLDER] = true;
					}
				}
			}

			/// <summary>
			/// String setters first reject values longer than FieldSize, e.g. a 201-character NAME
			/// throws before any flag changes. A null value fails at value.Length, so nulls are set
			/// through IsNull instead.
			/// </summary>
			public string NAME
			{
				get { return _NAME; }
				set
				{
					exception.e.IfTrue(value.Length > FieldSize[(int)DOCBase.ColIdx.NAME], "Value exceeds maximum length.\nReader: DOC\nColumn: NAME\nValue: " + value + "\n");
					if (_NAME != value  ||  _IsNull[DOCBase.ColIdx.NAME])
					{
						_NAME = value;
						_IsNull[DOCBase.ColIdx.NAME] = false;
						_IsModified[DOCBase.ColIdx.NAME] = true;
					}
				}
			}

			/// <summary>
			/// Limited to 10 characters.
			/// </summary>
			public string UNIQUEREF
			{
				get { return _UNIQUEREF; }
				set
				{
					exception.e.IfTrue(value.Length > FieldSize[(int)DOCBase.ColIdx.UNIQUEREF], "Value exceeds maximum length.\nReader: DOC\nColumn: UNIQUEREF\nValue: " + value + "\n");
					if (_UNIQUEREF != value  ||  _IsNull[DOCBase.ColIdx.UNIQUEREF])
					{
						_UNIQUEREF = value;
						_IsNull[DOCBase.ColIdx.UNIQUEREF] = false;
						_IsModified[DOCBase.ColIdx.UNIQUEREF] = true;
					}
				}
			}

			public string DESCRIPTION
			{
				get { return _DESCRIPTION; }
				set
				{
					exception.e.IfTrue(value.Length > FieldSize[(int)DOCBase.ColIdx.DESCRIPTION], "Value exceeds maximum length.\nReader: DOC\nColumn: DESCRIPTION\nValue: " + value + "\n");
					if (_DESCRIPTION != value  ||  _IsNull[DOCBase.ColIdx.DESCRIPTION])
					{
						_DESCRIPTION = value;
						_IsNull[DOCBase.ColIdx.DESCRIPTION] = false;
						_IsModified[DOCBase.ColIdx.DESCRIPTION] = true;
					}
				}
			}

			public int DOCUMENT_TYPE
			{
				get { return _DOCUMENT_TYPE; }
				set
				{
					if (_DOCUMENT_TYPE != value  ||  _IsNull[DOCBase.ColIdx.DOCUMENT_TYPE])
					{
						_DOCUMENT_TYPE = value;
						_IsNull[DOCBase.ColIdx.DOCUMENT_TYPE] = false;
						_IsModified[DOCBase.ColIdx.DOCUMENT_TYPE] = true;
					}
				}
			}

			/// <summary>
			/// Limited to one character, as are INCLUDEINRSSFEED and ALWAYSDEPLOY.
			/// </summary>
			public string ISHIDDEN
			{
				get { return _ISHIDDEN; }
				set
				{
					exception.e.IfTrue(value.Length > FieldSize[(int)DOCBase.ColIdx.ISHIDDEN], "Value exceeds maximum length.\nReader: DOC\nColumn: ISHIDDEN\nValue: " + value + "\n");
					if (_ISHIDDEN != value  ||  _IsNull[DOCBase.ColIdx.ISHIDDEN])
					{
						_ISHIDDEN = value;
						_IsNull[DOCBase.ColIdx.ISHIDDEN] = false;
						_IsModified[DOCBase.ColIdx.ISHIDDEN] = true;
					}
				}
			}

			public int TEMPLATE_ID
			{
				get { return _TEMPLATE_ID; }
				set
				{
					if (_TEMPLATE_ID != value  ||  _IsNull[DOCBase.ColIdx.TEMPLATE_ID])
					{
						_TEMPLATE_ID = value;
						_IsNull[DOCBase.ColIdx.TEMPLATE_ID] = false;
						_IsModified[DOCBase.ColIdx.TEMPLATE_ID] = true;
					}
				}
			}

			public int PROJECT
			{
				get { return _PROJECT; }
				set
				{
					if (_PROJECT != value  ||  _IsNull[DOCBase.ColIdx.PROJECT])
					{
						_PROJECT = value;
						_IsNull[DOCBase.ColIdx.PROJECT] = false;
						_IsModified[DOCBase.ColIdx.PROJECT] = true;
					}
				}
			}

			public int INDEXVALUE
			{
				get { return _INDEXVALUE; }
				set
				{
					if (_INDEXVALUE != value  ||  _IsNull[DOCBase.ColIdx.INDEXVALUE])
					{
						_INDEXVALUE = value;
						_IsNull[DOCBase.ColIdx.INDEXVALUE] = false;
						_IsModified[DOCBase.ColIdx.INDEXVALUE] = true;
					}
				}
			}

			public string INCLUDEINRSSFEED
			{
				get { return _INCLUDEINRSSFEED; }
				set
				{
					exception.e.IfTrue(value.Length > FieldSize[(int)DOCBase.ColIdx.INCLUDEINRSSFEED], "Value exceeds maximum length.\nReader: DOC\nColumn: INCLUDEINRSSFEED\nValue: " + value + "\n");
					if (_INCLUDEINRSSFEED != value  ||  _IsNull[DOCBase.ColIdx.INCLUDEINRSSFEED])
					{
						_INCLUDEINRSSFEED = value;
						_IsNull[DOCBase.ColIdx.INCLUDEINRSSFEED] = false;
						_IsModified[DOCBase.ColIdx.INCLUDEINRSSFEED] = true;
					}
				}
			}

			public string ALWAYSDEPLOY
			{
				get { return _ALWAYSDEPLOY; }
				set
				{
					exception.e.IfTrue(value.Length > FieldSize[(int)DOCBase.ColIdx.ALWAYSDEPLOY], "Value exceeds maximum length.\nReader: DOC\nColumn: ALWAYSDEPLOY\nValue: " + value + "\n");
					if (_ALWAYSDEPLOY != value  ||  _IsNull[DOCBase.ColIdx.ALWAYSDEPLOY])
					{
						_ALWAYSDEPLOY = value;
						_IsNull[DOCBase.ColIdx.ALWAYSDEPLOY] = false;
						_IsModified[DOCBase.ColIdx.ALWAYSDEPLOY] = true;
					}
				}
			}

			/// <summary>
			/// Restores a column's default without touching either flag. ColBitArray calls it when
			/// a column becomes null, so a null column reads as 0 or "".
			/// </summary>
			protected void Reset(DOCBase.ColIdx aColIdx)
			{
				switch (aColIdx)
				{
					case DOCBase.ColIdx.DOC_ID: // DOC_ID
						_DOC_ID = 0;
						break;
					case DOCBase.ColIdx.FOLDER: // FOLDER
						_FOLDER = 0;
						break;
					case DOCBase.ColIdx.NAME: // NAME
						_NAME = "";
						break;
					case DOCBase.ColIdx.UNIQUEREF: // UNIQUEREF
						_UNIQUEREF = "";
						break;
					case DOCBase.ColIdx.DESCRIPTION: // DESCRIPTION
						_DESCRIPTION = "";
						break;
					case DOCBase.ColIdx.DOCUMENT_TYPE: // DOCUMENT_TYPE
						_DOCUMENT_TYPE = 0;
						break;
					case DOCBase.ColIdx.ISHIDDEN: // ISHIDDEN
						_ISHIDDEN = "";
						break;
					case DOCBase.ColIdx.TEMPLATE_ID: // TEMPLATE_ID
						_TEMPLATE_ID = 0;
						break;
					case DOCBase.ColIdx.PROJECT: // PROJECT
						_PROJECT = 0;
						break;
					case DOCBase.ColIdx.INDEXVALUE: // INDEXVALUE
						_INDEXVALUE = 0;
						break;
					case DOCBase.ColIdx.INCLUDEINRSSFEED: // INCLUDEINRSSFEED
						_INCLUDEINRSSFEED = "";
						break;
					case DOCBase.ColIdx.ALWAYSDEPLOY: // ALWAYSDEPLOY
						_ALWAYSDEPLOY = "";
						break;
				}
			}

			/// <summary>
			/// Boxed read access by column index, used by AsHashtable. Null columns return their
			/// default rather than null, so IsNull is needed to tell the two apart.
			/// </summary>
			public object this[DOCBase.ColIdx aColIdx]
			{
				get
				{
					switch (aColIdx)
					{
						case DOCBase.ColIdx.DOC_ID: // DOC_ID
							return this.DOC_ID;
						case DOCBase.ColIdx.FOLDER: // FOLDER
							return this.FOLDER;
						case DOCBase.ColIdx.NAME: // NAME
							return this.NAME;
						case DOCBase.ColIdx.UNIQUEREF: // UNIQUEREF
							return this.UNIQUEREF;
						case DOCBase.ColIdx.DESCRIPTION: // DESCRIPTION
							return this.DESCRIPTION;
						case DOCBase.ColIdx.DOCUMENT_TYPE: // DOCUMENT_TYPE
							return this.DOCUMENT_TYPE;
						case DOCBase.ColIdx.ISHIDDEN: // ISHIDDEN
							return this.ISHIDDEN;
						case DOCBase.ColIdx.TEMPLATE_ID: // TEMPLATE_ID
							return this.TEMPLATE_ID;
						case DOCBase.ColIdx.PROJECT: // PROJECT
							return this.PROJECT;
						case DOCBase.ColIdx.INDEXVALUE: // INDEXVALUE
							return this.INDEXVALUE;
						case DOCBase.ColIdx.INCLUDEINRSSFEED: // INCLUDEINRSSFEED
							return this.INCLUDEINRSSFEED;
						case DOCBase.ColIdx.ALWAYSDEPLOY: // ALWAYSDEPLOY
							return this.ALWAYSDEPLOY;
					}
					// An index outside ColIdx falls through to here.
					exception.e.Throw("Unknown column.");
					return null;
				}
			}

			/// <summary>
			/// Bit array addressed by ColIdx. Built with an owner row, it updates that row whenever
			/// a bit changes; built with no owner, it only stores flags.
			/// </summary>
			public class ColBitArray : Torrerix.Core.BoolArray
			{
				private DOCBase.Row _Row;

				public ColBitArray(DOCBase.Row aRow, int aSize) : base(aSize)
				{
					_Row = aRow;
				}

				public bool this[DOCBase.ColIdx aCol]
				{
					get { return _BitArray[(int)aCol]; }
					// Acts only when the bit actually changes. With an owner, setting true first
					// resets the column's value to its default, and any change marks the column in
					// the owner's IsModified; that array has no owner, so the call does not
					// recurse. Example: IsNull[NAME] = true on a non-null row clears _NAME to ""
					// and flags NAME modified.
					set { if (_BitArray[(int)aCol] != value) { if (_Row != null) { if (value) { _Row.Reset(aCol); } _Row.IsModified[aCol] = true; } _BitArray[(int)aCol] = value; } }
				}
			}

		}

		/// <summary>
		/// Column positions 0 to 11. They index FieldSize, both flag arrays and the reader's
		/// columns, and must follow the FieldList order.
		/// </summary>
		public enum ColIdx
		{
			DOC_ID = 0,
			FOLDER = 1,
			NAME = 2,
			UNIQUEREF = 3,
			DESCRIPTION = 4,
			DOCUMENT_TYPE = 5,
			ISHIDDEN = 6,
			TEMPLATE_ID = 7,
			PROJECT = 8,
			INDEXVALUE = 9,
			INCLUDEINRSSFEED = 10,
			ALWAYSDEPLOY = 11,
		}

	}
}
