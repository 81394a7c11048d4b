using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs
{
	/// <summary>Edits the frameset structure of a page as its XML.</summary>
	public class FrameEditor : Form
	{
		public TextBox StructureText = new TextBox();

		public FrameEditor()
		{
			this.Text = "Frame structure";
			this.ClientSize = new Size(480, 320);
			this.StructureText.Multiline = true;
			this.StructureText.ScrollBars = ScrollBars.Both;
			this.StructureText.SetBounds(8, 8, 464, 270);
			this.StructureText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.Controls.Add(this.StructureText);
			DialogButtons.Add(this, 288);
		}

		public void SetStructure(XmlDocument structure)
		{
			// Only the root element's XML is shown. A document without a root gives an empty box.
			this.StructureText.Text = structure.DocumentElement == null ? "" : structure.DocumentElement.OuterXml;
		}

		/// <summary>The page that holds the edited frameset.</summary>
		public string GetStructure()
		{
			// Wraps the edited markup in an html element with an empty head, so the frameset text
			// from SetStructure comes back as a page.
			return "<html><head></head>" + this.StructureText.Text + "</html>";
		}
	}
}
