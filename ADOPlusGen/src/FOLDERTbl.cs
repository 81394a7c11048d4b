namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class FOLDERTbl : FOLDERBase
	{
		public FOLDERTbl(DBConnection aConnection) : base(aConnection) {}
		/// <summary>
		/// Closes any open result so the next read lists only direct children of that folder.
		/// </summary>
		public void SelectParentFolder(int aParentFolderID)
		{
			Close();
			_Where = "PARENTFOLDER = " + aParentFolderID;
		}
	}
}
