/*
 * Folder insert positions, including three that place the folder inside another folder.
 */
namespace Torrerix.IntraWeb.Studio
{
	public enum FolderInsertPosition
	{
		First,Before,After,Last,FirstChild,LastChild,SortedChild
	}
}
