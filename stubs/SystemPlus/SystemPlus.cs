// Stand-in for SystemPlus (a helper library that ServerDocList.cs imports): the studio calls none of its members, so
// this only gives the namespace.
namespace SystemPlus
{
	public static class SystemPlusLibrary
	{
	}
}
