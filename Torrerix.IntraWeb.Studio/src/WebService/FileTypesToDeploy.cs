/*
 * Which files a deploy includes: all files, only modified ones, or all documents.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum FileTypesToDeploy
	{
		AllFiles,
		OnlyModified,
		AllDocuments,
	}
}
