using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	/// <summary>Edits the named meta tags of the document, one "name=content" a line.</summary>
	public class MetaTag : Form
	{
		private TextBox metaTextBox = new TextBox();

		/// <summary>
		/// The text box is anchored on all four sides so it grows and shrinks with the form.
		/// </summary>
		public MetaTag()
		{
			this.Text = "Meta tags";
			this.ClientSize = new Size(480, 240);
			this.metaTextBox.Multiline = true;
			this.metaTextBox.ScrollBars = ScrollBars.Both;
			this.metaTextBox.SetBounds(8, 8, 464, 190);
			this.metaTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.Controls.Add(this.metaTextBox);
			DialogButtons.Add(this, 208);
		}

		public IDictionary MetaElements
		{
			get
			{
				OrderedDictionary tags = new OrderedDictionary();
				foreach (string line in this.metaTextBox.Lines)
				{
					// Lines with no '=' or starting with '=' are skipped. Only the first '='
					// splits, so "a = b=c" gives key "a" and value "b=c". A repeated key
					// overwrites the earlier value.
					int eq = line.IndexOf('=');
					if (eq > 0)
						tags[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
				return tags;
			}
			set
			{
				ArrayList lines = new ArrayList();
				foreach (DictionaryEntry tag in value)
					lines.Add(tag.Key + "=" + tag.Value);
				this.metaTextBox.Lines = (string[])lines.ToArray(typeof(string));
			}
		}
	}
}
