namespace ADOPlusGen
{
	using ADOPlus;
	
	/// <summary>
	/// Pleace subclasses specific code here
	/// </summary>
	public class DocWithDeployQry : DocWithDeployBase
	{
		/// <summary>
		/// Adds nothing to DocWithDeployBase beyond making the constructor public.
		/// </summary>
		public DocWithDeployQry(DBConnection aConnection) : base(aConnection) {}
	}
}
