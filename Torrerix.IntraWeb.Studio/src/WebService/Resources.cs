namespace Torrerix.IntraWeb.Studio.WebService
{
	/// <summary>
	/// Texts of the back end.
	/// </summary>
	internal class Resources
	{
		/// <summary>The link text that names the selected document in a document link.</summary>
		internal const string SelectedDoc = "SelectedDoc";
	}
}
