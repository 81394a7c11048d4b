using System;
using System.Data;
using ADOPlus;
using ADOPlusGen;
using Xunit;

namespace IWS.Tests.Data
{
    /// <summary>
    /// The fixture hands every test the same repository, so each test writes under its own FOLDER
    /// number (9001 to 9007) and counts only rows in that folder.
    /// </summary>
    public class AdoPlusTests : IClassFixture<RepositoryFixture>
    {
        readonly string _Cs;
        public AdoPlusTests(RepositoryFixture aFixture) { _Cs = aFixture.ConnectionString; }

        // Probe over DOC for the protected CheckArg and SumDecimal of Reader/TableReader.
        class DocProbe : DOCTbl
        {
            readonly string _Entity;
            /// <summary>
            /// Overriding EntityName lets the probe run DOC's protected helpers against another
            /// table, as the PRICE test does.
            /// </summary>
            public DocProbe(DBConnection aDB, string aEntity = "DOC") : base(aDB) { _Entity = aEntity; }
            public override string EntityName { get { return _Entity; } }
            public void Check(string aValue) { CheckArg(aValue); }
            /// <summary>
            /// The last argument, -1, is what SumDecimal returns when no row matches.
            /// </summary>
            public decimal Sum(string aField, string aWhere) { return SumDecimal(aField, aWhere, -1); }
        }

        int AddDoc(DBConnection aDB, int aFolder, int aIndex, string aName)
        {
            var docs = new DOCTbl(aDB);
            var row = new DOCBase.Row { DOC_ID = docs.NewKey(), FOLDER = aFolder, INDEXVALUE = aIndex, NAME = aName };
            docs.Insert(row);
            return row.DOC_ID;
        }

        /// <summary>
        /// A second connection sees only committed rows, which is how the transaction tests tell a
        /// commit from a rollback.
        /// </summary>
        int FolderCount(int aFolder)
        {
            using (var other = new DBConnection(_Cs))
                return (int)other.QueryInt64("select count(*) from `DOC` where `FOLDER` = " + aFolder);
        }

        [Fact]
        public void Connection_OpensFromGivenOrStaticConnectionString()
        {
            using (var db = new DBConnection(_Cs))
                Assert.Equal(ConnectionState.Open, db.Connection.State);
            // The parameterless constructor opens with the static ConnectionString.
            DBConnection.ConnectionString = _Cs;
            var db2 = new DBConnection();
            Assert.Equal(ConnectionState.Open, db2.Connection.State);
            db2.Dispose();
            // Dispose leaves Connection null.
            Assert.Null(db2.Connection);
        }

        [Fact]
        public void Execute_ReturnsRowCount_AndThrowsOnCountMismatch()
        {
            using (var db = new DBConnection(_Cs))
            {
                int id = AddDoc(db, 9001, 0, "a");
                Assert.Equal(1, db.Execute("update `DOC` set `NAME` = 'b' where `DOC_ID` = " + id, 1));
                // The second argument is the expected row count; one row changed against two
                // expected throws "Execute mismatch".
                var ex = Assert.ThrowsAny<Exception>(() => db.Execute("update `DOC` set `NAME` = 'c' where `DOC_ID` = " + id, 2));
                Assert.Equal("Execute mismatch", ex.Message);
            }
        }

        [Fact]
        public void Query_Helpers_ReadScalarsReadersAndDataSets()
        {
            using (var db = new DBConnection(_Cs))
            {
                int id = AddDoc(db, 9002, 7, "q");
                Assert.Equal(7, db.QueryInt("select `INDEXVALUE` from `DOC` where `DOC_ID` = " + id));
                // With no row, QueryInt returns the given default.
                Assert.Equal(-5, db.QueryInt("select `INDEXVALUE` from `DOC` where `DOC_ID` = -1", -5));
                // With no default given, a NULL column reads as -1.
                Assert.Equal(-1, db.QueryInt("select `TEMPLATE_ID` from `DOC` where `DOC_ID` = " + id));
                Assert.Equal(1L, db.QueryInt64("select count(*) from `DOC` where `FOLDER` = 9002"));
                // Dual holds one row (Dual_ID 1), so the query yields exactly one value.
                Assert.Equal(2.5m, db.QueryDecimal("select cast(2.5 as numeric(9,2)) from `Dual`"));
                Assert.Equal("q", db.QueryObject("select `NAME` from `DOC` where `DOC_ID` = " + id));
                using (var reader = db.Query("select `NAME` from `DOC` where `FOLDER` = 9002"))
                {
                    Assert.True(reader.Read());
                    Assert.Equal("q", reader.GetString(0));
                }
                DataSet ds = db.QueryDS("select `DOC_ID`, `NAME` from `DOC` where `FOLDER` = 9002");
                Assert.Equal(id, (int)ds.Tables[0].Rows[0]["DOC_ID"]);
            }
        }

        [Fact]
        public void Generator_And_NewKey_CountUpTheEntityGenerator()
        {
            using (var db = new DBConnection(_Cs))
            {
                int first = db.Generator("FOLDER");
                // NewKey returns the value after the one Generator just gave for FOLDER, so both
                // draw on the same sequence.
                Assert.Equal(first + 1, new FOLDERTbl(db).NewKey());
            }
        }

        [Fact]
        public void Transaction_Commit_KeepsRows()
        {
            using (var db = new DBConnection(_Cs))
            using (var tx = new Transaction(db))
            {
                AddDoc(db, 9003, 0, "t");
                // Nothing is visible outside the transaction before Commit.
                Assert.Equal(0, FolderCount(9003));
                tx.Commit();
                // Commit clears the connection's current transaction.
                Assert.Null(db.Transaction);
            }
            Assert.Equal(1, FolderCount(9003));
        }

        [Fact]
        public void Transaction_RollbackOrDispose_DropsRows_AndAnInnerOneDoesNotCommit()
        {
            using (var db = new DBConnection(_Cs))
            {
                using (var tx = new Transaction(db))
                {
                    AddDoc(db, 9004, 0, "r");
                    tx.Rollback();
                }
                // A transaction opened while another is current does not commit by itself.
                // Disposing the outer one uncommitted drops the inner insert as well.
                using (var outer = new Transaction(db))
                {
                    using (var inner = new Transaction(db))
                    {
                        AddDoc(db, 9004, 1, "d");
                        inner.Commit();
                    }
                    // Disposing the inner transaction makes the outer one current again.
                    Assert.Same(outer, db.Transaction);
                }
                Assert.Equal(0, FolderCount(9004));
            }
        }

        [Fact]
        public void Transaction_ReadOnly_RefusesWrites()
        {
            using (var db = new DBConnection(_Cs))
            using (var tx = new Transaction(db, false, false))
            {
                Assert.Equal(1, db.QueryInt("select `Dual_ID` from `Dual`"));
                Assert.ThrowsAny<Exception>(() => AddDoc(db, 9005, 0, "w"));
            }
        }

        [Fact]
        public void Readers_SelectByKey_WhereAndOrder_Iterate_Skip_AsArrayList()
        {
            using (var db = new DBConnection(_Cs))
            {
                // The rows go in out of INDEXVALUE order, so "abc" proves the ordering.
                int c = AddDoc(db, 9006, 3, "c"), a = AddDoc(db, 9006, 1, "a"), b = AddDoc(db, 9006, 2, "b");
                var docs = new DOCTbl(db);
                docs.SelectByKey(b);
                Assert.Equal("b", docs.Read().NAME);
                // Read returns null once the rows are used up.
                Assert.Null(docs.Read());

                docs.SelectFolderOrderByOrder(9006);
                string names = "";
                foreach (DOCBase.Row row in docs)
                    names += row.NAME;
                Assert.Equal("abc", names);

                docs.SelectFolderOrderByOrder(9006);
                // Skip returns the number of rows it actually passed over. Here that is 1, and
                // AsArrayList then holds the rest.
                Assert.Equal(1, docs.Skip(1));
                var rest = docs.AsArrayList();
                Assert.Equal(new[] { b, c }, new[] { ((DOCBase.Row)rest[0]).DOC_ID, ((DOCBase.Row)rest[1]).DOC_ID });

                docs.SelectFolder(9006);
                // Asking for more rows than exist returns the count skipped (3 of 5). A negative
                // count throws ArgumentException.
                Assert.Equal(3, docs.Skip(5));
                Assert.Throws<ArgumentException>(() => docs.Skip(-1));
            }
        }

        [Fact]
        public void TableReader_DeleteAndUpdate_ByKeyAndWhere()
        {
            using (var db = new DBConnection(_Cs))
            {
                int a = AddDoc(db, 9007, 1, "a"), b = AddDoc(db, 9007, 2, "b"); AddDoc(db, 9007, 3, "c");
                var docs = new DOCTbl(db);
                // Update(set, where) returns the rows changed. INDEXVALUE > 1 leaves a out.
                Assert.Equal(2, docs.Update("`ISHIDDEN` = 'T'", "`FOLDER` = 9007 and `INDEXVALUE` > 1"));
                Assert.NotEqual("T", DOCBase.RowByKey(db, a).ISHIDDEN);
                Assert.Equal("T", DOCBase.RowByKey(db, b).ISHIDDEN);
                Assert.True(docs.Delete(a));
                // Deleting a key that is already gone returns false.
                Assert.False(docs.Delete(a));
                // The delete by condition returns the rows removed: b and c remain, so 2.
                Assert.Equal(2, docs.Delete("`FOLDER` = 9007"));
                Assert.Equal(0, FolderCount(9007));
            }
        }

        [Fact]
        public void SumDecimal_SumsAColumn_OrGivesTheDefault()
        {
            using (var db = new DBConnection(_Cs))
            {
                // The table is made on the fixture's repository for this test. 1.25 + 2.50 gives
                // 3.75.
                db.Execute("create table PRICE (DOC_ID integer not null primary key, AMOUNT numeric(9,2))");
                db.Execute("insert into PRICE values (1, 1.25)");
                db.Execute("insert into PRICE values (2, 2.50)");
                var prices = new DocProbe(db, "PRICE");
                Assert.Equal(3.75m, prices.Sum("AMOUNT", ""));
                // No row has DOC_ID > 2, so the default -1 comes back instead of 0.
                Assert.Equal(-1m, prices.Sum("AMOUNT", "DOC_ID > 2"));
            }
        }

        [Fact]
        public void CheckArg_RefusesQuotes()
        {
            using (var db = new DBConnection(_Cs))
            {
                var probe = new DocProbe(db);
                probe.Check("plain name");
                // Single quote, double quote and backtick are all refused. The backtick quotes
                // identifiers in these queries.
                foreach (string bad in new[] { "O'Brien", "a\"b", "a`b" })
                    Assert.Equal("Illegal characters found in input.", Assert.ThrowsAny<Exception>(() => probe.Check(bad)).Message);
            }
        }
    }
}
