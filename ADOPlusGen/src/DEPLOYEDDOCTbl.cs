namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class DEPLOYEDDOCTbl : DEPLOYEDDOCBase
	{
		/// <summary>
		/// Adds nothing to DEPLOYEDDOCBase beyond the public constructor.
		/// </summary>
		public DEPLOYEDDOCTbl(DBConnection aConnection) : base(aConnection) {}
	}
}
