/*
 * Deploy output kinds: static, or dynamic .NET output in IWP or ASPX form.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum DeployOutputType
	{
		Static,
		DynamicDotNetIWP,
		DynamicDotNetASPX
	}
}
