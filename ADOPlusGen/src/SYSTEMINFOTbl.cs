namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class SYSTEMINFOTbl : SYSTEMINFOBase
	{
		/// <summary>
		/// Adds nothing to SYSTEMINFOBase beyond the public constructor.
		/// </summary>
		public SYSTEMINFOTbl(DBConnection aConnection) : base(aConnection) {}
	}
}
