/*
 * Edit-command handling for the HTML editor form: disposal, a URL picker for property editors,
 * toolbar and menu handlers that switch editor modes or run editing commands, one-time editor
 * setup, and a selection readout in the status bar. Toolbar clicks are dispatched on the button's
 * Tag string. The hyperlink dialog on dataProvider is shared by PickUrl and by the anchor
 * double-click handler that InitializeEditor attaches. InitializeEditor uses an empty status panel
 * text as its first-run flag. The grid and snap toggles keep toolbar buttons 2 and 3 and the
 * editor in step with each other.
 */
namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Comzept.Genesis.NetRix;
	using Comzept.Genesis.NetRix.Events;
	using Comzept.Genesis.NetRix.Expressions;
	using Comzept.Genesis.NetRix.WebEditing.AbstractModel;
	using Comzept.Genesis.NetRix.WebEditing.Elements;
	using Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner;
	using Comzept.Genesis.NetRix.WebEditing.Behaviors.HelpLine;
	using Comzept.Genesis.NetRix.WebEditing.Exceptions;
	using Comzept.Genesis.NetRix.WebEditing.Tags;
	using Comzept.Genesis.NetRix.WebEditing.Utils;
	using Comzept.Genesis.NetRix.WebEditing.Managers;
	using System.Text.RegularExpressions;
	using Comzept.Genesis.NetRix.WebEditing.Glyphs;
	using Torrerix.Base;
	using System.Collections;
	using System.Text;
	using QWhale.Editor.BaseTypes;
	using CDiese.Utilities.Generic.Classes;
	using System.Web;

	public partial class HTMLEditorForm : FormTemplate
	{
		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only when disposing is true, but htmlEditor and the base
			// form are disposed in any case. Each sits in its own try so that an exception from
			// one does not stop the other, and exceptions are swallowed.
			if(disposing && Components != null) Components.Dispose();
			
			try
			{
				htmlEditor.Dispose();
			}
			catch{}
			
			try
			{
				base.Dispose(disposing);
			}
			catch{}
		}
		
		/// <summary>
		/// Picks the dialog by the runtime type name of context.Instance. Returns OK with url
		/// replaced, Ignore for the behavior types with url left decoded, or Cancel when the user
		/// backs out.
		/// </summary>
		private DialogResult PickUrl(ITypeDescriptorContext context, ref string url)
		{
			DialogResult result = DialogResult.Cancel;
			// decode the encoded script markers
			url = url.Replace("%7B", "{").Replace("%7D", "}").Replace("%25", "%");
 
			// Type names are matched as exact strings, so a subclass or any other type falls to
			// the file-dialog default.
			switch(context.Instance.GetType().ToString())
			{
				// The '+' marks EditLinkCommand as a nested type of DefaultBehavior. Its instance
				// is cast to AnchorElement on the next line.
				case "Comzept.Genesis.NetRix.WebEditing.Behaviors.DefaultBehavior+EditLinkCommand" :
					AnchorElement e = (AnchorElement)context.Instance;
					if (dataProvider.ShowHyperlinkDialog(e.target, url, GetAnchorNames()))
					{
						url = dataProvider.GetHyperlinkUrl();
						// The new target is written straight onto the element, while the new URL
						// goes back to the caller through the ref parameter.
						e.target = dataProvider.GetHyperlinkTarget();
						result = DialogResult.OK;
					}
					break;
				case "Comzept.Genesis.NetRix.Editing.Behaviors.AbstractBehavior" :
				case "Comzept.Genesis.NetRix.Editing.ClientBehaviors.DefaultClientBehavior" :
				case "Comzept.Genesis.NetRix.WebEditing.Behaviors.DefaultBehavior" :
					result = DialogResult.Ignore;
					break;
				case "Comzept.Genesis.NetRix.WebEditing.Behaviors.Styling.EditStyleSheet" :
					if (dataProvider.ShowImageDialog(url))
					{
						url = dataProvider.GetImageUrl();
						result = DialogResult.OK;
					}
					break;
				default :
					// The filter is the concatenation of two resource strings.
					openFileDialog.Filter = String.Intern(Resources.GetString("Images")) + String.Intern(Resources.GetString("AllFiles"));
					if (openFileDialog.ShowDialog() == DialogResult.OK)
					{
						url = openFileDialog.FileName;
						result = DialogResult.OK;
					}
					break;
			}
			
			return result;
		}
 
		/// <summary>
		/// The menu check is flipped first, and the editor then follows the new check state.
		/// </summary>
		private void ToggleAbsolutePositioning(object sender, System.EventArgs e)
		{
			AbsolutePositioningItem.Checked = !AbsolutePositioningItem.Checked;
			htmlEditor.AbsolutePositioningEnabled = AbsolutePositioningItem.Checked;
		}

		private void ToggleMenuChecked(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			item.Checked = !item.Checked;
		}

		/// <summary>
		/// One switch turns design mode and the editing menu items and buttons on or off together.
		/// </summary>
		private void SetEditingEnabled(bool enabled)
		{
			EditTagItem.Enabled = enabled;
			MetaTagsItem.Enabled = enabled;
			ClearSelectionItem.Enabled = enabled;
			InsertIFrameItem.Enabled = enabled;
			htmlEditor.DesignModeEnabled = enabled;
			FindReplaceButton.Enabled = enabled;
			EditRedoButton.Enabled = enabled;
			TableDesignerButton.Enabled = enabled;
			BordersButton.Enabled = enabled;
			AbsolutePositionButton.Enabled = enabled;
			HelpLineButton.Enabled = enabled;
			MultipleSelectionButton.Enabled = enabled;
			LinkedStylesButton.Enabled = enabled;
			SnapButton.Enabled = enabled;
			GridButton.Enabled = enabled;
			SourceButton.Enabled = enabled;
			AutoUrlButton.Enabled = enabled;
			EditDeleteButton.Enabled = enabled;
			ApplyChangesButton.Enabled = enabled;
		}

		#region Toolbar click handling
		private void OnToolBarButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The Tag is lowercased, so matching ignores case. Every button routed here needs a
			// non-null Tag.
			switch(e.Button.Tag.ToString().ToLower())
			{
				case "usevisualstyles" :
					if (e.Button.Pushed)
					{
						SetEditingEnabled(true);
					}
					else
					{
						SetEditingEnabled(false);
					}
					break;
				case "togglegrid" :
					htmlEditor.GridVisible = e.Button.Pushed;
					// Turning the grid off also unpushes button 3 and disables snap, so snapping
					// is on only while the grid is visible.
					if ( !e.Button.Pushed )
					{
						MainToolBar.Buttons[3].Pushed = false; 
						htmlEditor.SnapEnabled = false;
					}
					break;
				case "togglesnap" :
					htmlEditor.SnapEnabled = e.Button.Pushed;
					// Turning snap on pushes button 2 and shows the grid, the reverse half of the
					// same rule.
					if ( e.Button.Pushed )
					{
						MainToolBar.Buttons[2].Pushed = true;
						htmlEditor.GridVisible = true;
					}
					break;
				case "toggleborders" :
					htmlEditor.BordersVisible = e.Button.Pushed;
					break;
				case "togglesource" :
					// This case ignores Pushed and switches based on which view menu item is
					// currently checked.
					if (DesignViewItem.Checked)
						OnSourceViewActivated(sender,new EventArgs());
					else if (SourceViewItem.Checked)
						OnSourceViewDeactivated(sender,new EventArgs());
					break;
				case "helpline" :
					if (e.Button.Pushed)
					{
						HelpLine hl = htmlEditor.HelpLine;
						// Snap settings are applied to the HelpLine before it is activated.
						hl.SnapElements = true;
						hl.SnapEnabled = true;
						htmlEditor.ActivateHelpLine();
					}
					else
					{
						htmlEditor.DeactivateHelpLine();
					}
					break;
				case "toggleselectionmode" :
					htmlEditor.MultipleSelectionEnabled = e.Button.Pushed;
					break;
				case "toggleabspos" :
					htmlEditor.AbsolutePositioningEnabled = e.Button.Pushed;
					break;
				case "togglelinkstyles" :
					htmlEditor.LinkedStylesheetsEnabled = e.Button.Pushed;
					break;
				case "tabledesigner" :
					if (e.Button.Pushed)
					{
						// The designer properties are rebuilt from the menu check states on each
						// activation.
						TableDesignerProperties properties = new TableDesignerProperties();
						properties.WithCellSelection = CellSelectionItem.Checked;
						properties.CellSelectionColor = Color.LightGray;
						properties.CellSelectionBorderColor = Color.Black;
						properties.SliderAddMode = SliderAddModeItem.Checked;
						properties.SliderActivated = SliderActiveItem.Checked;
						properties.ProcessTABKey = true;
						htmlEditor.ActivateTableDesigner(properties);
					}
					else
					{
						htmlEditor.DeactivateTableDesigner();
					}
					break;
				case "autourl" :
					htmlEditor.AutoUrlModeEnabled = e.Button.Pushed;
					break;
			}
		}
 
		private void OnEditCommandClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ToolBarButton button = e.Button;
			
			// A null Tag becomes an empty string, which matches no case. Unlike the toolbar
			// handler, this one compares the Tag without lowercasing.
			switch ((button.Tag!=null) ? button.Tag.ToString() : string.Empty)
			{
				case "applychanges" :
					break;
				case "redo" :
					// Here Redo is called without the CanRedo check that OnRedoClick makes.
					htmlEditor.Redo();
					break;
				case "delete" :
					htmlEditor.Delete();
					break;
				case "findreplace" :
					FindAndReplace(sender, new EventArgs());
					break;
			}
		}
		#endregion

		private void OnRedoClick(object sender, System.EventArgs e)
		{
			if (htmlEditor.CanRedo)
			{
				htmlEditor.Redo();
			}
		}

		private void OnClearSelectionClick(object sender, System.EventArgs e)
		{
			htmlEditor.Selection.ClearSelection();
		}

		private void OnDeleteClick(object sender, System.EventArgs e)
		{
			htmlEditor.Delete();
		}

		private void OnFindNextClick(object sender, System.EventArgs e)
		{
			// Reuses the search text and options held in searchReplace. If nothing is found, the
			// message is the resource text followed by the search text and "!".
			if (htmlEditor.Find(searchReplace.Search, searchReplace.Match, searchReplace.Word, searchReplace.Up) == false)
			  MessageBox.Show(Torrerix.Base.Resources.GetString("CouldNotFind")+searchReplace.Search+"!");
		}

		private void OnEditTagClick(object sender, System.EventArgs e)
		{
			EditTag etf = new EditTag();
			// The selection's outer HTML is edited in the dialog and written back only on OK, so
			// Cancel leaves the document untouched.
			string text = htmlEditor.Selection.GetOuterHtml();
			etf.HtmlText = text;
			if (etf.ShowDialog() == DialogResult.OK)
			{
				text = etf.HtmlText;
				htmlEditor.Selection.SetOuterHtml(text);
			}
		}

		private void OnDocumentPropertiesClick(object sender, System.EventArgs e)
		{
			MetaTag metaTag = new MetaTag();
			// The named meta tags are copied into the dialog and assigned back only on OK.
			metaTag.MetaElements = htmlEditor.DocumentProperties.NamedMetaTags;
			if (metaTag.ShowDialog() == DialogResult.OK)
			{
				htmlEditor.DocumentProperties.NamedMetaTags = metaTag.MetaElements;
			}
		}

		private void OnPropertiesClick(object sender, System.EventArgs e)
		{
			dataProvider.ShowPropertiesForm();
		}

		private void OnAnchorDoubleClick(DocumentEventArgs e)
		{
			// The event source is cast to AnchorElement, so this handler only suits anchors.
			// Unlike PickUrl, it writes both href and target onto the element.
			AnchorElement anchor = (AnchorElement)e.SrcElement;
			if (dataProvider.ShowHyperlinkDialog(anchor.target, anchor.href, GetAnchorNames()))
			{
				anchor.href = dataProvider.GetHyperlinkUrl();
				anchor.target = dataProvider.GetHyperlinkTarget();
			}
		}

		private void InitializeEditor(object sender, System.EventArgs e)
		{
			// An empty status text means setup has not run yet. Setting it to "Ready" stops the
			// block from running again on later calls.
			if (statusPanel.Text == string.Empty)
			{
				statusPanel.Text = "Ready";
				AutoSaveTimer.Enabled = true;

				// The 'as' cast yields null if the collection is not an ArrayList, and then no
				// anchors are hooked.
				ArrayList aList = htmlEditor.DocumentProperties.GetElementCollection("a") as ArrayList;
				if (aList != null)
				{
					foreach (AnchorElement anchor in aList)
					{
						// Only anchors present at this point get the double-click handler.
						anchor.OnDblClick += new DocumentEvent(OnAnchorDoubleClick);
					}
				}

				if (htmlEditor.DocumentProperties.NumberOfFrames > 0)
				{
					EditFrameStructureItem.Enabled = true;
					ActiveFrameContentItem.Checked = false;
					OnFramesLoaded(sender, e);
				}
				else
				{
					ActiveFrameContentItem.Checked = true;
					EditFrameStructureItem.Enabled = false;
				}
				// Because this sits inside the first-run block, MarkChanged is subscribed to
				// sourceEditor only once.
				sourceEditor.TextChanged += new System.EventHandler(MarkChanged);
			}

			if (htmlEditor.GlyphsVisible)
			{
				// This runs on every call. It hides the glyphs, sets NoGlyphs, shows them again
				// and then restores the saved kind, ending with the same kind it started with.
				HtmlGlyphsKind kind = htmlEditor.GlyphKind;
				htmlEditor.GlyphsVisible = false;
				htmlEditor.GlyphKind = HtmlGlyphsKind.NoGlyphs;
				htmlEditor.GlyphsVisible = true;
				htmlEditor.GlyphKind = kind;
			}
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ArrayList selected = (ArrayList)e.SelectedElements;
			// An empty selection leaves SelectedElement and the label unchanged. For example, a p
			// and an img produce "2 selected: <p> <img> ", with the p becoming SelectedElement.
			if (selected.Count > 0)
			{
				SelectedElement = (IElement)selected[0];
				StatusLabel.Text = selected.Count.ToString() + " selected: ";
				foreach (IElement element in selected)
				{
					StatusLabel.Text += string.Format("<{0}> ", element.TagName);
				}
			}
		}
	}
}
