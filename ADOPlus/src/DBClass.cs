/*
 * Base for classes that work through a DBConnection kept in _DB. Disposing it does nothing to that
 * connection.
 */
using System;
using FirebirdSql.Data.FirebirdClient;
using System.Security.Cryptography;
using Torrerix.Core;

namespace ADOPlus
{
    public class DBClass : IDisposable
    {
        protected DBConnection _DB;

        public DBClass(DBConnection aDB)
        {
            _DB = aDB;
        }

        public void Dispose()
        {
        }
    }
}
