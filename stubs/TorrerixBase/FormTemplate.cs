// Stand-in for Torrerix.Base (the maker's shared WinForms base library): the form base class of every window.
// Partial: the members that only the main window calls live in FormTemplate.Main.cs.
using System.Windows.Forms;

namespace Torrerix.Base
{
	public partial class FormTemplate : Form
	{
	}
}
