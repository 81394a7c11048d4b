namespace Torrerix.IntraWeb.Studio.WebService
{
	/// <summary>
	/// Character sets that names of folders, documents and projects are checked against.
	/// </summary>
	internal class StringTable
	{
		/// <summary>Characters that no file or folder name may hold.</summary>
		internal const string InvalidNameChars = "\\/:*?\"<>|";

		/// <summary>The extension separator, refused in names that are not file or folder names (project short names).</summary>
		internal const string ExtensionChars = ".";
	}
}
