// Stand-in for NetSpell.SpellChecker (a spelling library, not served by any registry): the word dictionary. It reads
// a dictionary file: the words of its [Words] section (a word per line, affix keys after a '/' ignored) or, in a file
// without sections, one word per line.
using System;
using System.Collections.Generic;
using System.IO;

namespace NetSpell.SpellChecker.Dictionary
{
	public class WordDictionary
	{
		private readonly HashSet<string> words = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public string DictionaryFile { get; set; }
		public bool EnableUserFile { get; set; }

		public void Initialize()
		{
			words.Clear();
			bool sections = false, inWords = false;
			foreach (string raw in File.ReadAllLines(DictionaryFile))
			{
				string line = raw.Trim();
				if (line.StartsWith("[")) { sections = true; inWords = line.ToLower() == "[words]"; continue; }
				if (line == "" || (sections && !inWords)) continue;
				int slash = line.IndexOf('/');
				words.Add(slash >= 0 ? line.Substring(0, slash) : line);
			}
		}

		public bool Contains(string word) { return words.Contains(word); }
	}
}
