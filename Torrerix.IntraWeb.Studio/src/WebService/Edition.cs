/*
 * Internal list of product editions, with Invalid as the first, zero value.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	internal enum Edition
	{
		Invalid,
		Beta,
		Personal,
		Desktop,
		Professional,
		Enterprise
	}
}
