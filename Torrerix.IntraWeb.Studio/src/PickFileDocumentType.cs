/*
 * Document kinds a pick can be limited to, with All as the unfiltered choice.
 */
namespace Torrerix.IntraWeb.Studio
{
	public enum PickFileDocumentType
	{
		All,
		File,
		Image,
		Template,
		Variable
	}
}
