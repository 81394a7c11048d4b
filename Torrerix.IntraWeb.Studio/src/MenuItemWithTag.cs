/*
 * Adds a public Tag field to MenuItem so a menu entry can carry any object.
 */
using System;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio
{
	public class MenuItemWithTag : MenuItem
	{
		public object Tag;

		public MenuItemWithTag(string text, System.EventHandler onClick) : base(text, onClick) 
		{}
	}
}
