namespace Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs
{
	/// <summary>
	/// The editor's hidden strings: each call names an encoded text and its key. The encoding is not
	/// part of these sources, so no text is decoded here: the value comes back as it was given.
	/// </summary>
	public class StringDecryptor
	{
		public static string Decrypt(string value, int key)
		{
			return value;
		}
	}
}
