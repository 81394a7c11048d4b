// Stand-in for Comzept.Genesis.NetRix (an HTML editing control that wraps Internet Explorer, not served by any
// registry): the document, selection, document properties, table and spelling services of the control, working
// on the element tree that the control holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using Comzept.Genesis.NetRix.NetRixSpell;
using Comzept.Genesis.NetRix.WebEditing.Elements;
using Comzept.Genesis.NetRix.WebEditing.Exceptions;
using Comzept.Genesis.NetRix.WebEditing.Parser;

namespace Comzept.Genesis.NetRix.WebEditing
{
	public class HtmlDocument
	{
		private readonly HtmlEditor ed;
		internal HtmlDocument(HtmlEditor editor) { ed = editor; }

		private Element Insert(string tag)
		{
			Element e = Element.Create(tag);
			e.Editor = ed;
			ed.BeginChange();
			ed.Selection.InsertAtCaret(new List<HtmlNode> { e });
			ed.Selection.Select(e, false);
			ed.EndChange();
			return e;
		}

		/// <summary>Inserts a link; a selected image goes inside it.</summary>
		public IElement InsertHyperlink()
		{
			Element sel = ed.Selection.Items.Count > 0 ? ed.Selection.Items[0] : null;
			if (sel == null || !sel.Is("img")) return Insert("a");
			ed.BeginChange();
			Element a = Element.Create("a");
			a.Editor = ed;
			sel.Parent.Insert(sel.Parent.Children.IndexOf(sel), a);
			sel.Parent.Children.Remove(sel);
			a.Insert(0, sel);
			ed.Selection.Select(a, false);
			ed.EndChange();
			return a;
		}

		public IElement InsertImage() { return Insert("img"); }
		public void InsertHorizontalRule() { Insert("hr"); }
		public IElement InsertIFrame() { return Insert("iframe"); }

		/// <summary>Inserts a table of rows x cols empty cells; a non-empty id is given to the table.</summary>
		public IElement InsertTable(int rows, int cols, string id)
		{
			StringBuilder sb = new StringBuilder("<table>");
			for (int r = 0; r < rows; r++)
			{
				sb.Append("<tr>");
				for (int c = 0; c < cols; c++) sb.Append("<td></td>");
				sb.Append("</tr>");
			}
			sb.Append("</table>");
			ed.BeginChange();
			InsertHtml(sb.ToString());
			Element table = ed.Selection.Items[0];
			if (!string.IsNullOrEmpty(id)) table.SetAttribute("id", id);
			ed.EndChange();
			return table;
		}

		public void InsertHtml(string html) { InsertHtml(html, true); }

		/// <summary>Inserts the markup at the caret; with select, the last element inserted becomes the selection.</summary>
		public void InsertHtml(string html, bool select)
		{
			Element temp = new Element("#document");
			HtmlParser.Parse(html, temp, ed);
			List<HtmlNode> nodes = new List<HtmlNode>(temp.Children);
			ed.BeginChange();
			ed.Selection.InsertAtCaret(nodes);
			Element last = null;
			foreach (HtmlNode n in nodes) if (n is Element) last = (Element)n;
			if (select && last != null)
			{
				HtmlNode caretNode = nodes[nodes.Count - 1];
				ed.Selection.Select(last, false);
				ed.Selection.CaretParent = caretNode.Parent;
				ed.Selection.CaretIndex = caretNode.Parent.Children.IndexOf(caretNode) + 1;
			}
			ed.EndChange();
		}

		public void SetActiveElement(IElement element, bool scrollIntoView)
		{
			Element e = element as Element;
			if (e == null || !ed.Selection.InDocument(e))
				throw new SelectionNotPossibleException("The element is not part of the document.");
			ed.Selection.Select(e, ed.MultipleSelectionEnabled);
		}
	}

	public class Selection
	{
		private readonly HtmlEditor ed;
		internal readonly List<Element> Items = new List<Element>();
		internal Element CaretParent;
		internal int CaretIndex;

		internal Selection(HtmlEditor editor) { ed = editor; }

		public IElement Element { get { return Items.Count > 0 ? Items[0] : null; } }

		internal bool InDocument(Element e)
		{
			while (e.Parent != null) e = e.Parent;
			return e == ed.Root;
		}

		private Element Body
		{
			get
			{
				foreach (Element e in ed.Root.Descendants()) if (e.Is("body")) return e;
				return ed.Root;
			}
		}

		internal void Select(Element e, bool add)
		{
			TableElement oldTable = Items.Count > 0 ? Items[0].Ancestor("table") as TableElement : null;
			if (!add) Items.Clear();
			if (e != null && !Items.Contains(e)) Items.Add(e);
			if (e != null)
			{
				bool inside = e.HasEnd && (e.Is("body") || e.Is("td") || e.Is("th"));
				CaretParent = inside ? e : e.Parent;
				CaretIndex = inside ? e.Children.Count : e.Parent.Children.IndexOf(e) + 1;
			}
			TableElement newTable = Items.Count > 0 ? Items[0].Ancestor("table") as TableElement : null;
			ElementCollection selected = new ElementCollection();
			selected.AddRange(Items);
			ed.OnSelectionChanged(selected, oldTable, newTable);
		}

		internal void InsertAtCaret(List<HtmlNode> nodes)
		{
			if (CaretParent == null || !InDocument(CaretParent) || CaretIndex > CaretParent.Children.Count)
			{
				CaretParent = Body;
				CaretIndex = CaretParent.Children.Count;
			}
			foreach (HtmlNode n in nodes) CaretParent.Insert(CaretIndex++, n);
		}

		public void RemoveHyperlink()
		{
			Element a = Items.Count > 0 ? Items[0].Ancestor("a") : null;
			if (a == null || a.Parent == null) return;
			ed.BeginChange();
			int i = a.Parent.Children.IndexOf(a);
			foreach (HtmlNode n in a.Children.ToArray()) a.Parent.Insert(i++, n);
			a.Parent.Children.Remove(a);
			Select(null, false);
			ed.EndChange();
		}

		public void ClearSelection() { Select(null, false); }

		public string GetOuterHtml() { return Items.Count > 0 ? Items[0].OuterHtml : ""; }

		public void SetOuterHtml(string html)
		{
			if (Items.Count == 0) return;
			Element e = Items[0];
			ed.BeginChange();
			CaretParent = e.Parent;
			CaretIndex = e.Parent.Children.IndexOf(e);
			e.Parent.Children.Remove(e);
			Items.Clear();
			ed.Document.InsertHtml(html);
			ed.EndChange();
		}

		public ElementCollection GetParentHierarchy(IElement element)
		{
			ElementCollection list = new ElementCollection();
			for (IElement e = element; e != null; e = e.GetParent()) list.Add(e);
			return list;
		}

		public ElementCollection GetChildHierarchy(IElement element)
		{
			ElementCollection list = new ElementCollection();
			Element el = element as Element;
			if (el != null)
				foreach (HtmlNode n in el.Children) if (n is Element) list.Add(n);
			return list;
		}

		#region Positioned elements (style left, top, width, height, z-index in pixels)
		private static int Css(Element e, string name)
		{
			Match m = Regex.Match((string)e.GetAttribute("style") ?? "", "(?:^|;)\\s*" + name + "\\s*:\\s*(-?\\d+)", RegexOptions.IgnoreCase);
			return m.Success ? int.Parse(m.Groups[1].Value) : 0;
		}

		private static void SetCss(Element e, string name, string value)
		{
			string style = Regex.Replace((string)e.GetAttribute("style") ?? "", "(?:^|;)\\s*" + name + "\\s*:[^;]*", "", RegexOptions.IgnoreCase).Trim(' ', ';');
			e.SetAttribute("style", (style == "" ? "" : style + "; ") + name + ": " + value);
		}

		private void ForOthers(string name, Func<Element, Element, int> value)
		{
			if (Items.Count < 2) return;
			ed.BeginChange();
			for (int i = 1; i < Items.Count; i++) SetCss(Items[i], name, value(Items[0], Items[i]) + "px");
			ed.EndChange();
		}

		public void AlignLeft() { ForOthers("left", (p, e) => Css(p, "left")); }
		public void AlignRight() { ForOthers("left", (p, e) => Css(p, "left") + Css(p, "width") - Css(e, "width")); }
		public void AlignTop() { ForOthers("top", (p, e) => Css(p, "top")); }
		public void AlignBottom() { ForOthers("top", (p, e) => Css(p, "top") + Css(p, "height") - Css(e, "height")); }
		public void AlignVerticalCenter() { ForOthers("top", (p, e) => Css(p, "top") + (Css(p, "height") - Css(e, "height")) / 2); }
		public void AlignHorizontalCenter() { ForOthers("left", (p, e) => Css(p, "left") + (Css(p, "width") - Css(e, "width")) / 2); }

		private void SetZ(bool front)
		{
			int z = 0;
			foreach (Element e in ed.Root.Descendants())
				z = front ? Math.Max(z, Css(e, "z-index")) : Math.Min(z, Css(e, "z-index"));
			ed.BeginChange();
			foreach (Element e in Items) SetCss(e, "z-index", (front ? z + 1 : z - 1).ToString());
			ed.EndChange();
		}

		public void BringToFront() { SetZ(true); }
		public void SendToBack() { SetZ(false); }
		#endregion
	}

	public class DocumentProperties
	{
		private readonly HtmlEditor ed;
		internal DocumentProperties(HtmlEditor editor) { ed = editor; }

		public ElementCollection GetElementCollection(string tagName)
		{
			ElementCollection list = new ElementCollection();
			foreach (Element e in ed.Root.Descendants()) if (e.Is(tagName)) list.Add(e);
			return list;
		}

		/// <summary>The meta tags that have a name, as name to content.</summary>
		public IDictionary NamedMetaTags
		{
			get
			{
				OrderedDictionary tags = new OrderedDictionary();
				foreach (Element e in GetElementCollection("meta"))
					if (e.GetAttribute("name") != null) tags[(string)e.GetAttribute("name")] = (string)e.GetAttribute("content") ?? "";
				return tags;
			}
			set
			{
				ed.BeginChange();
				foreach (Element e in GetElementCollection("meta"))
					if (e.GetAttribute("name") != null) e.Parent.Children.Remove(e);
				ElementCollection heads = GetElementCollection("head");
				Element head = heads.Count > 0 ? (Element)heads[0] : ed.Root;
				int i = 0;
				foreach (DictionaryEntry d in value)
				{
					Element meta = Element.Create("meta");
					meta.Editor = ed;
					meta.Attributes.Add(new string[] { "name", d.Key.ToString() });
					meta.Attributes.Add(new string[] { "content", d.Value == null ? "" : d.Value.ToString() });
					head.Insert(i++, meta);
				}
				ed.EndChange();
			}
		}

		public int NumberOfFrames { get { return GetElementCollection("frame").Count; } }
	}

	/// <summary>Cell, row and column commands of a table: the given one, or the one around the selection.</summary>
	public class TableFormatter
	{
		private readonly HtmlEditor ed;
		private readonly TableElement table;
		internal TableFormatter(HtmlEditor editor, TableElement table) { ed = editor; this.table = table; }

		public IElement CurrentCell
		{
			get
			{
				Element e = ed.Selection.Items.Count > 0 ? ed.Selection.Items[0] : null;
				Element cell = e == null ? null : e.Ancestor("td") ?? e.Ancestor("th");
				return cell != null && (table == null || cell.Ancestor("table") == table) ? cell : null;
			}
		}

		private Element Cell { get { return (Element)CurrentCell; } }
		private static List<Element> Cells(Element row)
		{
			List<Element> list = new List<Element>();
			foreach (HtmlNode n in row.Children)
				if (n is Element && (((Element)n).Is("td") || ((Element)n).Is("th"))) list.Add((Element)n);
			return list;
		}

		private List<Element> Rows(Element t)
		{
			List<Element> rows = new List<Element>();
			foreach (Element e in t.Descendants()) if (e.Is("tr") && e.Ancestor("table") == t) rows.Add(e);
			return rows;
		}

		private Element Neighbour(int step)
		{
			if (Cell == null) return null;
			List<Element> cells = Cells(Cell.Parent);
			int i = cells.IndexOf(Cell) + step;
			return i >= 0 && i < cells.Count ? cells[i] : null;
		}

		private Element RowNeighbour(int step)
		{
			if (Cell == null) return null;
			List<Element> rows = Rows(Cell.Ancestor("table"));
			int r = rows.IndexOf(Cell.Parent) + step;
			return r >= 0 && r < rows.Count && Cells(rows[r]).Count > Cells(Cell.Parent).IndexOf(Cell) ? rows[r] : null;
		}

		private static int Span(Element cell, string name) { int s; return int.TryParse((string)cell.GetAttribute(name), out s) && s > 0 ? s : 1; }

		public bool CanMergeLeft { get { return Neighbour(-1) != null; } }
		public bool CanMergeRight { get { return Neighbour(1) != null; } }
		public bool CanMergeUp { get { return RowNeighbour(-1) != null; } }
		public bool CanMergeDown { get { return RowNeighbour(1) != null; } }
		public bool CanSplitHorizontal { get { return Cell != null; } }
		public bool CanSplitVertical { get { return Cell != null && Span(Cell, "rowspan") > 1; } }
		public bool CanDeleteTableRow { get { return Cell != null; } }

		private void Merge(Element into, Element from)
		{
			ed.BeginChange();
			into.SetAttribute("colspan", Span(into, "colspan") + Span(from, "colspan"));
			foreach (HtmlNode n in from.Children.ToArray()) into.Insert(into.Children.Count, n);
			from.Parent.Children.Remove(from);
			ed.Selection.Select(into, false);
			ed.EndChange();
		}

		public void MergeRight() { if (CanMergeRight) Merge(Cell, Neighbour(1)); }
		public void MergeLeft() { if (CanMergeLeft) Merge(Neighbour(-1), Cell); }

		/// <summary>Merges the selected cells of one row into the first of them.</summary>
		public void MergeCells()
		{
			List<Element> cells = ed.Selection.Items.FindAll(e => (e.Is("td") || e.Is("th")) && e.Parent == ed.Selection.Items[0].Parent);
			ed.BeginChange();
			for (int i = 1; i < cells.Count; i++) Merge(cells[0], cells[i]);
			ed.EndChange();
		}

		/// <summary>Splits the cell in two side by side; a spanning cell gives one column to the new cell.</summary>
		public void SplitHorizontal()
		{
			Element cell = Cell;
			if (cell == null) return;
			ed.BeginChange();
			if (Span(cell, "colspan") > 1) cell.SetAttribute("colspan", Span(cell, "colspan") - 1);
			NewCell(cell.Parent, cell.Parent.Children.IndexOf(cell) + 1);
			ed.EndChange();
		}

		private Element NewCell(Element row, int index)
		{
			Element td = Element.Create("td");
			td.Editor = ed;
			row.Insert(index, td);
			return td;
		}

		private Element TargetTable { get { return table ?? (Cell == null ? null : (Element)Cell.Ancestor("table")); } }

		private Element TargetRow
		{
			get
			{
				List<Element> rows = Rows(TargetTable);
				return Cell != null && rows.Contains(Cell.Parent) ? Cell.Parent : rows.Count > 0 ? rows[rows.Count - 1] : null;
			}
		}

		private int TargetColumn { get { return Cell != null && Cell.Ancestor("table") == TargetTable ? Cells(Cell.Parent).IndexOf(Cell) : -1; } }

		public void DeleteTableRow()
		{
			Element row = TargetRow;
			if (row == null) return;
			ed.BeginChange();
			row.Parent.Children.Remove(row);
			ed.Selection.Select(null, false);
			ed.EndChange();
		}

		public void DeleteTableColumn()
		{
			int col = TargetColumn;
			ed.BeginChange();
			foreach (Element row in Rows(TargetTable))
			{
				List<Element> cells = Cells(row);
				if (cells.Count == 0) continue;
				Element c = col >= 0 && col < cells.Count ? cells[col] : cells[cells.Count - 1];
				row.Children.Remove(c);
			}
			ed.Selection.Select(null, false);
			ed.EndChange();
		}

		public void InsertTableRow()
		{
			Element row = TargetRow;
			if (row == null) return;
			ed.BeginChange();
			Element tr = Element.Create("tr");
			tr.Editor = ed;
			row.Parent.Insert(row.Parent.Children.IndexOf(row) + 1, tr);
			for (int i = Cells(row).Count; i > 0; i--) NewCell(tr, 0);
			ed.EndChange();
		}

		public void InsertTableColumn()
		{
			int col = TargetColumn;
			ed.BeginChange();
			foreach (Element row in Rows(TargetTable))
			{
				List<Element> cells = Cells(row);
				int index = col >= 0 && col < cells.Count ? row.Children.IndexOf(cells[col]) + 1 : row.Children.Count;
				NewCell(row, index);
			}
			ed.EndChange();
		}
	}

	/// <summary>Checks the words of the document's text through the host's callbacks and keeps the misspelled ones.</summary>
	public class SpellChecker
	{
		private readonly HtmlEditor ed;
		internal SpellChecker(HtmlEditor editor) { ed = editor; HighLightStyle = new HighLightStyle(); }

		public event WordCheckerHandler WordChecker;
		public event WordCheckerStopHandler WordCheckerStop;
		public HighLightStyle HighLightStyle { get; set; }
		public bool BackgroundService { get; set; }
		public readonly List<string> HighlightedWords = new List<string>();

		public void DoWordCheckingHighlights(HighLightStyle style) { DoWordCheckingHighlights(style, BackgroundService); }

		public void DoWordCheckingHighlights(HighLightStyle style, bool backgroundService)
		{
			BackgroundService = backgroundService;
			HighlightedWords.Clear();
			if (WordChecker == null) return;
			int index = 0;
			foreach (HtmlNode n in ed.TextNodes())
				foreach (Match m in Regex.Matches(n.Text, "\\w+"))
				{
					if (WordCheckerStop != null && WordCheckerStop()) return;
					string word = m.Value;
					if (WordChecker(ref word, index++)) HighlightedWords.Add(word);
				}
		}

		public void RemoveWordCheckingHighlights() { HighlightedWords.Clear(); }
	}

	public class TextFormatting
	{
		private readonly HtmlEditor ed;
		internal TextFormatting(HtmlEditor editor) { ed = editor; }

		/// <summary>Selects every element directly inside the body.</summary>
		public void SelectAll()
		{
			ed.Selection.Select(null, false);
			foreach (HtmlNode n in BodyChildren())
				if (n is Element) ed.Selection.Select((Element)n, true);
		}

		private IEnumerable<HtmlNode> BodyChildren()
		{
			foreach (Element e in ed.Root.Descendants()) if (e.Is("body")) return e.Children.ToArray();
			return ed.Root.Children.ToArray();
		}
	}
}
