using System;
using System.Drawing;
using System.Windows.Forms;

namespace IntraWebStudio
{
	public partial class FormDesignerHost
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.cutMenuItem = new System.Windows.Forms.MenuItem();
			this.copyMenuItem = new System.Windows.Forms.MenuItem();
			this.pasteMenuItem = new System.Windows.Forms.MenuItem();
			this.messageTextBox = new System.Windows.Forms.TextBox();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.designTabPage = new System.Windows.Forms.TabPage();
			this.codeTabPage = new System.Windows.Forms.TabPage();
			this.codeTextBox = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolboxPanel = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.propertyGridPanel = new System.Windows.Forms.Panel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.cutToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.copyToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.pasteToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.deleteToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.bringToFrontToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.sendToBackToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// mainMenu: File, Edit and the debug menu that Main shows
			this.mainMenu.MenuItems.AddRange(new MenuItem[] { this.menuItem1, this.menuItem4, this.menuItem5 });
			this.menuItem1.Text = "&File";
			this.menuItem1.MenuItems.AddRange(new MenuItem[] { this.menuItem2, new MenuItem("-"), this.menuItem3 });
			this.menuItem2.Text = "&Generate Assembly";
			this.menuItem2.Click += new EventHandler(this.OnGenerateAssemblyClick);
			this.menuItem3.Text = "&OK";
			this.menuItem3.Click += new EventHandler(this.OnOkClick);
			this.menuItem4.Text = "&Edit";
			this.menuItem4.MenuItems.AddRange(new MenuItem[] { this.cutMenuItem, this.copyMenuItem, this.pasteMenuItem, this.deleteMenuItem });
			this.cutMenuItem.Text = "Cu&t";
			this.copyMenuItem.Text = "&Copy";
			this.pasteMenuItem.Text = "&Paste";
			this.deleteMenuItem.Text = "&Delete";
			this.menuItem5.Text = "De&bug";
			this.menuItem5.Visible = false;
			this.menuItem5.MenuItems.AddRange(new MenuItem[] {
				new MenuItem("&Flush", new EventHandler(this.OnFlushClick)),
				new MenuItem("&Disable Commands", new EventHandler(this.OnDisableCommandsClick)),
				new MenuItem("&Enable Commands", new EventHandler(this.OnEnableCommandsClick)),
				new MenuItem("&Commands", new EventHandler(this.OnCommandsClick)) });
			// imageList: blank placeholders, no toolbar glyphs ship
			this.imageList.ImageSize = new Size(16, 16);
			for (int i = 0; i < 6; i++)
				this.imageList.Images.Add(new Bitmap(16, 16));
			// toolBar
			this.toolBar.Appearance = ToolBarAppearance.Flat;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.TextAlign = ToolBarTextAlign.Right;
			this.toolBar.ShowToolTips = true;
			this.toolBar.Buttons.AddRange(new ToolBarButton[] { this.cutToolBarButton, this.copyToolBarButton, this.pasteToolBarButton, this.deleteToolBarButton, this.toolBarButton1, this.bringToFrontToolBarButton, this.sendToBackToolBarButton, this.toolBarButton2 });
			SetButton(this.cutToolBarButton, 0, "Cut");
			SetButton(this.copyToolBarButton, 1, "Copy");
			SetButton(this.pasteToolBarButton, 2, "Paste");
			SetButton(this.deleteToolBarButton, 3, "Delete");
			this.toolBarButton1.Style = ToolBarButtonStyle.Separator;
			SetButton(this.bringToFrontToolBarButton, 4, "Bring to Front");
			SetButton(this.sendToBackToolBarButton, 5, "Send to Back");
			this.toolBarButton2.Style = ToolBarButtonStyle.Separator;
			// left: toolbox
			this.toolboxPanel.Dock = DockStyle.Left;
			this.toolboxPanel.Width = 180;
			this.splitter1.Dock = DockStyle.Left;
			// right: messages over the property grid
			this.panel1.Dock = DockStyle.Right;
			this.panel1.Width = 250;
			this.propertyGridPanel.Dock = DockStyle.Fill;
			this.splitter2.Dock = DockStyle.Top;
			this.messageTextBox.ReadOnly = true;
			this.panel1.Controls.Add(this.propertyGridPanel);
			this.panel1.Controls.Add(this.splitter2);
			this.panel1.Controls.Add(this.messageTextBox);
			// centre: design and code tabs
			this.designTabPage.Text = "Design";
			this.codeTabPage.Text = "Code";
			this.codeTextBox.Multiline = true;
			this.codeTextBox.ReadOnly = true;
			this.codeTextBox.WordWrap = false;
			this.codeTextBox.ScrollBars = ScrollBars.Both;
			this.codeTextBox.Font = new Font(FontFamily.GenericMonospace, 9f);
			this.codeTextBox.Dock = DockStyle.Fill;
			this.codeTabPage.Controls.Add(this.codeTextBox);
			this.tabControl.TabPages.Add(this.designTabPage);
			this.tabControl.TabPages.Add(this.codeTabPage);
			this.tabControl.Dock = DockStyle.Fill;
			this.tabControl.SelectedIndexChanged += new EventHandler(this.OnTabSelectedIndexChanged);
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Controls.Add(this.tabControl);
			// form
			this.ClientSize = new Size(900, 600);
			this.Menu = this.mainMenu;
			this.Text = "Form Designer";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.toolboxPanel);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolBar);
			this.Load += new EventHandler(this.OnLoadDocumentClick);
			this.ResumeLayout(false);
		}

		private static void SetButton(ToolBarButton button, int imageIndex, string text)
		{
			button.ImageIndex = imageIndex;
			button.Text = text;
			button.ToolTipText = text;
		}

		/// <summary>The loader's Flush: the design is written out and the owner told that the document changed.</summary>
		internal void FlushData()
		{
			OnDocumentChanged();
		}
	}
}
