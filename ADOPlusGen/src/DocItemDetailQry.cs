/*
 * Query with two filters: Close runs first, then _Where is replaced by a DOC_ID test, with a
 * LANGUAGE test added when a language is given.
 */
namespace ADOPlusGen
{
	using ADOPlus;
	
	/// <summary>
	/// Pleace subclasses specific code here
	/// </summary>
	public class DocItemDetailQry : DocItemDetailBase
	{
		public DocItemDetailQry(DBConnection aConnection) : base(aConnection) {}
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
