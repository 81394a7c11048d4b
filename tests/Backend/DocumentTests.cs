using System.Text;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Backend
{
    [Collection("DocumentDatabase")]
    public class DocumentTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture F;

        public DocumentTests(BackendFixture f) { F = f; F.Use(); }

        [Fact]
        public void Document_AddOfEachTypeWithItsDefaultItem()
        {
            FolderInfo f = F.Db.AddFolder(F.RootFolderID, "add", -1);
            foreach (DocumentType type in new[] { DocumentType.IWForm, DocumentType.Binary, DocumentType.Variable, DocumentType.Other })
            {
                DocInfo doc = F.Db.AddDocument(f.ID, F.ProjectID, "d" + type, type);
                Assert.Equal(type, doc.DocumentType);
                Assert.Equal(F.LanguageID, F.Db.GetDocItemById(doc.DefaultDocItemID).Language);
            }
            DocInfo second = F.Db.AddDocumentAtIndex(f.ID, F.ProjectID, "second", DocumentType.IWForm, 1);
            Assert.Equal(second.ID, F.Db.GetDocByFolderAndName(f.ID, "SECOND", false).ID);
            Assert.Throws<ObjectAlreadyExistsException>(() => F.Db.AddDocument(f.ID, F.ProjectID, "second", DocumentType.Binary));
            Assert.Throws<IllegalParamsException>(() => F.Db.AddDocument(f.ID, F.ProjectID + 100, "other", DocumentType.Binary));
        }

        [Fact]
        public void Document_MoveTypeOrderRssDescriptionAndSearch()
        {
            FolderInfo f = F.Db.AddFolder(F.RootFolderID, "docs", -1), g = F.Db.AddFolder(F.RootFolderID, "target", -1);
            DocInfo a = F.Db.AddDocument(f.ID, F.ProjectID, "a.iwform", DocumentType.IWForm);
            DocInfo b = F.Db.AddDocument(f.ID, F.ProjectID, "b.iwform", DocumentType.IWForm);

            F.Db.SetDocumentOrder(f.ID, new[] { b.ID, a.ID });
            Assert.Equal(1, F.Db.LoadDocById(b.ID).Index);
            Assert.Equal(2, F.Db.LoadDocById(a.ID).Index);

            F.Db.UpdateDocumentType(a.ID, DocumentType.Binary);
            Assert.Equal(DocumentType.Binary, F.Db.LoadDocById(a.ID).DocumentType);
            // a form added to the ordered folder has no index: changing its type leaves the others' indexes alone
            DocInfo c = F.Db.AddDocument(f.ID, F.ProjectID, "c.iwform", DocumentType.IWForm);
            F.Db.UpdateDocumentType(c.ID, DocumentType.Binary);
            Assert.Equal(1, F.Db.LoadDocById(b.ID).Index);

            F.Db.SetIncludeInRssFeed(b.ID, false);
            Assert.False(F.Db.LoadDocById(b.ID).IncludeInRSSFeed);
            F.Db.SetIncludeInRssFeed(b.ID, true);
            Assert.True(F.Db.LoadDocById(b.ID).IncludeInRSSFeed);

            F.Db.SetDocItemDescription(b.DefaultDocItemID, "About b");
            Assert.Equal("About b", F.Db.GetDocItemDescription(b.DefaultDocItemID));

            F.Db.MoveDocuments(new[] { a.ID }, g.ID);
            Assert.Equal(g.ID, F.Db.LoadDocById(a.ID).ParentFolderID);
            Assert.Equal(1, F.Db.LoadDocById(b.ID).Index);

            // the links of a page: a path up a folder, a link block that places the target's URL and name itself
            FolderInfo sub = F.Db.AddFolder(f.ID, "sub", -1);
            Assert.Equal(b.ID, F.Db.ResolveDocumentPath(F.ProjectID, sub, "../b.iwform").ID);
            Assert.Equal("<a href=\"{%URL.DOC." + b.ID + ".URL%}\">b.iwform</a>",
                F.Db.ReplaceNamedLinkTag(b.ID, "CURRENT", "{%CURRENT.LINK%}<a href=\"{%URL%}\">{%NAME%}</a>{%/CURRENT.LINK%}", 6));

            F.Exec("UPDATE DOCITEM SET DATA = x'3c703e48656c6c6f20576f726c643c2f703e' WHERE DOCITEM_ID = " + b.DefaultDocItemID);
            Assert.Equal(new[] { b.ID }, F.Db.SearchDocumentIds(F.ProjectID, "CONTENT", "hello world"));
        }
    }
}
