// Stand-in for CDiese.Actions (a WinForms command/action component library, not served by any registry): the
// action list and action components that the HTML editor's form holds.
using System.ComponentModel;

namespace CDiese.Actions
{
	public class ActionList : Component
	{
		public ActionList(IContainer container) { container.Add(this); }
	}

	public class Action : Component
	{
		public Action(IContainer container) { container.Add(this); }
		public string Text { get; set; }
	}
}

namespace CDiese.Utilities.Generic.Classes
{
	internal class NamespaceMarker { }
}
