using System.Data;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Backend
{
    [Collection("DocumentDatabase")]
    public class ItemTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture F;

        public ItemTests(BackendFixture f) { F = f; F.Use(); }

        [Fact]
        public void Item_ReadAndListedWithItsDocument()
        {
            FolderInfo f = F.Db.AddFolder(F.RootFolderID, "items", -1);
            DocInfo doc = F.Db.AddDocument(f.ID, F.ProjectID, "page.iwform", DocumentType.IWForm);
            DocItemInfo item = F.Db.GetDocItemById(doc.DefaultDocItemID);
            Assert.Equal(doc.ID, item.Doc_ID);
            // An unlocked item reports an empty string here, not null.
            Assert.Equal("", item.LockedBy);

            IWSLogic.DocumentListDS one = F.Db.LoadDocument(doc.ID, -1);
            Assert.Equal(doc.DefaultDocItemID, one.Document.FindByDocumentID(doc.ID).DefaultDocItemID);
            IWSLogic.DocumentListDS items = F.Db.LoadDocumentItems(doc.DefaultDocItemID);
            Assert.Equal(F.LanguageID, ((IWSLogic.DocumentListDS.DocumentItemRow)items.DocumentItem.Rows[0]).Language);
            IWSLogic.DocumentListDS folder = F.Db.LoadDocuments(f.ID, -1);
            Assert.Equal(1, folder.Document.Count);
        }

        [Fact]
        public void Item_DependenciesBothWays()
        {
            FolderInfo f = F.Db.AddFolder(F.RootFolderID, "deps", -1);
            DocInfo page = F.Db.AddDocument(f.ID, F.ProjectID, "page.iwform", DocumentType.IWForm);
            DocInfo logo = F.Db.AddDocument(f.ID, F.ProjectID, "logo.gif", DocumentType.Binary);
            // The dependency is inserted directly. The generator name is quoted because Firebird
            // treats quoted identifiers as case-sensitive.
            F.Exec("INSERT INTO DEPENDS (DEPENDS_ID, DOCITEM_ID, DEPENDS_ON_DOC_ID) VALUES (GEN_ID(\"DEPENDSGen\", 1), " + page.DefaultDocItemID + ", " + logo.ID + ")");

            // Looked up by the referenced document: logo lists page as its dependent.
            Assert.Equal(page.ID, F.Db.GetDocumentDependents(logo.ID).List[0].ID);
            // Takes a document ID and lists what that document's items depend on.
            Assert.Equal(logo.ID, F.Db.GetDocItemDependents(page.ID).List[0].ID);
            // The same lookup, but by item ID.
            Assert.Equal(logo.ID, F.Db.GetItemDependents(page.DefaultDocItemID).List[0].ID);
            // A document that another item depends on cannot be removed.
            Assert.Throws<ActionNotPossibleOnReferencedDocException>(() => F.Db.RemoveDocument(logo.ID));
        }
    }
}
