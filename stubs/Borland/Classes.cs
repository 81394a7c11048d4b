// Stand-in for Borland VCL for .NET (Borland.Vcl.Classes): TStringList, a list of strings that the FTP stand-in fills
// with the lines of a directory listing.
using System.Collections.Generic;

namespace Borland.Vcl.Classes
{
	public class TStringList
	{
		private readonly List<string> items = new List<string>();

		public int Count { get { return items.Count; } }

		public string this[ int index ] { get { return items[ index ]; } set { items[ index ] = value; } }

		public int Add( string s )
		{
			items.Add( s );
			return items.Count - 1;
		}

		public void Clear()
		{
			items.Clear();
		}
	}
}
