// Stand-in for MenuExtender (a component that gives menu items icons from an ImageList): keeps each item's image
// index and draws the item with its icon.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MenuExtender
{
	public class MenuExtender : Component
	{
		private readonly Hashtable indexes = new Hashtable();
		public ImageList ImageList;

		public MenuExtender(IContainer container)
		{
			container.Add(this);
		}

		public int GetImageIndex(MenuItem item)
		{
			object i = indexes[item];
			return i == null ? -1 : (int)i;
		}

		public void SetImageIndex(MenuItem item, int index)
		{
			if (!indexes.ContainsKey(item))
			{
				item.OwnerDraw = true;
				item.MeasureItem += MeasureItem;
				item.DrawItem += DrawItem;
			}
			indexes[item] = index;
		}

		private void MeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			SizeF size = e.Graphics.MeasureString(item.Text.Replace("&", ""), SystemInformation.MenuFont);
			e.ItemWidth = (int)size.Width + 40;
			e.ItemHeight = System.Math.Max((int)size.Height + 4, 20);
		}

		private void DrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			bool selected = (e.State & DrawItemState.Selected) != 0;
			e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Menu, e.Bounds);
			int index = GetImageIndex(item);
			if (ImageList != null && index >= 0 && index < ImageList.Images.Count)
				e.Graphics.DrawImage(ImageList.Images[index], e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - 16) / 2, 16, 16);
			Brush text = !item.Enabled ? SystemBrushes.GrayText : selected ? SystemBrushes.HighlightText : SystemBrushes.MenuText;
			e.Graphics.DrawString(item.Text.Replace("&", ""), SystemInformation.MenuFont, text, e.Bounds.Left + 24, e.Bounds.Top + 3);
		}
	}
}
