/*
 * Positions for inserting a file: first, before or after another, last, or sorted.
 */
namespace Torrerix.IntraWeb.Studio
{
	public enum FileInsertPosition
	{
		First, Before, After, Last, Sorted
	}
}
