// Stand-in for Comzept.Genesis.NetRix (an HTML editing control that wraps Internet Explorer, not served by any
// registry): the element model. The document is held as a small tree of elements and text parsed from the HTML
// text, so that the editor's own code works on real content; unchanged tags are written back as they were read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI.WebControls;
using Comzept.Genesis.NetRix.Events;

namespace Comzept.Genesis.NetRix.WebEditing.Elements
{
	public interface IElement
	{
		string TagName { get; }
		IElement GetParent();
		object GetAttribute(string name);
		void SetAttribute(string name, object value);
	}

	public class ElementCollection : ArrayList
	{
	}

	/// <summary>A piece of the document: text, raw markup (comments, scripts) or an element.</summary>
	public class HtmlNode
	{
		internal Element Parent;
		internal string Text;
		internal bool IsRaw;

		internal virtual void Write(StringBuilder sb) { sb.Append(Text); }
	}

	public class Element : HtmlNode, IElement
	{
		internal static readonly string[] VoidTags = { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "wbr", "frame" };

		private string tagName;
		internal readonly List<string[]> Attributes = new List<string[]>();
		internal readonly List<HtmlNode> Children = new List<HtmlNode>();
		internal string StartTag;   // the tag as read; null once an attribute changes
		internal string EndTag;     // the end tag as read, or null
		internal bool HasEnd;
		internal HtmlEditor Editor;
		internal Element Node;      // the element whose attributes this one reads and writes (itself, or the one a command wraps)

		public event DocumentEvent OnDblClick;

		public Element(string tagName) { this.tagName = tagName; HasEnd = !IsVoid(tagName); Node = this; }

		internal static bool IsVoid(string tag) { return Array.IndexOf(VoidTags, tag.ToLower()) >= 0; }

		[Browsable(false)]
		public string TagName { get { return tagName; } }

		public IElement GetParent() { return Parent != null && Parent.tagName != "#document" ? Parent : null; }

		public object GetAttribute(string name)
		{
			string[] a = Find(name);
			return a == null ? null : a[1];
		}

		public void SetAttribute(string name, object value)
		{
			if (Editor != null) Editor.BeginChange();
			string[] a = Find(name);
			if (a == null) Node.Attributes.Add(a = new string[] { name, null });
			a[1] = value == null ? null : value.ToString();
			Node.StartTag = null;
			if (Editor != null) Editor.EndChange();
		}

		internal void RemoveAttribute(string name)
		{
			string[] a = Find(name);
			if (a != null) { Attributes.Remove(a); StartTag = null; }
		}

		private string[] Find(string name)
		{
			foreach (string[] a in Node.Attributes)
				if (string.Compare(a[0], name, true) == 0) return a;
			return null;
		}

		protected string Attr(string name) { return (string)GetAttribute(name) ?? ""; }

		/// <summary>Acts as a double click of the user on the element.</summary>
		public void DoubleClick()
		{
			if (OnDblClick != null) OnDblClick(new DocumentEventArgs(this));
		}

		internal bool Is(string tag) { return string.Compare(tagName, tag, true) == 0; }

		internal override void Write(StringBuilder sb)
		{
			if (StartTag != null) sb.Append(StartTag);
			else
			{
				sb.Append('<').Append(tagName);
				foreach (string[] a in Attributes)
				{
					sb.Append(' ').Append(a[0]);
					if (a[1] != null) sb.Append("=\"").Append(a[1].Replace("\"", "&quot;")).Append('"');
				}
				sb.Append('>');
			}
			WriteInner(sb);
			if (HasEnd) sb.Append(EndTag ?? "</" + tagName + ">");
		}

		internal void WriteInner(StringBuilder sb)
		{
			foreach (HtmlNode n in Children) n.Write(sb);
		}

		internal string OuterHtml { get { StringBuilder sb = new StringBuilder(); Write(sb); return sb.ToString(); } }

		internal string InnerText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (HtmlNode n in Children)
					if (n is Element) sb.Append(((Element)n).InnerText);
					else if (!n.IsRaw) sb.Append(n.Text);
				return sb.ToString();
			}
		}

		internal void Insert(int index, HtmlNode n) { n.Parent = this; Children.Insert(index, n); }

		internal IEnumerable<Element> Descendants()
		{
			foreach (HtmlNode n in Children)
			{
				Element e = n as Element;
				if (e == null) continue;
				yield return e;
				foreach (Element d in e.Descendants()) yield return d;
			}
		}

		internal Element Ancestor(string tag)
		{
			for (Element e = this; e != null; e = e.Parent)
				if (e.Is(tag)) return e;
			return null;
		}

		internal static Element Create(string tag)
		{
			switch (tag.ToLower())
			{
				case "a": return new AnchorElement(tag);
				case "img": return new ImageElement(tag);
				case "table": return new TableElement(tag);
				case "iframe": return new IFrameElement(tag);
				case "frame": return new FrameElement(tag);
				default: return new Element(tag);
			}
		}
	}

	public class AnchorElement : Element
	{
		public AnchorElement(string tag) : base(tag) { }
		[Editor(typeof(Comzept.Genesis.NetRix.WebEditing.UIElements.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string href { get { return Attr("href"); } set { SetAttribute("href", value); } }
		public string target { get { return Attr("target"); } set { SetAttribute("target", value); } }
		public string name { get { return Attr("name"); } set { SetAttribute("name", value); } }
	}

	public class ImageElement : Element
	{
		public ImageElement(string tag) : base(tag) { }
		[Editor(typeof(Comzept.Genesis.NetRix.WebEditing.UIElements.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string src { get { return Attr("src"); } set { SetAttribute("src", value); } }
	}

	public class IFrameElement : Element
	{
		public IFrameElement(string tag) : base(tag) { }
		public string src { get { return Attr("src"); } set { SetAttribute("src", value); } }
	}

	public class FrameElement : Element
	{
		public FrameElement(string tag) : base(tag) { }
		public string src { get { return Attr("src"); } set { SetAttribute("src", value); } }
	}

	public class TableElement : Element
	{
		public TableElement(string tag) : base(tag) { }
		public int border { get { int b; int.TryParse(Attr("border"), out b); return b; } set { SetAttribute("border", value); } }
		public Unit width { get { return Unit.Parse(Attr("width")); } set { SetAttribute("width", value.ToString()); } }
		/// <summary>Whether the table's cells are being edited: a state of the editor, not written into the document.</summary>
		public bool ContentEditable { get; set; }
		[Browsable(false)]
		public TableFormatter TableFormatter { get { return new TableFormatter(Editor, this); } }
	}
}
