namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class DEPENDSTbl : DEPENDSBase
	{
		/// <summary>
		/// Adds nothing to DEPENDSBase beyond the public constructor.
		/// </summary>
		public DEPENDSTbl(DBConnection aConnection) : base(aConnection) {}
	}
}
