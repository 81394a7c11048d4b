// Stand-in for Torrerix.Base (the maker's shared WinForms base library): its localized UI strings.
// Partial: strings that only the main window asks for may be added in Resources.Main.cs.
using System.Collections;

namespace Torrerix.Base
{
	public partial class Resources
	{
		// English texts of the keys the programs ask for; an unknown key gives the key itself.
		private static readonly Hashtable Strings = new Hashtable();

		static Resources()
		{
			Strings["Images"] = "Images (*.gif;*.jpg;*.jpeg;*.png;*.bmp)|*.gif;*.jpg;*.jpeg;*.png;*.bmp|";
			Strings["AllFiles"] = "All files (*.*)|*.*";
			Strings["CouldNotFind"] = "Could not find ";
			AddMainStrings(Strings);
		}

		// The main window's part may implement this to add its own keys.
		static partial void AddMainStrings(Hashtable strings);

		public static string GetString(string key)
		{
			string s = Strings[key] as string;
			return s != null ? s : key;
		}
	}
}
