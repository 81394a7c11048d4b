/*
 * Builds the main designer window around a DesignerHost. The constructor registers the toolbox,
 * selection, UI and menu command services in the host. It then ties menu items and toolbar buttons
 * to standard commands and places the design surface, toolbox and property grid. Document content,
 * name, dirty state, code text and assembly output pass through to a RootDesignerLoader. The host
 * receives that loader only when the load-document handler runs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Resources;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Drawing.Design;




namespace IntraWebStudio
{
	public partial class FormDesignerHost : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private DesignerHost designerHost;
		private RootDesignerLoader designerLoader;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem deleteMenuItem;
		private System.Windows.Forms.MenuItem cutMenuItem;
		private System.Windows.Forms.MenuItem copyMenuItem;
		private System.Windows.Forms.MenuItem pasteMenuItem;
		private System.Windows.Forms.TextBox messageTextBox;
		private System.Windows.Forms.TabPage designTabPage;
		private System.Windows.Forms.TabPage codeTabPage;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TextBox codeTextBox;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel toolboxPanel;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel propertyGridPanel;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBarButton cutToolBarButton;
		private System.Windows.Forms.ToolBarButton copyToolBarButton;
		private System.Windows.Forms.ToolBarButton pasteToolBarButton;
		private System.Windows.Forms.ToolBarButton deleteToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton bringToFrontToolBarButton;
		private System.Windows.Forms.ToolBarButton sendToBackToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private Toolbox2 toolbox;
		private System.EventHandler documentChangedHandler;

		public FormDesignerHost()
		{
			InitializeComponent();

			this.designerHost = new DesignerHost();
			// Services added through this interface are what later designerHost.GetService calls
			// return.
			IServiceContainer serviceContainer = this.designerHost;
			this.toolbox = new Toolbox2(this.designerHost);
			serviceContainer.AddService(typeof(System.Drawing.Design.IToolboxService), this.toolbox.ToolboxService);

			this.toolbox.View.Width = 180;
			this.toolbox.View.Dock = DockStyle.Fill;

			this.propertyGrid = new PropertyGrid();
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.Width = 250;
			this.propertyGrid.Dock = DockStyle.Fill;

			this.propertyGrid.Site = new PropertyGridSite(null,this.propertyGrid, this.designerHost);

			// The selection service is given the grid and the tab control.
			SelectionService selectionService = new SelectionService(this.propertyGrid, this.tabControl);
			serviceContainer.AddService(typeof(ISelectionService), selectionService);
	
			this.messageTextBox.Dock = DockStyle.Top;
			this.messageTextBox.Name = "messageTextBox";
			this.messageTextBox.TabIndex = 0;
	
			this.messageTextBox.Height = 200;
			this.messageTextBox.AutoSize = false;
			this.messageTextBox.Multiline = true;
			this.messageTextBox.ScrollBars = ScrollBars.Vertical;

			UIService uiService = new UIService(this.messageTextBox, this);
			serviceContainer.AddService(typeof(System.Windows.Forms.Design.IUIService), uiService);
			// This must run after the UI service is added and before the lookup below, which
			// expects a MenuCommandService.
			this.designerHost.InitializeMenuCommandService();

			//Инициализируем меню 
			MenuCommandService mcs; 
			mcs = this.designerHost.GetService(typeof(System.ComponentModel.Design.IMenuCommandService)) as MenuCommandService;
			// Each menu item is bound to one standard command ID.
			mcs.RegisterMenuItem(this.deleteMenuItem, StandardCommands.Delete);
			mcs.RegisterMenuItem(this.cutMenuItem, StandardCommands.Cut);
			mcs.RegisterMenuItem(this.copyMenuItem, StandardCommands.Copy);
			mcs.RegisterMenuItem(this.pasteMenuItem, StandardCommands.Paste);

			// The whole toolbar is registered before its buttons are mapped to commands one by
			// one.
			mcs.RegisterButton(this.toolBar);

			mcs.RegisterDesignerCommand(this.cutToolBarButton, StandardCommands.Cut);
			mcs.RegisterDesignerCommand(this.copyToolBarButton, StandardCommands.Copy);
			mcs.RegisterDesignerCommand(this.pasteToolBarButton, StandardCommands.Paste);
			mcs.RegisterDesignerCommand(this.deleteToolBarButton, StandardCommands.Delete);
			mcs.RegisterDesignerCommand(this.bringToFrontToolBarButton, StandardCommands.BringToFront);
			mcs.RegisterDesignerCommand(this.sendToBackToolBarButton, StandardCommands.SendToBack);
			// The loader is only created here; the host does not use it until OnLoadDocumentClick
			// calls SetLoader.
			designerLoader = new RootDesignerLoader(this);

			this.designerHost.SurfaceControl.Dock = DockStyle.Fill;
			this.designerHost.SurfaceControl.Parent = this.designTabPage;
			this.toolbox.View.Parent = this.toolboxPanel;
			this.propertyGrid.Parent = this.propertyGridPanel;
			// Layout runs once, after every panel has been given its contents.
			this.PerformLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[STAThread]
		private static void Main()
		{
			FormDesignerHost form = new FormDesignerHost();
			// When the window is run on its own, it starts with empty content under the name
			// "Document" and shows menuItem5.
			form.InitialDocumentContent = "";
			form.DocumentName = "Document";
			form.menuItem5.Visible = true;
			Application.Run(form);
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void OnGenerateAssemblyClick(object sender, EventArgs e)
		{
			designerLoader.GenerateAssembly("Output.dll");
		}

		private void OnTabSelectedIndexChanged(object sender, EventArgs e)
		{
			// The code text is pulled from the loader each time the code tab is chosen, so it is
			// not updated while another tab is shown.
			if (tabControl.SelectedTab == codeTabPage)
			{
				codeTextBox.Text = designerLoader.ResultCSCode;
			}
		}

		internal void OnDocumentChanged()
		{
			// The field is null while no handler is attached.
			if (documentChangedHandler != null)
			{
				documentChangedHandler(this, EventArgs.Empty);
			}
		}

		private void OnFlushClick(object sender, EventArgs e)
		{
			designerLoader.Flush();
		}

		private void OnLoadDocumentClick(object sender, EventArgs e)
		{
			// Hands the loader to the host; this is the step that ties the document to the
			// surface.
			designerHost.SetLoader(designerLoader);
		}

		public string InitialDocumentContent
		{
			set
			{
				// Write-only; the text goes straight to the loader.
				designerLoader.InitalSoapCodeDom = value;
			}
		}

		public string ResultDocumentContent
		{
			get
			{
				return designerLoader.ResultDocumentContent;
			}
		}

		public string DocumentName
		{
			get
			{
				return designerLoader.DocumentName;
			}
			set
			{
				designerLoader.DocumentName = value;
			}
		}

		public bool IsDocumentDirty
		{
			get
			{
				return designerLoader.IsDirty;
			}
		}

		public void GenerateAssembly(string pathToResultAssembly)
		{
			designerLoader.GenerateAssembly(pathToResultAssembly);
		}

		private void OnDisableCommandsClick(object sender, EventArgs e)
		{
			MenuCommandService mcs = (MenuCommandService)designerHost.GetService(typeof(IMenuCommandService));
			mcs.DisableDesignerCommands();
			// Disabling designer commands also hides the Delete menu item, and the enable handler
			// shows it again.
			deleteMenuItem.Enabled = false;
			deleteMenuItem.Visible = false;
		}

		private void OnEnableCommandsClick(object sender, EventArgs e)
		{
			MenuCommandService mcs = (MenuCommandService)designerHost.GetService(typeof(IMenuCommandService));
			mcs.EnableDesignerCommands();
			deleteMenuItem.Enabled = true;
			deleteMenuItem.Visible = true;
		}

		private void OnCommandsClick(object sender, EventArgs e)
		{
			MenuCommandService mcs = (MenuCommandService)designerHost.GetService(typeof(IMenuCommandService));
			// Asks the command service to refresh its verbs' state on demand.
			mcs.UpdateVerbsState();
		}

		/// <summary>
		/// Builds an assembly from document content with no window, using the license file at the
		/// given path.
		/// </summary>
		public static void GenerateAssembly(string initialDocumentContent, string pathToLicense, string pathToResultAssembly)
		{
			RootDesignerLoader.GenerateAssemblyFromCodeDom(initialDocumentContent, pathToLicense, pathToResultAssembly);
		}

		public event EventHandler DocumentChanged
		{
			add
			{
				// The handler is stored in a private field so that OnDocumentChanged can invoke
				// it.
				documentChangedHandler = (EventHandler)Delegate.Combine(documentChangedHandler, value);
			}
			remove
			{
				documentChangedHandler = (EventHandler)Delegate.Remove(documentChangedHandler, value);
			}
		}
	}
}
