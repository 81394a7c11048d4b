// Stand-in for Comzept.Genesis.NetRix (an HTML editing control that wraps Internet Explorer, not served by any
// registry): event arguments, delegates and the small option types of the control.
using System;
using System.Collections;
using System.Drawing;
using Comzept.Genesis.NetRix.WebEditing.Elements;

namespace Comzept.Genesis.NetRix.Events
{
	public delegate void DocumentEvent(DocumentEventArgs e);
	public delegate void ReadyStateChangedEventHandler(object sender, ReadyStateChangedEventArgs e);
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
	public delegate void ShowContextMenuEventHandler(object sender, ShowContextMenuEventArgs e);
	public delegate void LoadEventHandler(object sender, LoadEventArgs e);
	public delegate void FrameEvent(FrameEventArgs e);

	public class DocumentEventArgs : EventArgs
	{
		public DocumentEventArgs(IElement src) { SrcElement = src; }
		public IElement SrcElement { get; private set; }
	}

	public class ReadyStateChangedEventArgs : EventArgs
	{
		public ReadyStateChangedEventArgs(string state) { ReadyState = state; }
		public string ReadyState { get; private set; }
	}

	public class SelectionChangedEventArgs : EventArgs
	{
		public SelectionChangedEventArgs(ElementCollection selected) { SelectedElements = selected; }
		public ElementCollection SelectedElements { get; private set; }
	}

	public class ShowContextMenuEventArgs : EventArgs
	{
		public ShowContextMenuEventArgs(Point location) { Location = location; }
		public Point Location { get; private set; }
	}

	public class LoadEventArgs : EventArgs
	{
		public LoadEventArgs(string url) { Url = url; }
		public string Url { get; private set; }
	}

	public class FrameEventArgs : EventArgs
	{
		public FrameEventArgs(object frame) { Frame = frame; }
		public object Frame { get; private set; }
	}
}

namespace Comzept.Genesis.NetRix.WebEditing.Behaviors.TableDesigner
{
	public delegate void TableEvent(TableEventArgs e);
	public delegate void TableCellSelectionEventHandler(object sender, TableCellSelectionEventArgs e);

	public class TableDesignerProperties
	{
		public bool WithCellSelection { get; set; }
		public Color CellSelectionColor { get; set; }
		public Color CellSelectionBorderColor { get; set; }
		public bool SliderAddMode { get; set; }
		public bool SliderActivated { get; set; }
		public bool ProcessTABKey { get; set; }
	}

	public class TableEventArgs : EventArgs
	{
		public TableEventArgs(TableElement table) { TableElement = table; }
		public TableElement TableElement { get; private set; }
	}

	public class TableCellSelectionEventArgs : EventArgs
	{
		public TableCellSelectionEventArgs(IElement[] cells) { TableCellCollection = cells; }
		public IElement[] TableCellCollection { get; private set; }
		public int CellCount { get { return TableCellCollection.Length; } }
	}
}

namespace Comzept.Genesis.NetRix.WebEditing.Behaviors.HelpLine
{
	public class HelpLine
	{
		public bool SnapElements { get; set; }
		public bool SnapEnabled { get; set; }
	}
}

namespace Comzept.Genesis.NetRix.WebEditing.Behaviors
{
	public enum HtmlZOrder { BelowContent, AboveContent }

	/// <summary>A drawing behaviour attached to an element or frame; the renderer calls Draw.</summary>
	public class BaseBehavior
	{
		public HtmlZOrder HtmlZOrderFlag { get; set; }
		public virtual void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc) { }
		public virtual string Name { get { return GetType().Name; } }
	}

	public class DefaultBehavior
	{
		/// <summary>The link being edited by the URL editor: reads and writes the attributes of its anchor.</summary>
		public class EditLinkCommand : AnchorElement
		{
			public EditLinkCommand(AnchorElement anchor) : base(anchor.TagName) { Node = anchor; Editor = anchor.Editor; }
		}
	}
}

namespace Comzept.Genesis.NetRix.WebEditing.Exceptions
{
	public class SelectionNotPossibleException : Exception
	{
		public SelectionNotPossibleException(string message) : base(message) { }
	}
}

namespace Comzept.Genesis.NetRix.WebEditing.Glyphs
{
	public enum HtmlGlyphsKind { NoGlyphs, AllTags, BlockTags, InlineTags }
}

namespace Comzept.Genesis.NetRix.WebEditing.Formatting
{
	/// <summary>Options of formatted saving; the stand-in writes the document as it is held.</summary>
	public class HtmlFormatterOptions
	{
	}
}

namespace Comzept.Genesis.NetRix.NetRixSpell
{
	public delegate bool WordCheckerHandler(ref string word, int index);
	public delegate bool WordCheckerStopHandler();

	public class HighLightStyle
	{
		public Color LineColor { get; set; } = Color.Red;
	}
}
