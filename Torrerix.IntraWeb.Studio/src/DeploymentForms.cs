/*
 * Three Windows Forms types for managing and running deployments of a ServerProject.
 * DeploymentLocationsForm lists the project's deploy locations and lets the user add FTP or local
 * ones, edit, remove and pick a default. Every change goes through FProject, and then the list is
 * reloaded from it. DeploySelectForm lets the user pick a location and a file scope, then hands
 * both to DeployForm.Deploy; it can open the locations form and reload its list afterwards.
 * DeploymentMode is a control with three mode radio buttons. Locations are matched by their
 * display text against the dictionary values, and the dictionary key is parsed as the integer ID
 * passed to GetDeploy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using Torrerix.Base;

#pragma warning disable 1591

namespace Torrerix.IntraWeb.Studio
{
public class DeploymentLocationsForm : FormTemplate {
  private Button btnRemove;
  private ComboBox cmbDefaultDeploy;
  private Label lblDefaultDeploy;
  private Button btnAdd;
  private Button btnEdit;
  private ListBox lstLocations;
  private Button btnOk;
  private ServerProject FProject;
  private Button btnAddLocal;
  /// <summary>
  /// Cache from the last UpdateDeployList; the handlers look up IDs through it, so it must be
  /// reloaded after every change to the project's locations.
  /// </summary>
  private IWSStringDictionary FDeploys;

  /// <summary>
  /// Rebuilds both controls from a fresh GetDeployList. It selects the default in the combo by the
  /// index GetIndexByValue returns for the default's Name; with no default, nothing is selected.
  /// </summary>
  private void UpdateDeployList() {
    lstLocations.Items.Clear();
    cmbDefaultDeploy.Items.Clear();
    FDeploys = FProject.GetDeployList();
    FDeploys.AddToListBox(lstLocations);
    FDeploys.AddToComboBox(cmbDefaultDeploy);
    if (FProject.GetDefaultDeploy() != null)
      cmbDefaultDeploy.SelectedIndex = FDeploys.GetIndexByValue(FProject.GetDefaultDeploy().Name);
  }


  private System.ComponentModel.Container components = null;

  public DeploymentLocationsForm(ServerProject AProject) : base() {
    InitializeComponent();
    FProject = AProject;
    UpdateDeployList();
  }
  protected override void Dispose( bool disposing) {
    if( disposing && components != null) {
      components.Dispose();
    }
    base.Dispose( disposing );
  }
  /// <summary>
  /// Modal and owned by AParent; the result is ignored, so callers reload their own data
  /// afterwards.
  /// </summary>
  public static void Show(Form AParent, ServerProject AProject)
  {
    DeploymentLocationsForm AForm = new DeploymentLocationsForm(AProject);
    AForm.ShowDialog(AParent);
  }

  /// <summary>
  /// A null AInfo means a new location. Its concrete type is chosen from the config form's type,
  /// and the info is passed to that form's LoadInfo. New entries go to AddDeploy and existing ones
  /// to SaveDeploy.
  /// </summary>
  private void HandleSaveDeployForm(Form AConfigForm, WebService.DeployInfo AInfo) {
    bool AIsNew = AInfo == null;
    if (AIsNew) {
      if (AConfigForm is DeployConfigFTP)
        AInfo = new WebService.DeployFTPInfo();
      if (AConfigForm is DeployConfigLocal)
        AInfo = new WebService.DeployLocalInfo();
      // The project link is set only on new entries; edited ones keep theirs.
      AInfo.ProjectID = FProject.ProjectKey;
    }
    // update deploy info in the GUI
    if (AInfo is WebService.DeployFTPInfo) {
                WebService.DeployFTPInfo AFtpInfo = (WebService.DeployFTPInfo) AInfo;
      DeployConfigFTP f = (DeployConfigFTP) AConfigForm;
      f.LoadInfo(AFtpInfo);
    }
    if (AInfo is WebService.DeployLocalInfo) {
                WebService.DeployLocalInfo Localinfo = (WebService.DeployLocalInfo) AInfo;
      DeployConfigLocal f = (DeployConfigLocal) AConfigForm;
      f.LoadInfo(Localinfo);
    }
    if (AIsNew) {
      FProject.AddDeploy(AInfo);
    }
    else {
      FProject.SaveDeploy(AInfo);
    }
  }


  /// <summary>
  /// The list is reloaded even when the dialog is cancelled.
  /// </summary>
  private void btnAdd_Click(object sender, EventArgs args) {
    DeployConfigFTP AConfig = new DeployConfigFTP();
    if (AConfig.ShowDialog(this) == DialogResult.OK) {
      this.HandleSaveDeployForm(AConfig,null);
    }
    UpdateDeployList();
  }

  /// <summary>
  /// Matches the selected text against the dictionary values. The break stops after the first
  /// match, so when names repeat, only the first matching location is removed.
  /// </summary>
  private void btnRemove_Click(object sender, EventArgs args) {
    if (lstLocations.SelectedIndex != -1) {
   foreach( DictionaryEntry Item in FDeploys) {
      if ((string) lstLocations.SelectedItem == (string)Item.Value){
        // int.Parse throws if a key is not a decimal number.
        WebService.DeployInfo ADeploy = FProject.GetDeploy(int.Parse((string) Item.Key));
        FProject.RemoveDeploy(ADeploy);
        UpdateDeployList();
               break;
      }
    }
    }
  }

  private void btnAddLocal_Click(object sender, EventArgs args) {
    DeployConfigLocal AConfig = new DeployConfigLocal();
    if (AConfig.ShowDialog(this) == DialogResult.OK){
      HandleSaveDeployForm(AConfig,null);
    }
   UpdateDeployList();
  }

  /// <summary>
  /// The config form type follows the runtime type of the deploy info; anything that is not FTP is
  /// cast to the local type.
  /// </summary>
  private void btnEditLocation_Click(object sender, EventArgs args) {
    foreach (DictionaryEntry Item in FDeploys) {
      if (lstLocations.SelectedIndex != -1 && (string) lstLocations.SelectedItem == (string) Item.Value) {
        WebService.DeployInfo ADeploy = FProject.GetDeploy(int.Parse((string) Item.Key));
        Form AConfig = ADeploy is WebService.DeployFTPInfo ? (Form) new DeployConfigFTP((WebService.DeployFTPInfo) ADeploy)
          : new DeployConfigLocal((WebService.DeployLocalInfo) ADeploy);
        if (AConfig.ShowDialog(this) == DialogResult.OK)
          HandleSaveDeployForm(AConfig, ADeploy);
        UpdateDeployList();
        break;
      }
    }
  }

  /// <summary>
  /// Each location's Default flag is flipped only where it differs from "its name equals the
  /// selected name". Example: A is the default and B is selected, so A flips to false and B to
  /// true, and both are saved; the others are left alone.
  /// </summary>
  private void btnOk_Click(object sender, EventArgs args) {
    if (cmbDefaultDeploy.SelectedIndex != -1) {
      foreach (DictionaryEntry Item in FDeploys) {
        WebService.DeployInfo ADeploy = FProject.GetDeploy(int.Parse((string) Item.Key));
        if (ADeploy.Default != ((string) Item.Value == (string) cmbDefaultDeploy.SelectedItem)) {
          ADeploy.Default = !ADeploy.Default;
          if (ADeploy is WebService.DeployFTPInfo)
            ((WebService.DeployFTPInfo) ADeploy).Password = "******"; // keeps the stored password
          FProject.SaveDeploy(ADeploy);
        }
      }
      DialogResult = DialogResult.OK;
    }
    else {
      // With no locations the dialog closes; with locations but no selection, DialogResult is left
      // unset and the form stays open.
      if (cmbDefaultDeploy.Items.Count != 0) {
        FormMain.ShowErrorDialog("Please select a default deployment location.");
      }
      else {
        DialogResult = DialogResult.OK;
      }
    }
  }

  #region Windows Form Designer generated code

  private void InitializeComponent() {
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.cmbDefaultDeploy = new System.Windows.Forms.ComboBox();
            this.lblDefaultDeploy = new System.Windows.Forms.Label();
            this.lstLocations = new System.Windows.Forms.ListBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnAddLocal = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(424, 107);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(88, 23);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(424, 328);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 23);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cmbDefaultDeploy
            // 
            this.cmbDefaultDeploy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultDeploy.Location = new System.Drawing.Point(120, 336);
            this.cmbDefaultDeploy.Name = "cmbDefaultDeploy";
            this.cmbDefaultDeploy.Size = new System.Drawing.Size(184, 21);
            this.cmbDefaultDeploy.TabIndex = 10;
            // 
            // lblDefaultDeploy
            // 
            this.lblDefaultDeploy.AutoSize = true;
            this.lblDefaultDeploy.Location = new System.Drawing.Point(16, 339);
            this.lblDefaultDeploy.Name = "lblDefaultDeploy";
            this.lblDefaultDeploy.Size = new System.Drawing.Size(98, 13);
            this.lblDefaultDeploy.TabIndex = 11;
            this.lblDefaultDeploy.Text = "Default Deployment";
            // 
            // lstLocations
            // 
            this.lstLocations.Location = new System.Drawing.Point(16, 16);
            this.lstLocations.Name = "lstLocations";
            this.lstLocations.Size = new System.Drawing.Size(392, 303);
            this.lstLocations.TabIndex = 13;
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(424, 45);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(88, 23);
            this.btnEdit.TabIndex = 14;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEditLocation_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(424, 16);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(88, 23);
            this.btnAdd.TabIndex = 15;
            this.btnAdd.Text = "Add FTP";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnAddLocal
            // 
            this.btnAddLocal.Location = new System.Drawing.Point(424, 76);
            this.btnAddLocal.Name = "btnAddLocal";
            this.btnAddLocal.Size = new System.Drawing.Size(88, 23);
            this.btnAddLocal.TabIndex = 16;
            this.btnAddLocal.Text = "Add Local";
            this.btnAddLocal.Click += new System.EventHandler(this.btnAddLocal_Click);
            // 
            // DeploymentLocationsForm
            // 
            this.ClientSize = new System.Drawing.Size(528, 359);
            this.Controls.Add(this.btnAddLocal);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lstLocations);
            this.Controls.Add(this.lblDefaultDeploy);
            this.Controls.Add(this.cmbDefaultDeploy);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRemove);
            this.Name = "DeploymentLocationsForm";
            this.Text = "Deployment Locations";
            this.ResumeLayout(false);
            this.PerformLayout();

  }
  #endregion
}

/// <summary>
/// A docked group of three radio buttons for the deployment mode, with static pages checked by
/// default; the buttons are public so the host form can read the choice.
/// </summary>
public class DeploymentMode : System.Windows.Forms.UserControl
{
  private System.Windows.Forms.ToolTip toolTip1;
  private System.Windows.Forms.GroupBox gbBoxOptions;
  private System.ComponentModel.IContainer components;
  public System.Windows.Forms.RadioButton rbDynamicDotNetASPX;
  public System.Windows.Forms.RadioButton rbDynamicDotNetIWP;
  public System.Windows.Forms.RadioButton rbStatic;
  public DeploymentMode()
  {
    InitializeComponent();
  }
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
    this.gbBoxOptions = new System.Windows.Forms.GroupBox();
    this.rbDynamicDotNetASPX = new System.Windows.Forms.RadioButton();
    this.rbDynamicDotNetIWP = new System.Windows.Forms.RadioButton();
    this.rbStatic = new System.Windows.Forms.RadioButton();
    this.gbBoxOptions.SuspendLayout();
    this.SuspendLayout();
    // 
    // gbBoxOptions
    // 
    this.gbBoxOptions.Controls.Add(this.rbDynamicDotNetASPX);
    this.gbBoxOptions.Controls.Add(this.rbDynamicDotNetIWP);
    this.gbBoxOptions.Controls.Add(this.rbStatic);
    this.gbBoxOptions.Dock = System.Windows.Forms.DockStyle.Fill;
    this.gbBoxOptions.Location = new System.Drawing.Point(0, 0);
    this.gbBoxOptions.Name = "gbBoxOptions";
    this.gbBoxOptions.Size = new System.Drawing.Size(280, 104);
    this.gbBoxOptions.TabIndex = 12;
    this.gbBoxOptions.TabStop = false;
    this.gbBoxOptions.Text = "Deployment Modes";
    this.toolTip1.SetToolTip(this.gbBoxOptions, "Your application can be deployed dynamic of static pages. This dynamic pages can " +
        " be deployed as aspx files or as iwp files.");
    // 
    // rbDynamicDotNetASPX
    // 
    this.rbDynamicDotNetASPX.Location = new System.Drawing.Point(16, 64);
    this.rbDynamicDotNetASPX.Name = "rbDynamicDotNetASPX";
    this.rbDynamicDotNetASPX.Size = new System.Drawing.Size(232, 24);
    this.rbDynamicDotNetASPX.TabIndex = 2;
    this.rbDynamicDotNetASPX.Text = "Dynamic pages ( .NET aspx files )";
    this.toolTip1.SetToolTip(this.rbDynamicDotNetASPX, "Your application will be deployed as is, including all aspx, html and javascript " +
        "files in the project");
    // 
    // rbDynamicDotNetIWP
    // 
    this.rbDynamicDotNetIWP.Location = new System.Drawing.Point(16, 40);
    this.rbDynamicDotNetIWP.Name = "rbDynamicDotNetIWP";
    this.rbDynamicDotNetIWP.Size = new System.Drawing.Size(232, 24);
    this.rbDynamicDotNetIWP.TabIndex = 1;
    this.rbDynamicDotNetIWP.Text = "Dynamic pages ( .NET iwp files)";
    this.toolTip1.SetToolTip(this.rbDynamicDotNetIWP, "Your application is deployed dynamic pages which are associated with an aspx Net " +
        "DLL. No aspx pages will be deployed. Only html or javascript fiels are deployed" +
        "");
    // 
    // rbStatic
    // 
    this.rbStatic.Checked = true;
    this.rbStatic.Location = new System.Drawing.Point(16, 16);
    this.rbStatic.Name = "rbStatic";
    this.rbStatic.Size = new System.Drawing.Size(224, 24);
    this.rbStatic.TabIndex = 0;
    this.rbStatic.TabStop = true;
    this.rbStatic.Text = "Static pages(IntraWeb XXI Deployment)";
    this.toolTip1.SetToolTip(this.rbStatic, "You intra web application is deployed as static HTML pages with embedded javascri" +
        "pt library. Support for a tranditional IntraWeb deployment");
    // 
    // DeploymentMode
    // 
    this.Controls.Add(this.gbBoxOptions);
    this.Name = "DeploymentMode";
    this.Size = new System.Drawing.Size(280, 104);
    this.gbBoxOptions.ResumeLayout(false);
    this.ResumeLayout(false);
  }
}
/// <summary>
/// Dialog that picks a deploy location and which files to send, then starts the deployment through
/// DeployForm.Deploy.
/// </summary>
public class DeploySelectForm : FormTemplate { 

  private GroupBox gboxDeploymentFiles;
  private Label lblDeployLocations;
  private ComboBox cbDeployLocations;
  private RadioButton rbDeployAllFiles;
  private RadioButton rbDeployDocuments;
  private Button btnOk;
  private Button btnCancel;
  private ServerProject FProject;
  private Button btnLocations;
  private RadioButton rbDeployChangedFiles;
  private IWSStringDictionary FDeploys;

  /// <summary>
  /// Because the combo is a DropDownList, setting Text selects the item with the default's name, if
  /// one matches.
  /// </summary>
  private void UpdateDeployList() {
    cbDeployLocations.Items.Clear();
    FDeploys = FProject.GetDeployList();
    foreach( DictionaryEntry ADeploy in FDeploys){
      cbDeployLocations.Items.Add((string) ADeploy.Value);
    }
    WebService.DeployInfo ADefault = FProject.GetDefaultDeploy();
   if (ADefault != null)
     cbDeployLocations.Text = ADefault.Name;
  }

 
  private System.ComponentModel.Container components = null;

  public DeploySelectForm(ServerProject AProject) : base() {
    InitializeComponent();
    FProject = AProject;
    // The Locations button is shown only to project admins or when GetIsDBAdmin returns a positive
    // value.
    btnLocations.Visible = AProject.IsProjectAdmin() || 
      ServerLogic.GetIsDBAdmin() > 0;
    UpdateDeployList();
  }
  public static void Deploy(Form AForm, ServerProject AProject){
    DeploySelectForm selectForm = new DeploySelectForm(AProject);
    selectForm.ShowDialog(AForm);
  }
  protected override void Dispose( bool disposing) {
    if( disposing && components != null) {
      components.Dispose();
    }
    base.Dispose( disposing );
  }
  /// <summary>
  /// Checked in this order; if no radio is checked, AllFiles is the fallback.
  /// </summary>
  private WebService.FileTypesToDeploy SelectedDeploy {
    get {
      if (rbDeployChangedFiles.Checked)
        return WebService.FileTypesToDeploy.OnlyModified;
      if (rbDeployAllFiles.Checked)
        return WebService.FileTypesToDeploy.AllFiles;
      if (rbDeployDocuments.Checked)
        return WebService.FileTypesToDeploy.AllDocuments;
      return WebService.FileTypesToDeploy.AllFiles;
    }
  }
  /// <summary>
  /// If no location is selected, no entry matches and the form stays open.
  /// </summary>
  private void btnOk_Click(object sender, EventArgs args) {
    foreach( DictionaryEntry ADeploy in FDeploys) {
      if ((string) ADeploy.Value == (string)cbDeployLocations.SelectedItem) {

       // The deployment runs before this form closes.
       DeployForm.Deploy(this,FProject,FProject.GetDeploy(int.Parse((string) ADeploy.Key)),SelectedDeploy);
        Close();
        return;
      }
    }
  }

  #region Windows Form Designer generated code

  private void InitializeComponent() {
      this.gboxDeploymentFiles = new System.Windows.Forms.GroupBox();
      this.rbDeployChangedFiles = new System.Windows.Forms.RadioButton();
      this.lblDeployLocations = new System.Windows.Forms.Label();
      this.cbDeployLocations = new System.Windows.Forms.ComboBox();
      this.rbDeployAllFiles = new System.Windows.Forms.RadioButton();
      this.rbDeployDocuments = new System.Windows.Forms.RadioButton();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnLocations = new System.Windows.Forms.Button();
      this.gboxDeploymentFiles.SuspendLayout();
      this.SuspendLayout();
      // 
      // gboxDeploymentFiles
      // 
      this.gboxDeploymentFiles.Controls.Add(this.rbDeployChangedFiles);
      this.gboxDeploymentFiles.Controls.Add(this.lblDeployLocations);
      this.gboxDeploymentFiles.Controls.Add(this.cbDeployLocations);
      this.gboxDeploymentFiles.Controls.Add(this.rbDeployAllFiles);
      this.gboxDeploymentFiles.Controls.Add(this.rbDeployDocuments);
      this.gboxDeploymentFiles.Location = new System.Drawing.Point(16, 32);
      this.gboxDeploymentFiles.Name = "gboxDeploymentFiles";
      this.gboxDeploymentFiles.Size = new System.Drawing.Size(384, 120);
      this.gboxDeploymentFiles.TabIndex = 9;
      this.gboxDeploymentFiles.TabStop = false;
      this.gboxDeploymentFiles.Text = "Deployment";
      // 
      // rbDeployChangedFiles
      // 
      this.rbDeployChangedFiles.Checked = true;
      this.rbDeployChangedFiles.Location = new System.Drawing.Point(120, 78);
      this.rbDeployChangedFiles.Name = "rbDeployChangedFiles";
      this.rbDeployChangedFiles.Size = new System.Drawing.Size(232, 24);
      this.rbDeployChangedFiles.TabIndex = 9;
      this.rbDeployChangedFiles.TabStop = true;
      this.rbDeployChangedFiles.Text = "Deploy only Modified Files";
      // 
      // lblDeployLocations
      // 
      this.lblDeployLocations.Location = new System.Drawing.Point(8, 24);
      this.lblDeployLocations.Name = "lblDeployLocations";
      this.lblDeployLocations.Size = new System.Drawing.Size(104, 20);
      this.lblDeployLocations.TabIndex = 8;
      this.lblDeployLocations.Text = "Select a Deployment:";
      this.lblDeployLocations.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cbDeployLocations
      // 
      this.cbDeployLocations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbDeployLocations.Location = new System.Drawing.Point(120, 24);
      this.cbDeployLocations.Name = "cbDeployLocations";
      this.cbDeployLocations.Size = new System.Drawing.Size(248, 21);
      this.cbDeployLocations.TabIndex = 0;
      // 
      // rbDeployAllFiles
      // 
      this.rbDeployAllFiles.Location = new System.Drawing.Point(120, 48);
      this.rbDeployAllFiles.Name = "rbDeployAllFiles";
      this.rbDeployAllFiles.Size = new System.Drawing.Size(232, 24);
      this.rbDeployAllFiles.TabIndex = 6;
      this.rbDeployAllFiles.Text = "Deploy All Files";
      // 
      // rbDeployDocuments
      // 
      this.rbDeployDocuments.Location = new System.Drawing.Point(120, 95);
      this.rbDeployDocuments.Name = "rbDeployDocuments";
      this.rbDeployDocuments.Size = new System.Drawing.Size(232, 24);
      this.rbDeployDocuments.TabIndex = 7;
      this.rbDeployDocuments.Text = "Deploy Documents Directory";
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(240, 159);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(72, 24);
      this.btnOk.TabIndex = 10;
      this.btnOk.Text = "Deploy";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(324, 159);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(72, 24);
      this.btnCancel.TabIndex = 11;
      this.btnCancel.Text = "Cancel";
      // 
      // btnLocations
      // 
      this.btnLocations.Location = new System.Drawing.Point(144, 159);
      this.btnLocations.Name = "btnLocations";
      this.btnLocations.Size = new System.Drawing.Size(88, 24);
      this.btnLocations.TabIndex = 12;
      this.btnLocations.Text = "Locations";
      this.btnLocations.Click += new System.EventHandler(this.btnLocations_Click);
      // 
      // DeploySelectForm
      // 
      this.ClientSize = new System.Drawing.Size(409, 192);
      this.Controls.Add(this.btnLocations);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.gboxDeploymentFiles);
      this.Name = "DeploySelectForm";
      this.Text = "Deploy Form";
      this.gboxDeploymentFiles.ResumeLayout(false);
      this.ResumeLayout(false);

  }
  #endregion

  /// <summary>
  /// The locations form is modal, so the reload runs after it closes and picks up any changes made
  /// there.
  /// </summary>
  private void btnLocations_Click(object sender, EventArgs e)
  {
    DeploymentLocationsForm.Show(this,FProject);
    UpdateDeployList();
  }
}
}
#pragma warning restore 1591
