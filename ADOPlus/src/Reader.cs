/*
 * Base for forward-only typed readers over the query that MakeSQL builds. The Firebird reader
 * opens lazily on the first Next or Skip. Each row read has the subclass fill _CurrentRow through
 * CreateCurrentRow. Reaching the end closes and drops the reader, so the next call runs the query
 * again. GetEnumerator lets foreach walk the rows. Close also clears the filter and order, so any
 * filter must be set after it.
 */
using System;
using System.Collections;
using FirebirdSql.Data.FirebirdClient;
using Torrerix.Core;

namespace ADOPlus
{
    public abstract class Reader : IDisposable
    {
        public abstract class Row { }

        public class ReaderEnumerator
        {
            Reader _Reader;
            internal ReaderEnumerator(Reader aReader)
            {
                _Reader = aReader;
            }

            /// <summary>
            /// Advances the shared reader and returns false once Next has set _CurrentRow to null
            /// at the end.
            /// </summary>
            public bool MoveNext()
            {
                    _Reader.Next();

                    return (_Reader._CurrentRow != null);
             
            }

            public object Current
            {
                get { return _Reader._CurrentRow; }
            }


        }
        public DBConnection Connection = null;
        protected string _Order = "";
        protected Row _CurrentRow = null;
        protected FbDataReader _Reader = null;
        protected string _Where = "";

        protected Reader(DBConnection aConnection)
        {
            this.Connection = aConnection;
        }

        protected void CheckArg(string aValue)
        {
            // Rejects any value that contains a double quote, a backtick or a single quote.
            if (aValue.IndexOfAny("\"`'".ToCharArray()) > -1)
                exception.e.Throw("Illegal characters found in input.");
        }

        public ReaderEnumerator GetEnumerator()
        {
            return new ReaderEnumerator(this);
        }

        protected abstract string FieldList { get; }

        public void Close()
        {
            if (_Reader != null)
            {
                FbDataReader aReader = _Reader;
                _Reader = null;
                
                // Closes the detached reader only if it is still open.
                if (!aReader.IsClosed)
                {
                    aReader.Close();
                }
            }

            // Clearing the filter and order means the next query after Close runs unfiltered and
            // unordered.
            _Where = "";
            _Order = "";
        }

        public void Dispose()
        {
            Close();
        }


        protected void Next()
        {
            // Lazy start: the query runs on the first call, or again after the end was reached.
            if (_Reader == null)
                _Reader = Connection.Query(this.MakeSQL());

            if (_Reader.Read())
            {
                CreateCurrentRow();
            }
            else
            {
                // At the end the reader is detached and closed, so the next call runs MakeSQL
                // again from the start.
                _CurrentRow = null;

                FbDataReader aReader = _Reader;
                _Reader = null;
                
                aReader.Close();

            }
        }

        public int Skip(int aNumber)
        {
            if (aNumber < 0)
                throw new ArgumentException("Argument must be non-negative!");

            if (_Reader == null)
                _Reader = Connection.Query(this.MakeSQL());

            int result = 0;

            // Example: aNumber 5 with 3 rows left returns 3 and drops the reader. Skipped rows
            // never update _CurrentRow.
            for (int i = 0; i < aNumber; i++)
            {
                if (_Reader.Read())
                    result++;
                else
                {
                    _Reader.Close();
                    _Reader = null;
                    return result;
                }
            }

            return result;

        }

        /// <summary>
        /// Returns null once the rows are used up.
        /// </summary>
        public Row Read()
        {
            Next();
            return _CurrentRow;
        }

        protected abstract void CreateCurrentRow();

        public abstract string KeyFieldName { get; }
         
        public abstract string MakeSQL();

        public abstract void SelectByKey(int aKeyValue);

        public abstract ArrayList AsArrayList();

    }

}
