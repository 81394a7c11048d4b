/*
 * Keeps string-valued entries sorted by value and finds them by value, key or position with linear
 * scans that compare ToString forms. The list and combo box fill methods add values in that stored
 * order, so a control's item index matches GetIDByIndex and GetIndexByValue.
 */
namespace Torrerix.IntraWeb.Studio
{
    using System.Windows.Forms;
    using System.Collections;
    using System.Collections.Specialized;

    public class IWSStringDictionary : ListDictionary
    {
        /// <summary>
        /// True when some key's string form matches AKey's, because GetValueByKey returns null only
        /// when no match is found.
        /// </summary>
        public bool ContainsKey(string AKey)
        {
            return GetValueByKey(AKey) != null;
        }

        /// <summary>
        /// Returns the position of the first entry whose value matches, or -1, so it lines up with
        /// items added by AddToListBox or AddToComboBox.
        /// </summary>
        public int GetIndexByValue(string AValue)
        {
        	int lIndex;
        	
        	lIndex = 0;
        	foreach (DictionaryEntry lDE in this)
        	{
        		if (lDE.Value.ToString() == AValue)
        		{
        			return lIndex;
        		}
        		lIndex++;
        	}
        	return -1;
        }
        
        /// <summary>
        /// Keys must parse as integers, or int.Parse throws FormatException; -1 means no value
        /// matched.
        /// </summary>
        public int GetIDByValue(string AValue)
        {
            foreach (DictionaryEntry lDE in this)
            {
                if (lDE.Value.ToString() == AValue)
                return int.Parse(lDE.Key.ToString());
            }
            return -1;
        }
        
        public object GetKeyByValue(string AValue)
        {
            foreach (DictionaryEntry lDE in this)
            {
                if (lDE.Value.ToString() == AValue)
                return lDE.Key;
            }
            return null;
        }
        
        public string GetValueByKey(object AKey)
        {
            foreach (DictionaryEntry lDE in this)
            {
                if (lDE.Key.ToString() == AKey.ToString())
                return lDE.Value.ToString();
            }
            return null;
        }       
             
        /// <summary>
        /// Counts AIndex down once per entry; an index past the end, or a negative one, never
        /// reaches zero and gives -1.
        /// </summary>
        public int GetIDByIndex(int AIndex)
        {
            foreach (DictionaryEntry lDE in this)
            {
                if (AIndex == 0)
                return int.Parse(lDE.Key.ToString());
                AIndex--;
            }
            return -1;
        }
        
        public void AddToListBox(ListBox AListbox)
        {
            AListbox.Items.Clear();
            foreach (DictionaryEntry DE in this)
            {
                AListbox.Items.Add(DE.Value.ToString());
            }
        }

        public void AddToComboBox(ComboBox AComboBox)
        {
            AComboBox.Items.Clear();
            foreach (DictionaryEntry DE in this)
            {
            	AComboBox.Items.Add(DE.Value.ToString());
            }
        }
        
        /// <summary>
        /// Hides ListDictionary.Add to keep entries in ascending value order: it copies all entries
        /// out, clears, and re-adds them, putting the new pair before the first value that compares
        /// greater. For example, adding "Charlie" to "Beta","Delta" gives "Beta","Charlie","Delta".
        /// A key already present makes base.Add throw ArgumentException.
        /// </summary>
        public new void Add(object key, object value)
        {
        	ListDictionary lTemp;
        	bool lAdded;
        	
        	lAdded = false;
        	lTemp = new ListDictionary();
        	
        	foreach (DictionaryEntry lDE in this)
        	{
        		lTemp.Add(lDE.Key, lDE.Value);
        	}
        	this.Clear();	
        	foreach (DictionaryEntry lDE in lTemp)
        	{
        		if (!lAdded && lDE.Value.ToString().CompareTo(value.ToString()) > 0)
        		{
        			base.Add(key, value);
        			lAdded = true;
        		}
        		base.Add(lDE.Key, lDE.Value);
        	}
        	// Reached on an empty dictionary or when no existing value is greater, so the new pair
        	// goes last.
        	if (!lAdded)
        	{
        		base.Add(key, value);
        	}        	
        }
    }
}
