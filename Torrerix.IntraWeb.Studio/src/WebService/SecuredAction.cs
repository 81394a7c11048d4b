/*
 * Actions under permission checks, grouped by blank lines, from viewing and listing through
 * adding, updating, deploying and removing to project, user and database administration.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum SecuredAction
	{
		ViewProjectInfo,
		ViewDocInfo,

		ViewDocs,
		ViewProject,
		ListDocs,

		AddDocs,
		AddFolders,

		UpdateDocs,
		AddDocLanguages,

		Deploy,

		RemoveDocs,
		RemoveDocLanguages,
		MoveDocs,
		RemoveFolders,

		ChangeProjects,
		ChangeProjectUsers,

		SetDeploy,

		AddUsers,
		RemoveUsers,

		AddProjects,

		ChangeDBSettings
	}
}
