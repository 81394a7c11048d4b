using System;
using ADOPlus;
using ADOPlusGen;
using Xunit;

namespace IWS.Tests.Data
{
    // Each table class: insert a row keyed from its generator, read it back by key (unset columns read as
    // null), update a column, delete it.
    public class AdoPlusGenTests : IClassFixture<RepositoryFixture>
    {
        readonly string _Cs;
        public AdoPlusGenTests(RepositoryFixture aFixture) { _Cs = aFixture.ConnectionString; }

        /// <summary>
        /// A fixed value with whole seconds. Timestamp columns are compared with Equal after the
        /// round trip.
        /// </summary>
        static readonly DateTime When = new DateTime(2024, 5, 6, 7, 8, 9);

        [Fact]
        public void Doc_InsertReadUpdateDelete_AndItsRowRules()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new DOCTbl(db);
                // Keys come from the table's generator through NewKey. Flag columns take "T"/"F".
                var r = new DOCBase.Row { DOC_ID = t.NewKey(), FOLDER = 3, NAME = "index.html", DESCRIPTION = "long text", ISHIDDEN = "F" };
                t.Insert(r);
                // With true, a missing key throws (see below). Without it, the result is null.
                var back = DOCBase.RowByKey(db, r.DOC_ID, true);
                Assert.Equal("index.html", back.NAME);
                Assert.Equal("long text", back.DESCRIPTION);
                // IsNull is indexed by ColIdx. Columns not set before Insert read back as null.
                Assert.True(back.IsNull[DOCBase.ColIdx.TEMPLATE_ID]);
                // A freshly read row counts as unmodified.
                Assert.False(back.IsRowModified());
                back.NAME = "home.html";
                // Setting IsNull writes NULL on Update, whatever the property held.
                back.IsNull[DOCBase.ColIdx.DESCRIPTION] = true;
                t.Update(back);
                var again = DOCBase.RowByKey(db, r.DOC_ID);
                Assert.Equal("home.html", again.NAME);
                Assert.True(again.IsNull[DOCBase.ColIdx.DESCRIPTION]);
                // Delete reports true when a row was removed.
                Assert.True(t.Delete(r.DOC_ID));
                Assert.Null(DOCBase.RowByKey(db, r.DOC_ID));
                // The message names the class and the key, for example "DOCBase not found(12)".
                Assert.Equal("DOCBase not found(" + r.DOC_ID + ")", Assert.ThrowsAny<Exception>(() => DOCBase.RowByKey(db, r.DOC_ID, true)).Message);
                // The setter rejects an 11-character value. This row has no connection.
                Assert.ThrowsAny<Exception>(() => new DOCBase.Row().UNIQUEREF = "12345678901");
            }
        }

        [Fact]
        public void DocItem_InsertReadUpdateDelete_AndSelectDocItem()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new DOCITEMTbl(db);
                var r = new DOCITEMBase.Row { DOCITEM_ID = t.NewKey(), DOC_ID = 40, LANGUAGE = 2, TITLE = "Home", CREATED = When, MODIFIED = When, SUMMARY = "s", ISINSYNC = "F" };
                t.Insert(r);
                // Selects by document and language. Read then returns the match.
                t.SelectDocItem(40, 2);
                var back = t.Read();
                Assert.Equal(r.DOCITEM_ID, back.DOCITEM_ID);
                Assert.Equal(When, back.CREATED);
                Assert.True(back.IsNull[DOCITEMBase.ColIdx.LOCKEDBY]);
                back.TITLE = "Start";
                t.Update(back);
                Assert.Equal("Start", DOCITEMBase.RowByKey(db, r.DOCITEM_ID).TITLE);
                // An update that carries only the key must not throw, and the row is still there
                // for Delete.
                t.Update(new DOCITEMBase.Row { DOCITEM_ID = r.DOCITEM_ID });
                Assert.True(t.Delete(r.DOCITEM_ID));
            }
        }

        [Fact]
        public void Folder_InsertReadUpdateDelete_AndSelectParentFolder()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new FOLDERTbl(db);
                var root = new FOLDERBase.Row { FOLDER_ID = t.NewKey(), NAME = "root" };
                t.Insert(root);
                var r = new FOLDERBase.Row { FOLDER_ID = t.NewKey(), PARENTFOLDER = root.FOLDER_ID, NAME = "sub", RSSDESCRIPTION = "feed", ORDERFILESBYNAME = "T" };
                t.Insert(r);
                // A folder inserted without PARENTFOLDER reads it as null. SelectParentFolder
                // lists the children of the given folder.
                Assert.True(FOLDERBase.RowByKey(db, root.FOLDER_ID).IsNull[FOLDERBase.ColIdx.PARENTFOLDER]);
                t.SelectParentFolder(root.FOLDER_ID);
                var back = t.Read();
                Assert.Equal("feed", back.RSSDESCRIPTION);
                back.TITLE = "Sub";
                t.Update(back);
                Assert.Equal("Sub", FOLDERBase.RowByKey(db, r.FOLDER_ID).TITLE);
                Assert.True(t.Delete(r.FOLDER_ID));
            }
        }

        [Fact]
        public void Project_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new PROJECTTbl(db);
                var r = new PROJECTBase.Row { PROJECT_ID = t.NewKey(), NAME = "Site", SHORTNAME = "site", DATESTARTED = When, ROOTFOLDER = 1, DEFAULTLANGUAGE = 1 };
                t.Insert(r);
                var back = PROJECTBase.RowByKey(db, r.PROJECT_ID);
                Assert.Equal(When, back.DATESTARTED);
                Assert.True(back.IsNull[PROJECTBase.ColIdx.DESCRIPTION]);
                back.DESCRIPTION = "about";
                t.Update(back);
                Assert.Equal("about", PROJECTBase.RowByKey(db, r.PROJECT_ID).DESCRIPTION);
                Assert.True(t.Delete(r.PROJECT_ID));
            }
        }

        [Fact]
        public void Language_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new LANGUAGETbl(db);
                var r = new LANGUAGEBase.Row { LANGUAGE_ID = t.NewKey(), ENGLISHNAME = "German", ISOCODE = "de" };
                t.Insert(r);
                var back = LANGUAGEBase.RowByKey(db, r.LANGUAGE_ID);
                Assert.Equal("de", back.ISOCODE);
                back.NATIONALNAME = "Deutsch";
                t.Update(back);
                Assert.Equal("Deutsch", LANGUAGEBase.RowByKey(db, r.LANGUAGE_ID).NATIONALNAME);
                Assert.True(t.Delete(r.LANGUAGE_ID));
            }
        }

        [Fact]
        public void Developer_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new DEVELOPERTbl(db);
                var r = new DEVELOPERBase.Row { DEVELOPER_ID = t.NewKey(), NAME = "Ann", USERNAME = "ann", ISDBADMIN = "T", CREATED = When };
                t.Insert(r);
                var back = DEVELOPERBase.RowByKey(db, r.DEVELOPER_ID);
                Assert.Equal("ann", back.USERNAME);
                Assert.Equal(When, back.CREATED);
                Assert.True(back.IsNull[DEVELOPERBase.ColIdx.EMAIL]);
                back.EMAIL = "ann@example.org";
                t.Update(back);
                Assert.Equal("ann@example.org", DEVELOPERBase.RowByKey(db, r.DEVELOPER_ID).EMAIL);
                Assert.True(t.Delete(r.DEVELOPER_ID));
            }
        }

        [Fact]
        public void Deploy_InsertReadUpdateDelete_AndSelectByProjectID()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new DEPLOYTbl(db);
                // This flag is written as "1", not "T"/"F".
                var r = new DEPLOYBase.Row { DEPLOY_ID = t.NewKey(), DEPLOY_TYPE = 1, PROJECT_ID = 77, DESCRIPTION = "local", DEPLOY_DEFAULT = "1", FIELD1 = "/tmp/site", OUTPUTTYPE = 0 };
                t.Insert(r);
                t.SelectByProjectID(77);
                var back = t.Read();
                Assert.Equal("/tmp/site", back.FIELD1);
                Assert.True(back.IsNull[DEPLOYBase.ColIdx.FIELD2]);
                back.HTTPBASE = "http://localhost/";
                t.Update(back);
                Assert.Equal("http://localhost/", DEPLOYBase.RowByKey(db, r.DEPLOY_ID).HTTPBASE);
                Assert.True(t.Delete(r.DEPLOY_ID));
            }
        }

        [Fact]
        public void DeployedDoc_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new DEPLOYEDDOCTbl(db);
                var r = new DEPLOYEDDOCBase.Row { DEPLOYEDDOC_ID = t.NewKey(), DOC_ID = 5, MODIFIED = 1 };
                t.Insert(r);
                var back = DEPLOYEDDOCBase.RowByKey(db, r.DEPLOYEDDOC_ID);
                // MODIFIED is a short column, so the expected value is cast.
                Assert.Equal((short)1, back.MODIFIED);
                Assert.True(back.IsNull[DEPLOYEDDOCBase.ColIdx.DEPLOY_ID]);
                back.MODIFIED = 0;
                t.Update(back);
                Assert.Equal((short)0, DEPLOYEDDOCBase.RowByKey(db, r.DEPLOYEDDOC_ID).MODIFIED);
                Assert.True(t.Delete(r.DEPLOYEDDOC_ID));
            }
        }

        [Fact]
        public void ProjectHasLang_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new PROJECTHASLANGTbl(db);
                var r = new PROJECTHASLANGBase.Row { PROJECTHASLANG_ID = t.NewKey(), PROJECT_ID = 1, LANGUAGE_ID = 2 };
                t.Insert(r);
                var back = PROJECTHASLANGBase.RowByKey(db, r.PROJECTHASLANG_ID);
                Assert.Equal(2, back.LANGUAGE_ID);
                back.LANGUAGE_ID = 3;
                t.Update(back);
                Assert.Equal(3, PROJECTHASLANGBase.RowByKey(db, r.PROJECTHASLANG_ID).LANGUAGE_ID);
                Assert.True(t.Delete(r.PROJECTHASLANG_ID));
            }
        }

        [Fact]
        public void ProjectHasDeveloper_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new PROJECTHASDEVELOPERTbl(db);
                var r = new PROJECTHASDEVELOPERBase.Row { PROJECTHASDEV_ID = t.NewKey(), PROJECT_ID = 1, DEVELOPER_ID = 2, ISPROJECTADMIN = "F" };
                t.Insert(r);
                var back = PROJECTHASDEVELOPERBase.RowByKey(db, r.PROJECTHASDEV_ID);
                Assert.Equal("F", back.ISPROJECTADMIN);
                back.ISPROJECTADMIN = "T";
                t.Update(back);
                Assert.Equal("T", PROJECTHASDEVELOPERBase.RowByKey(db, r.PROJECTHASDEV_ID).ISPROJECTADMIN);
                Assert.True(t.Delete(r.PROJECTHASDEV_ID));
            }
        }

        [Fact]
        public void Session_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new SESSIONTbl(db);
                // No generator here: the key is given as a string, while RowByKey and Delete take
                // it as a number.
                var r = new SESSIONBase.Row { SESSION_ID = "4711", USER_ID = 1, EXPIRES = When };
                t.Insert(r);
                var back = SESSIONBase.RowByKey(db, 4711);
                Assert.Equal(When, back.EXPIRES);
                back.USER_ID = 2;
                t.Update(back);
                Assert.Equal(2, SESSIONBase.RowByKey(db, 4711).USER_ID);
                t.Update(new SESSIONBase.Row { SESSION_ID = "4711" });
                Assert.True(t.Delete(4711));
            }
        }

        [Fact]
        public void SystemInfo_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new SYSTEMINFOTbl(db);
                // A second SYSTEMINFO row, removed again at the end of the test.
                var r = new SYSTEMINFOBase.Row { SYSTEMINFO_ID = t.NewKey(), SYSTEMVER = 26 };
                t.Insert(r);
                var back = SYSTEMINFOBase.RowByKey(db, r.SYSTEMINFO_ID);
                Assert.Equal(26, back.SYSTEMVER);
                back.SYSTEMVER = 27;
                t.Update(back);
                Assert.Equal(27, SYSTEMINFOBase.RowByKey(db, r.SYSTEMINFO_ID).SYSTEMVER);
                Assert.True(t.Delete(r.SYSTEMINFO_ID));
            }
        }

        [Fact]
        public void Depends_InsertReadUpdateDelete()
        {
            using (var db = new DBConnection(_Cs))
            {
                var t = new DEPENDSTbl(db);
                var r = new DEPENDSBase.Row { DEPENDS_ID = t.NewKey(), DOCITEM_ID = 1, DEPENDS_ON_DOC_ID = 2 };
                t.Insert(r);
                var back = DEPENDSBase.RowByKey(db, r.DEPENDS_ID);
                Assert.Equal(2, back.DEPENDS_ON_DOC_ID);
                back.DEPENDS_ON_DOC_ID = 3;
                t.Update(back);
                Assert.Equal(3, DEPENDSBase.RowByKey(db, r.DEPENDS_ID).DEPENDS_ON_DOC_ID);
                Assert.True(t.Delete(r.DEPENDS_ID));
            }
        }

        [Fact]
        public void Dual_HoldsTheOneRow()
        {
            // The single Dual row has key 1. With true, RowByKey throws if it is missing.
            using (var db = new DBConnection(_Cs))
                Assert.Equal(1, DualBase.RowByKey(db, 1, true).Dual_ID);
        }

        [Fact]
        public void DocWithDeployQry_JoinsDeployState()
        {
            using (var db = new DBConnection(_Cs))
            {
                var docs = new DOCTbl(db);
                var doc = new DOCBase.Row { DOC_ID = docs.NewKey(), FOLDER = 88, NAME = "d.html" };
                docs.Insert(doc);
                // The key is derived from the document: document 12 gives 1012.
                new DEPLOYEDDOCTbl(db).Insert(new DEPLOYEDDOCBase.Row { DEPLOYEDDOC_ID = 1000 + doc.DOC_ID, DOC_ID = doc.DOC_ID, DEPLOY_ID = 9, MODIFIED = 1 });
                using (var q = new DocWithDeployQry(db))
                {
                    DocWithDeployBase.Row found = null;
                    // Other rows may be present, so the whole query is scanned and the matching
                    // document is kept.
                    foreach (DocWithDeployBase.Row row in q)
                        if (row.DOC_ID == doc.DOC_ID) found = row;
                    // SHOULDBEDEPLOYED follows the deployed row's MODIFIED (1). DEPLOY_ID comes
                    // from the joined row.
                    Assert.Equal((short)1, found.SHOULDBEDEPLOYED);
                    Assert.Equal(9, found.DEPLOY_ID);
                    Assert.Equal("d.html", found.NAME);
                    // The query can also be read by key, here the document's ID.
                    Assert.Equal(9, DocWithDeployBase.RowByKey(db, doc.DOC_ID).DEPLOY_ID);
                }
            }
        }

        [Fact]
        public void DocItemDetailQry_JoinsTheLockingDeveloper()
        {
            using (var db = new DBConnection(_Cs))
            {
                var devs = new DEVELOPERTbl(db);
                var dev = new DEVELOPERBase.Row { DEVELOPER_ID = devs.NewKey(), USERNAME = "bob" };
                devs.Insert(dev);
                var items = new DOCITEMTbl(db);
                // In the table, LOCKEDBY holds a developer ID.
                var item = new DOCITEMBase.Row { DOCITEM_ID = items.NewKey(), DOC_ID = 99, LANGUAGE = 1, TITLE = "T", CREATED = When, LOCKEDBY = dev.DEVELOPER_ID };
                items.Insert(item);
                using (var q = new DocItemDetailQry(db))
                {
                    q.SelectDocItem(99, 1);
                    var row = q.Read();
                    // In this query, LOCKEDBY is the developer's user name, and the ID moves to
                    // LOCKEDBYID.
                    Assert.Equal("bob", row.LOCKEDBY);
                    Assert.Equal(dev.DEVELOPER_ID, row.LOCKEDBYID);
                    Assert.Equal(When, row.CREATED);
                    Assert.Equal(item.DOCITEM_ID, DocItemDetailBase.RowByKey(db, item.DOCITEM_ID).DOCITEM_ID);
                }
            }
        }
    }
}
