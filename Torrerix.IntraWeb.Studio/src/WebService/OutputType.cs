/*
 * Output modes raw, edit, relink and deploy, with Raw as the zero value.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum OutputType
	{
		Raw,Edit,Relink,Deploy
	}
}
