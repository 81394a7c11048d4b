/*
 * Filters for a DOC-based table: each method calls Close, then replaces _Where; only
 * SelectFolderOrderByOrder sets _Order, which the other two leave as it was.
 */
namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class DOCTbl : DOCBase
	{
		public DOCTbl(DBConnection aConnection) : base(aConnection) {}
		public void SelectFolderOrderByOrder(int aFolderID)
		{
			Close();
			_Where = "FOLDER = " + aFolderID;
			_Order = "INDEXVALUE";
		}
		public void SelectFolder(int aFolderID)
		{
			Close();
			_Where = "FOLDER = " + aFolderID;
		}
		public void SelectProject(int aProjectID)
		{
			Close();
			_Where = "PROJECT = " + aProjectID;
		}
	}
}
