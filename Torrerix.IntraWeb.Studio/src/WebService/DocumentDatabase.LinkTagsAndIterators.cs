/*
 * Expands navigation and listing placeholders in a page template for one document and returns the
 * rewritten text. BuildNavigationLinks resolves variables, then passes the template through
 * ReplaceNamedLinkTag once per navigation name, each pass feeding the next. ReplaceNamedLinkTag
 * turns link blocks, standalone tags and {%URL.NEXT%}-style tokens into {%URL.DOC.id...%}
 * references, which these methods leave unresolved. ExpandIterator finds each {%ITERATOR
 * ...%}...{%/ITERATOR%} block, reads its attributes through ParseIteratorParameters, picks a
 * folder and replaces the block with output from a builder chosen by TYPE.
 */
using System;
using System.Collections;

namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class DocumentDatabase
	{
		/// <summary>
		/// Rewrites paired {%tag.LINK%}...{%/tag.LINK%} blocks using the document NavigateDocument
		/// returns for mode. If that result is null, the whole block is dropped, inner text
		/// included. If the inner text holds {%URL%} or {%NAME%}, those are filled in. Otherwise
		/// the inner text is wrapped in an anchor to the target.
		/// </summary>
		internal string ReplaceNamedLinkTag(int docId, string tagName, string template, int mode)
		{
			string openTag = string.Concat(string.Intern("{%"), tagName, string.Intern(".LINK%}"));
			string closeTag = string.Concat("{%/", tagName, string.Intern(".LINK%}"));
			DocInfo doc = this.LoadDocById(docId);
			int start;
			// Each pass removes the opening tag it found, so the search restarts from index 0. An
			// opening tag with no closing tag ends the loop and is left in place.
			while ((start = template.IndexOf(openTag)) != -1)
			{
				int end = template.IndexOf(closeTag, start + 1);
				if (end == -1)
				{
					break;
				}
				string inner = template.Substring(start + openTag.Length, end - (start + openTag.Length));
				DocInfo target = this.NavigateDocument(doc, mode);
				if (target != null)
				{
					if (inner.IndexOf(string.Intern("{%URL%}")) != -1 || inner.IndexOf("{%NAME%}") != -1)
					{
						inner = inner.Replace("{%URL%}", "{%URL.DOC." + target.ID.ToString() + string.Intern(".URL%}"));
						inner = inner.Replace("{%NAME%}", target.Name);
						template = template.Substring(0, start) + inner + template.Substring(end + closeTag.Length);
					}
					else
					{
						template = string.Concat(new string[]
						{
							template.Substring(0, start),
							"<A HREF=\"{%URL.DOC.",
							target.ID.ToString(),
							"%}\">",
							inner,
							string.Intern("</A>"),
							template.Substring(end + closeTag.Length)
						});
					}
				}
				else
				{
					template = template.Substring(0, start) + template.Substring(end + closeTag.Length);
				}
			}
			// Standalone {%tag.NAME%}, {%tag.URL%} and {%tag.LINK%} fall back to the document
			// itself when navigation returns null, unlike the block form above, which removes its
			// content.
			if (template.IndexOf(string.Intern("{%") + tagName + ".URL%}") > -1
				|| template.IndexOf(string.Intern("{%") + tagName + ".LINK%}") > -1
				|| template.IndexOf(string.Intern("{%") + tagName + ".NAME%}") > -1)
			{
				DocInfo current = this.NavigateDocument(doc, mode);
				if (current == null)
				{
					current = doc;
				}
				template = template.Replace(string.Intern("{%") + tagName + ".NAME%}", current.Name);
				template = template.Replace(string.Intern("{%") + tagName + ".URL%}", "{%URL.DOC." + current.ID.ToString() + string.Intern(".URL%}"));
				template = template.Replace(string.Intern("{%") + tagName + ".LINK%}", string.Concat(new string[]
				{
					"<A HREF=\"{%URL.DOC.",
					current.ID.ToString(),
					"%}\">",
					current.Name,
					string.Intern("</A>")
				}));
			}
			// These fixed tokens are handled on every call whatever tagName is, so in
			// BuildNavigationLinks only the first call finds them. Missing targets become an empty
			// string, except NEXT and PREVIOUS, which go through ReplaceLink.
			if (template.IndexOf("{%URL.NEXT%}") > -1)
			{
				template = this.ReplaceLink(template, "{%URL.NEXT%}", this.GetNextDocument(doc));
			}
			if (template.IndexOf("{%URL.PREVIOUS%}") > -1)
			{
				template = this.ReplaceLink(template, "{%URL.PREVIOUS%}", this.GetPreviousDocument(doc));
			}
			if (template.IndexOf("{%URL.ROOT%}") > -1)
			{
				DocInfo rootDoc = this.GetProjectHomeDocument(doc);
				string rootUrl = "";
				if (rootDoc != null)
				{
					rootUrl = "{%URL.DOC." + rootDoc.ID.ToString() + string.Intern(".URL%}");
				}
				template = template.Replace("{%URL.ROOT%}", rootUrl);
			}
			if (template.IndexOf("{%URL.UP%}") > -1)
			{
				DocInfo parentDoc = this.GetParentDocument(doc);
				string upUrl = "";
				if (parentDoc != null)
				{
					upUrl = "{%URL.DOC." + parentDoc.ID.ToString() + string.Intern(".URL%}");
				}
				template = template.Replace("{%URL.UP%}", upUrl);
			}
			if (template.IndexOf("{%URL.FIRST%}") > -1)
			{
				DocInfo firstDoc = this.GetFirstDocument(doc);
				string firstUrl = "";
				if (firstDoc != null)
				{
					firstUrl = "{%URL.DOC." + firstDoc.ID.ToString() + string.Intern(".URL%}");
				}
				template = template.Replace("{%URL.FIRST%}", firstUrl);
			}
			if (template.IndexOf("{%URL.LAST%}") > -1)
			{
				DocInfo lastDoc = this.GetLastDocument(doc);
				string lastUrl = "";
				if (lastDoc != null)
				{
					lastUrl = "{%URL.DOC." + lastDoc.ID.ToString() + string.Intern(".URL%}");
				}
				template = template.Replace("{%URL.LAST%}", lastUrl);
			}
			return template;
		}

		/// <summary>
		/// Mode numbers pair with the names as FIRST=0 through CURRENT=6. Every call reloads the
		/// document by docId.
		/// </summary>
		internal string BuildNavigationLinks(int docId, string template)
		{
			template = this.ResolveVariables(template);
			template = this.ReplaceNamedLinkTag(docId, "FIRST", template, 0);
			template = this.ReplaceNamedLinkTag(docId, "LAST", template, 1);
			template = this.ReplaceNamedLinkTag(docId, "UP", template, 2);
			template = this.ReplaceNamedLinkTag(docId, "ROOT", template, 3);
			template = this.ReplaceNamedLinkTag(docId, "PREVIOUS", template, 4);
			template = this.ReplaceNamedLinkTag(docId, "NEXT", template, 5);
			template = this.ReplaceNamedLinkTag(docId, "CURRENT", template, 6);
			return template;
		}

		/// <summary>
		/// Splits on spaces outside double quotes and drops the quotes, then cuts each token at its
		/// first '='. For example, TYPE=TOC NAME="My Docs" gives TYPE→TOC and NAME→My Docs. A token
		/// without '=' makes Substring throw, and a repeated key makes Hashtable.Add throw. Keys
		/// are case-sensitive.
		/// </summary>
		private IDictionary ParseIteratorParameters(string parameterText)
		{
			parameterText = parameterText.Trim();
			Hashtable hashtable = new Hashtable();
			bool inQuotes = false;
			string token = "";
			foreach (char ch in parameterText)
			{
				if (ch == '"')
				{
					inQuotes = !inQuotes;
				}
				else
				{
					if (ch == ' ' && !inQuotes)
					{
						if (token != "")
						{
							string key = token.Substring(0, token.IndexOf(string.Intern("=")));
							string value = token.Substring(key.Length + 1);
							hashtable.Add(key, value);
						}
						token = "";
					}
					else
					{
						token += ch;
					}
				}
			}
			// The last token has no trailing space to end it, so it is stored here.
			if (token != "")
			{
				string lastKey = token.Substring(0, token.IndexOf(string.Intern("=")));
				string lastValue = token.Substring(lastKey.Length + 1);
				hashtable.Add(lastKey, lastValue);
			}
			return hashtable;
		}

		/// <summary>
		/// Blocks are expanded outermost first. A nested iterator stays inside the body handed to
		/// the builders. After each expansion the scan restarts at index 0, so generated text that
		/// contains {%ITERATOR is expanded too.
		/// </summary>
		internal string ExpandIterator(int docId, string template, int language)
		{
			template = this.ResolveVariables(template);
			int start = template.IndexOf("{%ITERATOR");
			while (start != -1)
			{
				// Counts nesting to find the matching close tag. For {%ITERATOR a%}{%ITERATOR
				// b%}x{%/ITERATOR%}{%/ITERATOR%}, depth goes 1→2→1→0 and position ends on the
				// outer close tag. With no close tag left, both indexes become int.MaxValue, depth
				// still drops, and a later string call throws.
				int depth = 1;
				int position = start + 1;
				while (depth > 0)
				{
					int nextOpen = template.IndexOf("{%ITERATOR", position + 1);
					int nextClose = template.IndexOf("{%/ITERATOR", position + 1);
					if (nextOpen == -1)
					{
						nextOpen = int.MaxValue;
					}
					if (nextClose == -1)
					{
						nextClose = int.MaxValue;
					}
					if (nextOpen < nextClose)
					{
						depth++;
						position = nextOpen;
					}
					else
					{
						depth--;
						position = nextClose;
					}
				}
				int closeStart = position;
				// Takes the text between "{%ITERATOR" and the first "%}". For "{%ITERATOR
				// TYPE=TOC%}" at 0 this is Substring(10, 19-2-0-8 = 9), giving " TYPE=TOC".
				string parameterText = template.Substring(start + 2 + "ITERATOR".Length, template.IndexOf(string.Intern("%}"), start) - 2 - start - "ITERATOR".Length);
				// Line breaks are removed, not turned into spaces, so two attributes separated
				// only by a newline merge into one token.
				parameterText = parameterText.Replace("\r", "").Replace(string.Intern("\n"), "");
				IDictionary parameters = this.ParseIteratorParameters(parameterText);
				// The Hashtable indexer returns null for an absent key, which is how missing
				// attributes are detected.
				if (parameters["TYPE"] == null)
				{
					throw new Exception("TYPE required.");
				}
				string header = "";
				string footer = "";
				// The body lies between the end of the opening tag and the start of the matching
				// close tag.
				string itemTemplate = template.Substring(template.IndexOf(string.Intern("%}"), start) + 2, closeStart - template.IndexOf(string.Intern("%}"), start) - 2);
				// Defaults keep the casts and comparisons below from seeing null. INCLUDESUBDIRS
				// and INCLUDESELF get no default; when absent they simply do not equal "TRUE".
				if (parameters["BASEDIR"] == null)
				{
					parameters["BASEDIR"] = "";
				}
				if (parameters["REGEX"] == null)
				{
					parameters["REGEX"] = "";
				}
				if (parameters["NAME"] == null)
				{
					parameters["NAME"] = "";
				}
				if (parameters["DISPLAY"] == null)
				{
					parameters["DISPLAY"] = "";
				}
				if (parameters["REVERSE"] == null)
				{
					parameters["REVERSE"] = "";
				}
				// Only BULLETS and NUMBERS replace the body with a generated list item and add
				// list tags. Any other value keeps the author's body and adds no header or footer.
				string display = (string)parameters["DISPLAY"];
				if (display != null)
				{
					switch (display)
					{
						case "BULLETS":
							header = "<UL>";
							footer = "</UL>";
							// A non-empty NAME prefixes the DISPLAY_URL and DISPLAY_NAME tokens so
							// nested iterators can tell their fields apart.
							if ((string)parameters["NAME"] == "")
							{
								itemTemplate = "<LI><A HREF=\"{%DISPLAY_URL%}\">{%DISPLAY_NAME%}</A></LI>";
							}
							else
							{
								itemTemplate = string.Concat(new object[]
								{
									"<LI><A HREF=\"{%",
									parameters["NAME"],
									".DISPLAY_URL%}\">{%",
									parameters["NAME"],
									".DISPLAY_NAME%}</A></LI>"
								});
							}
							break;
						case "NUMBERS":
							header = "<OL>";
							footer = "</OL>";
							if ((string)parameters["NAME"] == "")
							{
								itemTemplate = "<LI><A HREF=\"{%DISPLAY_URL%}\">{%DISPLAY_NAME%}</A></LI>";
							}
							else
							{
								itemTemplate = string.Concat(new object[]
								{
									"<LI><A HREF=\"{%",
									parameters["NAME"],
									".DISPLAY_URL%}\">{%",
									parameters["NAME"],
									".DISPLAY_NAME%}</A></LI>"
								});
							}
							break;
					}
				}
				DocInfo doc = this.LoadDocById(docId);
				// Listings default to the document's own folder. BASEDIR is resolved against that
				// folder, and a path that cannot be resolved marks the block for removal with -1.
				int folderId = doc.ParentFolderID;
				if ((string)parameters["BASEDIR"] != "")
				{
					FolderInfo baseFolder = this.ResolvePath(doc.ProjectID, this.GetFolderById(doc.ParentFolderID), (string)parameters["BASEDIR"]);
					if (baseFolder == null)
					{
						folderId = -1;
					}
					else
					{
						folderId = baseFolder.ID;
					}
				}
				if (folderId == -1)
				{
					// Removes the block from its opening tag through the "%}" of its close tag.
					template = template.Substring(0, start) + template.Substring(template.IndexOf(string.Intern("%}"), closeStart) + 2);
				}
				else
				{
					// TOC and FILES share BuildRssItems and differ only in the flag passed as TYPE
					// == "TOC". Unknown types throw.
					switch ((string)parameters["TYPE"])
					{
						case "TOC":
						case "FILES":
							template = string.Concat(new string[]
							{
								template.Substring(0, start),
								header,
								this.BuildRssItems(folderId, (string)parameters["REGEX"], (string)parameters["NAME"], (string)parameters["INCLUDESUBDIRS"] == "TRUE", "", itemTemplate, docId, (string)parameters["INCLUDESELF"] == "TRUE", language, (string)parameters["TYPE"] == "TOC", (string)parameters["REVERSE"] == "TRUE"),
								footer,
								template.Substring(template.IndexOf(string.Intern("%}"), closeStart) + 2)
							});
							break;
						case "SUBDIRS":
							template = string.Concat(new string[]
							{
								template.Substring(0, start),
								header,
								this.FilterFolderLinks(folderId, (string)parameters["REGEX"], (string)parameters["NAME"], (string)parameters["INCLUDESUBDIRS"] == "TRUE", "", itemTemplate),
								footer,
								template.Substring(template.IndexOf(string.Intern("%}"), closeStart) + 2)
							});
							break;
						case "SEARCH":
							template = string.Concat(new string[]
							{
								template.Substring(0, start),
								header,
								this.ExpandFolderTemplate(folderId, (string)parameters["REGEX"], (string)parameters["NAME"], "", (string)parameters[string.Intern(StringDecoder.Decrypt("", 1653579654))], itemTemplate),
								footer,
								template.Substring(template.IndexOf(string.Intern("%}"), closeStart) + 2)
							});
							break;
						default:
							throw new Exception("invalid TYPE: " + (string)parameters["TYPE"]);
					}
				}
				start = template.IndexOf("{%ITERATOR");
			}
			return template;
		}
	}
}
