namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class PROJECTTbl : PROJECTBase
	{
		/// <summary>
		/// Adds nothing to PROJECTBase beyond the public constructor.
		/// </summary>
		public PROJECTTbl(DBConnection aConnection) : base(aConnection) {}
	}

}
