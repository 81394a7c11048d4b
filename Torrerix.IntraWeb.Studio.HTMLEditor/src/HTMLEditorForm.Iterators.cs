namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using Comzept.Genesis.NetRix.Events;
	using Comzept.Genesis.NetRix.WebEditing.Elements;
	using Torrerix.Base;

	public partial class HTMLEditorForm : FormTemplate
	{
		#region IWS iterators
		// The attributes of an iterator image, in the order of IWSIterator; the server reads them as upper-case
		// keys of {%ITERATOR ...%}, and the flags and choices of the second list as upper-case values.
		private static readonly string[] IteratorAttributes = { "Type", "Name", "RegEx", "IncludeSubDirs", "IncludeSelf", "BaseDir", "FileName", "Reverse", "Display" };
		private static readonly string[] UpperCaseValues = { "Type", "IncludeSubDirs", "IncludeSelf", "Reverse", "Display" };
		private static readonly Regex ServerIterator = new Regex("\\{%ITERATOR\\b([^%]*)%\\}(\\s*\\{%/ITERATOR%\\})?");
		private static readonly Regex ServerParameter = new Regex("([^\\s=]+)=(\"[^\"]*\"|\\S*)");
		private static readonly Regex IteratorImage = new Regex("<img\\b(?=[^>]*\\biwstype\\s*=\\s*\"?(it|it_begin|it_end)\\b)[^>]*>", RegexOptions.IgnoreCase);
		private static readonly Regex HtmlAttribute = new Regex("([^\\s=/>\"']+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))");

		/// <summary>
		/// Turns the server's iterators into the images the design view shows: an iterator that names a
		/// display and holds no item template becomes one "it" image, any other an "it_begin" image, and its
		/// {%/ITERATOR%} an "it_end" image.
		/// </summary>
		private string EncodeIterators(string html)
		{
			html = ServerIterator.Replace(html, delegate (Match m)
			{
				StringBuilder img = new StringBuilder("<IMG src=\"");
				bool single = m.Groups[2].Success && Regex.IsMatch(m.Groups[1].Value, "\\bDISPLAY=\"?[^\"\\s]");
				img.Append(single ? itemImagePath : itemBeginImagePath).Append("\" iwstype=\"").Append(single ? "it" : "it_begin").Append('"');
				foreach (Match p in ServerParameter.Matches(m.Groups[1].Value))
				{
					string name = Array.Find(IteratorAttributes, a => string.Compare(a, p.Groups[1].Value, true) == 0);
					if (name != null)
						img.Append(' ').Append(name).Append("=\"").Append(p.Groups[2].Value.Trim('"')).Append('"');
				}
				img.Append('>');
				if (!single && m.Groups[2].Success)
					img.Append(m.Groups[2].Value.Replace("{%/ITERATOR%}", "<IMG src=\"" + itemEndImagePath + "\" iwstype=\"it_end\">"));
				return img.ToString();
			});
			return html.Replace("{%/ITERATOR%}", "<IMG src=\"" + itemEndImagePath + "\" iwstype=\"it_end\">");
		}

		/// <summary>Turns the iterator images back into {%ITERATOR ...%} and {%/ITERATOR%} for the server.</summary>
		private string DecodeIterators(string html)
		{
			return IteratorImage.Replace(html, delegate (Match m)
			{
				string kind = m.Groups[1].Value.ToLower();
				if (kind == "it_end")
					return "{%/ITERATOR%}";
				Hashtable values = new Hashtable(StringComparer.OrdinalIgnoreCase);
				foreach (Match a in HtmlAttribute.Matches(m.Value.Substring(4)))
					values[a.Groups[1].Value] = a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Success ? a.Groups[3].Value : a.Groups[4].Value;
				StringBuilder tag = new StringBuilder("{%ITERATOR");
				foreach (string name in IteratorAttributes)
				{
					string value = (string)values[name];
					if (value == null || value == "")
						continue;
					if (Array.IndexOf(UpperCaseValues, name) >= 0)
						value = value.ToUpper();
					tag.Append(' ').Append(name.ToUpper()).Append("=\"").Append(value).Append('"');
				}
				tag.Append("%}");
				if (kind == "it")
					tag.Append("{%/ITERATOR%}");
				return tag.ToString();
			});
		}

		private bool IsIterator(IElement element)
		{
			string kind = element is ImageElement ? element.GetAttribute("iwstype") as string : null;
			return kind == "it" || kind == "it_begin" || kind == "it_end";
		}

		/// <summary>Loads the images of the IWS tags from the program's folder into the list.</summary>
		private void ReFillImageList(ref ImageList list)
		{
			if (list == null)
				list = new ImageList();
			list.Images.Clear();
			foreach (string path in new string[] { itemImagePath, itemBeginImagePath, itemEndImagePath })
				if (File.Exists(path))
					list.Images.Add(Image.FromFile(path));
		}
		#endregion

		#region Views
		/// <summary>Shows the source view with the design view's document.</summary>
		private void OnSourceViewActivated(object sender, EventArgs e)
		{
			ShowSourceView(sender, e);
			DesignViewItem.Checked = false;
			SourceViewItem.Checked = true;
		}

		/// <summary>Leaves the source view: its text goes back into the design view.</summary>
		private void OnSourceViewDeactivated(object sender, EventArgs e)
		{
			if (SourceViewItem.Checked)
				htmlEditor.ReLoadHtml(EncodeIterators(sourceEditor.Text));
			DesignViewItem.Checked = true;
			SourceViewItem.Checked = false;
			mainTabs.SelectedIndex = 0;
		}

		private void OnViewTabChanged(object sender, EventArgs e)
		{
			if (mainTabs.SelectedIndex == 1 && !SourceViewItem.Checked)
				OnSourceViewActivated(sender, e);
			else if (mainTabs.SelectedIndex == 0 && SourceViewItem.Checked)
				OnSourceViewDeactivated(sender, e);
		}

		private void OnFramesLoaded(object sender, EventArgs e)
		{
			FrameSet = htmlEditor.FrameSet;
			FrameSet.FrameActivated += new FrameEvent(UpdateFrameBehaviors);
			htmlEditor.ShowContextMenu += new ShowContextMenuEventHandler(ShowFramesContextMenu);
		}

		private Form elementsPopup;

		/// <summary>The element pane docked beside the editor.</summary>
		private void miViewElementsPane_Click(object sender, EventArgs e)
		{
			if (elementsPopup == null)
				return;
			elementsPopup.Controls.Remove(SidePanel);
			elementsPopup.Dispose();
			elementsPopup = null;
			SidePanel.Dock = DockStyle.Right;
			Controls.Add(SidePanel);
			SidePanelSplitter.Visible = true;
		}

		/// <summary>The element pane in a window of its own.</summary>
		private void miViewElementsPopup_Click(object sender, EventArgs e)
		{
			if (elementsPopup != null)
				return;
			Controls.Remove(SidePanel);
			SidePanelSplitter.Visible = false;
			elementsPopup = new Form();
			elementsPopup.Text = "Element properties";
			elementsPopup.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			elementsPopup.ShowInTaskbar = false;
			elementsPopup.Owner = this;
			SidePanel.Dock = DockStyle.Fill;
			elementsPopup.Controls.Add(SidePanel);
			elementsPopup.Show();
		}
		#endregion
	}
}
