// Stand-in for Comzept.Genesis.NetRix (an HTML editing control that wraps Internet Explorer, not served by any
// registry): the editing control. Internet Explorer is not here, so the page is not rendered: the control shows the
// document's text only. It holds the document's HTML as an element tree, and its commands (load, inserts, selection,
// find and replace, clipboard, undo, tables, save) work on that content. Printing draws the document's text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Comzept.Genesis.NetRix.Events;
using Comzept.Genesis.NetRix.WebEditing;
using Comzept.Genesis.NetRix.WebEditing.Behaviors.HelpLine;
using Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner;
using Comzept.Genesis.NetRix.WebEditing.Documents;
using Comzept.Genesis.NetRix.WebEditing.Elements;
using Comzept.Genesis.NetRix.WebEditing.Formatting;
using Comzept.Genesis.NetRix.WebEditing.Glyphs;
using Comzept.Genesis.NetRix.WebEditing.Parser;

namespace Comzept.Genesis.NetRix
{
	/// <summary>Called by the URL editor of the property grid to pick the URL of a link, image or style.</summary>
	public delegate DialogResult UrlPickerHandler(ITypeDescriptorContext context, ref string url);

	public class HtmlEditor : Control
	{
		internal Element Root;
		private string url;
		private string loadedHtml = "";
		private readonly List<string> undo = new List<string>();
		private readonly List<string> redo = new List<string>();
		private int changeDepth;
		private string before;
		private int findIndex = -1;

		public HtmlEditor()
		{
			SetStyle(ControlStyles.Selectable, true);
			Encoding = Encoding.UTF8;
			Selection = new Selection(this);
			Document = new WebEditing.HtmlDocument(this);
			DocumentProperties = new DocumentProperties(this);
			TableFormatter = new TableFormatter(this, null);
			SpellChecker = new SpellChecker(this);
			TextFormatting = new TextFormatting(this);
			HelpLine = new HelpLine();
			Load("", false);
		}

		public event ReadyStateChangedEventHandler ReadyStateChanged;
		public event EventHandler DocumentComplete;
		public event LoadEventHandler Loaded;
		public event SelectionChangedEventHandler SelectionChanged;
		public event ShowContextMenuEventHandler ShowContextMenu;
		public event TableEvent TableEntered;
		public event TableEvent TableLeft;
		public event TableCellSelectionEventHandler CellSelectionChanged;
		public event TableCellSelectionEventHandler CellCountChanged;

		public Encoding Encoding { get; set; }
		public Selection Selection { get; private set; }
		public WebEditing.HtmlDocument Document { get; private set; }
		public DocumentProperties DocumentProperties { get; private set; }
		public TableFormatter TableFormatter { get; private set; }
		public SpellChecker SpellChecker { get; private set; }
		public TextFormatting TextFormatting { get; private set; }
		public HelpLine HelpLine { get; private set; }
		public HtmlFrameSet FrameSet { get; private set; }
		public UrlPickerHandler UrlPicker { get; set; }

		public bool DesignModeEnabled { get; set; } = true;
		public bool AbsolutePositioningEnabled { get; set; }
		public bool MultipleSelectionEnabled { get; set; }
		public bool GridVisible { get; set; }
		public bool SnapEnabled { get; set; }
		public bool BordersVisible { get; set; }
		public bool LinkedStylesheetsEnabled { get; set; }
		public bool AutoUrlModeEnabled { get; set; }
		public bool GlyphsVisible { get; set; }
		public HtmlGlyphsKind GlyphKind { get; set; }
		public bool HelpLineActive { get; private set; }
		public TableDesignerProperties TableDesigner { get; private set; }

		public bool IsDirty { get { return GetRawHtml() != loadedHtml; } }
		public bool CanUndo { get { return undo.Count > 0; } }
		public bool CanRedo { get { return redo.Count > 0; } }
		public string Url { get { return url; } }

		#region Loading and saving
		public void LoadUrl(string url)
		{
			string html = File.ReadAllText(url, Encoding);
			this.url = url;
			Load(html, true);
		}

		public void ReLoadHtml(string html) { Load(html, true); }

		/// <summary>Loads content; with saveContent it is also written to the file loaded before.</summary>
		public void ReLoadUrl(string content, bool saveContent)
		{
			if (saveContent && url != null) File.WriteAllText(url, content, Encoding);
			Load(content, true);
		}

		private void Load(string html, bool notify)
		{
			if (notify && ReadyStateChanged != null) ReadyStateChanged(this, new ReadyStateChangedEventArgs("loading"));
			Parse(html);
			loadedHtml = GetRawHtml();
			undo.Clear();
			redo.Clear();
			FrameSet = DocumentProperties.NumberOfFrames > 0 ? new HtmlFrameSet(this) : null;
			Invalidate();
			if (!notify) return;
			if (ReadyStateChanged != null) ReadyStateChanged(this, new ReadyStateChangedEventArgs("complete"));
			if (DocumentComplete != null) DocumentComplete(this, EventArgs.Empty);
			if (Loaded != null) Loaded(this, new LoadEventArgs(url));
		}

		private void Parse(string html)
		{
			Root = new Element("#document");
			HtmlParser.Parse(html, Root, this);
			findIndex = -1;
			Selection.Items.Clear();
			Selection.CaretParent = null;
		}

		public string GetRawHtml()
		{
			StringBuilder sb = new StringBuilder();
			Root.WriteInner(sb);
			return sb.ToString();
		}

		public void SaveFormattedHtml(Stream stream, HtmlFormatterOptions options)
		{
			byte[] bytes = Encoding.GetBytes(GetRawHtml());
			stream.Write(bytes, 0, bytes.Length);
		}
		#endregion

		#region Changes and undo
		internal void BeginChange()
		{
			if (changeDepth++ == 0) before = GetRawHtml();
		}

		internal void EndChange()
		{
			if (--changeDepth > 0) return;
			if (GetRawHtml() != before) { undo.Add(before); redo.Clear(); }
			Invalidate();
		}

		public void Undo()
		{
			if (undo.Count == 0) return;
			redo.Add(GetRawHtml());
			Parse(undo[undo.Count - 1]);
			undo.RemoveAt(undo.Count - 1);
		}

		public void Redo()
		{
			if (redo.Count == 0) return;
			undo.Add(GetRawHtml());
			Parse(redo[redo.Count - 1]);
			redo.RemoveAt(redo.Count - 1);
		}
		#endregion

		#region Clipboard
		public void Copy()
		{
			string html = Selection.GetOuterHtml();
			if (html != "") Clipboard.SetDataObject(html, true);
		}

		public void Cut()
		{
			Copy();
			Delete();
		}

		public void Paste()
		{
			IDataObject data = Clipboard.GetDataObject();
			string html = data == null ? null : data.GetData(DataFormats.Html) as string ?? data.GetData(DataFormats.Text) as string;
			if (html != null) Document.InsertHtml(html);
		}

		public void Delete()
		{
			BeginChange();
			foreach (Element e in Selection.Items)
				if (e.Parent != null) e.Parent.Children.Remove(e);
			Selection.Select(null, false);
			EndChange();
		}
		#endregion

		#region Find and replace
		internal List<HtmlNode> TextNodes()
		{
			List<HtmlNode> list = new List<HtmlNode>();
			CollectText(Root, list);
			return list;
		}

		private static void CollectText(Element e, List<HtmlNode> list)
		{
			foreach (HtmlNode n in e.Children)
				if (n is Element) CollectText((Element)n, list);
				else if (!n.IsRaw) list.Add(n);
		}

		private static System.Text.RegularExpressions.Regex Pattern(string search, bool matchCase, bool wholeWord)
		{
			string p = System.Text.RegularExpressions.Regex.Escape(search);
			if (wholeWord) p = "\\b" + p + "\\b";
			return new System.Text.RegularExpressions.Regex(p, matchCase ? System.Text.RegularExpressions.RegexOptions.None : System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		/// <summary>Finds the next (or previous) text that matches and selects the element holding it.</summary>
		public bool Find(string search, bool matchCase, bool wholeWord, bool up)
		{
			List<HtmlNode> nodes = TextNodes();
			System.Text.RegularExpressions.Regex r = Pattern(search, matchCase, wholeWord);
			int step = up ? -1 : 1;
			int start = findIndex < 0 ? (up ? nodes.Count - 1 : 0) : findIndex + step;
			for (int i = start; i >= 0 && i < nodes.Count; i += step)
				if (r.IsMatch(nodes[i].Text))
				{
					findIndex = i;
					Selection.Select(nodes[i].Parent, false);
					return true;
				}
			findIndex = -1;
			return false;
		}

		/// <summary>Replaces every match in the document's text and returns how many were replaced.</summary>
		public int Replace(string search, string replace, bool matchCase, bool wholeWord, bool up)
		{
			System.Text.RegularExpressions.Regex r = Pattern(search, matchCase, wholeWord);
			int count = 0;
			BeginChange();
			foreach (HtmlNode n in TextNodes())
			{
				count += r.Matches(n.Text).Count;
				n.Text = r.Replace(n.Text, replace.Replace("$", "$$"));
			}
			EndChange();
			return count;
		}
		#endregion

		#region Behaviours and commands
		public void ActivateHelpLine() { HelpLineActive = true; }
		public void DeactivateHelpLine() { HelpLineActive = false; }
		public void ActivateTableDesigner(TableDesignerProperties properties) { TableDesigner = properties; }
		public void DeactivateTableDesigner() { TableDesigner = null; }

		/// <summary>Internet Explorer's own editing commands by number: the stand-in has no browser to send them to.</summary>
		public void SendIDMCommand(int command) { }

		internal void OnSelectionChanged(ElementCollection selected, TableElement oldTable, TableElement newTable)
		{
			if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs(selected));
			if (oldTable != newTable && oldTable != null && TableLeft != null) TableLeft(new TableEventArgs(oldTable));
			if (oldTable != newTable && newTable != null && TableEntered != null) TableEntered(new TableEventArgs(newTable));
			List<IElement> cells = new List<IElement>();
			foreach (Element e in Selection.Items)
				if (e.Is("td") || e.Is("th")) cells.Add(e);
			if (TableDesigner != null && cells.Count > 0 && cells.Count == Selection.Items.Count)
			{
				TableCellSelectionEventArgs args = new TableCellSelectionEventArgs(cells.ToArray());
				if (CellSelectionChanged != null) CellSelectionChanged(this, args);
				if (CellCountChanged != null) CellCountChanged(this, args);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Window);
			e.Graphics.DrawString(Root.InnerText, Font, SystemBrushes.WindowText, ClientRectangle);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && ShowContextMenu != null)
				ShowContextMenu(this, new ShowContextMenuEventArgs(e.Location));
			else
				base.OnMouseUp(e);
		}
		#endregion

		#region Printing
		private PrintDocument CreatePrintDocument()
		{
			PrintDocument doc = new PrintDocument();
			doc.PrintPage += delegate (object sender, PrintPageEventArgs e)
			{
				e.Graphics.DrawString(Root.InnerText, Font, Brushes.Black, e.MarginBounds);
			};
			return doc;
		}

		public void PrintImmediately() { CreatePrintDocument().Print(); }

		public void PrintWithPreview()
		{
			using (PrintPreviewDialog d = new PrintPreviewDialog())
			{
				d.Document = CreatePrintDocument();
				d.ShowDialog();
			}
		}

		/// <summary>The template is an Internet Explorer print template; the stand-in previews without it.</summary>
		public void PrintWithPreview(string template) { PrintWithPreview(); }

		public void PrintPageSetup()
		{
			using (PageSetupDialog d = new PageSetupDialog())
			{
				d.Document = CreatePrintDocument();
				d.ShowDialog();
			}
		}
		#endregion
	}
}
