using System.Data;
using IWSLogic;
using Torrerix.IntraWeb.Studio.WebService;
using Xunit;

namespace IWS.Tests.Backend
{
    [Collection("DocumentDatabase")]
    public class ProjectTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture F;

        public ProjectTests(BackendFixture f) { F = f; F.Use(); }

        [Fact]
        public void Project_RenameShortNameDescriptionAndList()
        {
            F.Db.UpdateProjectName(F.ProjectID, "Intranet");
            F.Db.UpdateProjectShortName(F.ProjectID, "intra");
            F.Db.UpdateProjectDescription(F.ProjectID, "The intranet");
            ProjectInfo info = F.Db.GetProject(F.ProjectID);
            Assert.Equal("Intranet", info.Name);
            Assert.Equal("intra", info.ShortName);
            Assert.Equal(F.RootFolderID, info.RootFolderID);
            // The description is stored in the EXPORTDIRECTORY column, so it is read from there.
            Assert.Equal("The intranet", F.Text("SELECT EXPORTDIRECTORY FROM PROJECT WHERE PROJECT_ID = " + F.ProjectID));
            Assert.Single(F.Db.GetProjectList(3).List.Select("ID = " + F.ProjectID + " AND Name = 'Intranet'"));
            // The name check ignores case: "intranet" finds "Intranet".
            Assert.True(F.Db.ProjectExists("intranet"));
            // The short-name check ignores case too: "INTRA" finds "intra".
            Assert.True(F.Db.ShortProjectExists("INTRA"));
            Assert.False(F.Db.ShortProjectExists("other"));
            // A short name with a dot is rejected with InvalidNameException.
            Assert.Throws<InvalidNameException>(() => F.Db.UpdateProjectShortName(F.ProjectID, "a.b"));
        }

        [Fact]
        public void ProjectTree_HoldsFoldersDocumentsLanguagesAndLocations()
        {
            FolderInfo sub = F.Db.AddFolder(F.RootFolderID, "tree", -1);
            DocInfo doc = F.Db.AddDocument(sub.ID, F.ProjectID, "form.iwform", DocumentType.IWForm);
            ProjectTreeDS tree = F.Db.LoadProjectTree(F.ProjectID);
            // The root folder has no parent and shows -1 in the tree.
            Assert.Equal(-1, tree.Folder.FindByFolderID(F.RootFolderID).ParentFolderID);
            Assert.Equal(F.RootFolderID, tree.Folder.FindByFolderID(sub.ID).ParentFolderID);
            Assert.Equal(sub.ID, tree.Document.FindByDocumentID(doc.ID).FolderID);
            // Expects exactly one language row with ISO code 'en'.
            Assert.Single(tree.Language.Select("ISOCode = 'en'"));

            DocumentListDS list = F.Db.LoadDocumentList(F.ProjectID, -1);
            DocumentListDS.DocumentRow row = list.Document.FindByDocumentID(doc.ID);
            Assert.Equal("form.iwform", row.Name);
            Assert.Equal(doc.DefaultDocItemID, row.DefaultDocItemID);
            // A new document has exactly one item, its default one.
            Assert.Single(list.DocumentItem.Select("DocumentID = " + doc.ID));
        }
    }
}
