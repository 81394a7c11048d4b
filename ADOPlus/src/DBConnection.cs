/*
 * Wraps one Firebird connection, which the constructor opens, and sends SQL through it. Query text
 * first passes through ParseSQL, which turns backticks into double quotes. It then becomes an
 * FbCommand bound to the connection and, while a Transaction is attached, to that transaction's
 * FbTransaction. Execute runs statements that return no rows and can check the affected row count.
 * The Query methods return a reader, a DataSet or a single scalar, with a default for null.
 * Generator takes the next value from a sequence whose name gets a suffix chosen by static
 * settings.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Security.Cryptography;
using Torrerix.Core;

namespace ADOPlus
{
    public class DBConnection : IDisposable
    {
        FbConnection _Connection;

        public static bool DebugMode
        {
            get
            {
                return false;
                
            }

        }

        public void Dispose()
        {
            // The field is nulled after disposal, so a later Close call, which uses ?., does
            // nothing.
            _Connection.Close();
            _Connection.Dispose();
            _Connection = null;
        }

        /// <summary>
        /// Connects to the database indicated by ConnectionString
        /// </summary>
        public DBConnection() : this("") { }

        /// <summary>
        /// Set and cleared by Transaction. While it is non-null, every command built here joins its
        /// FbTransaction.
        /// </summary>
        public Transaction Transaction = null;

        /// <summary>
        /// Connects to the database indicated by aConnectionString
        /// </summary>
        public DBConnection(string aConnectionString)
        {
            // An empty string falls back to the static ConnectionString, so the parameterless
            // constructor uses the shared setting.
            if (aConnectionString == "")
            {
                aConnectionString = ConnectionString;
            }
 
            _Connection = new FbConnection(aConnectionString);
            // The connection opens at once, so an unreachable database makes the constructor
            // throw.
            _Connection.Open();
        }

        public delegate void PrepareSQLDelegate(DBConnection aSender, string aSQL);

        /// <summary>
        /// Static hook that PrepareQuery calls with the rewritten SQL before it builds the command.
        /// QueryObject does not call it.
        /// </summary>
        public static PrepareSQLDelegate OnPrepareSQL = null;
        
        
        public FbConnection Connection
        {
            get { return _Connection; }
        }

        /// <summary>
        /// For sql that don't give any resultset
        /// </summary>
        public int Execute(string aSQL)
        {
            // A count of -1 turns off the affected-row check.
            return Execute(aSQL, -1);
        }

        protected void ParseSQL(ref string rSQL)
        {
            // Callers quote identifiers with backticks and Firebird expects double quotes.
            // Example: select `Name` becomes select "Name".
            rSQL = rSQL.Replace("`", "\"");
        }

        /// <summary>
        /// For sql that have a result set of aCount number of rows
        /// </summary>
        public int Execute(string aSQL, int aCount)
        {
            using (FbCommand aCmd = PrepareQuery(aSQL))
            {
                return Execute(aCmd, aCount);
            }
        }



        public int Execute(FbCommand aCmd, int aCount)
        {
            int result = aCmd.ExecuteNonQuery();
            // Applies only when aCount is not -1. Example: aCount 1 with 0 rows affected passes
            // true to exception.e.If with the text "Execute mismatch".
            exception.e.If(aCount != -1 && result != aCount, "Execute mismatch");
            return result;
        }

        /// <summary>
        /// Static settings shared by every connection. Dialect 1 upper-cases the generator suffix
        /// and makes Generator read from RDB$DATABASE.
        /// </summary>
        public static int Dialect = 3;
        public static bool UseTestGenerators = false;

        public static string GeneratorSuffix
        {
            get
            {
                // Example: test generators off and Dialect 1 give GEN; with Dialect 3 the suffix
                // stays Gen.
                string result;
                if(UseTestGenerators)
                    result = "TestGen";
                else
                    result = "Gen";

                if(Dialect == 1)
                    result = result.ToUpper();

                return result;
            }
        }

        public int Generator(string aName)
        {
            // gen_id with step 1 advances the sequence and returns the new 64-bit value, which is
            // cast to int. Example: aName Customer uses the generator "CustomerGen". Under dialect
            // 3 a table named Dual must exist for the select to run.
            return (int)QueryInt64("select gen_id(\"" + aName + GeneratorSuffix + "\", 1) from " + (Dialect == 1 ? "RDB$DATABASE" : "\"Dual\""));
        }

        public FbCommand PrepareQuery(string aSQL)
        {
            ParseSQL(ref aSQL);
            
            if(OnPrepareSQL != null)
                OnPrepareSQL(this, aSQL);
 
           // The command joins the attached transaction, or none when Transaction is null.
           return new FbCommand(aSQL, _Connection, DBTransaction);
        }

        FbTransaction DBTransaction => this.Transaction?.DBTransaction;

        public FbDataReader Query(string aSQL)
        {
            FbCommand aCmd = PrepareQuery(aSQL);
            // The returned reader belongs to the caller, and the command is not wrapped in a using
            // here.
            return aCmd.ExecuteReader();
        }

        public DataSet QueryDS(string pSQL)
        {
            DataSet aDS = new DataSet();
            // Fill loads the query's rows into a new DataSet through the command built by
            // PrepareQuery.
            FbDataAdapter aDADP = new FbDataAdapter(PrepareQuery(pSQL));
            aDADP.Fill(aDS);
            return aDS;
        }

        public int QueryInt(string aSQL)
        {
            return QueryInt(aSQL, -1);
        }

        public int QueryInt(string aSQL, int aDefault)
        {
            // Null (no row) and DBNull (a null column) both give aDefault. Any other value is
            // unboxed directly, so a value that is not a boxed int throws InvalidCastException.
            object aResult = QueryObject(aSQL);

            if (aResult == null)
                return aDefault;
            else if (aResult is DBNull)
                return aDefault;
            else
                return (int)aResult;

        }

        public Int64 QueryInt64(string aSQL)
        {
            return QueryInt64(aSQL, -1);
        }

        public Int64 QueryInt64(string aSQL, int aDefault)
        {
            // The int default widens to Int64, but the result must be a boxed Int64, such as a
            // gen_id value, or the cast throws.
            object aResult = QueryObject(aSQL);

            if (aResult == null)
                return aDefault;
            else if (aResult is DBNull)
                return aDefault;
            else
                return (Int64)aResult;

        }

        public decimal QueryDecimal(string aSQL)
        {
            return QueryDecimal(aSQL, -1);
        }

        public decimal QueryDecimal(string aSQL, decimal aDefault)
        {
            // As with QueryInt, no row or a null column gives aDefault, and the value must be a
            // boxed decimal.
            object aResult = QueryObject(aSQL);

            if (aResult == null)
                return aDefault;
            else if (aResult is DBNull)
                return aDefault;
            else
                return (decimal)aResult;

        }

        public object QueryObject(string aSQL)
        {
            // Applies the backtick rewrite but skips OnPrepareSQL, and disposes its command after
            // reading the first column of the first row.
            ParseSQL(ref aSQL);
            using (FbCommand aCmd = new FbCommand(aSQL, _Connection, DBTransaction))
            {
                return aCmd.ExecuteScalar();
            }
        }

        public static string ConnectionString = "";

        public void Close()
        {
            // The ?. lets Close run safely after Dispose has nulled the connection.
            _Connection?.Close();
        }
    }
}
