namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class LANGUAGETbl : LANGUAGEBase
	{
		/// <summary>
		/// Adds nothing to LANGUAGEBase beyond the public constructor.
		/// </summary>
		public LANGUAGETbl(DBConnection aConnection) : base(aConnection) {}
	}
}
