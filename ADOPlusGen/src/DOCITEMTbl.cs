/*
 * Row filters for a DOCITEM-based table: each Select method calls Close, then replaces _Where with
 * a DOC_ID test, optionally joined with LANGUAGE.
 */
namespace ADOPlusGen
{
	using ADOPlus;

	/// <summary>
	/// Put subclass specific code here.
	/// </summary>
	public class DOCITEMTbl : DOCITEMBase
	{
		public DOCITEMTbl(DBConnection aConnection) : base(aConnection) {}
		public void SelectDocItem(int aDocID, int aLanguageID)
		{
			Close();
			_Where = "DOC_ID = " + aDocID + " AND LANGUAGE = " + aLanguageID; 
		}
		public void SelectDocItem(int aDocID)
		{
			Close();
			_Where = "DOC_ID = " + aDocID; 
		}
	}
}
