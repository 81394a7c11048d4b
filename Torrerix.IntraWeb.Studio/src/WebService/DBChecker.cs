namespace Torrerix.IntraWeb.Studio.DBCheck
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using FirebirdSql.Data.FirebirdClient;
	using FirebirdSql.Data.Services;

	/// <summary>
	/// Brings a repository database up to the schema that ships with the program (Database/Repository.sql,
	/// embedded in this assembly): creates the tables, columns, generators and indexes it lacks, fills the rows
	/// of the tables it creates, and stamps SYSTEMINFO with ExpectedDBVersion.
	/// </summary>
	internal class DBChecker
	{
		/// <summary>The SYSTEMINFO.SYSTEMVER of the shipped schema.</summary>
		public static int ExpectedDBVersion = 27;

		private const string SchemaResource = "Torrerix.IntraWeb.Studio.DBCheck.Repository.sql";

		/// <summary>
		/// Backs the database of the connection string up through the server's backup service, into a file beside
		/// the database named after it and the current time.
		/// </summary>
		public static void CreateBackup(string AConnectionString)
		{
			FbConnectionStringBuilder lBuilder = new FbConnectionStringBuilder(AConnectionString);
			FbBackup lBackup = new FbBackup(AConnectionString);
			// The backup goes beside the database path, stamped to the second, so two backups
			// within the same second would get the same file name.
			lBackup.BackupFiles.Add(new FbBackupFile(lBuilder.Database + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".fbk", null));
			lBackup.Execute();
		}

		/// <summary>The statements of the shipped schema, without comments and isql-only commands.</summary>
		public static string[] GetSchemaStatements()
		{
			string lText;
			// The resource name must match the embedded file's manifest name exactly, or no stream
			// is returned and reading fails.
			using (Stream lStream = typeof(DBChecker).Assembly.GetManifestResourceStream(SchemaResource))
			using (StreamReader lReader = new StreamReader(lStream, Encoding.UTF8))
				lText = lReader.ReadToEnd();
			lText = Regex.Replace(lText, @"/\*.*?\*/", "", RegexOptions.Singleline);
			lText = Regex.Replace(lText, @"--[^\n]*", "");
			ArrayList lResult = new ArrayList();
			// Every ';' ends a statement, so the schema script must not hold one inside a literal
			// or a statement body.
			foreach (string lPart in lText.Split(';'))
			{
				string lStatement = lPart.Trim();
				// Empty parts come from trailing semicolons and removed comments; the other
				// skipped commands are isql-only or act on the connection itself.
				if (lStatement == "" || Regex.IsMatch(lStatement, @"^(SET\s+(SQL|TERM|NAMES|AUTODDL)|COMMIT|CREATE\s+DATABASE|CONNECT)\b", RegexOptions.IgnoreCase))
					continue;
				lResult.Add(lStatement);
			}
			return (string[])lResult.ToArray(typeof(string));
		}

		/// <summary>
		/// Applies what the database lacks of the shipped schema, then sets its version. Returns true when done.
		/// </summary>
		public bool Execute(FbConnection AConnection)
		{
			// Names of the tables and generators created in this run; the INSERT, SET GENERATOR
			// and ALTER statements of the script are applied only to these, so existing databases
			// keep their rows and generator values.
			ArrayList lCreated = new ArrayList();
			foreach (string lStatement in GetSchemaStatements())
			{
				Match lMatch;
				// Group 2 is everything between the first '(' and the last ')', the column list.
				if ((lMatch = Regex.Match(lStatement, @"^CREATE\s+TABLE\s+(""[^""]+""|\w+)\s*\((.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
				{
					string lTable = ObjectName(lMatch.Groups[1].Value);
					if (!Exists(AConnection, "SELECT COUNT(*) FROM RDB$RELATIONS WHERE RDB$RELATION_NAME = @N", lTable, null))
					{
						Run(AConnection, lStatement);
						lCreated.Add(lTable);
						continue;
					}
					// The table already exists, so only columns absent from RDB$RELATION_FIELDS
					// are added; existing columns are never altered, even if their type differs.
					foreach (string lDefinition in SplitColumns(lMatch.Groups[2].Value))
					{
						// The first token before whitespace is the column name; constraint clauses
						// are skipped.
						Match lColumn = Regex.Match(lDefinition, @"^(""[^""]+""|\w+)\s", RegexOptions.Singleline);
						if (!lColumn.Success || Regex.IsMatch(lDefinition, @"^(CONSTRAINT|PRIMARY|FOREIGN|UNIQUE|CHECK)\b", RegexOptions.IgnoreCase))
							continue;
						if (!Exists(AConnection, "SELECT COUNT(*) FROM RDB$RELATION_FIELDS WHERE RDB$RELATION_NAME = @N AND RDB$FIELD_NAME = @F", lTable, ObjectName(lColumn.Groups[1].Value)))
							Run(AConnection, "ALTER TABLE " + lMatch.Groups[1].Value + " ADD " + lDefinition);
					}
				}
				else if ((lMatch = Regex.Match(lStatement, @"^CREATE\s+(GENERATOR|SEQUENCE)\s+(""[^""]+""|\w+)", RegexOptions.IgnoreCase)).Success)
				{
					string lName = ObjectName(lMatch.Groups[2].Value);
					if (!Exists(AConnection, "SELECT COUNT(*) FROM RDB$GENERATORS WHERE RDB$GENERATOR_NAME = @N", lName, null))
					{
						Run(AConnection, lStatement);
						lCreated.Add(lName);
					}
				}
				else if ((lMatch = Regex.Match(lStatement, @"^CREATE\s+VIEW\s+(""[^""]+""|\w+)", RegexOptions.IgnoreCase)).Success)
				{
					if (!Exists(AConnection, "SELECT COUNT(*) FROM RDB$RELATIONS WHERE RDB$RELATION_NAME = @N", ObjectName(lMatch.Groups[1].Value), null))
						Run(AConnection, lStatement);
				}
				else if ((lMatch = Regex.Match(lStatement, @"^CREATE\s+(UNIQUE\s+)?(ASC\w*\s+|DESC\w*\s+)?INDEX\s+(""[^""]+""|\w+)", RegexOptions.IgnoreCase)).Success)
				{
					if (!Exists(AConnection, "SELECT COUNT(*) FROM RDB$INDICES WHERE RDB$INDEX_NAME = @N", ObjectName(lMatch.Groups[3].Value), null))
						Run(AConnection, lStatement);
				}
				else if ((lMatch = Regex.Match(lStatement, @"^(INSERT\s+INTO|SET\s+GENERATOR|ALTER\s+(SEQUENCE|TABLE))\s+(""[^""]+""|\w+)", RegexOptions.IgnoreCase)).Success)
				{
					// Rows, generator values and table changes of the schema belong to the objects created here.
					if (lCreated.Contains(ObjectName(lMatch.Groups[3].Value)))
						Run(AConnection, lStatement);
				}
				else
					Run(AConnection, lStatement);
			}

			// Reached only when every statement above succeeded, so a failure leaves the old
			// version number.
			using (FbTransaction lTransaction = AConnection.BeginTransaction())
			{
				FbCommand lCommand = new FbCommand("UPDATE SYSTEMINFO SET SYSTEMVER = @V", AConnection, lTransaction);
				lCommand.Parameters.Add("@V", FbDbType.Integer).Value = ExpectedDBVersion;
				// No row updated means SYSTEMINFO is empty, so its single row is inserted with ID
				// 1.
				if (lCommand.ExecuteNonQuery() == 0)
				{
					lCommand = new FbCommand("INSERT INTO SYSTEMINFO (SYSTEMINFO_ID, SYSTEMVER) VALUES (1, @V)", AConnection, lTransaction);
					lCommand.Parameters.Add("@V", FbDbType.Integer).Value = ExpectedDBVersion;
					lCommand.ExecuteNonQuery();
				}
				lTransaction.Commit();
			}
			return true;
		}

		/// <summary>
		/// Quoted names keep their case, unquoted ones are uppercased, as the system tables store
		/// them: "Doc" stays Doc, doc becomes DOC.
		/// </summary>
		private static string ObjectName(string AName)
		{
			return AName.StartsWith("\"") ? AName.Trim('"') : AName.ToUpper();
		}

		/// <summary>
		/// Splits on commas at bracket depth 0 only, so "A INTEGER, B NUMERIC(15,2)" gives "A
		/// INTEGER" and "B NUMERIC(15,2)". An empty body yields one empty string.
		/// </summary>
		private static ArrayList SplitColumns(string ABody)
		{
			ArrayList lResult = new ArrayList();
			int lDepth = 0, lStart = 0;
			// i runs one past the end so the last definition is added without a trailing comma.
			for (int i = 0; i <= ABody.Length; i++)
			{
				if (i == ABody.Length || (ABody[i] == ',' && lDepth == 0))
				{
					lResult.Add(ABody.Substring(lStart, i - lStart).Trim());
					lStart = i + 1;
				}
				else if (ABody[i] == '(')
					lDepth++;
				else if (ABody[i] == ')')
					lDepth--;
			}
			return lResult;
		}

		private static bool Exists(FbConnection AConnection, string ASql, string AName, string AField)
		{
			using (FbTransaction lTransaction = AConnection.BeginTransaction())
			{
				FbCommand lCommand = new FbCommand(ASql, AConnection, lTransaction);
				lCommand.Parameters.Add("@N", FbDbType.VarChar).Value = AName;
				// @F is bound only for the column lookup; the other lookups use @N alone.
				if (AField != null)
					lCommand.Parameters.Add("@F", FbDbType.VarChar).Value = AField;
				int lCount = Convert.ToInt32(lCommand.ExecuteScalar());
				lTransaction.Commit();
				return lCount > 0;
			}
		}

		private static void Run(FbConnection AConnection, string ASql)
		{
			// Each statement commits on its own so objects it creates are visible to the checks
			// and statements after it; a failure keeps what was already committed.
			using (FbTransaction lTransaction = AConnection.BeginTransaction())
			{
				new FbCommand(ASql, AConnection, lTransaction).ExecuteNonQuery();
				lTransaction.Commit();
			}
		}
	}
}
