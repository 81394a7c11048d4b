// Stand-in for Torrerix.Base (the maker's shared WinForms base library): its tree view control.
// Partial: the members that only the main window calls live in TreeView.Main.cs.
namespace Torrerix.Base
{
	public partial class TreeView : System.Windows.Forms.TreeView
	{
	}
}
