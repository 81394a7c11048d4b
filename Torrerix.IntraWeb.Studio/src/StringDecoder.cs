/*
 * Subtracts a running key from each character, and the key grows by 1789 at each position.
 */
namespace Torrerix.IntraWeb.Studio
{
	internal class StringDecoder
	{
		public static string Decrypt(string value, int key)
		{
			char[] chars = value.ToCharArray();
			for(int i=0; i < chars.Length; i++)
			{
				chars[i] = (char)(chars[i] - key);
				key += 1789;
			}
			return new string(chars);
		}
	}
}
