namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class SESSIONTbl : SESSIONBase
	{
		/// <summary>
		/// Adds nothing to SESSIONBase beyond the public constructor.
		/// </summary>
		public SESSIONTbl(DBConnection aConnection) : base(aConnection) {}
	}
}
