namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class PROJECTHASLANGTbl : PROJECTHASLANGBase
	{
		/// <summary>
		/// Adds nothing to PROJECTHASLANGBase beyond the public constructor.
		/// </summary>
		public PROJECTHASLANGTbl(DBConnection aConnection) : base(aConnection) {}
	}
}
