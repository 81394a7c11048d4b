/*
 * Acts as the designer's toolbox service and passes selection questions to a Toolbox2.
 * AddToolboxItem is the only call that stores anything: it appends the item to an immutable
 * ToolboxItemCollection and then forwards it, with its category, to the Toolbox2. Every
 * GetToolboxItems overload returns that whole collection, whatever the category or host.
 * GetSelectedToolboxItem, SetCursor and SelectedToolboxItemUsed read or clear the Toolbox2
 * selection. Most other members do nothing or return null or false, and SetSelectedToolboxItem
 * throws NotSupportedException.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace IntraWebStudio 
{
    
    public class ToolboxService : IToolboxService
    {
        // Fields
        private ToolboxItemCollection toolboxItems;
        private Toolbox2 _toolbox;
        /// <summary>
        /// Types that the toolbox does not offer.
        /// </summary>
        private static Type[] types = new Type[0];

        public ToolboxService(Toolbox2 toolbox)
        {
            this.toolboxItems = new ToolboxItemCollection(new ToolboxItem[0]);
            this._toolbox = toolbox;
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host)
        {

        }

        void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host)
        {

        }
        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
        {
            return null;
        }

        ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject)
        {
            return null;
        }
        public object SerializeToolboxItem(ToolboxItem toolboxItem)
        {
            return null;
        }


        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category)
        {

        }

        void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem)
        {

        }

        /// <summary>
        /// Reports true only while the Toolbox2 has a selected tool.
        /// </summary>
        public bool SetCursor()
        {
            return _toolbox.IsToolSelected();
        }

        public void AddToolboxItem(ToolboxItem toolboxItem, string category)
        {
            string tn = toolboxItem.TypeName;
            // An item whose TypeName matches the full name of a listed type is dropped before it
            // is stored or shown. While the array is empty, no item is dropped.
            foreach(Type type in types)
                if (type.FullName == tn)
                        return;

            // The collection is rebuilt one slot larger: with 3 stored items, the array has length
            // 4 and the new item goes at index 3.
            ToolboxItem[] items = new ToolboxItem[this.toolboxItems.Count + 1];
            this.toolboxItems.CopyTo(items, 0);
            items[items.Length - 1] = toolboxItem;
            this.toolboxItems = new ToolboxItemCollection(items);

            // The item is forwarded only after the local collection is rebuilt, so both places
            // always hold the same items.
            _toolbox.AddToolboxItem(toolboxItem, category);
        }

        /// <summary>
        /// Unlike the public overload with a category, this interface form stores nothing.
        /// </summary>
        void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem)
        {
        }

        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host)
        {
        }

        void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format)
        {
        }

        public void RemoveCreator(string format, IDesignerHost host)
        {
        }

        void IToolboxService.RemoveCreator(string format)
        {
        }

        /// <summary>
        /// The category and host are ignored, so every item is returned whatever category is asked
        /// for.
        /// </summary>
        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host)
        {
            return toolboxItems;
        }

        ToolboxItemCollection IToolboxService.GetToolboxItems(string category)
        {
            return toolboxItems;
        }

        ToolboxItemCollection IToolboxService.GetToolboxItems(IDesignerHost host)
        {
            return toolboxItems;
        }

        ToolboxItemCollection IToolboxService.GetToolboxItems()
        {
            return toolboxItems;
        }

        public CategoryNameCollection CategoryNames
        {
            get
            {
                return null;
            }
        }

        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host)
        {
            return this._toolbox.GetSelectedToolboxItem();
        }

        ToolboxItem IToolboxService.GetSelectedToolboxItem()
        {
            return this._toolbox.GetSelectedToolboxItem();
        }

        public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
        {
            // Selecting a tool from code is refused. Selection only comes from the Toolbox2.
            throw new NotSupportedException();
        }

        public void Refresh()
        {

        }

        public bool IsSupported(object serializedObject, System.Collections.ICollection filterAttributes)
        {
            return false;
        }

        bool IToolboxService.IsSupported(object serializedObject, IDesignerHost host)
        {
            return false;
        }

        public void SelectedToolboxItemUsed()
        {
            // Once the designer has placed the selected tool, the selection is cleared, so each
            // pick creates one component.
            this._toolbox.Unselect();
        }

        public bool IsToolboxItem(object serializedObject, IDesignerHost host)
        {
            return false;
        }

        bool IToolboxService.IsToolboxItem(object serializedObject)
        {
            return false;
        }

        
        public string SelectedCategory
        {
            get { return null; }
            set { }
        }

        
        
    }




}
