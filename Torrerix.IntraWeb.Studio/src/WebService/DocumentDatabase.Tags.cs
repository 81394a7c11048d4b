/*
 * Expands template tags for a document into text. ResolveTag maps one tag name to its replacement,
 * and ReplaceNestedVariables drives it by parsing tags out of the text and substituting them, pass
 * after pass, until none are found. Variable tags load another document item's raw bytes through
 * RenderDocument and decode them as UTF-8. One tagged value is then extracted and trimmed, and
 * iterator expansion and navigation link building run on it with the calling document's ID. Under
 * static deployment resolution stops early, so the later tag kinds produce output only for other
 * deploy types.
 */
using System;
using System.Collections;
using System.Text;

namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class DocumentDatabase
	{
		/// <summary>
		/// Tests the tag against each kind in a fixed order, and the first matching branch returns.
		/// A variable branch whose lookup finds nothing falls through to later checks, and a tag
		/// that matches nothing yields an empty string.
		/// </summary>
		internal string ResolveTag(DocInfo doc, string tag, LanguageInfo pLanguage, int defaultLanguageId, DeployOutputType deploy)
		{
			if (tag == string.Intern(StringDecoder.Decrypt("", 756574020)))
			{
				int itemID = FindDocItem(doc.ID, pLanguage.ID, defaultLanguageId).ID;
				// Decoding, variable resolution, value extraction and trimming run in that order,
				// so the value is extracted from text whose variables are already resolved.
				string text = TrimValue(ExtractTagValue(ResolveVariables(DecodeUtf8(GetRawDocumentBytes(itemID))), string.Intern(StringDecoder.Decrypt("", 1874066275))));
				text = ExpandIterator(doc.ID, text, pLanguage.ID);
				text = BuildNavigationLinks(doc.ID, text);
				return text;
			}
			if (tag == "SUMMARY")
			{
				return FindDocItem(doc.ID, pLanguage.ID, defaultLanguageId).ShortDescription;
			}
			if (tag == "TITLE")
			{
				return FindDocItem(doc.ID, pLanguage.ID, defaultLanguageId).Title;
			}
			if (tag == "URL.RSS")
			{
				// Builds a new URL.RSS tag that carries the parent folder ID.
				return "{%URL.RSS." + doc.ParentFolderID.ToString() + string.Intern(StringDecoder.Decrypt("", 864533618));
			}

			if (tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 908313030))))
			{
				string name = tag.Substring(string.Intern(StringDecoder.Decrypt("", 642345703)).Length);
				string parameters = "";
				// The check is "> 0", so a "??" at the very start is not a separator and the whole
				// text stays the name; "Box??a??b" gives name "Box" and parameters "a??b".
				if (name.IndexOf("??") > 0)
				{
					parameters = name.Substring(name.IndexOf("??") + 2);
					name = name.Substring(0, name.IndexOf("??"));
				}
				// This lookup prefixes the name with the document's own name and passes false,
				// while the similar branch below uses the bare name and passes true.
				DocInfo variable = FindVariable(doc, doc.Name + string.Intern(StringDecoder.Decrypt("", 676064991)) + name, false);
				if (variable != null)
				{
					int itemID = FindDocItem(variable.ID, pLanguage.ID, defaultLanguageId).ID;
					string text = TrimValue(ExtractTagValue(ResolveVariables(DecodeUtf8(GetRawDocumentBytes(itemID))), string.Intern(StringDecoder.Decrypt("", 1426854684))));
					if (parameters != "")
					{
						string[] pairs = SplitAndReplace(parameters, "??", "\\??");
						for (int i = 0; i < pairs.Length; i++)
						{
							string pair = pairs[i];
							// Each pair must contain the separator; if it is missing, pos is -1
							// and Substring throws ArgumentOutOfRangeException.
							int pos = pair.IndexOf(string.Intern(StringDecoder.Decrypt("", 1907836169)));
							string key = pair.Substring(0, pos);
							string value = pair.Substring(pos + 1);
							// The key is upper-cased and trimmed before the placeholder is built,
							// and Replace is case-sensitive, so placeholders in the variable's
							// text must be upper case. The value is inserted as given.
							text = text.Replace(string.Intern(StringDecoder.Decrypt("", 2145702150)) + key.ToUpper().Trim() + string.Intern(StringDecoder.Decrypt("", 424381184)), value);
						}
					}
					// Iterator expansion and link building use the calling document's ID, not the
					// variable's.
					text = ExpandIterator(doc.ID, text, pLanguage.ID);
					text = BuildNavigationLinks(doc.ID, text);
					return text;
				}
			}

			if (tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 748254159))))
			{
				string name = tag.Substring(string.Intern(StringDecoder.Decrypt("", 573493041)).Length);
				string parameters = "";
				if (name.IndexOf("??") > 0)
				{
					parameters = name.Substring(name.IndexOf("??") + 2);
					name = name.Substring(0, name.IndexOf("??"));
				}
				DocInfo variable = FindVariable(doc, name, true);
				if (variable != null)
				{
					int itemID = FindDocItem(variable.ID, pLanguage.ID, defaultLanguageId).ID;
					string text = TrimValue(ExtractTagValue(ResolveVariables(DecodeUtf8(GetRawDocumentBytes(itemID))), string.Intern(StringDecoder.Decrypt("", 1625681322))));
					if (parameters != "")
					{
						string[] pairs = SplitAndReplace(parameters, "??", "\\??");
						for (int i = 0; i < pairs.Length; i++)
						{
							string pair = pairs[i];
							int pos = pair.IndexOf(string.Intern(StringDecoder.Decrypt("", 1002723799)));
							string key = pair.Substring(0, pos);
							string value = pair.Substring(pos + 1);
							text = text.Replace(string.Intern(StringDecoder.Decrypt("", 319968876)) + key.ToUpper().Trim() + string.Intern(StringDecoder.Decrypt("", 1892029295)), value);
						}
					}
					text = ExpandIterator(doc.ID, text, pLanguage.ID);
					text = BuildNavigationLinks(doc.ID, text);
					return text;
				}
			}

			if (tag.StartsWith(""))
			{
				DocItemInfo item = FindDocItem(doc.ID, pLanguage.ID, defaultLanguageId);
				string name = tag.Substring("".Length);
				// The current date parts are two-digit and zero-padded, so month 3 gives "03".
				if (name == string.Intern(StringDecoder.Decrypt("", 1125257769)))
					return DateTime.Now.ToString("yyyy");
				if (name == string.Intern(StringDecoder.Decrypt("", 75338617)))
					return DateTime.Now.ToString("MM");
				if (name == string.Intern(StringDecoder.Decrypt("", 962553041)))
					return DateTime.Now.ToString("dd");
				// The date is formatted with the language of the item actually found, which may be
				// a fallback rather than the requested language.
				if (name == "DATE")
					return FormatShortDate(DateTime.Now, item.Language);
				if (name == "MODIFIED_DATE")
					return FormatShortDate(item.Modified, item.Language);
				if (name == "CREATED_DATE")
					return FormatShortDate(item.Created, item.Language);
				if (name == string.Intern(StringDecoder.Decrypt("", 1546588872)))
					return pLanguage.NationalName;
				if (name == string.Intern(StringDecoder.Decrypt("", 194124638)))
					return pLanguage.EnglishName;
				if (name == string.Intern(StringDecoder.Decrypt("", 1175577497)))
					return pLanguage.ISOCode;
				if (name == string.Intern(StringDecoder.Decrypt("", 494408288)))
					return GetDeployFileName(doc, deploy, OutputType.Deploy);
				// Gives the same result as the branch just above.
				if (name == "LINKFILENAME")
					return GetDeployFileName(doc, deploy, OutputType.Deploy);
				if (name == "PATH")
					return GetFolderPath(doc.ParentFolderID);
				// The folder path and file name are joined directly, with no separator added
				// between them.
				if (name == "FULL_PATH")
					return GetFolderPath(doc.ParentFolderID) + GetDeployFileName(doc, deploy, OutputType.Deploy);
			}

			if (tag == string.Intern(StringDecoder.Decrypt("", 1399351807)))
			{
				return BuildFolderPath(doc);
			}

			if (tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 1309374769))))
			{
				string variableName = tag.Substring(string.Intern(StringDecoder.Decrypt("", 1521337633)).Length);
				// The project name is the text before the separator; if the separator is missing,
				// IndexOf returns -1 and Substring throws.
				string projectName = variableName.Substring(0, variableName.IndexOf(string.Intern(StringDecoder.Decrypt("", 1833232599))));
				projectName = projectName.Replace(string.Intern(StringDecoder.Decrypt("", 930887852)), "").Replace(string.Intern(StringDecoder.Decrypt("", 575471796)), "");
				variableName = variableName.Substring(variableName.IndexOf(string.Intern(StringDecoder.Decrypt("", 1453733403))) + 2);
				int projectID = FindProjectIdByName(projectName);
				// An unknown project gives -1 and lets the tag fall through to later checks.
				if (projectID != -1)
				{
					DocInfo variable = FindVariable(projectID, variableName);
					if (variable != null)
					{
						// Item lookup tries the requested language, then the default language
						// passed in, then the owning project's default language.
						DocItemInfo item = GetDocItemByDocAndLanguage(variable.ID, pLanguage.ID);
						if (item == null)
						{
							item = GetDocItemByDocAndLanguage(variable.ID, defaultLanguageId);
							if (item == null)
								item = GetDocItemByDocAndLanguage(variable.ID, GetProject(projectID).DefaultLanguage);
						}
						if (item != null)
						{
							byte[] data = GetRawDocumentBytes(item.ID);
							// Unlike the other variable branches, this one skips ResolveVariables,
							// and it expands iterators with the language of the item found rather
							// than the requested one.
							string text = ExpandIterator(doc.ID, TrimValue(ExtractTagValue(DecodeUtf8(data), string.Intern(StringDecoder.Decrypt("", 1621111760)))), item.Language);
							return BuildNavigationLinks(doc.ID, text);
						}
					}
				}
			}

			if (tag == "POWEREDBYIWSTEXT")
			{
				return "<A href=\"http://www.vendor.example/IWS/\" target=\"_blank\">Powered by Intraweb Studio</A>";
			}
			if (tag == "POWEREDBYIWSSMALL")
			{
				return "<A href=\"http://www.vendor.example/IWS/\" target=\"_blank\"><IMG src=\"http://www.vendor.example/images/iwspowersmall.gif\" border=\"0\"></A>";
			}

			// In static output only the one prefix handled here produces text, and every other
			// remaining tag resolves to an empty string.
			if (deploy == DeployOutputType.Static)
			{
				if (tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 527178627))))
					return ResolveStaticTag(tag.Substring(string.Intern(StringDecoder.Decrypt("", 596634792)).Length));
				return "";
			}

			if (tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 494793557))))
			{
				string code = tag.Substring(string.Intern(StringDecoder.Decrypt("", 262238439)).Length);
				string fileName = GetDeployFileName(doc, deploy, OutputType.Deploy);
				LanguageInfo language = GetLanguageByCode(code);
				if (language == null)
				{
					// An unknown language code throws, which also aborts the whole
					// ReplaceNestedVariables call.
					throw new Exception("Unknown language \"" + code + "\" in {%" + tag + string.Intern(StringDecoder.Decrypt("", 517761862)));
				}
				// Builds the link from this document's deploy file name together with the language
				// code and the language's national name.
				return string.Intern(StringDecoder.Decrypt("", 795021147)) + fileName + string.Intern(StringDecoder.Decrypt("", 1408777412)) + code + string.Intern(StringDecoder.Decrypt("", 1590443135)) + language.NationalName + string.Intern(StringDecoder.Decrypt("", 1365943847));
			}

			if (tag == string.Intern(StringDecoder.Decrypt("", 647024806)))
			{
				// These three tags differ only in the selector (0, 1 or 2) passed with the project
				// and deploy file name.
				return QueryJoinedText(0, doc.ProjectID, GetDeployFileName(doc, deploy, OutputType.Deploy));
			}
			if (tag == string.Intern(StringDecoder.Decrypt("", 1786771816)))
			{
				return QueryJoinedText(1, doc.ProjectID, GetDeployFileName(doc, deploy, OutputType.Deploy));
			}
			if (tag == string.Intern(StringDecoder.Decrypt("", 814998907)))
			{
				return QueryJoinedText(2, doc.ProjectID, GetDeployFileName(doc, deploy, OutputType.Deploy));
			}

			if (tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 176102691)))
				|| tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 2286439)))
				|| tag.StartsWith(string.Intern(StringDecoder.Decrypt("", 49352283)))
				|| tag.StartsWith("URL."))
			{
				// The tag text itself is passed on, wrapped, instead of being resolved here.
				return string.Intern(StringDecoder.Decrypt("", 872210589)) + tag + string.Intern(StringDecoder.Decrypt("", 1653114667));
			}
			return "";
		}

		/// <summary>
		/// Builds the chain of links to the parent folders of the given document.
		/// </summary>
		internal string BuildFolderPath(DocInfo doc)
		{
			// Entries are prepended while walking up from the nearest parent, so the root ends up
			// first and the nearest folder last.
			string path = "";
			string prefix = string.Intern(StringDecoder.Decrypt("", 1066033722));
			FolderInfo parent = GetFolderById(doc.ParentFolderID);
			while (parent != null)
			{
				string title = parent.Title;
				if (string.IsNullOrEmpty(title))
				{
					// An untitled root folder (ParentFolderID -1) gets a fixed label, while other
					// untitled folders fall back to their Name.
					if (parent.ParentFolderID == -1)
						title = string.Intern(StringDecoder.Decrypt("", 1594682898));
					else
						title = parent.Name;
				}
				path = string.Intern(StringDecoder.Decrypt("", 1415893682)) + prefix + string.Intern(StringDecoder.Decrypt("", 1013489575)) + title + string.Intern(StringDecoder.Decrypt("", 2071536768)) + path;
				// The prefix is swapped once after the first level and then lengthened at every
				// further level, so each entry gets a different prefix.
				if (prefix == string.Intern(StringDecoder.Decrypt("", 1993671622)))
					prefix = string.Intern(StringDecoder.Decrypt("", 1460797502));
				else
					prefix += string.Intern(StringDecoder.Decrypt("", 2105602132));

				parent = GetFolderById(parent.ParentFolderID);
				// The separator goes in only when another ancestor follows. For a document in
				// folder B under root A, the result is A's entry, the separator, then B's entry.
				if (parent != null)
					path = string.Intern(StringDecoder.Decrypt("", 597394457)) + path;
			}
			return path;
		}

		/// <summary>
		/// Returns the string decoded from the specified UTF-8 byte array.
		/// </summary>
		internal string DecodeUtf8(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// Returns the UTF-8 bytes of the string that was passed in.
		/// </summary>
		internal byte[] EncodeUtf8(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		/// <summary>
		/// Returns the raw content of a document item.
		/// </summary>
		internal byte[] GetRawDocumentBytes(int docItemId)
		{
			// Passes -1 for the project and the static deploy type, with raw output, so no
			// project-specific rendering is applied.
			return RenderDocument(docItemId, -1, OutputType.Raw, -1, DeployOutputType.Static);
		}

		/// <summary>
		/// Returns the content of a document item for the given project and output type.
		/// </summary>
		internal byte[] GetDocumentBytes(int docItemId, int projectId, OutputType outputType)
		{
			return RenderDocument(docItemId, projectId, outputType, -1, DeployOutputType.Static);
		}

		internal string ReturnText(string text)
		{
			return text;
		}

		/// <summary>
		/// Replaces the tags in the text until no tags remain, at most ten levels deep.
		/// </summary>
		internal string ReplaceNestedVariables(DocInfo doc, int projectID, string text, DeployOutputType deploy, LanguageInfo language)
		{
			// ParseUrlTags returning null means no tags are left; the loop treats that as done.
			ArrayList tags = ParseUrlTags(text);
			ProjectInfo project = GetProject(projectID);
			int defaultLanguage = project.DefaultLanguage;
			int depth = 0;
			while (depth < 10 && tags != null)
			{
				for (int i = 0; i < tags.Count; i++)
				{
					// Replace swaps every occurrence of the tag at once, so a tag listed twice is
					// simply absent on its second replacement.
					text = text.Replace(string.Intern(StringDecoder.Decrypt("", 1592647178)) + (string)tags[i] + string.Intern(StringDecoder.Decrypt("", 1148008841)), ResolveTag(doc, (string)tags[i], language, defaultLanguage, deploy));
				}
				// The text is parsed again because resolved values can contain further tags.
				tags = ParseUrlTags(text);
				depth++;
			}
			// Tags still present after ten passes raise an error; a variable whose value contains
			// its own tag never clears and reaches this point.
			if (tags != null)
			{
				throw new Exception("Variables nested too deep.");
			}
			return text;
		}

		/// <summary>
		/// Builds the RSS link tags of all parent folders that are deployed as RSS.
		/// </summary>
		private string BuildRssLinkTag(DocInfo doc)
		{
			// Walks every ancestor up to the root, but adds links only for folders deployed as
			// RSS, nearest first. Each href is relative from the document's own folder to that
			// ancestor.
			FolderInfo parent = GetFolderById(doc.ParentFolderID);
			string output = "";
			while (parent != null)
			{
				if (parent.DeployAsRSS)
				{
					output = output + "<link rel=\"alternate\" title=\"" + parent.Title + "\" type=\"application/rss+xml\" href=\"" + GetRelativeFolderPath(parent.ID, doc.ParentFolderID) + "rss.xml\">\n";
				}
				parent = GetFolderById(parent.ParentFolderID);
			}
			return output;
		}
	}
}
