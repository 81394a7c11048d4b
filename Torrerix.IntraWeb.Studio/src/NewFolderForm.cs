/*
 * A dialog that collects one or more new folder names and where to insert them relative to the
 * selected folder. The caller sets CanCreateSiblings and CanCreateChildren to enable the allowed
 * positions, shows the form, and reads Filenames and InsertPosition once the OK button closes it
 * with DialogResult.OK. The checkbox switches the name box between single-line and multiline
 * entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ADOPlus;
using Torrerix.Base;

namespace Torrerix.IntraWeb.Studio
{
  public class NewFolderForm : FormTemplate
  {

    private CheckBox cbMultipleFolders;
    private TextBox m_txtFilenames;
    private GroupBox gbPosition;
    private Label lbNName;
    private RadioButton rbFirst;
    private RadioButton rbBefore;
    private RadioButton rbAfter;
    private RadioButton rbLast;
    private Button btnOK;
    private Button btnClose;
    private RadioButton rbFirstChild;
    private RadioButton rbLastChild;
    private RadioButton rbChild;
    /// <summary>
    /// Tests the buttons in a fixed order, and the first checked one wins. If no button is checked,
    /// the result is SortedChild.
    /// </summary>
    private FolderInsertPosition GetInsertPosition()
    {
      if (rbFirst.Checked) return FolderInsertPosition.First;
      else if (rbBefore.Checked) return FolderInsertPosition.Before;
      else if (rbAfter.Checked) return FolderInsertPosition.After;
      else if (rbLast.Checked) return FolderInsertPosition.Last;
      else if (rbFirstChild.Checked) return FolderInsertPosition.FirstChild;
      else if (rbLastChild.Checked) return FolderInsertPosition.LastChild;
      else if (rbChild.Checked) return FolderInsertPosition.SortedChild;
      return FolderInsertPosition.SortedChild;
    }
    public string[] Filenames
    {
      get { return m_txtFilenames.Lines; }
    }
    public FolderInsertPosition InsertPosition
    {
      get 
      {
        return GetInsertPosition();
      }
    }
    public bool CanCreateSiblings
    {
      set
      {
        // Enables or disables all four sibling positions together.
        rbFirst.Enabled		= 
          rbBefore.Enabled	= 
          rbAfter.Enabled		= 
          rbLast.Enabled		= value;
      }
    }
    public bool CanCreateChildren
    {
      set
      {
        bool canchildren = value;
        rbFirstChild.Enabled	= 
          rbLastChild.Enabled		= canchildren;
        // Only the sorted "Child" option is offered when children are not allowed. Because all
        // seven buttons share gbPosition, checking one below unchecks the rest.
        rbChild.Enabled = !canchildren;
        if (canchildren)
          rbLastChild.Checked = true;
        else
          rbChild.Checked = true;
      }
    }
  
    private System.ComponentModel.Container components = null;

    public NewFolderForm()
    {
      
      InitializeComponent();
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

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewFolderForm));
      this.cbMultipleFolders = new System.Windows.Forms.CheckBox();
      this.m_txtFilenames = new System.Windows.Forms.TextBox();
      this.gbPosition = new System.Windows.Forms.GroupBox();
      this.rbLast = new System.Windows.Forms.RadioButton();
      this.rbAfter = new System.Windows.Forms.RadioButton();
      this.rbBefore = new System.Windows.Forms.RadioButton();
      this.rbFirstChild = new System.Windows.Forms.RadioButton();
      this.rbLastChild = new System.Windows.Forms.RadioButton();
      this.rbChild = new System.Windows.Forms.RadioButton();
      this.rbFirst = new System.Windows.Forms.RadioButton();
      this.lbNName = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.gbPosition.SuspendLayout();
      this.SuspendLayout();
      // 
      // cbMultipleFolders
      // 
      this.cbMultipleFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cbMultipleFolders.Location = new System.Drawing.Point(112, 8);
      this.cbMultipleFolders.Name = "cbMultipleFolders";
      this.cbMultipleFolders.Size = new System.Drawing.Size(128, 16);
      this.cbMultipleFolders.TabIndex = 0;
      this.cbMultipleFolders.Text = "Add multiple folders";
      this.cbMultipleFolders.CheckedChanged += new System.EventHandler(this.cbMultipleFolders_CheckedChanged);
      // 
      // m_txtFilenames
      // 
      this.m_txtFilenames.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right) 
        | System.Windows.Forms.AnchorStyles.Bottom)));
      this.m_txtFilenames.Location = new System.Drawing.Point(8, 24);
      this.m_txtFilenames.Name = "m_txtFilenames";
      this.m_txtFilenames.Size = new System.Drawing.Size(218, 20);
      this.m_txtFilenames.TabIndex = 0;
      this.m_txtFilenames.Text = "";
      this.m_txtFilenames.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.m_txtFilenames.WordWrap = false;
      // 
      // gbPosition
      // 
      this.gbPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.gbPosition.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                             this.rbChild,
                                                                             this.rbLastChild,
                                                                             this.rbFirstChild,
                                                                             this.rbLast,
                                                                             this.rbAfter,
                                                                             this.rbBefore,
                                                                             this.rbFirst});
      this.gbPosition.Location = new System.Drawing.Point(8, 48);
      this.gbPosition.Name = "gbPosition";
      this.gbPosition.Size = new System.Drawing.Size(218, 88);
      this.gbPosition.TabIndex = 1;
      this.gbPosition.TabStop = false;
      this.gbPosition.Text = "Position";
      // 
      // rbLast
      // 
      this.rbLast.Location = new System.Drawing.Point(8, 64);
      this.rbLast.Name = "radioButton4";
      this.rbLast.Size = new System.Drawing.Size(104, 16);
      this.rbLast.TabIndex = 3;
      this.rbLast.Text = "Last";
      // 
      // rbAfter
      // 
      this.rbAfter.Location = new System.Drawing.Point(8, 48);
      this.rbAfter.Name = "radioButton3";
      this.rbAfter.Size = new System.Drawing.Size(104, 16);
      this.rbAfter.TabIndex = 2;
      this.rbAfter.Text = "After selected";
      // 
      // rbBefore
      // 
      this.rbBefore.Location = new System.Drawing.Point(8, 32);
      this.rbBefore.Name = "rbBefore";
      this.rbBefore.Size = new System.Drawing.Size(104, 16);
      this.rbBefore.TabIndex = 1;
      this.rbBefore.Text = "Before selected";
      // 
      // rbFirstChild
      // 
      this.rbFirstChild.Location = new System.Drawing.Point(128, 16);
      this.rbFirstChild.Name = "radioButton5";
      this.rbFirstChild.Size = new System.Drawing.Size(72, 16);
      this.rbFirstChild.TabIndex = 4;
      this.rbFirstChild.Text = "First child";
      // 
      // rbLastChild
      // 
      this.rbLastChild.Checked = true;
      this.rbLastChild.Location = new System.Drawing.Point(128, 32);
      this.rbLastChild.Name = "radioButton6";
      this.rbLastChild.Size = new System.Drawing.Size(72, 16);
      this.rbLastChild.TabIndex = 5;
      this.rbLastChild.TabStop = true;
      this.rbLastChild.Text = "Last child";
      // 
      // rbChild
      // 
      this.rbChild.Location = new System.Drawing.Point(128, 56);
      this.rbChild.Name = "radioButton7";
      this.rbChild.Size = new System.Drawing.Size(72, 16);
      this.rbChild.TabIndex = 6;
      this.rbChild.Text = "Child";
      this.rbChild.Enabled = false;
      // 
      // rbFirst
      // 
      this.rbFirst.Location = new System.Drawing.Point(8, 16);
      this.rbFirst.Name = "rbFirst";
      this.rbFirst.Size = new System.Drawing.Size(104, 16);
      this.rbFirst.TabIndex = 0;
      this.rbFirst.Text = "First";
      // 
      // lbNName
      // 
      this.lbNName.Location = new System.Drawing.Point(8, 8);
      this.lbNName.Name = "lbNName";
      this.lbNName.Size = new System.Drawing.Size(72, 16);
      this.lbNName.TabIndex = 3;
      this.lbNName.Text = "Name(s):";
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.Location = new System.Drawing.Point(62, 142);
      this.btnOK.Name = "btnOK";
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "Ok";
      this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
      this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnClose.Location = new System.Drawing.Point(150, 142);
      this.btnClose.Name = "btnClose";
      this.btnClose.TabIndex = 3;
      this.btnClose.Text = "   &Cancel";
      // 
      // NewFolderForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(234, 173);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.lbNName);
      this.Controls.Add(this.gbPosition);
      this.Controls.Add(this.m_txtFilenames);
      this.Controls.Add(this.cbMultipleFolders);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "NewFolderForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Create folders";
      this.ControlBox = false;
      this.AcceptButton = this.btnOK;
      this.CancelButton = this.btnClose;
      this.gbPosition.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    private void cbMultipleFolders_CheckedChanged(object sender, EventArgs e)
    {
      m_txtFilenames.Multiline = cbMultipleFolders.Checked;
      if (cbMultipleFolders.Checked)
      {
        this.Height = 284;
        // With no AcceptButton, pressing Enter adds a new line instead of closing the dialog.
        this.AcceptButton = null;
      }
      else
      {
        this.Height = 200;
        // Switching back to single-line keeps only the first name, so Filenames then returns that
        // one entry.
        if (this.m_txtFilenames.Lines.Length > 1)
          this.m_txtFilenames.Text = this.m_txtFilenames.Lines[0];
        this.AcceptButton = this.btnOK;
      }
      this.m_txtFilenames.Focus();
    }
  }
}
