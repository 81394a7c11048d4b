/*
 * Declares an abstract contract through which an HTML editor reaches its host for hyperlinks,
 * images, saving and reverting content, configuration, captions and exception handling. Subclasses
 * must implement every abstract member, while the summary and title members have default bodies.
 */
using System;
using System.Collections;

using Torrerix.IntraWeb.Studio.HTMLEditor;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	public abstract class DataProviderBase
	{
		public abstract string GetHyperlinkUrl();
		public abstract string GetHyperlinkTarget();
		public abstract bool ShowHyperlinkDialog(string ATarget, string AUrl, object[] bookmarks);

		public abstract string GetImageUrl();
		public abstract bool ShowImageDialog(string AStartUrl);

		public abstract void Save(string AContent);
		public abstract string Revert();

		public abstract void ShowPropertiesForm();

		public abstract void EditorOpening(HTMLEditorForm AForm);
		public abstract void EditorClosing();

		public abstract IDictionary GetConfig();
		public abstract void SetConfig(IDictionary AConfig);
		public abstract string GetDisplayName();
		public abstract string GetDocumentLanguage();
		public abstract string GetCaption();
		public abstract bool HandleException(Exception E);

		//*Summary properties are optional
		public virtual bool ShouldShowSummaryPage() { return false; }
		/// <summary>
		/// Defaults to false, so the page stays collapsed unless a subclass overrides it.
		/// </summary>
		public virtual bool SummaryPageExpanded() { return false; }
		/// <summary>
		/// These setters default to no-ops and the getters to empty strings, so a subclass that
		/// overrides neither keeps no title or summary.
		/// </summary>
		public virtual void SetTitle(string ATitle) { }
		public virtual string GetTitle() { return ""; }
		public virtual void SetSummary(string ASummary) { }
		public virtual string GetSummary() { return ""; }
	}
}
