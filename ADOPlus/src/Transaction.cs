/*
 * Wraps a Firebird transaction tied to a DBConnection by setting its Transaction field, so the
 * commands that connection builds join it. Only the first Transaction on a connection starts one.
 * A later one finds the slot taken, leaves _DB null, and its Commit and Rollback do nothing.
 * Dispose rolls back whatever is not committed and can also dispose the connection.
 */
using FirebirdSql.Data.FirebirdClient;
using System;

namespace ADOPlus
{
    public class Transaction : IDisposable
    {
        private DBConnection _DB = null;
        private DBConnection _OwnedDB = null;
        private bool _DisposeDB = false;
        private FbTransactionOptions _TransactionOptions;
        public DBConnection DB
        {
            get { return _DB; }
        }

        private FbTransaction _DBTransaction;

        public FbTransaction DBTransaction
        {
            get { return _DBTransaction; }
        }

        /// <summary>
        /// Opens its own connection from the static connection string and disposes that connection
        /// along with itself.
        /// </summary>
        public Transaction() : this(new DBConnection(), true, true) {}

        public Transaction(DBConnection aDB) : this(aDB, false, true) {}

        public Transaction(DBConnection aDB, bool aDisposeDB, bool aNeedsToWrite)
        {
            _DisposeDB = aDisposeDB;
            _OwnedDB = aDB;

            if (aDB.Transaction == null)
            {

                // Concurrency gives snapshot isolation, and Read makes the transaction read-only.
                _TransactionOptions = new FbTransactionOptions() { TransactionBehavior = FbTransactionBehavior.Concurrency |
                          (aNeedsToWrite ? FbTransactionBehavior.Write : FbTransactionBehavior.Read) };

                _DB = aDB;

                _DBTransaction = _DB.Connection.BeginTransaction(_TransactionOptions);
                _DB.Transaction = this;
            }

        }

        public void Commit()
        {
            if (_DB != null)
            {
                if (_DB.Transaction != null)
                {
                    _DBTransaction.Commit();
                    _DBTransaction = null;
                    // Clearing the connection's slot lets a new Transaction start on that
                    // connection.
                    _DB.Transaction = null;
                }
                _DB = null;
            }
        }

        public void Rollback()
        {
            if (_DB != null)
            {
               
                if (_DB.Transaction != null)
                {
                    _DBTransaction.Rollback();
                    _DBTransaction = null;
                    _DB.Transaction = null;                    
                }
                _DB = null;
            }
        }
        public void Dispose()
        {
            // After Commit, _DB is null, so this rollback does nothing.
            Rollback();
            if(_DisposeDB && _OwnedDB != null)
            {
                _OwnedDB.Dispose();
                _OwnedDB = null;
            }
        }
    }
}
