/*
 * Lets the user choose a hyperlink target on one of five tabs: a project document, a typed
 * address, a bookmark, a folder RSS feed, or a built-in placeholder token. It also converts
 * between that choice and a URL and target pair. The constructor fixes the tab order and fills the
 * placeholder and feed lists from the project and folder. Fill parses an existing URL, picks the
 * tab and fills its control. Url and InNewWindow then read or write whichever control belongs to
 * the tab that Tab reports, so Tab must be set before them.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using IWSLogic;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	public partial class HyperlinkWizard : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancelar;
		private System.Windows.Forms.CheckBox chk_nueva1;
		private ServerProject fProject;
		private System.Windows.Forms.Button cmd_arch;
		private System.Windows.Forms.TextBox text_arch;
		private System.Windows.Forms.TextBox text_Dir;
		private System.Windows.Forms.TabControl tabs_hyper;
		private System.Windows.Forms.TabPage tabArchivo;
		private System.Windows.Forms.TabPage tabDireccion;
		private System.Windows.Forms.TabPage tabBookmark;
		private System.Windows.Forms.CheckBox chk_nueva2;
		private ServerFolder fFolder;
		private ServerDoc fDoc;
		private System.Windows.Forms.TabPage tabInterno;
		private System.Windows.Forms.ComboBox combo_control_interno;
		private System.Windows.Forms.Label lbl_ControlInterno1;
		private System.Windows.Forms.TabPage tabRSSFeed;
		private System.Windows.Forms.ComboBox ddlFeeds;
		private System.Windows.Forms.Label lblRSSFeed;
		private System.Windows.Forms.ComboBox ddlBookmarks;
		private System.ComponentModel.Container components = null;
		
		public HyperlinkWizard(ServerProject AProject, ServerFolder AFolder, ServerDoc ADoc)
		{
			InitializeComponent();

			// Clearing and re-adding the pages fixes the order that Tab's indices 0 to 4 map to.
			tabs_hyper.TabPages.Clear();
			tabs_hyper.TabPages.Add(tabArchivo);
			tabs_hyper.TabPages.Add(tabDireccion);
			tabs_hyper.TabPages.Add(tabBookmark);
			tabs_hyper.TabPages.Add(tabRSSFeed);
			tabs_hyper.TabPages.Add(tabInterno);
			fProject = AProject;
			fFolder = AFolder;
			fDoc = ADoc;
			// The RSS entry exists only when the folder has a feed, so item positions in this
			// combo vary; Fill therefore matches entries by Value, not by index.
			if (fFolder.GetHasRSSFeed())
				combo_control_interno.Items.Add(new NameValue("RSS Feed", "{%URL.RSS%}"));
			combo_control_interno.Items.Add(new NameValue("Previous", "{%URL.PREVIOUS%}"));
			combo_control_interno.Items.Add(new NameValue("Next", "{%URL.NEXT%}"));

			foreach (DictionaryEntry entry in fProject.GetLanguageList())
			{
				// Language list keys are parsed as integers, so a non-numeric key throws here and
				// stops the constructor.
				LanguageInfo lang = ServerLogic.GetLanguage(int.Parse(entry.Key.ToString()));
				combo_control_interno.Items.Add(new NameValue("Language: " + lang.EnglishName, "{%URL.LANG." + lang.ISOCode + StringDecoder.Decrypt("", 1824074448)));
			}

			ProjectTreeDS.FolderRow[] rows = fProject.GetFoldersWithRSS();

			for (int i = 0; i < rows.Length; i++)
			{
				// The feed label falls back from the folder title to its HTTP reference, then to
				// "<<Root>>" when both are empty. The value embeds the folder ID, so folder 7
				// gives "{%URL.RSS.7}".
				string title = rows[i].Title;
				if (title == "")
					title = ServerLogic.GetServerFolder(rows[i].FolderID).GetHTTPRef();
				if (title == "")
					title = "<<Root>>";
				ddlFeeds.Items.Add(new NameValue(title, "{%URL.RSS." + rows[i].FolderID + "}"));
			}
	
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void cmd_arch_Click(object sender, System.EventArgs e)
		{
			ServerDoc file;
			string resp = "";
			
			// The picker starts at the current document, and the document matching the typed text
			// replaces it when one is found.
			if (fDoc != null)
				resp = fDoc.GetHTTPRef();

			ServerDoc doc = fFolder.GetDocFromUrl(text_arch.Text);
			if (doc != null)
				resp = doc.GetHTTPRef();

			// The picked file is written back as a reference relative to fFolder, the form the Url
			// getter resolves again.
			file = ProjectFilePicker.PickFile(this, fProject, PickFileDocumentType.File, resp);
			if (file != null)
				text_arch.Text = file.GetHTTPRef(fFolder);

		}

		/// <summary>
		/// The checks run in a fixed order and the first match returns. They test for an empty URL,
		/// a '#' bookmark, two forms of document identifier, a document in the folder, a
		/// placeholder token and a feed token. Anything else goes to the address tab, where a
		/// target of "_blank" means a new window.
		/// </summary>
		public void Fill(string AUrl, string ATarget)
		{
			// With no URL, clipboard text is put on the address tab when it looks like a web
			// address; otherwise the file tab stays selected and empty.
			if (AUrl == "")
			{
				Tab = 0;
				IDataObject objData;
				objData = Clipboard.GetDataObject();
				if (objData != null && objData.GetDataPresent(DataFormats.Text)) 
				{
					string v;
					v = (string)objData.GetData(DataFormats.Text);
					// se escribe en el combo si la url contiene una direccion vlida.
					if (v.IndexOf("http://") >= 0 || v.ToLower().IndexOf(StringDecoder.Decrypt("", 1951169061)) > 0) 
					{
						Tab = 1;
						Url = v;
						return;
					}
				}
				return;
			}
			else
			{
				if (AUrl[0] == '#')
				{
					// The target is not applied here because InNewWindow only stores values for
					// tabs 0 and 1.
					Tab = 2; // interno
					ddlBookmarks.Text = AUrl.TrimStart('#');
					return;	
				}
				
				ServerDoc doc; // Doc...
				if (AUrl.StartsWith(StringDecoder.Decrypt("", 1975574561)) && AUrl.EndsWith(StringDecoder.Decrypt("", 1885596869)) && AUrl.Length == 10)
				{
					Tab = 0;
					doc = ServerLogic.GetServerDoc(AUrl);
					Url = doc.GetHTTPRef(fFolder);
					InNewWindow = (ATarget == StringDecoder.Decrypt("", 312998801));
					return;
				}

				if (AUrl.StartsWith("{%URL.DOC.") && AUrl.EndsWith(StringDecoder.Decrypt("", 2102425737)))
				{
					try
					{
						Tab = 0;
						// Substring(10) removes the ten-character "{%URL.DOC." prefix, and the
						// next line drops the two closing characters. So "{%URL.DOC.42" followed
						// by two closing characters yields "42".
						string id = AUrl.Substring(10);
						id = id.Substring(0, id.Length - 2);
						Url = ServerLogic.GetServerDoc(int.Parse(id)).GetHTTPRef(fFolder);
						InNewWindow = (ATarget == StringDecoder.Decrypt("", 523081869));
					}
					catch
					{
						// A non-numeric id or a failed lookup lands here, which keeps the raw
						// token as a plain address.
						Tab = 1;
						Url = AUrl;
						InNewWindow = (ATarget == StringDecoder.Decrypt("", 169195842));
					}
					return;
				}

				// A relative URL that resolves to a document in this folder is kept exactly as
				// typed.
				doc = fFolder.GetDocFromUrl(AUrl);  // Es interno a la carpeta
				if (doc != null)
				{
					Tab = 0;
					Url = AUrl;
					InNewWindow = (ATarget == StringDecoder.Decrypt("", 861942236));
					return;
				}

				for (int i = 0; i < combo_control_interno.Items.Count; i++)
				{
					if (AUrl == ((NameValue)combo_control_interno.Items[i]).Value)
					{
						Tab = 4;
						combo_control_interno.SelectedItem = combo_control_interno.Items[i];
						InNewWindow = (ATarget == StringDecoder.Decrypt("", 417935656));
						return;
					}
				}

				for (int i = 0; i < ddlFeeds.Items.Count; i++)
				{
					if (AUrl == ((NameValue)ddlFeeds.Items[i]).Value)
					{
						Tab = 3;
						ddlFeeds.SelectedItem = ddlFeeds.Items[i];
						InNewWindow = (ATarget == StringDecoder.Decrypt("", 1233486462));
						return;
					}
				}

			}

			Tab = 1;
			Url = AUrl;
			InNewWindow = (ATarget == "_blank");

		}

		/// <summary>
		/// Only the file and address tabs have a checkbox, so the other tabs always read false and
		/// ignore writes.
		/// </summary>
		public bool InNewWindow
		{
			get
			{
				switch (Tab)
				{
					case 0: return	chk_nueva1.Checked;
					case 1: return	chk_nueva2.Checked;
					default: return false;
				}
			}
			set
			{
				switch (Tab)
				{
					case 0: chk_nueva1.Checked = value; break;
					case 1: chk_nueva2.Checked = value; break;
				}
			}
		}		

		/// <summary>
		/// The getter returns -1 when no known page is selected, and the setter ignores values
		/// outside 0 to 4.
		/// </summary>
		public int Tab
		{
			get
			{
				if (tabs_hyper.SelectedTab == tabArchivo)
					return 0;
				if (tabs_hyper.SelectedTab == tabDireccion)
					return 1;
				if (tabs_hyper.SelectedTab == tabBookmark)
					return 2;
				if (tabs_hyper.SelectedTab == tabRSSFeed)
					return 3;
				if (tabs_hyper.SelectedTab == tabInterno)
					return 4;
				return -1;
			}
			set
			{
				switch (value)
				{
					case 0: tabs_hyper.SelectedTab = tabArchivo; break;
					case 1: tabs_hyper.SelectedTab = tabDireccion; break;
					case 2: tabs_hyper.SelectedTab = tabBookmark; break;
					case 3: tabs_hyper.SelectedTab = tabRSSFeed; break;
					case 4: tabs_hyper.SelectedTab = tabInterno; break;
				}
			}
		}

		/// <summary>
		/// On the file tab the getter returns the matched document's identifier rather than the
		/// typed text. It returns "" when no document matches, because that lookup fails inside the
		/// try.
		/// </summary>
		public string Url
		{
			get
			{
				switch (Tab)
				{
					case 0:
						try
						{
							return fFolder.GetDocFromUrl(text_arch.Text).GetIWSIdentifier();
						}
						catch
						{
							return "";
						}
					case 1:
						try
						{
							return text_Dir.Text;
						}
						catch
						{
							return "";
						}
					
					case 2:
						try
						{
							return "#" + ddlBookmarks.Text;
						}
						catch 
						{
							return "";
						}

					
					case 3:
						try
						{
							return ((NameValue)ddlFeeds.SelectedItem).Value;
						}
						catch
						{
							return "";
						}

					case 4:
						try
						{
							return ((NameValue)combo_control_interno.SelectedItem).Value;
						}
						catch
						{
							return "";
						}
						default: return "";
				}

			}
			// Only tabs 0 to 2 are writable here; Fill selects feed and placeholder entries
			// directly through SelectedItem.
			set
			{
				switch (Tab)
				{
					case 0:
						text_arch.Text = value;
						break;
					case 1:
						text_Dir.Text = value;
						break;
					case 2:
						// The leading '#' is stripped so the getter's own "#" prefix is not
						// doubled.
						ddlBookmarks.Text = value.TrimStart('#');
						break;
				}
			}
		}


		/// <summary>
		/// Each assignment appends to the bookmark list, so setting it twice duplicates the
		/// entries.
		/// </summary>
		internal object[] FolderItems
		{
			set
			{
				this.ddlBookmarks.Items.AddRange(value);
			}
		}
	}

	/// <summary>
	/// The combo boxes show Name because ToString returns it, while Value carries the token that
	/// Url returns.
	/// </summary>
	public class NameValue
	{
		public string Name;
		public string Value;

		public NameValue(string AName, string AValue)
		{
			Name = AName;
			Value = AValue;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
