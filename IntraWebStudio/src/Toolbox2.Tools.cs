using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IntraWebStudio
{
    public partial class Toolbox2
    {
        /// <summary>Shows the tools of the current category as check boxes; a double click places the tool.</summary>
        private void fill()
        {
            Unselect();
            this.arrows.Controls.Clear();
            this.toolsByCheckBox.Clear();
            ArrayList items = new ArrayList();
            foreach (DictionaryEntry entry in this.tools)
            {
                // The tools table maps each ToolboxItem to its category name.
                if ((string)entry.Value == this.currentCategory)
                    items.Add(entry.Key);
            }
            // Docked to the top, the last added check box stands highest: add in descending order.
            items.Sort(new ReverseComparer());
            foreach (ToolboxItem item in items)
            {
                CheckBox tool = new CheckBox();
                tool.Appearance = Appearance.Button;
                tool.Text = item.DisplayName;
                tool.Image = item.Bitmap;
                tool.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                tool.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                tool.Dock = DockStyle.Top;
                tool.MouseDown += new MouseEventHandler(tool_MouseDown);
                // Both handlers receive every mouse press. tool_DoubleClick acts only when the
                // click count is above one.
                tool.MouseDown += new MouseEventHandler(tool_DoubleClick);
                this.toolsByCheckBox.Add(tool, item);
                this.arrows.Controls.Add(tool);
            }
        }

        private void tool_DoubleClick(object sender, MouseEventArgs e)
        {
            // A second press within the double-click time gives Clicks of 2. Only then, and only
            // with a toolbox user attached, is the tool placed and marked as used.
            if (e.Clicks > 1 && this.toolboxUser != null)
            {
                ToolboxItem item = (ToolboxItem)this.toolsByCheckBox[sender];
                this.toolboxUser.ToolPicked(item);
                this.ToolboxService.SelectedToolboxItemUsed();
            }
        }
    }
}
