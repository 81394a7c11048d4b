/*
 * Connects the HTML editor to one server document item: the editor calls these DataProviderBase
 * overrides to read and write the item's title, summary and UTF-8 content, and to run the
 * hyperlink and image pickers. EditorOpening records the editor form and registers this provider
 * in the main form's editor list and window list, and EditorClosing unlocks the item and undoes
 * that registration. The hyperlink and image dialogs store their picks in fields, which the editor
 * reads back through GetHyperlinkUrl, GetHyperlinkTarget and GetImageUrl after a dialog returns
 * true. GetConfig and SetConfig carry the editor window's layout and spell-check setting to and
 * from SettingsManager.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Windows.Forms;

using Torrerix.IntraWeb.Studio.HTMLEditor;

using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	public class DataProvider : DataProviderBase 
	{
		private ServerProject FProject;
		private ServerFolder FFolder;
		/// <summary>
		/// Set by ShowImageDialog to the picked document's IWS identifier, and kept at its last
		/// value when the picker is cancelled.
		/// </summary>
		private string FImageUrl;
		/// <summary>
		/// Set together with FHyperTarget only when the hyperlink dialog is confirmed with a
		/// non-empty URL.
		/// </summary>
		private string FHyperUrl;
		private string FHyperTarget;
        private ServerDocItem FDocItem;
        /// <summary>
        /// Always ends with a backslash after construction, so ShowImageDialog can append a file
        /// name directly.
        /// </summary>
        private string FTempPath;
        private HTMLEditorForm FForm;
		/// <summary>
		/// Null until EditorOpening has run.
		/// </summary>
		public Torrerix.IntraWeb.Studio.HTMLEditor.HTMLEditorForm Form
		{
			get { return FForm; }
		}

        public override bool ShouldShowSummaryPage()
        {
            // HTML and managed documents are the only types that get a summary page, and every
            // other type returns false.
            return FDocItem.Doc().GetDocumentType() == DocumentType.HTML
                   || FDocItem.Doc().GetDocumentType() == DocumentType.ManagedDoc;
        }

        public override void SetTitle(string ATitle)
        {
            FDocItem.SetTitle(ATitle);
        }

        public override String GetTitle()
        {
            return FDocItem.GetTitle();
        }

        public override void SetSummary(string ASummary)
        {
            FDocItem.SetSummary(ASummary);
        }

        public override String GetSummary()
        {
            return FDocItem.GetSummary();
        }

        public override bool SummaryPageExpanded()
        {
            // The page opens expanded when a summary already exists, or when the document's parent
            // deploys RSS even if the summary is empty.
            return GetSummary() != "" || FDocItem.Doc().Parent.GetDeployRSS() == true;
        }
        
		public override String GetDisplayName()
		{
            return FDocItem.Doc().GetHTTPRef();
		}

		public override String GetCaption()
		{
			// For project "Intranet" and HTTP ref "/news/today.htm" the caption is "Intranet -
			// today".
			return FProject.GetName() + " - " + Path.GetFileNameWithoutExtension(FDocItem.Doc().GetHTTPRef());
		}

		public DataProvider(ServerProject AProject, ServerFolder AFolder, ServerDocItem ADocItem, string ATempPath)
			: base()
		{
			FProject = AProject;
			FFolder = AFolder;
            FDocItem = ADocItem;
            FTempPath = ATempPath;
			// A path "temp" becomes "temp\", while "temp\" is left as is.
			if (!FTempPath.EndsWith("\\"))
				FTempPath = FTempPath + "\\";
		}

		public override void EditorOpening(HTMLEditorForm AForm)
		{
			FForm = AForm;
			// Both registrations made here are undone in EditorClosing, so the two calls must stay
			// paired.
			FormMain.GetFormMain().FEditors.Add(this);
			FormMain.GetFormMain().AddWindow(GetDisplayName(), this);
		}

		public override void EditorClosing()
		{
			try {
				// The lock is released first, and the finally block deregisters the editor even if
				// unlocking or refreshing throws, so a failed close leaves no window entry behind.
				FDocItem.UnLock();
                // The main form's listing is reloaded only when it is showing the folder that
                // holds this document.
                if (FDocItem.Doc().GetParentFolder().FolderId == FormMain.GetFormMain().GetCurrentFolder().FolderId)
                    FormMain.GetFormMain().RefreshFolderItems(FormMain.GetFormMain().GetCurrentFolder(), false);
            } finally {
                FormMain.GetFormMain().FEditors.Remove(this);
                FormMain.GetFormMain().RemoveWindow(this);
            }
		}

        public override void ShowPropertiesForm()
        {
            PropertiesForm.Show(null, FDocItem, FProject);
        }

        public override void Save(String AContent) {
            try {
                // Content is stored as UTF-8 bytes in the Edit output form, the same form Revert
                // reads back.
                if (FDocItem != null)
                    FDocItem.SetContent(System.Text.Encoding.UTF8.GetBytes(AContent), OutputType.Edit);
                else
                    throw new Exception("Impossible to save due to docitem null pointer");
            } catch(Exception E) {
                // Errors whose message passes IsIWSException are rethrown with only the extracted
                // message and the original as InnerException, and any other error propagates
                // unchanged with its stack.
                if (IWSException.IsIWSException(E.Message))
                    throw new Exception(IWSException.GetExceptionMessage(E.Message), E);
                else
                    throw;
            }
        }
            
		public override String Revert()
		{
			try {
                // Null is returned both when no item is attached and when loading throws, so the
                // caller cannot tell the two apart.
                if (FDocItem != null) {
                    return System.Text.Encoding.UTF8.GetString(FDocItem.GetContent(OutputType.Edit));
                }
				else
					return null;
			} catch(Exception)
			{
				return null;
			}
		}

		public override String GetHyperlinkUrl()
		{
			return FHyperUrl;
		}

		public override String GetHyperlinkTarget()
		{
			return FHyperTarget;
		}

		public override bool ShowHyperlinkDialog(String ATarget, String AUrl, object[] bookmarks)
		{
			var lForm = new HyperlinkWizard(FProject, FFolder, FDocItem.Doc());
			AUrl = AUrl.Replace("file://localhost/", "file:///");
			lForm.Fill(AUrl, ATarget);
            lForm.FolderItems = bookmarks;
			// An OK with an empty URL counts as a cancel: the stored URL and target keep their
			// previous values and false is returned.
			if (lForm.ShowDialog() == DialogResult.OK)
			{
				string lUrl = lForm.Url;
                if (lUrl != "") {
				    FHyperUrl = lUrl;
				    // A new-window choice maps to target "_blank", and otherwise the target is
				    // cleared to an empty string.
				    if (lForm.InNewWindow)
					    FHyperTarget = "_blank";
				    else
					    FHyperTarget = "";
				    return true;
                }
			}
			return false;
		}

		public override String GetImageUrl()
		{
			return FImageUrl;
		}

		public override bool ShowImageDialog(String AStartUrl)
		{
			// A start URL that names a server document is replaced by that document's HTTP ref,
			// and an unmatched one reaches the picker as given.
			if (AStartUrl != "")
			{
				ServerDoc lDoc = ServerLogic.GetServerDoc(AStartUrl);
				if (lDoc != null)
				{
					AStartUrl = lDoc.GetHTTPRef();
				}
			}
			// An empty start URL falls back to the edited document's own ref, so the picker starts
			// from it.
			if (AStartUrl == "")
			{
				AStartUrl = FDocItem.Doc().GetHTTPRef();
			}

			ServerDoc lPickedDoc = ProjectFilePicker.PickFile(null, FProject, PickFileDocumentType.All, AStartUrl);
			if (lPickedDoc != null)
			{				
				// The picked content is downloaded into the temp folder under its IWS identifier,
				// and that identifier, not the full path, becomes the image URL.
				string lFile = FTempPath + lPickedDoc.GetIWSIdentifier();
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				lPickedDoc.GetDefaultDocItem().GetContentAsFile(OutputType.Edit, lFile);

				FImageUrl = lPickedDoc.GetIWSIdentifier();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			else
				return false;
		}

		public override string GetDocumentLanguage()
		{
			return FDocItem.GetLanguageISO();
		}
		
		public override bool HandleException(Exception E)
		{
            // make sure that we handle the exceptions here
            FormMain.ShowError(E);
            // Returning true marks the exception as handled once the error has been shown.
            return true;
		}
	
		public override IDictionary GetConfig()
		{
			var result = new Hashtable();
			// The maximized flag and the spell-check flag are always written, while each position
			// or size entry goes in only when positive, so a zero or negative stored value is left
			// out.
			result.Add(StringDecoder.Decrypt("", 485956640), SettingsManager.HTMLEditorMaximized.ToString());
			if (SettingsManager.HTMLEditorTop > 0)
				result.Add(StringDecoder.Decrypt("", 877279134), SettingsManager.HTMLEditorTop.ToString());
			if (SettingsManager.HTMLEditorLeft > 0)
				result.Add(StringDecoder.Decrypt("", 692856900), SettingsManager.HTMLEditorLeft.ToString());
			if (SettingsManager.HTMLEditorWidth > 0)
				result.Add(StringDecoder.Decrypt("", 1426597357), SettingsManager.HTMLEditorWidth.ToString());
			if (SettingsManager.HTMLEditorHeight > 0)
				result.Add(StringDecoder.Decrypt("", 73606965), SettingsManager.HTMLEditorHeight.ToString());
			result.Add("BackgroundSpellingCheckerEnabled", SettingsManager.HTMLEditorBackgroundSpellingCheckerEnabled.ToString());
			return result;
		}

		public override void SetConfig(IDictionary AConfig)
		{
			Object lValue = AConfig[StringDecoder.Decrypt("", 823064098)];
			// Values arrive as strings, and a maximized window skips the four position and size
			// entries, so the previously stored numbers remain.
			SettingsManager.HTMLEditorMaximized = Boolean.Parse(lValue.ToString());
            if (!SettingsManager.HTMLEditorMaximized) {
                SettingsManager.HTMLEditorTop = Int32.Parse(AConfig[StringDecoder.Decrypt("", 1872619026)].ToString());
                SettingsManager.HTMLEditorLeft = Int32.Parse(AConfig[StringDecoder.Decrypt("", 96949720)].ToString());
				SettingsManager.HTMLEditorWidth = Int32.Parse(AConfig[StringDecoder.Decrypt("", 2051479746)].ToString());
				SettingsManager.HTMLEditorHeight = Int32.Parse(AConfig[StringDecoder.Decrypt("", 358492551)].ToString());
            }
			Object lSpelling = AConfig["BackgroundSpellingCheckerEnabled"];
			// Boolean.Parse accepts only "True" or "False" in any letter case, so a missing entry
			// or other text throws rather than falling back to a default.
			SettingsManager.HTMLEditorBackgroundSpellingCheckerEnabled = Boolean.Parse(lSpelling.ToString());
		}
	}
}
