/*
 * Backs the HTML editor window's toolbar, closing, clipboard, table and element-picker handlers.
 * On closing, the form decides whether to save, prompt or stay open, and only when it may close
 * does it store the window layout and notify the data provider. Table designer events keep
 * SelectedTable and SelectedCellCount current, and UpdateTableMenus reads that state to enable the
 * table menu items. The two element combos map their selected index back to an element through
 * ListedElement, which skips iterators and nulls just as the lists do.
 */
namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Torrerix.Base;
	using Microsoft;
	using QWhale.Editor;
	using QWhale.Syntax;
	using Comzept.Genesis.NetRix.Global;
	using Comzept.Genesis.NetRix.Events;
	using Comzept.Genesis.NetRix.WebEditing;
	using Comzept.Genesis.NetRix.WebEditing.UIElements;
	using Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner;
	using Comzept.Genesis.NetRix.WebEditing.Exceptions;
	using Comzept.Genesis.NetRix.WebEditing.Elements;
	using Comzept.Genesis.NetRix.NetRixSpell;
	using QWhale;

	public partial class HTMLEditorForm : FormTemplate
	{
		private void HandleAlignmentClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string tag = e.Button.Tag.ToString();

			// The button's Tag string is compared against a fixed set of values, and the first
			// match picks one action. A tag that matches none does nothing.
			if (tag == Dialogs.StringDecryptor.Decrypt("", 2122248776))
			{
				// The layout button's pushed state is flipped before OnLayoutMenuClick runs, so
				// that handler sees the new state.
				LayoutButton.Pushed = !LayoutButton.Pushed;
				OnLayoutMenuClick(sender, EventArgs.Empty);
			}
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 1535849839))
				htmlEditor.Selection.AlignLeft();
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 1140725274))
				htmlEditor.Selection.AlignRight();
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 970317848))
				htmlEditor.Selection.AlignBottom();
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 67748098))
				htmlEditor.Selection.AlignTop();
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 671769100))
				htmlEditor.Selection.AlignVerticalCenter();
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 1578399851))
				htmlEditor.Selection.AlignHorizontalCenter();
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 682587389))
				htmlEditor.Selection.BringToFront();
			else if (tag == Dialogs.StringDecryptor.Decrypt("", 220796944))
				htmlEditor.Selection.SendToBack();
		}

		public static string Show(DataProviderBase AProvider, string AFile, string ASource, Form AParent, string ARoot)
		{
			// The form is shown modeless, so Show returns null at once instead of any edited text.
			// This overload passes false and no variable dictionaries.
			new HTMLEditorForm(AProvider, AFile, ASource, ARoot, false, null, null).Show();
			return null;
		}

		public static string Show(DataProviderBase AProvider, string AFile, string ASource, Form AParent, string ARoot, IDictionary ABuildInVars, IDictionary APageVars)
		{
			// Same as the overload above, but passes true along with the built-in and page
			// variable dictionaries.
			new HTMLEditorForm(AProvider, AFile, ASource, ARoot, true, ABuildInVars, APageVars).Show();
			return null;
		}

		private void HandleFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool CanClose = true;
			try
			{
				// Starts from the form's own DialogResult. OnOkClick sets it to Yes, so closing
				// through the OK button saves without a prompt.
				DialogResult r = DialogResult;

				if (dataProvider.ShouldShowSummaryPage())
				{
					// Edited title or summary text counts as a change even if the HTML itself is
					// untouched.
					if (dataProvider.GetTitle() != titleTextBox.Text || dataProvider.GetSummary() != summaryTextBox.Text)
					{
						IsDirty = true;
					}
				}
				// With nothing to save and no explicit Yes, the form closes without asking.
				if (IsDirty == false && r != DialogResult.Yes)
					r = DialogResult.No;

				if (r != DialogResult.Yes && r != DialogResult.No)
				{
					r = MessageBox.Show(this, "Do you want to save changes?", Text,
									MessageBoxButtons.YesNoCancel);
				}
				switch (r)
				{
					case DialogResult.Yes:
						try
						{
							Enabled = false;
							Cursor = Cursors.WaitCursor;
							// Lets the disabled state and wait cursor paint before the save blocks
							// the UI thread.
							Application.DoEvents();

							try
							{
								string s;
								// Tab index 1 is the source editor, so its text is saved as typed.
								// Otherwise the HTML from the designer is passed through
								// DecodeIterators first.
								if (mainTabs.SelectedIndex == 1)
									s = sourceEditor.Text;
								else
									s = DecodeIterators(htmlEditor.GetRawHtml());

								dataProvider.Save(s);
								if (dataProvider.ShouldShowSummaryPage())
								{

									dataProvider.SetTitle(titleTextBox.Text);
									dataProvider.SetSummary(summaryTextBox.Text);
								}

								IsDirty = false;
							}
							finally
							{
								Cursor = Cursors.Default;
							}
						}
						catch (System.Exception ex)
						{
							Enabled = true;
							// The failure is reported through the data provider and the form stays
							// open. The DialogResult set just after this is then replaced with
							// None in the finally block.
							dataProvider.HandleException(new System.Exception(Dialogs.StringDecryptor.Decrypt("", 1516864281) + ex.Message, ex));
							CanClose = false;
						}
						this.DialogResult = DialogResult.OK;
						break;
					case DialogResult.No:
						this.DialogResult = DialogResult.Cancel;
						break;
					case DialogResult.Cancel:
						CanClose = false;
						break;
				}
			}
			finally
			{
				// The finally block also runs if an exception escapes outside the inner save
				// block. CanClose is still true then, so settings are stored and the editor is
				// reported as closing.
				if (CanClose)
				{
					// Every setting is stored as a string. The keys are distinct, so Hashtable.Add
					// never meets a duplicate here.
					Hashtable h = new Hashtable();

					if (WindowState == FormWindowState.Maximized)
					{
						h.Add("Maximized", true.ToString());
					}
					else
					{
						h.Add("Maximized", false.ToString());
					}

					h.Add("Top", Top.ToString());
					h.Add("Width", Width.ToString());
					h.Add("Height", Height.ToString());
					h.Add("Left", Left.ToString());
					h.Add("BackgroundSpellingCheckerEnabled", BackgroundSpellingItem.Checked.ToString());
					dataProvider.SetConfig(h);

					dataProvider.EditorClosing();

					StartBackgoundSpellingCheck(false);
				}
				else
				{
					// Cancelling the event keeps the window open. Resetting DialogResult stops a
					// later close from being treated as an explicit Yes or No.
					this.DialogResult = DialogResult.None;
					e.Cancel = true;
				}

			}

		}

		private void OnOkClick(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		private void OnToolbarClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The two checks are independent, so one button could trigger both actions.
			if (e.Button == OkButton)
				OnOkClick(sender, e);

			if (e.Button == PropertiesButton)
				dataProvider.ShowPropertiesForm();
		}

		private void OnViewToggleClick(object sender, System.EventArgs e)
		{
			// The check mark is flipped first, and its new state picks the pane or the popup view.
			ElementPaneItem.Checked = !ElementPaneItem.Checked;
			if (ElementPaneItem.Checked)
				miViewElementsPane_Click(sender, new EventArgs());
			else
				miViewElementsPopup_Click(sender, new EventArgs());
		}

		private void OnRevertClick(object sender, System.EventArgs e)
		{
			string s = dataProvider.Revert();
			// A null result from Revert signals a load failure. The editor content and flags are
			// left unchanged.
			if (s == null)
				System.Windows.Forms.MessageBox.Show("Error loading file!");
			else
			{
				htmlEditor.ReLoadUrl(s, true);
				IsSaving = false;
				IsDirty = false;
			}
		}

		void InsertHtml(string tag)
		{
			htmlEditor.Document.InsertHtml(tag);
		}

		private void OnInsertTagClick(object sender, System.EventArgs e)
		{
			// The menu item's Tag is wrapped in angle brackets, for example Tag "HR" becomes
			// "<HR>". Any other sender inserts "<A>".
			if (sender is MenuItemWithTag)
				InsertHtml("<" + ((MenuItemWithTag)sender).Tag + ">");
			else
				InsertHtml("<A>");
		}

		private void OnPasteSpecialClick(object sender, System.EventArgs e)
		{
			IDataObject ido = Clipboard.GetDataObject();

			if (ido != null)
			{
				// Reads a single clipboard format. If it is missing, nothing is pasted.
				object o = ido.GetData(Dialogs.StringDecryptor.Decrypt("", 2037249103));

				if (o != null)
				{
					string obj = (string)o;

					// The clipboard is briefly replaced with only that string, so Paste sees just
					// this content. The original data object is then put back.
					Clipboard.SetDataObject(new System.Windows.Forms.DataObject(obj));

					htmlEditor.Paste();

					Clipboard.SetDataObject(ido);
				}
			}
		}

		private void UpdateTableMenus(object sender, System.EventArgs e)
		{
			// Merging selected cells needs at least two selected cells, for example a count of 2
			// enables it and 1 does not.
			MergeCellsItem.Enabled = (SelectedCellCount < 2) == false;

			// Directional merges and splits act on the current cell, so they are enabled only
			// while no multi-cell selection exists.
			MergeLeftItem.Enabled = htmlEditor.TableFormatter.CanMergeLeft && SelectedCellCount == 0;
			MergeRightItem.Enabled = htmlEditor.TableFormatter.CanMergeRight && SelectedCellCount == 0;
			MergeUpItem.Enabled = htmlEditor.TableFormatter.CanMergeUp && SelectedCellCount == 0;
			MergeDownItem.Enabled = htmlEditor.TableFormatter.CanMergeDown && SelectedCellCount == 0;
			SplitCellItem.Enabled = htmlEditor.TableFormatter.CanSplitHorizontal && SelectedCellCount == 0;
			SplitVerticalItem.Enabled = htmlEditor.TableFormatter.CanSplitVertical && SelectedCellCount == 0;
			InsertRowItem.Enabled = htmlEditor.TableFormatter.CurrentCell != null;
			DeleteRowItem.Enabled = htmlEditor.TableFormatter.CanDeleteTableRow;
			DeleteColumnItem.Enabled = htmlEditor.TableFormatter.CurrentCell != null;
			InsertColumnItem.Enabled = (null != htmlEditor.TableFormatter.CurrentCell);
			HelpContentsItem.Enabled = (null != htmlEditor.TableFormatter.CurrentCell);
			HelpIndexItem.Enabled = htmlEditor.TableFormatter.CurrentCell != null;
			ToolsSettingsItem.Enabled = htmlEditor.TableFormatter.CurrentCell != null;
			ToolsPluginsItem.Enabled = htmlEditor.TableFormatter.CurrentCell != null;
		}

		private void OnTableEntered(Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableEventArgs args)
		{
			TableMenu.Enabled = true;
			// The entered table becomes editable and is remembered in SelectedTable until
			// OnTableLeft clears it.
			args.TableElement.ContentEditable = true;
			SelectedTable = args.TableElement;
		}

		private void OnTableLeft(Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableEventArgs args)
		{
			TableMenu.Enabled = true;
			SelectedTable = null;
		}

		private void OnCellSelectionChanged(object sender, Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableCellSelectionEventArgs e)
		{
			propertyGrid.SelectedObjects = e.TableCellCollection;
			// For example, a selection of 3 cells shows "3 Cell(s) Selected". The stored count is
			// what UpdateTableMenus checks.
			StatusLabel.Text = e.CellCount.ToString() + " Cell(s) Selected";
			SelectedCellCount = e.CellCount;
			IsLoading = true;
		}

		private void OnCellCountChanged(object sender, Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableCellSelectionEventArgs e)
		{
			// Keeps the count that UpdateTableMenus reads in step, without touching the property
			// grid or status text.
			SelectedCellCount = e.CellCount;
		}

		private void OnTableDesignerLoad(object sender, Comzept.Genesis.NetRix.Events.LoadEventArgs e)
		{
			TableDesignerProperties props = new TableDesignerProperties();
			props.WithCellSelection = true;
			props.CellSelectionColor = Color.LightGray;
			props.CellSelectionBorderColor = Color.Black;
			props.SliderAddMode = false;
			props.SliderActivated = true;
			props.ProcessTABKey = true;

			// The designer turns on once the document has loaded. It uses light gray cell
			// selection with black borders, an active slider that is not in add mode, and handles
			// the TAB key itself.
			htmlEditor.ActivateTableDesigner(props);
		}

		object[] GetAnchorNames()
		{
			ArrayList Res = new ArrayList();
			ICollection c = htmlEditor.DocumentProperties.GetElementCollection(Dialogs.StringDecryptor.Decrypt("", 813625853));
			// Each element in the collection is cast to AnchorElement. Elements with a null or
			// empty name are skipped, and duplicate names are kept in collection order.
			foreach(AnchorElement el in c)
			{
				if (el.name != null && el.name.Length > 0)
					Res.Add(el.name);
			}

			return Res.ToArray();
		}

		/// <summary>The element of an element combo's entry: the combos list no iterators (and no empty entries).</summary>
		private IElement ListedElement(ElementCollection elements, int index)
		{
			// The index counts down only on listed elements. For [div, iterator, span] with index
			// 1, div takes it to 0, the iterator is skipped, and span is returned. An index of -1
			// never reaches 0, so the result is null.
			foreach (IElement el in elements)
				if (el != null && !IsIterator(el) && index-- == 0)
					return el;
			return null;
		}

		private void OnElementSelected(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is chosen, and ListedElement then returns null, so
			// nothing happens.
			if (ChildElementCombo.Enabled && ChildElementCombo.SelectedIndex < Elements.Count)
			{
				IElement el = ListedElement(Elements, ChildElementCombo.SelectedIndex);

				if (el != null)
				{
					try
					{
						// If the element cannot be selected, the error is ignored, and the
						// property grid and status bar still show the element.
						htmlEditor.Document.SetActiveElement(el, true);
					}
					catch(SelectionNotPossibleException){}

					SetPropertyGrid(el);

					StatusLabel.Text = el.TagName;
				}
			}
		}

		private void OnParentElementSelected(object sender, System.EventArgs e)
		{
			// Works like OnElementSelected, but reads the parent combo's index against
			// SelectedElements.
			if (ParentElementCombo.Enabled && ParentElementCombo.SelectedIndex < SelectedElements.Count)
			{
				IElement el = ListedElement(SelectedElements, ParentElementCombo.SelectedIndex);

				if (el != null)
				{
					try
					{
						htmlEditor.Document.SetActiveElement(el, true);
					}
					catch(SelectionNotPossibleException){}

					SetPropertyGrid(el);

					StatusLabel.Text = el.TagName;
				}
			}
		}
	}
}
