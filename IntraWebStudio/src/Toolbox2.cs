/*
 * Builds a toolbox view and tracks which category and tool the user has picked. The constructor
 * creates the view, a scrolling panel inside it, and a ToolboxService that calls back into this
 * object. Adding an item creates a category button the first time a category name appears, and
 * records which category each item belongs to. Clicking a category button stores it as the current
 * category and calls fill(). Pressing a tool's check box makes it the selected tool until Unselect
 * runs.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;

namespace IntraWebStudio
{
    public partial class Toolbox2
    {
        // Fields
        public ToolboxService ToolboxService;
        private IToolboxUser toolboxUser;
        /// <summary>
        /// The tool check box pressed most recently; null means no tool is selected.
        /// </summary>
        private CheckBox selectedCheckBox = null;
        /// <summary>
        /// Maps each category Button to its category name, so a lookup by name has to search the
        /// values.
        /// </summary>
        private Hashtable categories = new Hashtable();
        /// <summary>
        /// Maps each ToolboxItem to the name of its category.
        /// </summary>
        private Hashtable tools = new Hashtable();
        private Hashtable toolsByCheckBox = new Hashtable();
        private string currentCategory;
        private Control view;
        private ScrollableControl arrows;

        // Methods
        public Toolbox2(IToolboxUser toolboxUser)
        {
            this.toolboxUser = toolboxUser;
            this.ToolboxService = new ToolboxService(this);
            this.view = new Control();
            // The scrolling panel goes into the view first; category buttons added later dock to
            // the top above it.
            this.arrows = new ScrollableControl();
            this.arrows.Dock = DockStyle.Fill;
            this.arrows.AutoScroll = true;
            this.view.Controls.Add(this.arrows);
        }




        public bool IsToolSelected()
        {
            return (this.selectedCheckBox != null);
        }


        /// <summary>
        /// Orders objects by their string form in descending order: "b" sorts before "a" because y
        /// is compared with x.
        /// </summary>
        private class ReverseComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return y.ToString().CompareTo(x.ToString());
            }

        }


        public void AddToolboxItem(ToolboxItem toolboxItem, string category)
        {
            if (!this.ContainsCategory(category))
            {
                AddCategory(category);
            }
            // Hashtable.Add throws on a duplicate key, so an item that is added again is removed
            // first and then stored under its new category.
            if (this.tools.ContainsKey(toolboxItem))
            {
                this.tools.Remove(toolboxItem);
            }
            this.tools.Add(toolboxItem, category);
        }

        public ToolboxItem GetSelectedToolboxItem()
        {
            if (this.selectedCheckBox == null)
                return null;
            // Yields null if the selected check box has no entry in toolsByCheckBox.
            return (ToolboxItem)this.toolsByCheckBox[this.selectedCheckBox];
        }

        public void Unselect()
        {
            if (this.selectedCheckBox != null)
            {
                this.selectedCheckBox.Checked = false;
                this.selectedCheckBox = null;
            }
        }

        private bool ContainsCategory(string category)
        {
            // ContainsValue scans every entry, so each check grows with the number of categories.
            return categories.ContainsValue(category);
        }

        private void AddCategory(string category)
        {
            Button button = new Button();
            button.FlatStyle = FlatStyle.Standard;
            // Every category button shares one click handler, which uses the button's text as the
            // category name.
            button.Click += new EventHandler(button_Click);
            button.Text = category;
            button.Dock = DockStyle.Top;
            view.Controls.Add(button);
            categories.Add(button, category);
        }

        public Control View
        {
            get
            {
                return this.view;
            }
        }


        private void button_Click(object sender, EventArgs e)
        {
            string str = (sender as Button).Text;
            // Clicking the category that is already current does not call fill() again.
            if (str != currentCategory)
            {
                currentCategory = str;
                fill();
            }
        }

        private void tool_MouseDown(object sender, MouseEventArgs e)
        {
            // The earlier check box is unchecked before the pressed one replaces it. The pressed
            // box is stored but not set to Checked here.
            Unselect();
            selectedCheckBox = (CheckBox)sender;
        }
    }
}
