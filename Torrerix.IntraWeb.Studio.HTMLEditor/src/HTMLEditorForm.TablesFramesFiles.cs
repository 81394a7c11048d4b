/*
 * Handles the HTML editor form's commands for tables, the status bar element path, frames, files,
 * printing and saving. Each handler checks a precondition and then hands the work to the editor
 * control, a table formatter, the frame set or the data provider. The status bar's owner-draw
 * handler builds a clickable path of the selected elements, and clicking a link passes that
 * element to the property grid. The frame handlers work through FrameSet.GetActiveFrame, so they
 * expect a frameset document to be loaded. Saving takes the HTML from the source tab when that tab
 * is selected and from the designer otherwise, and it clears IsDirty only after the provider has
 * saved.
 */
using Comzept.Genesis.NetRix;
using Comzept.Genesis.NetRix.Events;
using Comzept.Genesis.NetRix.WebEditing.Behaviors;
using Comzept.Genesis.NetRix.WebEditing.Documents;
using Comzept.Genesis.NetRix.WebEditing.Elements;
using Comzept.Genesis.NetRix.WebEditing.Formatting;
using Comzept.Genesis.NetRix.WebEditing.Rendering;
using Comzept.Genesis.NetRix.WebEditing.Rendering.Gdi;
using Comzept.Genesis.NetRix.WebEditing.Rendering.Win32;
using QWhale.Editor;
using QWhale.Syntax;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;
using System.IO;
using System.Xml;   
using System.Drawing.Design;
using System.Windows.Forms;
using Torrerix.Base;
using FrameWindow = Comzept.Genesis.NetRix.WebEditing.Documents.HtmlFrameSet.FrameWindow;
namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
    public partial class HTMLEditorForm : Torrerix.Base.FormTemplate
    {
        #region TableControl Events
        /// <summary>
        /// Every table command uses the same guard: while SelectedTable is null it only shows a
        /// message. Merging and splitting then go through the editor's own TableFormatter, so
        /// SelectedTable serves only as the guard here.
        /// </summary>
        private void MergeTableRight(object sender, System.EventArgs e)
        {
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            htmlEditor.TableFormatter.MergeRight();
        }
        private void SplitTableHorizontal(object sender, System.EventArgs e)
        {
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            htmlEditor.TableFormatter.SplitHorizontal();
        }
        private void DeleteTableRow(object sender, System.EventArgs e)
        {
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            // Row and column edits go through the selected table's own formatter rather than the
            // editor's.
            SelectedTable.TableFormatter.DeleteTableRow();
        }
        private void DeleteTableColumn(object sender, System.EventArgs e)
        {
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            SelectedTable.TableFormatter.DeleteTableColumn();
        }
        private void InsertTableRow(object sender, System.EventArgs e)
        {
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            SelectedTable.TableFormatter.InsertTableRow();
        }
        private void InsertTableColumn(object sender, System.EventArgs e)
        {      
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            SelectedTable.TableFormatter.InsertTableColumn();
        }
        private void MergeTableCells(object sender, System.EventArgs e)
        {
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            htmlEditor.TableFormatter.MergeCells();
        }
        private void MergeTableLeft(object sender, System.EventArgs e)
        {
            if (SelectedTable == null)
            {
                MessageBox.Show("Select table first");
                return;
            }
            htmlEditor.TableFormatter.MergeLeft();
        }

        #endregion

        /// <summary>
        /// Positions the element-path label over ElementPathPanel. The left edge starts at 4 and
        /// adds the width of each panel before it, so with preceding widths 100 and 150 the label
        /// starts at x = 254. If the panel is not in the collection, IndexOf gives -1, the loop
        /// does not run and the label sits at x = 4.
        /// </summary>
        private void DrawStatusBarItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
        {
            if (SelectedElements == null)
                return;
            int curX;
            int idx = EditorStatusBar.Panels.IndexOf(ElementPathPanel);
            curX = 4;
            for (int i = 0; i < idx; i++)
                curX += EditorStatusBar.Panels[i].Width;

            Graphics g;
            Font f;
            g = sbdevent.Graphics;
            f = EditorStatusBar.Font;
            // the links are made again only for another selection: replacing them repaints the bar
            if (EditorStatusBar.Controls.Count > 0 && EditorStatusBar.Controls[0].Tag == SelectedElements)
                return;
            // Removes the previous path label before building the one for the current selection.
            EditorStatusBar.Controls.Clear();

            LinkLabel ll = new LinkLabel();
            // The selection collection is stored in Tag so that the check above can compare it by
            // reference on the next paint.
            ll.Tag = SelectedElements;
            ll.LinkClicked += new LinkLabelLinkClickedEventHandler(OnTagLinkClicked);
            int linkStart = 0;
            // Shows at most six elements, walking from index min(6, Count) - 1 down to 0, so the
            // element at index 0 is written last.
            for (int i = Math.Min(6, SelectedElements.Count)-1; i >= 0; i--)
            {
                IElement element = (IElement)SelectedElements[i];  
                // Each entry has the form "< /tag >". The tag name starts 3 characters into the
                // entry, and the entry is the tag length plus 5 characters long. With TD then
                // TABLE, "< /TD >" gets a link at offset 3 with length 2 and linkStart becomes 7.
                // "< /TABLE >" then gets its link at offset 10 with length 5.
                ll.Text = ll.Text + string.Format("< /{0} >", element.TagName);
                ll.Links.Add(linkStart + 3, element.TagName.Length, element);
                linkStart += element.TagName.Length + 5;
            }
            ll.Font = f;
            ll.Location = new Point(curX, 4);
            // Width and height are the measured text size rounded up, so the label is large enough
            // to show the whole path.
            int width = (int)System.Math.Ceiling(g.MeasureString(ll.Text, f).Width);
            int height = (int)System.Math.Ceiling(g.MeasureString(ll.Text, f).Height);
            ll.Size = new Size(width, height);
            
            EditorStatusBar.Controls.Add(ll);
        }

        #region Status Bar Events

        /// <summary>
        /// LinkData is the element that was attached to the link when the path label was built.
        /// </summary>
        private void OnTagLinkClicked(object sender, LinkLabelLinkClickedEventArgs evt)
        {
            IElement element = (IElement)evt.Link.LinkData;
            StatusLabel.Text = element.TagName;
            SetPropertyGrid(element);
        }
        private void OnStatusPanelClick(object sender, StatusBarPanelClickEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Inserts an iframe only after a file has been chosen and points its src at that file's
        /// path. The double-click handler attached here lets the user open that source for editing.
        /// </summary>
        private void InsertIFrame(object sender, System.EventArgs e)
        {
            if (this.ImportOpenDialog.ShowDialog() == DialogResult.OK)
            {
                IFrameElement ifr = (IFrameElement)htmlEditor.Document.InsertIFrame();
                ifr.src = ImportOpenDialog.FileName;
                ifr.OnDblClick += new Comzept.Genesis.NetRix.Events.DocumentEvent(OnFrameDoubleClick);
            }            
        }

        /// <summary>
        /// Reads src from either an IFrameElement or a FrameElement. For any other source element
        /// the url stays empty.
        /// </summary>
        private void OnFrameDoubleClick(Comzept.Genesis.NetRix.Events.DocumentEventArgs eventArgs)
        {
            string url = String.Empty;
            if (eventArgs.SrcElement is IFrameElement)
                url = ((IFrameElement)eventArgs.SrcElement).src;
            if (eventArgs.SrcElement is FrameElement)
                url = ((FrameElement)eventArgs.SrcElement).src;

            // Only a Yes answer replaces the current document by loading the frame's source into
            // the editor.
            if (
                MessageBox.Show("Do you want to edit frame [" + url + "]?",
                                "Edit IFrame Source?", 
                                MessageBoxButtons.YesNo) 
                == DialogResult.Yes)

                htmlEditor.LoadUrl(url);
        }

        /// <summary>
        /// Shows nothing when no frame is active.
        /// </summary>
        private void ShowActiveFrameInfo(object sender, System.EventArgs e)
        {
            FrameWindow fw = FrameSet.GetActiveFrame();
            if (fw != null)
                MessageBox.Show(fw.FrameName + " content is " + fw.GetBodyContent());
        }

        private void ShowFrameDirtyState(object sender, System.EventArgs e)
        {
            // Builds one line per frame with its name and whether it has been modified, then shows
            // them all in a single message.
            if (FrameSet != null && FrameSet.FrameCollection != null)
            {
                string formInfo = @"All Frames Info" + Environment.NewLine;
                foreach (FrameWindow frm in FrameSet.FrameCollection)
                    formInfo += frm.FrameName + (frm.IsDirty ? " is modified" : " is not modified") + Environment.NewLine;

                MessageBox.Show(formInfo);
            }
        }

        /// <summary>
        /// Makes the frame menu entries visible and rebuilds the submenu on every opening, so the
        /// disabled first item always names the frame that is active now. The "-" item is a
        /// separator. The menu is shown inside the editor at the location given by the event.
        /// </summary>
        private void ShowFramesContextMenu(object sender, ShowContextMenuEventArgs eventArgs)
        {
            ContextFrameSeparator.Visible = true;
            ContextFrameItem.Visible = true;

            FrameWindow fw = FrameSet.GetActiveFrame();
            MenuItem item = new MenuItem("Frame Edit Mode is Active on: " + fw.FrameName);
            item.Enabled = false;
            ContextFrameItem.MenuItems.Clear();
            ContextFrameItem.MenuItems.Add(item);
            ContextFrameItem.MenuItems.Add(new MenuItem("-"));
            ContextFrameItem.MenuItems.Add(new MenuItem("Save Active Frame Content", new EventHandler(SaveActiveFrame)));
            // This item is recreated each time the menu opens, so its check mark starts cleared
            // and the first click sets ContentEditable to true.
            ContextFrameItem.MenuItems.Add(new MenuItem("ContentEditable Active", new EventHandler(ToggleContentEditable)));
            ContextFrameItem.MenuItems.Add(new MenuItem("Show Raw Content", new EventHandler(ShowActiveFrameBody))); 

            this.EditorContextMenu.Show(this.htmlEditor, eventArgs.Location);
        }

        private void SaveActiveFrame(object sender, EventArgs e)
        {
            FrameWindow fw = FrameSet.GetActiveFrame();
            // The frame's raw content is written back only after the user confirms.
            DialogResult dr = MessageBox.Show("Save content of frame : " + fw.FrameName + " to src ?", "Confirm Save content", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
                fw.SaveRawContent();
        }

        /// <summary>
        /// Flips the clicked item's check mark and copies the new state to the active frame's
        /// ContentEditable.
        /// </summary>
        private void ToggleContentEditable(object sender, EventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            item.Checked = !item.Checked;
            FrameWindow fw = FrameSet.GetActiveFrame();
            fw.ContentEditable = item.Checked;
        }

        private void ShowActiveFrameBody(object sender, EventArgs e)
        {
            FrameWindow fw = FrameSet.GetActiveFrame();
            MessageBox.Show(fw.GetBodyContent());
        }


        /// <summary>
        /// Enables the modified-frames menu item, then visits every frame in the frame set. The
        /// active frame has all its behaviors removed, and every other frame gets EditorStateHolder
        /// added. Frames are matched to the active frame by FrameName, so any frame sharing the
        /// active frame's name is treated as active too.
        /// </summary>
        private void UpdateFrameBehaviors(FrameEventArgs eventArgs)
        {
            ModifiedFramesItem.Enabled = true;

            IEnumerator enumerator = FrameSet.FrameCollection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                FrameWindow fw = (FrameWindow)enumerator.Current;
                if (fw.FrameName == FrameSet.GetActiveFrame().FrameName)
                {
                    fw.RemoveAllBehaviors();
                }
                else
                {
                    fw.AddBehavior(EditorStateHolder);
                }
            }
           
        }

        /// <summary>
        /// Opens the structure editor on the current frameset's structure. When the user confirms,
        /// the edited structure is loaded as the new document with an empty second argument.
        /// Without a frame set it does nothing.
        /// </summary>
        private void EditFrameStructure(object sender, System.EventArgs e)
        {
            if (this.FrameSet == null)
                return;

            FrameEditor fe = new FrameEditor();
            fe.SetStructure(FrameSet.GetFrameStructure());
            if (fe.ShowDialog() == DialogResult.OK)
            {
                LoadDocument(fe.GetStructure(), "");
            }
        }

        private void CloseForm(object sender, System.EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// <para>Subroutine to load a file into the HtmlEditor</para>
        /// </summary>
        /// <param name="sender">An 'Object' indicating the event sender</param>
        /// <param name="e">An 'EventArgs' encapsulating the click event data</param>
        private void OpenFile(object sender, System.EventArgs e)
        {
            // The chosen path is loaded only if the file exists.
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = openFileDialog.FileName;
                if (System.IO.File.Exists(fileName))
                    htmlEditor.LoadUrl(this.openFileDialog.FileName);
            }
        }
        private void ResetDocument(object sender, System.EventArgs e)
        {
            LoadDocument("", "");
        }

        /// <summary>
        /// Clears the document first, then releases the first toolbar button and turns design mode
        /// off.
        /// </summary>
        private void ExitDesignMode(object sender, System.EventArgs e)
        {
            this.ResetDocument(sender, e);
            this.MainToolBar.Buttons[0].Pushed = false;
            this.htmlEditor.DesignModeEnabled = false;
        }
        /// <summary>
        /// <para>Subroutine to print the document immediately</para>
        /// </summary>
        /// <param name="sender">An 'Object' indicating the event sender</param>
        /// <param name="e">An 'EventArgs' encapsulating the click event data</param>
        private void PrintNow(object sender, EventArgs e)
        {
            htmlEditor.PrintImmediately();
        }
        /// <summary>
        /// <para>Subroutine to print preview:  no message box</para>
        /// </summary>
        /// <param name="sender">An 'Object' indicating the event sender</param>
        /// <param name="e">An 'EventArgs' encapsulating the click event data</param>
        private void PrintWithPreview(object sender, EventArgs e)
        {
            htmlEditor.PrintWithPreview();
        }
        /// <summary>
        /// <para>Subroutine to show the print page setup:  no message box</para>
        /// </summary>
        /// <param name="sender">An 'Object' indicating the event sender</param>
        /// <param name="e">An 'EventArgs' encapsulating the click event data</param>
        private void ShowPageSetup(object sender, EventArgs e)
        {
            htmlEditor.PrintPageSetup();
        }
        /// <summary>
        /// <para>Subroutine to show the dialog select template path for print preview</para>
        /// </summary>
        /// <param name="sender">An 'Object' indicating the event sender</param>
        /// <param name="e">An 'EventArgs' encapsulating the click event data</param>
        private void PrintWithTemplate(object sender, EventArgs e)
        {
            // A new PrintDocument is created only to read the default printer's name, which is
            // passed to the template dialog. Every branch of the loop ends with break, so the body
            // runs once. After page setup the dialog appears again through the recursive call.
            PrintDocument prnDoc = new PrintDocument();
            string printerName = prnDoc.PrinterSettings.PrinterName;

            while (true)
            {
                PrinterTemplates prntTemp = new PrinterTemplates();
                prntTemp.PrinterName = printerName;
                DialogResult res = prntTemp.ShowDialog();
                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    string filename = prntTemp.TemplatePath;

                    // OK with a template path that does not exist closes the dialog without
                    // printing.
                    if (File.Exists(filename))
                        htmlEditor.PrintWithPreview(filename);

                    break;
                }
                else if (res == System.Windows.Forms.DialogResult.Abort)
                {
                    // An Abort result from the template dialog is taken as a request for page
                    // setup before the dialog is shown again.
                    htmlEditor.PrintPageSetup();
                    this.PrintWithTemplate(sender, e);
                    break;
                }
                else
                {
                    // Cancelled
                    break;
                }
            }
        }
        /// <summary>
        /// <para>Subroutine to Save the content to the specified provider</para>
        /// </summary>
        /// <param name="sender">An 'Object' indicating the event sender</param>
        /// <param name="e">An 'EventArgs' encapsulating the click event data</param>
        private void SaveDocument(object sender, System.EventArgs e)
        {
            // Disables the form and shows the wait cursor while saving. The inner finally restores
            // both even when saving throws. The outer catch wraps any failure with the prefix "On
            // Save : ", keeps the original as the inner exception and passes it to the provider.
            try
            {
                this.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents(); // Make sure the cursor is displayed changed so that the user can see the action is in progress
                try
                {
                string htmlString;
                if (this.mainTabs.SelectedIndex == 1) // Raw Html View is selected, save the source editor's content
                    htmlString = this.sourceEditor.Text;
                else
                    htmlString = DecodeIterators(htmlEditor.GetRawHtml());
                dataProvider.Save(htmlString);
                // Title and summary are handed to the provider after the content is saved, and
                // only when the provider uses a summary page.
                if(dataProvider.ShouldShowSummaryPage())
                {
                    dataProvider.SetTitle(this.titleTextBox.Text);
                    dataProvider.SetSummary(this.summaryTextBox.Text);
                }
                // Reached only when every provider call above has succeeded, so a failed save
                // leaves the document marked as modified.
                IsDirty = false;
                }
                finally
                {
                    this.Enabled = true;
                    this.Cursor = Cursors.Default;
                }
            }
            catch(Exception ex)
            {
                dataProvider.HandleException(new Exception("On Save : " + ex.Message, ex));
            }
        }
        /// <summary>
        /// FileMode.Create creates the file or overwrites an existing one, and the editor then
        /// writes its HTML using the given formatter options.
        /// </summary>
        private void SaveFormattedHtml(string filePath, HtmlFormatterOptions opts)
        {
            FileStream stream = new FileStream(filePath, FileMode.Create);
                htmlEditor.SaveFormattedHtml(stream, opts);
            stream.Close();
        }

        #region SourceEditorSupport
        /// <summary>
        /// Fills the source editor from the designer and switches to tab index 1, the index
        /// SaveDocument treats as the raw HTML view.
        /// </summary>
        private void ShowSourceView(object sender, EventArgs e)
        {
            this.sourceEditor.Text = DecodeIterators(htmlEditor.GetRawHtml());
            this.mainTabs.SelectedIndex = 1;
        }
        /// <summary>
        /// Any change sets both IsSaving and IsDirty.
        /// </summary>
        private void MarkChanged(object sender, System.EventArgs e)
        {
            this.IsSaving = true;
            this.IsDirty = true;
        }
        #endregion
    }
}
