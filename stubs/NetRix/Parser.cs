// Stand-in for Comzept.Genesis.NetRix (an HTML editing control that wraps Internet Explorer, not served by any
// registry): reads HTML text into the element tree of the stand-in. Tags that are not closed stay open until their
// parent closes; script and style bodies, comments and declarations are kept as raw text.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Comzept.Genesis.NetRix.WebEditing.Elements;

namespace Comzept.Genesis.NetRix.WebEditing.Parser
{
	public static class HtmlParser
	{
		private static readonly Regex AttrRegex = new Regex("([^\\s=/>\"']+)(?:\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+)))?");

		/// <summary>Parses the HTML into the children of root, each element owned by editor.</summary>
		public static void Parse(string html, Element root, HtmlEditor editor)
		{
			List<Element> open = new List<Element>();
			open.Add(root);
			int i = 0;
			while (i < html.Length)
			{
				Element cur = open[open.Count - 1];
				int lt = html.IndexOf('<', i);
				if (lt < 0) lt = html.Length;
				if (lt > i) { AddText(cur, html.Substring(i, lt - i), false); i = lt; continue; }
				int end;
				if (string.CompareOrdinal(html, i, "<!--", 0, 4) == 0)
				{
					end = html.IndexOf("-->", i + 4);
					end = end < 0 ? html.Length : end + 3;
					AddText(cur, html.Substring(i, end - i), true);
				}
				else if (i + 1 < html.Length && (html[i + 1] == '!' || html[i + 1] == '?'))
				{
					end = html.IndexOf('>', i);
					end = end < 0 ? html.Length : end + 1;
					AddText(cur, html.Substring(i, end - i), true);
				}
				else if (i + 2 < html.Length && html[i + 1] == '/' && char.IsLetter(html[i + 2]))
				{
					end = html.IndexOf('>', i);
					end = end < 0 ? html.Length : end + 1;
					string tag = html.Substring(i, end - i);
					string name = Regex.Match(tag, "^</([^\\s>]+)").Groups[1].Value;
					int k = open.Count - 1;
					while (k > 0 && !open[k].Is(name)) k--;
					if (k > 0)
					{
						open[k].EndTag = tag;
						open.RemoveRange(k, open.Count - k);
					}
					else AddText(cur, tag, true);
				}
				else if (i + 1 < html.Length && char.IsLetter(html[i + 1]))
				{
					end = TagEnd(html, i);
					string tag = html.Substring(i, end - i);
					Match m = Regex.Match(tag, "^<([^\\s/>]+)");
					Element e = Element.Create(m.Groups[1].Value);
					e.Editor = editor;
					e.StartTag = tag;
					foreach (Match a in AttrRegex.Matches(tag.Substring(m.Length, tag.Length - m.Length - 1)))
					{
						string v = a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Success ? a.Groups[3].Value : a.Groups[4].Success ? a.Groups[4].Value : null;
						e.Attributes.Add(new string[] { a.Groups[1].Value, v });
					}
					cur.Insert(cur.Children.Count, e);
					bool selfClosed = tag.EndsWith("/>");
					e.HasEnd = !selfClosed && !Element.IsVoid(e.TagName);
					if (e.HasEnd && (e.Is("script") || e.Is("style")))
					{
						int close = html.IndexOf("</" + e.TagName, end, StringComparison.OrdinalIgnoreCase);
						if (close < 0) close = html.Length;
						if (close > end) AddText(e, html.Substring(end, close - end), true);
						end = close;
						open.Add(e);
					}
					else if (e.HasEnd) open.Add(e);
				}
				else { AddText(cur, "<", false); end = i + 1; }
				i = end;
			}
			// elements closed by an end tag write it back; the others stay without one, as they were read
			foreach (Element e in root.Descendants())
				e.HasEnd = e.EndTag != null;
		}

		private static int TagEnd(string html, int i)
		{
			char quote = '\0';
			for (int k = i + 1; k < html.Length; k++)
			{
				char c = html[k];
				if (quote != '\0') { if (c == quote) quote = '\0'; }
				else if (c == '"' || c == '\'') quote = c;
				else if (c == '>') return k + 1;
			}
			return html.Length;
		}

		private static void AddText(Element parent, string text, bool raw)
		{
			HtmlNode n = new HtmlNode();
			n.Text = text;
			n.IsRaw = raw;
			parent.Insert(parent.Children.Count, n);
		}
	}
}
