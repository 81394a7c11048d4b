using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs
{
	/// <summary>A tool window of HTML character entities; a click hands the entity to EntityChanged.</summary>
	public class HtmlEntityTable : Form
	{
		private static readonly string[] Entities = {
			"&nbsp;", "&amp;", "&lt;", "&gt;", "&quot;", "&copy;", "&reg;", "&trade;", "&euro;", "&pound;", "&yen;", "&cent;",
			"&sect;", "&para;", "&deg;", "&plusmn;", "&times;", "&divide;", "&frac12;", "&frac14;", "&laquo;", "&raquo;", "&hellip;", "&mdash;",
			"&ndash;", "&bull;", "&middot;", "&iexcl;", "&iquest;", "&auml;", "&ouml;", "&uuml;", "&szlig;", "&eacute;", "&egrave;", "&ccedil;" };

		public event EntityChangedHandler EntityChanged;

		public HtmlEntityTable()
		{
			this.Text = "Special characters";
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			// Twelve 32-pixel buttons per row and three rows fit the 36 entities.
			this.ClientSize = new Size(12 * 32, 3 * 32);
			for (int i = 0; i < Entities.Length; i++)
			{
				Button b = new Button();
				// Entities that decode to white space, such as &nbsp;, would give a blank button,
				// so they show "sp".
				b.Text = System.Web.HttpUtility.HtmlDecode(Entities[i]).Trim().Length == 0 ? "sp" : System.Web.HttpUtility.HtmlDecode(Entities[i]);
				// Tag keeps the entity text itself, which is what EntityChanged receives.
				b.Tag = Entities[i];
				// For example, index 13 lands at column 1, row 1, which is (32, 32).
				b.SetBounds((i % 12) * 32, (i / 12) * 32, 32, 32);
				b.Click += new EventHandler(OnEntityClick);
				this.Controls.Add(b);
			}
		}

		public bool AlwaysOnTop
		{
			get { return this.TopMost; }
			set { this.TopMost = value; }
		}

		private void OnEntityClick(object sender, EventArgs e)
		{
			if (EntityChanged != null)
				EntityChanged(this, new EntityEventArgs((string)((Button)sender).Tag));
		}
	}
}
