// Stand-in for ListViewEx (an extended list view control, namespace MenuExtender as FormMain.cs imports it): the main
// window uses only the ordinary ListView members, so this is a plain ListView with double buffering.
namespace MenuExtender
{
	public class ListViewEx : System.Windows.Forms.ListView
	{
		public ListViewEx()
		{
			DoubleBuffered = true;
		}
	}
}
