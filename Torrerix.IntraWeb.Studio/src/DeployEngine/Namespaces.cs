// DocumentDatabase.DeleteAndMoveDocs.cs imports these two namespaces of the studio and calls nothing in them; an empty type in each
// makes the namespace exist.
namespace Torrerix.IntraWeb.Studio.DBHelper
{
	internal static class DBHelperNamespace
	{
	}
}

namespace Torrerix.IntraWeb.Studio.DeployCore
{
	internal static class DeployCoreNamespace
	{
	}
}
