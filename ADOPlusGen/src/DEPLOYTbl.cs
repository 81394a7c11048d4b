namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class DEPLOYTbl : DEPLOYBase
	{
		public DEPLOYTbl(DBConnection aConnection) : base(aConnection) {}
		/// <summary>
		/// Closes any open result first so the new filter applies to the next read.
		/// </summary>
		public void SelectByProjectID(int AProjectID)
		{
			Close();
			_Where = "PROJECT_ID = " + AProjectID;
		}
	}
}
