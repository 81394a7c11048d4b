/*
 * Presents an editor element's attributes as typed properties that a property grid can edit, with
 * categories and default values. No value is cached: every getter reads the attribute from the
 * wrapped element and parses it, and every setter writes its text form straight back. The private
 * helpers convert attribute text to enums or bools and back, and each parser falls back to a
 * default for text it does not know. IWSIterator2 adds a Display attribute handled the same way.
 */
using System;
using System.ComponentModel;
using Comzept.Genesis.NetRix.WebEditing.Elements;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	public delegate void EntityChangedHandler(object sender, EntityEventArgs e);

	public enum IWSIteratorType
	{
        Documents,
        Files,
        SubDirs,
        Search
	}

	public enum IWSIteratorDisplay
	{
        Bullets,
        Numbers,
        CommaSeparated,
        Table
	}

	public class IWSIterator
	{

        /// <summary>
        /// Matching ignores case, and both "toc" and "documents" give Documents; null, empty or
        /// unknown text also falls back to Documents, so "FILES" gives Files while "xyz" gives
        /// Documents.
        /// </summary>
        private IWSIteratorType str2iteratortype(string s)
        {
            if (s == null)
                s = "";

            switch (s.ToLower())
            {
                case "toc":
                    return IWSIteratorType.Documents;

                case "documents":
                    return IWSIteratorType.Documents;

                case "files":
                    return IWSIteratorType.Files;            

                case "subdirs":
                    return IWSIteratorType.SubDirs;

                case "search":
                    return IWSIteratorType.Search;
            }

            return IWSIteratorType.Documents;
        }

        /// <summary>
        /// Documents is written as "TOC" and every other value as its enum name, e.g. SubDirs
        /// becomes "SubDirs"; str2iteratortype reads both spellings back.
        /// </summary>
        private string iteratortype2str(IWSIteratorType type)
        {
            switch (type)
            {
                case IWSIteratorType.Documents:
                    return "TOC";
            }

            return type.ToString();
        }

        /// <summary>
        /// Only "true" in any case counts as true, so null, "1" or "yes" read as false; the setters
        /// write bool.ToString(), i.e. "True" or "False", which this reads back correctly.
        /// </summary>
        private bool str2bool(string s)
        {
            if (s == null)
                return false;
            return (s.ToLower() == "true");
        }

		/// <summary>
		/// Holds all of this object's state in its attributes; it is assigned by the constructor
		/// and is protected so IWSIterator2 can read and write Display on it.
		/// </summary>
		protected IElement FElem;

		[DefaultValue(IWSIteratorType.Documents), Category("Iterator")]
		public IWSIteratorType Type
		{
			// A missing Type attribute comes through as null and so reads as Documents, matching
			// the DefaultValue.
			get { return str2iteratortype(((string)(FElem.GetAttribute("Type")))); }
			set { FElem.SetAttribute("Type", iteratortype2str(value)); }
		}

		[DefaultValue(""), Category("Iterator")]
        public string Name
		{
			get { return ((string)(FElem.GetAttribute("Name"))); }
			set { FElem.SetAttribute("Name", value); }
		}

		[DefaultValue(""), Category("Advanced")]
		public string RegEx
		{
			get { return ((string)(FElem.GetAttribute("RegEx"))); }
			set { FElem.SetAttribute("RegEx", value); }
		}

		[DefaultValue(false), Category("Iterator")]
		public bool IncludeSubDirs
		{
			get { return str2bool(((string)(FElem.GetAttribute("IncludeSubDirs")))); }
			set { FElem.SetAttribute("IncludeSubDirs", value.ToString()); }
		}

		[DefaultValue(false), Category("Iterator")]
		public bool IncludeSelf
		{
			get { return str2bool(((string)(FElem.GetAttribute("IncludeSelf")))); }
			set { FElem.SetAttribute("IncludeSelf", value.ToString()); }
		}

		[DefaultValue(""), Category("Iterator")]
		public string BaseDir
		{
			get { return ((string)(FElem.GetAttribute("BaseDir"))); }
			set { FElem.SetAttribute("BaseDir", value); }
		}

		[DefaultValue(""), Category("Iterator")]
		public string FileName
		{
			get { return ((string)(FElem.GetAttribute("FileName"))); }
			set { FElem.SetAttribute("FileName", value); }
		}

		[DefaultValue(false), Category("Iterator")]
		public bool Reverse
		{
			get { return str2bool(((string)(FElem.GetAttribute("Reverse")))); }
			set { FElem.SetAttribute("Reverse", value.ToString()); }
		}	
		
		public IWSIterator(IElement Elem)
		{
			FElem = Elem;
		}	
	}

	public class IWSIterator2 : IWSIterator
	{
        /// <summary>
        /// Matching ignores case, and null or unknown text gives Bullets, matching Display's
        /// DefaultValue.
        /// </summary>
        private IWSIteratorDisplay str2iteratordisplay(string s)
        {
            if (s == null)
                s = "";

            switch (s.ToLower())
            {
                case "bullets":
                    return IWSIteratorDisplay.Bullets;

                case "numbers":
                    return IWSIteratorDisplay.Numbers;

                case "commaseparated":
                    return IWSIteratorDisplay.CommaSeparated;

                case "table":
                    return IWSIteratorDisplay.Table;
            }

            return IWSIteratorDisplay.Bullets;
        }

        /// <summary>
        /// The enum name is written as it is, e.g. "CommaSeparated", which the lowercase match in
        /// str2iteratordisplay reads back.
        /// </summary>
        private string iteratordisplay2str(IWSIteratorDisplay display)
        {
            return display.ToString();
        }

		[DefaultValue(IWSIteratorDisplay.Bullets), Category("Iterator")]
		public IWSIteratorDisplay Display
		{
			get { return str2iteratordisplay(((string)(FElem.GetAttribute("Display")))); }
			set { FElem.SetAttribute("Display", iteratordisplay2str(value)); }
		}

		public IWSIterator2(IElement Elem) : base (Elem)
		{
		}
	}
}
