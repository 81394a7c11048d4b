namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class PROJECTHASDEVELOPERTbl : PROJECTHASDEVELOPERBase
	{
		/// <summary>
		/// Adds nothing to PROJECTHASDEVELOPERBase beyond the public constructor.
		/// </summary>
		public PROJECTHASDEVELOPERTbl(DBConnection aConnection) : base(aConnection) {}
	}
}
