/*
 * Document kinds, ranging from HTML and forms to binaries, templates and variables.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum DocumentType
	{
		HTML, IWForm, Binary, Template, Variable, Other, ManagedDoc
	}
}
