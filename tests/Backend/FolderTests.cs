using IWSLogic;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Backend
{
    [Collection("DocumentDatabase")]
    public class FolderTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture F;

        public FolderTests(BackendFixture f) { F = f; F.Use(); }

        [Fact]
        public void Folder_AddRenameMoveAndRemove()
        {
            // This overload takes no index. The checks below place a in front of b.
            FolderInfo a = F.Db.AddFolder(F.RootFolderID, "a");
            FolderInfo b = F.Db.AddFolder(F.RootFolderID, "b", -1);
            // An explicit index inserts at that position and shifts the rest down. If a was
            // created at 3, it moves to 4 and b to 5, which is a.Index + 2.
            FolderInfo first = F.Db.AddFolder(F.RootFolderID, "first", 1);
            Assert.Equal(1, F.Db.GetFolderById(first.ID).Index);
            Assert.Equal(a.Index + 2, F.Db.GetFolderById(b.ID).Index);
            Assert.Equal(F.ProjectID, F.Db.GetFolderProjectId(a.ID));
            // Names are unique per parent folder, so a second "b" at the root throws.
            Assert.Throws<ObjectAlreadyExistsException>(() => F.Db.AddFolder(F.RootFolderID, "b", -1));

            F.Db.RenameFolder(a.ID, "a2");
            Assert.Equal("a2", F.Db.GetFolderById(a.ID).Name);

            F.Db.MoveFolder(b.ID, a.ID);
            Assert.Equal(a.ID, F.Db.GetFolderById(b.ID).ParentFolderID);
            ProjectTreeDS subtree = F.Db.GetFolderTree(a.ID);
            Assert.NotNull(subtree.Folder.FindByFolderID(b.ID));

            // Removal covers the whole subtree: b, moved into a above, is gone too. A missing
            // folder reads as null, not an exception.
            F.Db.RemoveFolder(a.ID);
            Assert.Null(F.Db.GetFolderById(a.ID));
            Assert.Null(F.Db.GetFolderById(b.ID));
        }

        [Fact]
        public void Folder_TemplateOrderingAndRss()
        {
            FolderInfo f = F.Db.AddFolder(F.RootFolderID, "props", -1);
            DocInfo template = F.Db.AddDocument(f.ID, F.ProjectID, "main.template", DocumentType.Variable);
            F.Db.SetFolderTemplate(f.ID, template.ID);
            Assert.Equal(template.ID, F.Db.GetFolderById(f.ID).DefaultTemplate);
            // -1 clears the template, and it reads back as -1.
            F.Db.SetFolderTemplate(f.ID, -1);
            Assert.Equal(-1, F.Db.GetFolderById(f.ID).DefaultTemplate);

            // The two ordering flags are stored separately. Setting one leaves the other as given.
            F.Db.SetOrderSubfoldersByName(f.ID, true);
            F.Db.SetOrderFilesByName(f.ID, false);
            FolderInfo info = F.Db.GetFolderById(f.ID);
            Assert.True(info.OrderSubfoldersByName);
            Assert.False(info.OrderFilesByName);

            FolderInfo x = F.Db.AddFolder(f.ID, "x", -1), y = F.Db.AddFolder(f.ID, "y", -1);
            // Folder order is 1-based in array order, as for documents.
            F.Db.SetFolderOrder(f.ID, new[] { y.ID, x.ID });
            Assert.Equal(1, F.Db.GetFolderById(y.ID).Index);
            Assert.Equal(2, F.Db.GetFolderById(x.ID).Index);

            // Arguments: publish as RSS, the feed description, and the number of documents in the
            // feed.
            F.Db.SetFolderRss(f.ID, true, "News", 5);
            info = F.Db.GetFolderById(f.ID);
            Assert.True(info.DeployAsRSS);
            Assert.Equal("News", info.RSSDescription);
            Assert.Equal(5, info.RSSNumberOfDocs);
        }
    }
}
