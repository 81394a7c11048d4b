// Stand-in for Torrerix.Base (the maker's shared WinForms base library): the busy state that the main window sets
// around its longer repository calls (a wait cursor; calls may nest).
using System.Windows.Forms;

namespace Torrerix.Base
{
	public partial class FormTemplate
	{
		private int busyCount;

		public void SetBusy()
		{
			busyCount++;
			Cursor = Cursors.WaitCursor;
		}

		public void SetIdle()
		{
			if (busyCount > 0)
				busyCount--;
			if (busyCount == 0)
				Cursor = Cursors.Default;
		}
	}
}
