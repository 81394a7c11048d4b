/*
 * Connects the HTML editor component to the form's controls. Selecting an element fills the
 * property grid and the parent and child tag combos. A floating entity window inserts chosen
 * characters into the document. Toolbar button tags are routed to the matching document actions,
 * the status panel follows the dirty flag, and layout mode turns the editor's positioning features
 * and their buttons on or off together. Shared state includes propertyGrid, the SelectedElements
 * and Elements lists, entityTable and IsDirty.
 */
using System;
using System.Windows.Forms;
using Comzept.Genesis.NetRix.WebEditing;
using Comzept.Genesis.NetRix.WebEditing.Elements;
using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;
using System.Threading;
using Torrerix.Base;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	public partial class HTMLEditorForm : FormTemplate
	{        
        /// <summary>
        /// Holds the entity window opened by the last checking toggle, so a later unchecking toggle
        /// can close it; it is null after such a close.
        /// </summary>
        private HtmlEntityTable entityTable;

        /// <summary>
        /// Chooses what the property grid edits, then rebuilds both hierarchy combos. Image
        /// elements with iwstype "it_begin" or "it" get wrapper objects, "it_end" clears the grid,
        /// and any other element is shown as is.
        /// </summary>
        public void SetPropertyGrid(IElement element)
        {
            string IWIteratorType;

            if (element is ImageElement)
            {
                // A null attribute casts to a null string, which the switch sends to the default
                // branch; a value that is not a string would throw InvalidCastException here.
                IWIteratorType = (string)((ImageElement)element).GetAttribute("iwstype");

                switch (IWIteratorType)
                {
                    case "it_begin":
                        {
                            propertyGrid.SelectedObject = new IWSIterator(element);
                            break;
                        }
                    case "it":
                        {
                            propertyGrid.SelectedObject = new IWSIterator2(element);
                            break;
                        }
                    default:
                        {
                            // The element is already known to be an ImageElement here, so this
                            // test only separates "it_end" from any other value, including a
                            // missing attribute.
                            if (element is ImageElement && ((string)((ImageElement)element).GetAttribute("iwstype") == "it_end"))
                            {
                                propertyGrid.SelectedObject = null;
                            }
                            else
                            {
                                propertyGrid.SelectedObject = element;
                            }

                            break;
                        }
                }
            }
            else
            {
                propertyGrid.SelectedObject = element;
            }

            // Clearing first keeps entries from the previous selection out of the new lists.
            ParentElementCombo.Items.Clear();
            ChildElementCombo.Items.Clear();

            // Both hierarchies are kept in form fields, so the lists behind the combos stay
            // available after this call returns.
            SelectedElements = this.htmlEditor.Selection.GetParentHierarchy(element);
            Elements = this.htmlEditor.Selection.GetChildHierarchy(element);

            // BeginUpdate suspends redrawing while items are added. The combos stay disabled
            // during the fill and are re-enabled afterwards even when nothing was added.
            ParentElementCombo.BeginUpdate();
            ChildElementCombo.BeginUpdate();

            ParentElementCombo.Enabled = false;
            ChildElementCombo.Enabled = false;

            if ((SelectedElements != null) && (SelectedElements.Count > 0))
            {
                foreach (IElement item in this.SelectedElements)
                {
                    // Iterator elements are skipped, so combo indexes can differ from list
                    // positions: a hierarchy of td, iterator image, table gives items td and
                    // table, and combo index 1 maps to list position 2.
                    if (!(this.IsIterator(item)))
                    {                            
                        this.ParentElementCombo.Items.Add(item.TagName);
                    }
                }
                if (this.ParentElementCombo.Items.Count > 0)
                {
                    // The first entry is preselected. If every element was an iterator, the combo
                    // stays empty with no selection.
                    this.ParentElementCombo.SelectedIndex = 0;
                }
            }

            if (Elements != null && Elements.Count > 0)
            {
                foreach (IElement e in Elements)
                {
                    // Null entries in the child hierarchy are skipped along with iterators.
                    if (e != null && !(this.IsIterator(e)))
                    {                            
                        ChildElementCombo.Items.Add(e.TagName);
                    }
                }

                if (ChildElementCombo.Items.Count > 0)
                {
                    this.ChildElementCombo.SelectedIndex = 0;
                }
            }

            ParentElementCombo.Enabled = true;
            ChildElementCombo.Enabled = true;

            this.ParentElementCombo.EndUpdate();
            this.ChildElementCombo.EndUpdate();

            // Invalidate forces a repaint once both update blocks have ended.
            ChildElementCombo.Invalidate();
            ParentElementCombo.Invalidate();
        }

        /// <summary>
        /// Maps hex colour strings to their names. The Count check fills the table only on the
        /// first call, so repeated calls never add the same keys twice.
        /// </summary>
        private void FillLabelTable()
        {
            if (this.ColorNames.Count == 0)
            {
                this.ColorNames.Add("#000000","black");
                this.ColorNames.Add("#C0C0C0","silver");

                this.ColorNames.Add("#808080","gray");
                this.ColorNames.Add("#FFFFFF","white");

                this.ColorNames.Add("#800000","maroon");
                this.ColorNames.Add("#FF0000","red");
                this.ColorNames.Add("#800080","purple");
                this.ColorNames.Add("#FF00FF","fuchsia");

                this.ColorNames.Add("#00FF00","lime");
                this.ColorNames.Add("#008000","green");
                this.ColorNames.Add("#808000","olive");
                this.ColorNames.Add("#FFFF00","yellow");

                this.ColorNames.Add("#000080","navy");
                this.ColorNames.Add("#0000FF","blue");
                this.ColorNames.Add("#008080","teal");
                this.ColorNames.Add("#00FFFF","aqua");
                this.ColorNames.Add("#FFA500","orange");
            }
        }

        /// <summary>
        /// Each call flips the menu check. When checked, a new window is wired for entity picks,
        /// kept on top, shown and stored. When unchecked, the stored window is closed and released.
        /// The Closed handler keeps the check in step when the user closes the window directly.
        /// </summary>
        private void ToggleEntityTable(object sender, System.EventArgs e) 
		{
		
			HtmlEntityTable comp = new HtmlEntityTable();

			comp.Closed+=new EventHandler(OnEntityTableClosed);

			this.SpecialCharactersItem.Checked = !this.SpecialCharactersItem.Checked;

			if(SpecialCharactersItem.Checked)
			{
				comp.EntityChanged += new EntityChangedHandler(OnEntityChanged);
				comp.AlwaysOnTop = true;
				comp.Show();			
				this.entityTable = comp;
			}
			else
			{
				// On this path the window created above is never shown, and it is closed as well.
				comp.Close();
				if(this.entityTable != null)
				{
					this.entityTable.Close();
					this.entityTable = null;
				}
			}
		}

		/// <summary>
		/// After this the check is off, so the next toggle creates and shows a fresh window.
		/// </summary>
		private void OnEntityTableClosed(object sender, EventArgs e)
		{
			this.SpecialCharactersItem.Checked = false;
		}

		private void OnEntityChanged(object sender, EntityEventArgs e)
		{
			// The picked entity text goes into the document through InsertHtml.
			this.htmlEditor.Document.InsertHtml(e.Entity, false);
		}

        private void OpenHomepage(object sender, System.EventArgs e)
        {            
            // Process.Start hands the address to the system, which opens it with the default
            // handler.
            System.Diagnostics.Process.Start("http://www.vendor.example");                        
        }

        private void OpenSupportPage(object sender, System.EventArgs e)
        {                        
            System.Diagnostics.Process.Start("http://www.qwhale.com");                        
        }

		private void UpdateDirtyStatus(object sender, EventArgs e)
		{
			// once set, the dirty flag stays set even if the editor clears it again
			if(this.IsDirty == false)
				this.IsDirty = this.htmlEditor.IsDirty;

			// Because the flag is sticky, the panel keeps showing "Modified" until the form's
			// IsDirty is set back to false.
			this.statusPanel.Text = this.IsDirty ? 
				"Modified" : 
				"Saved";
		}

		/// <summary>
		/// Dispatches on the button's Tag string, so every button routed here needs a non-null Tag;
		/// tags that match no case do nothing. The numbers are command identifiers passed to the
		/// editor.
		/// </summary>
		private void HandleToolbarCommand(object sender, ToolBarButtonClickEventArgs e)
		{
			switch(e.Button.Tag.ToString())
			{
				case "ViewHTML":
					this.htmlEditor.SendIDMCommand(2301);
					break;
				case "SpellChecker" :
					this.htmlEditor.SendIDMCommand(2300);
					break;

				case "HTMLCleaner" :
					MessageBox.Show("HTML Cleaner");
					break;
				case "PasteCleaner" :
					MessageBox.Show("Paste Cleaner");
					break;
			}
		}		

		private void OnMainToolbarClick(object sender, ToolBarButtonClickEventArgs e)
		{
			
			ToolBarButton item = e.Button;
			// A missing Tag becomes an empty string, which matches no case, so such a button is
			// ignored.
			string tag = item.Tag != null ? item.Tag.ToString() : string.Empty;

            // Evaluate the Button property to determine which button was clicked.
			switch(tag)
			{
				case "New" :
					this.ResetDocument(sender, new EventArgs());
					break;

				case "Open" :
					this.OpenFile(sender, new EventArgs());
					break;
					
				case "Save" :
					this.SaveDocument(sender, new EventArgs());
					break;

				case "Print" :
					this.PrintWithTemplate(sender, new EventArgs());
					break;

				case "Source" :
					// Source acts as a toggle: pressing it opens the source view, and releasing it
					// returns to the first tab.
					if(item.Pushed)
						this.ShowSourceView(sender, new EventArgs());
					else
						this.mainTabs.SelectedIndex = 0;
					break;
			}
		}	

		private void GetLanguageCode()
		{
			// For a culture name such as "de-AT", the code takes the text after the first hyphen
			// and lower-cases it, giving "at".
			string defaultCultureName = Thread.CurrentThread.CurrentUICulture.Name;
            
            try
            {
                string languageCode = defaultCultureName.Split('-')[1].ToLower();
            }
            catch
            {}
		}

        #region Layout events and handlers
        /// <summary>
        /// One check state drives everything below: the editor's positioning, multiple-selection,
        /// grid and snap flags, the pushed state of five toggle buttons, and whether the alignment
        /// and z-order buttons are enabled. Keeping them tied to the same value stays consistent.
        /// </summary>
        private void OnLayoutMenuClick(object sender, EventArgs e)
        {
            this.LayoutModeItem.Checked = !this.LayoutModeItem.Checked;
            this.htmlEditor.AbsolutePositioningEnabled = this.LayoutModeItem.Checked;
            this.htmlEditor.MultipleSelectionEnabled = this.LayoutModeItem.Checked;
            this.htmlEditor.GridVisible = this.LayoutModeItem.Checked;
            this.htmlEditor.SnapEnabled = this.LayoutModeItem.Checked;

            this.AbsolutePositionButton.Pushed = this.LayoutModeItem.Checked;
            this.MultipleSelectionButton.Pushed = this.LayoutModeItem.Checked;
            this.GridButton.Pushed = this.LayoutModeItem.Checked;
            this.SnapButton.Pushed = this.LayoutModeItem.Checked;
            this.LayoutButton.Pushed = this.LayoutModeItem.Checked;

            this.LeftAlignButton.Enabled = this.LayoutModeItem.Checked;
            this.RightAlignButton.Enabled = this.LayoutModeItem.Checked;
            this.BottomAlignButton.Enabled = this.LayoutModeItem.Checked;
            this.TopAlignButton.Enabled = this.LayoutModeItem.Checked;
            this.MiddleAlignButton.Enabled = this.LayoutModeItem.Checked;
            this.CenterAlignButton.Enabled = this.LayoutModeItem.Checked;
            this.BringToFrontButton.Enabled = this.LayoutModeItem.Checked;
            this.SendToBackButton.Enabled = this.LayoutModeItem.Checked;
        }

        /// <summary>
        /// Absolute and Relative only set the button's pushed state. Properties reloads the grid
        /// and combos for SelectedElement. Lock and Snap do nothing.
        /// </summary>
        private void OnElementToolbarClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Evaluate the Button property to determine which button was clicked.
            switch (e.Button.Tag.ToString())
            {
                case "Absolute":
                    this.AbsolutePositionButton.Pushed = true;
                    break;

                case "Relative":
                    this.AbsolutePositionButton.Pushed = false;
                    break;

                case "Properties":
                    this.SetPropertyGrid(this.SelectedElement);
                    break;

                case "Lock":
                case "Snap":
                    break;
            }
        }

        /// <summary>
        /// The toolbar and menu variants call the same Selection operations, so either entry point
        /// gives the same result.
        /// </summary>
        private void BringSelectionToFront(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.BringToFront();
        }
        private void SendSelectionToBack(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.SendToBack();
        }
        private void BringSelectionToFrontFromMenu(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.BringToFront();
        }
        private void SendSelectionToBackFromMenu(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.SendToBack();
        }
        /// <summary>
        /// The alignment handlers forward to the editor's current selection. Their buttons are
        /// enabled only while layout mode is on.
        /// </summary>
        private void AlignSelectionLeft(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.AlignLeft();
        }
        private void AlignSelectionRight(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.AlignRight();
        }
        private void AlignSelectionTop(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.AlignTop();
        }
        private void AlignSelectionBottom(object sender,EventArgs e)
        {
            this.htmlEditor.Selection.AlignBottom();
        }

        #endregion
    }
}
