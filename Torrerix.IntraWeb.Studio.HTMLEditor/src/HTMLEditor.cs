/*
 * Holds the editing commands and event handlers of the HTML editor form, which act on the WYSIWYG
 * editor (htmlEditor), the source view (sourceEditor) or whichever text control has focus.
 * Hyperlink, image and table commands go through dialogs and then change elements in the editor
 * document. Spell checking draws on a dictionary loaded from the application folder; the
 * background service is switched on or off from the menu and restarted once a document finishes
 * loading. A private behavior hatches frames that are not being edited, and a small MenuItem
 * subclass carries a Tag.
 */
namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;

	using Torrerix.Base;
	using Comzept.Genesis.NetRix.WebEditing.Elements;
	using QWhale.Editor;
	using QWhale.Editor.Dialogs;

	using NetSpell.SpellChecker;
	using NetSpell.SpellChecker.Dictionary;

  using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;
  using System.Windows.Forms.VisualStyles;

	public partial class HTMLEditorForm : FormTemplate
	{
		#region Commands and event handlers
		#region EditHyperlink
		/// <summary>
		/// Edits the anchor around the selection, or inserts a new one if there is none. The parent
		/// chain is walked because the selection may sit on an inner element, such as bold text
		/// inside a link.
		/// </summary>
		private void EditHyperlink(object sender, EventArgs e)
		{
			string A_url = "";
			string A_target = "";
			AnchorElement anchor = null;
			bool isNew = false;

			IElement element = htmlEditor.Selection.Element;
			while (element != null && element as AnchorElement == null)
				element = element.GetParent();

			if (element as AnchorElement != null)
			{
				anchor = (AnchorElement)element;

				A_target = anchor.target;
				A_url = anchor.href;
			}
			else
			{
				// Insertion failures are swallowed, so any failure to get an anchor ends up in the
				// message below and the method returns.
				try
				{
					IElement inserted = htmlEditor.Document.InsertHyperlink();

					while (inserted != null && inserted as AnchorElement == null)
						inserted = inserted.GetParent();

					if (inserted as AnchorElement != null)
						anchor = (AnchorElement)inserted;
					else
						anchor = null;
				}
				catch { }

				if (anchor == null)
				{
					MessageBox.Show(StringDecryptor.Decrypt("", 636609092));
					return;
				}

				isNew = true;
			}

			// Undoes URL encoding of braces so that placeholders show up readably in the dialog.
			// %25 is decoded last, so "%7B%25NEXT.LINK%25%7D" becomes "{%NEXT.LINK%}", while
			// "%257B" becomes "%7B" and not "{".
			A_url = A_url.Replace("%7B", "{").Replace("%7D", "}").Replace("%25", "%");

			if (!dataProvider.ShowHyperlinkDialog(A_target, A_url, GetAnchorNames()))
			{
				// Cancelling the dialog removes a link that was only just inserted, so a cancelled
				// insert leaves no empty anchor behind; an existing anchor is left as it was.
				if (isNew)
				{
					htmlEditor.Selection.RemoveHyperlink();
				}
				return;
			}

			anchor.target = dataProvider.GetHyperlinkTarget();

			// An exception from assigning href is swallowed, which leaves the anchor with its old
			// href while the new target is kept.
			try
			{
				anchor.href = dataProvider.GetHyperlinkUrl();
			}
			catch (Exception)
			{
			}

			// Only new anchors get the double-click handler, so one anchor is never subscribed
			// twice by repeated edits.
			if (isNew)
			{
				anchor.OnDblClick += new Comzept.Genesis.NetRix.Events.DocumentEvent(this.OnAnchorDoubleClick);
			}
		}
		#endregion
		#region OnFileSeparatorClick
		private void OnFileSeparatorClick(object sender, EventArgs e)
		{
		}
		#endregion
		#region OnEditSeparatorClick
		private void OnEditSeparatorClick(object sender, EventArgs e)
		{
		}
		#endregion
		#region InsertImage
		/// <summary>
		/// The dialog starts with an empty image value, and an image element is inserted only when
		/// the dialog reports success.
		/// </summary>
		private void InsertImage(object sender, EventArgs e)
		{
			string A_image;

            A_image = "";
            if (dataProvider.ShowImageDialog(A_image))
            {
                ImageElement image = (ImageElement)htmlEditor.Document.InsertImage();
                image.src = dataProvider.GetImageUrl();
            }
		}
		#endregion
		#region OnInsertSeparatorClick
		private void OnInsertSeparatorClick(object sender, EventArgs e)
		{
		}
		#endregion
		#region InsertTable
		private void InsertTable(object sender, EventArgs e)
		{
			NewTable new_Table = new NewTable();
			if (new_Table.ShowDialog() == DialogResult.OK)
			{
				// Rows, columns, border and width come from the dialog's numeric controls,
				// truncated to int; the width is set in pixels.
				TableElement table = (Comzept.Genesis.NetRix.WebEditing.Elements.TableElement)
					htmlEditor.Document.InsertTable
						(
							(int)new_Table.Rows.Value,
							(int)new_Table.Cols.Value,
							StringDecryptor.Decrypt("", 472357180)
						);

				table.border = (int)new_Table.Border.Value;
				table.width = System.Web.UI.WebControls.Unit.Pixel((int)new_Table.TableWidth.Value);
			}
		}
		#endregion
		#region OnFormatSeparatorClick
		private void OnFormatSeparatorClick(object sender, EventArgs e)
		{
		}
		#endregion
		#region OnViewSeparatorClick
		private void OnViewSeparatorClick(object sender, EventArgs e)
		{
		}
		#endregion
		#region InsertHorizontalRule
		private void InsertHorizontalRule(object sender, EventArgs e)
		{
			htmlEditor.Document.InsertHorizontalRule();
		}
		#endregion
		#region CopySelection
		/// <summary>
		/// Copy, cut, paste, select-all and undo are sent to whichever of the three control kinds
		/// has focus; any other focused control makes the command do nothing.
		/// </summary>
		private void CopySelection(object sender, EventArgs e)
		{
			if (ActiveControl as System.Windows.Forms.TextBox != null)
			{
				((System.Windows.Forms.TextBox)ActiveControl).Copy();
			}
			else if (ActiveControl as Comzept.Genesis.NetRix.HtmlEditor != null)
			{
				((Comzept.Genesis.NetRix.HtmlEditor)ActiveControl).Copy();
			}
			else if (ActiveControl as SyntaxEdit != null)
			{
				((SyntaxEdit)ActiveControl).Selection.Copy();
			}
		}
		#endregion
		#region CutSelection
		private void CutSelection(object sender, EventArgs e)
		{
			if (ActiveControl as System.Windows.Forms.TextBox != null)
			{
				((System.Windows.Forms.TextBox)ActiveControl).Cut();
			}
			else if (ActiveControl as Comzept.Genesis.NetRix.HtmlEditor != null)
			{
				((Comzept.Genesis.NetRix.HtmlEditor)ActiveControl).Cut();
			}
			else if (ActiveControl as SyntaxEdit != null)
			{
				((SyntaxEdit)ActiveControl).Selection.Cut();
			}
		}
		#endregion
		#region PasteSelection
		private void PasteSelection(object sender, EventArgs e)
		{
			if (ActiveControl as System.Windows.Forms.TextBox != null)
			{
				((System.Windows.Forms.TextBox)ActiveControl).Paste();
			}
			else if (ActiveControl as Comzept.Genesis.NetRix.HtmlEditor != null)
			{
				((Comzept.Genesis.NetRix.HtmlEditor)ActiveControl).Paste();
			}
			else if (ActiveControl as SyntaxEdit != null)
			{
				((SyntaxEdit)ActiveControl).Selection.Paste();
			}

		}
		#endregion
		#region SelectAllContent
		private void SelectAllContent(object sender, EventArgs e)
		{
			if (ActiveControl as System.Windows.Forms.TextBox != null)
			{
				((System.Windows.Forms.TextBox)ActiveControl).SelectAll();
			}
			else if (ActiveControl as SyntaxEdit != null)
			{
				((SyntaxEdit)ActiveControl).Selection.SelectAll();
			}
			else if (ActiveControl as Comzept.Genesis.NetRix.HtmlEditor != null)
			{
				((Comzept.Genesis.NetRix.HtmlEditor)ActiveControl).TextFormatting.SelectAll();
			}
		}
		#endregion
		#region OnToolsSeparatorClick
		private void OnToolsSeparatorClick(object sender, EventArgs e)
		{
		}
		#endregion
		#region UndoEdit
		private void UndoEdit(object sender, EventArgs e)
		{
			if (ActiveControl as TextBox != null)
			{
				((System.Windows.Forms.TextBox)ActiveControl).Undo();
			}
			else if (ActiveControl as Comzept.Genesis.NetRix.HtmlEditor != null)
			{
				((Comzept.Genesis.NetRix.HtmlEditor)ActiveControl).Undo();
			}
			else if (ActiveControl as SyntaxEdit != null)
			{
				((IUndo)((SyntaxEdit)ActiveControl).Source).Undo();
			}
		}
		#endregion
		#region OnHelpSeparatorClick
		private void OnHelpSeparatorClick(object sender, EventArgs e)
		{
		}
		#endregion
		#region OnReadyStateChanged
		/// <summary>
		/// While a document loads, the whole form is disabled and shows a wait cursor. On
		/// "complete" it is restored only when loading was flagged first, and background spelling
		/// is restarted if its menu item is checked.
		/// </summary>
		private void OnReadyStateChanged(object sender,
			Comzept.Genesis.NetRix.Events.ReadyStateChangedEventArgs e)
		{
			if (e.ReadyState == "loading")
			{
				IsLoadingDocument = true;
				Enabled = false;
				Cursor = Cursors.WaitCursor;
				return;
			}
			else if (e.ReadyState == "complete")
			{
				if (IsLoadingDocument)
				{
					IsLoadingDocument = false;
					Enabled = true;
					Cursor = Cursors.Default;
					if (BackgroundSpellingItem.Checked)
						StartBackgoundSpellingCheck(true);
				}
			}
		}
		#endregion
		#region ReplaceAll
		private void ReplaceAll(object sender, EventArgs e)
		{
			// Tab index 1 is taken to be the source view, which uses its own search dialog; the
			// other tabs use the SearchReplace dialog on the HTML editor.
			if (mainTabs.SelectedIndex == 1)
			{
				sourceEditor.SearchDialog.Execute(sourceEditor, false, true);
			}
			else
			{
				// Same flow as FindAndReplace, except that the replace option starts checked and
				// the source-view dialog gets true as its last argument.
				searchReplace = new SearchReplace();
				searchReplace.replaceCheckBox.Checked = true;
				if (this.searchReplace.ShowDialog() == DialogResult.OK)
				{
					if (searchReplace.WithReplace)
					{
						// Replacement runs in two passes through an intermediate token: first
						// every match becomes the token, then every token becomes the replacement.
						// The count shown is the one from the second pass.
						int num = htmlEditor.Replace(searchReplace.Search, "ubuibevnnibxu4on905430h8ni",
							searchReplace.Match, searchReplace.Word, searchReplace.Up);

						num = htmlEditor.Replace("ubuibevnnibxu4on905430h8ni", searchReplace.Replace,
							searchReplace.Match, searchReplace.Word, searchReplace.Up);

						MessageBox.Show(num.ToString() +
							StringDecryptor.Decrypt("", 1563210606));
					}
					else
					{
						// Find only locates the next match; the message is shown only when nothing
						// is found.
						if (!htmlEditor.Find(searchReplace.Search, searchReplace.Match, searchReplace.Word, searchReplace.Up))
						{
							MessageBox.Show(StringDecryptor.Decrypt("", 409567885) + 
								searchReplace.Search + StringDecryptor.Decrypt("", 823807997));
						}
					}
				}
			}
		}
		#endregion
		#region FindAndReplace
		private void FindAndReplace(object sender, EventArgs e)
		{
			if (mainTabs.SelectedIndex == 1)
			{
				sourceEditor.SearchDialog.Execute(sourceEditor, false, false);
			}
			else
			{
				searchReplace = new SearchReplace();

				if (this.searchReplace.ShowDialog() == DialogResult.OK)
				{
					if (searchReplace.WithReplace)
					{
						int num = htmlEditor.Replace(searchReplace.Search, "ubuibevnnibxu4on905430h8ni",
							searchReplace.Match, searchReplace.Word, searchReplace.Up);

						num = htmlEditor.Replace("ubuibevnnibxu4on905430h8ni", searchReplace.Replace,
							searchReplace.Match, searchReplace.Word, searchReplace.Up);

						MessageBox.Show(num.ToString() +
							StringDecryptor.Decrypt("", 713421854));
					}
					else
					{
						bool found = htmlEditor.Find(searchReplace.Search, searchReplace.Match, searchReplace.Word, searchReplace.Up);
						if (!found)
						{
							MessageBox.Show(StringDecryptor.Decrypt("", 815048883) +
								searchReplace.Search + StringDecryptor.Decrypt("", 1219945966));
						}
					}
				}
			}
		}
		#endregion
		#region IsWordCorrect
		/// <summary>
		/// With no dictionary loaded, every word counts as correct. Ten-character words such as
		/// "IW1234567S" and all-digit words such as "2024" are accepted without a lookup. An empty
		/// word also passes, since FindFirstCharNotIn returns -1 for it; any other word is looked
		/// up in lower case.
		/// </summary>
		private bool IsWordCorrect(string word)
		{
			if (SpellDictionary == null)
				return true;

			if (word.Length == 10)
				if (word.StartsWith("IW"))
					if (word.EndsWith("S"))
						return true;

			if (FindFirstCharNotIn(word, "0123456789") == -1)
				return true;
			
			return SpellDictionary.Contains(word.ToLower());
		}
		#endregion
		#region IsWordMisspelled
		/// <summary>
		/// Word-checking callback: index is ignored and the word is never changed, only tested.
		/// </summary>
		private bool IsWordMisspelled(ref string word,
			int index)
		{
			return !IsWordCorrect(word);
		}
		#endregion
		#region IsSpellCheckDisabled
		private bool IsSpellCheckDisabled()
		{
			return false;
		}
		#endregion
		#region RefreshSpellHighlights
		/// <summary>
		/// Old highlights are cleared before a fresh pass, so that words which have since become
		/// correct lose their marks.
		/// </summary>
		private void RefreshSpellHighlights(object sender, EventArgs e)
		{
			htmlEditor.SpellChecker.RemoveWordCheckingHighlights();
			htmlEditor.SpellChecker.DoWordCheckingHighlights(htmlEditor.SpellChecker.HighLightStyle);
		}
		#endregion
		#region OnWordSpell
		/// <summary>
		/// Words in colour style 3 and the entity name "nbsp" (matched case-insensitively) are
		/// always reported as correct; everything else goes through IsWordCorrect.
		/// </summary>
		private void OnWordSpell(object sender, QWhale.Editor.WordSpellEventArgs e)
		{
			if (e.ColorStyle == 3
				|| (e.Text.ToLower() == "nbsp"))
			{
				e.Correct = true;
			}
			else
			{
				e.Correct = IsWordCorrect(e.Text);
			}
		}
		#endregion
		#region OnSpellCheckEnabled
		private void OnSpellCheckEnabled(object sender, EventArgs e)
		{
			htmlEditor.SpellChecker.BackgroundService = true;
			htmlEditor.SpellChecker.DoWordCheckingHighlights(htmlEditor.SpellChecker.HighLightStyle, true);
		}
		#endregion
		#region OnSpellCheckDisabled
		private void OnSpellCheckDisabled(object sender, EventArgs e)
		{
			htmlEditor.SpellChecker.BackgroundService = false;
		}
		#endregion
		#region InsertTocBullets
		private void InsertTocBullets(object sender, EventArgs e)
		{
			// Inserts a marker image that stands for a table of contents; the iwstype and type
			// attributes carry its meaning, and the src only controls how it is shown.
			InsertHtml("<IMG src=\"" + itemImagePath + "\" iwstype=\"it\" type=\"TOC\" display=\"Bullets\">");
		}
		#endregion
		#region InsertTableOfContents
		private void InsertTableOfContents(object sender, EventArgs e)
		{
      // Inserts a begin marker and an end marker as two separate images, with iwstype it_begin and
      // it_end.
      InsertHtml("<IMG src=\"" + itemBeginImagePath +
          "\" iwstype=\"it_begin\" type=\"TOC\"><IMG src=\"" + itemEndImagePath +
          "\" iwstype=\"it_end\">");
		}
		#endregion
		#region StartBackgoundSpellingCheck
		/// <summary>
		/// Any exception from switching the spell service is swallowed, so a failure here leaves
		/// the menu state as it is and does not stop the caller.
		/// </summary>
		public void StartBackgoundSpellingCheck(bool AEnable)
		{
			try
			{
				if (AEnable)
					OnSpellCheckEnabled(this, EventArgs.Empty);
				else
					OnSpellCheckDisabled(this, EventArgs.Empty);
			}
			catch
			{
			}
		}
		#endregion
		#region ToggleBackgroundSpelling
		/// <summary>
		/// While background spelling is on, the manual check-spelling item is disabled, so the two
		/// modes are never active together.
		/// </summary>
		private void ToggleBackgroundSpelling(object sender, EventArgs e)
		{
			BackgroundSpellingItem.Checked = !BackgroundSpellingItem.Checked;

			CheckSpellingItem.Enabled = !BackgroundSpellingItem.Checked;

			StartBackgoundSpellingCheck(BackgroundSpellingItem.Checked);
		}
		#endregion
		#region RefreshImageList
		private void RefreshImageList(object sender, EventArgs e)
		{
			ReFillImageList(ref EditImageList);
		}
		#endregion
		#region OnShowPanelsChanged
		private void OnShowPanelsChanged(object sender, EventArgs e)
		{
			// The panel and its splitter are shown or hidden together, following the checkbox.
			SummaryPanel.Visible = SummarySplitter.Visible = SummaryCheck.Checked;
		}
		#endregion
		#region DisposeForm
		private void DisposeForm(object sender, EventArgs e)
		{
			Dispose(true);
		}
		#endregion
		#region InsertNavigationLink
		/// <summary>
		/// sender must be a MenuItem. Its position in the menu chooses the placeholder, for example
		/// index 2 gives the NEXT.LINK pair; an index above 3 inserts an empty string.
		/// </summary>
		private void InsertNavigationLink(object sender, EventArgs e)
		{
			string A_item = "";
			int index = ((MenuItem)sender).Index;

			switch (index)
			{
				case 0: // First
					A_item = "{%FIRST.LINK%}First{%/FIRST.LINK%}";
					break;
				case 1: // Prev
					A_item = "{%PREVIOUS.LINK%}Previous{%/PREVIOUS.LINK%}";
					break;
				case 2: // Next
					A_item = "{%NEXT.LINK%}Next{%/NEXT.LINK%}";
					break;
				case 3: // Last
					A_item = "{%LAST.LINK%}Last{%/LAST.LINK%}";
					break;
			}

			InsertHtml(A_item);
		}
		#endregion
		#endregion
		#region Hatching of the frames not being edited
		/// <summary>
		/// A drawing behavior set to paint above the content, covering an element with a 60% hatch
		/// of half-transparent black (alpha 128) on a clear background.
		/// </summary>
		private class EditorState : Comzept.Genesis.NetRix.WebEditing.Behaviors.BaseBehavior
		{
			private System.Drawing.Drawing2D.HatchBrush hatchBrush;

			public EditorState()
			{
				this.HtmlZOrderFlag = Comzept.Genesis.NetRix.WebEditing.Behaviors.HtmlZOrder.AboveContent;

				this.hatchBrush = new System.Drawing.Drawing2D.HatchBrush(
				System.Drawing.Drawing2D.HatchStyle.Percent60,
				System.Drawing.Color.FromArgb(128, System.Drawing.Color.Black),
				System.Drawing.Color.Transparent);
			}
			public override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
			{
				System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(hdc);

				// Only the left edge is clamped, and the width still uses the unclamped value:
				// left -10 and right 100 draw from x 0 with width 110.
				graphics.FillRectangle(this.hatchBrush, Math.Max(0, leftBounds), topBounds,
				  rightBounds - leftBounds, bottomBounds - topBounds);
			}

			public override string Name
			{
				get
				{
					return StringDecryptor.Decrypt("", 1236964341);
				}
			}
		}
		#endregion
		#region Methods

			/// <summary>
			/// Image paths for the marker images, built once from the application base folder.
			/// </summary>
			private static string itemBeginImagePath = AppDomain.CurrentDomain.BaseDirectory + "It_begin.gif";
			private static string itemEndImagePath = AppDomain.CurrentDomain.BaseDirectory + "It_End.gif";
			private static string itemImagePath = AppDomain.CurrentDomain.BaseDirectory + "It.gif";

			/// <summary>
			/// SpellDictionary is cleared first, so any failed load leaves spelling in
			/// accept-everything mode. For "en" it tries en.dic, then en_en.dic. The user word file
			/// is turned off, so only the dictionary file is used.
			/// </summary>
			private bool LoadDictionary(string LangID)
			{
				SpellDictionary = null;

				if (LangID == "")
					return false;

				string localpath = System.AppDomain.CurrentDomain.BaseDirectory;
				if (!localpath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
					localpath += System.IO.Path.DirectorySeparatorChar;

				if (!System.IO.File.Exists(localpath + LangID + ".dic"))
					LangID = LangID + "_" + LangID;

				if (!System.IO.File.Exists(localpath + LangID + ".dic"))
					return false;

				SpellDictionary = new WordDictionary();
				SpellDictionary.DictionaryFile = localpath + LangID + ".dic";
				SpellDictionary.EnableUserFile = false;
				SpellDictionary.Initialize();

				return true;
			}

			/// <summary>
			/// Returns the index of the first character of Value that is not in SearchingChars, or
			/// -1 if every character is in it or Value is empty; for "12a4" with digits it returns
			/// 2.
			/// </summary>
			private int FindFirstCharNotIn(string Value, string SearchingChars)
			{
				for (int i = 0; i < Value.Length; i++)
				{
					if (SearchingChars.IndexOf(Value[i]) == -1)
						return i;
				}
				
				return -1;
			}
		#endregion
	}

	/// <summary>
	/// A MenuItem that carries an extra public Tag field for the caller's own data.
	/// </summary>
	public class MenuItemWithTag : MenuItem
	{
		public object Tag;

		public MenuItemWithTag()
		{
		}
	}
}
