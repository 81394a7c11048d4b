namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class DEVELOPERTbl : DEVELOPERBase
	{
		/// <summary>
		/// Adds nothing to DEVELOPERBase beyond the public constructor.
		/// </summary>
		public DEVELOPERTbl(DBConnection aConnection) : base(aConnection) {}
	}
}
