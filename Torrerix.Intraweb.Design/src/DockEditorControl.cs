/*
 * Drop-down picker for a TAlign value, made of six toggle buttons laid out like the docking
 * positions. SetAlign stores the value and checks the matching button. Any button whose checked
 * state changes then records its alignment and closes the drop-down, and GetAlign returns what was
 * recorded.
 */
namespace Torrerix.Intraweb.Design
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms.Design;
	
	using Torrerix.Intraweb;
	
	/// <summary>
	/// Summary description for DockEditorControl.
	/// </summary>
	public class DockEditorControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox cbClient;
		private System.Windows.Forms.CheckBox cbLeft;
		private System.Windows.Forms.CheckBox cbRight;
		private System.Windows.Forms.CheckBox cbTop;
		private System.Windows.Forms.CheckBox cbBottom;
		private System.Windows.Forms.CheckBox cbNone;
			
		/// <summary>
		/// Every button handler uses this service to close the drop-down, so it must be non-null.
		/// </summary>
		IWindowsFormsEditorService _edSvc;
		TAlign align;
		private System.ComponentModel.Container components = null;

		public DockEditorControl(IWindowsFormsEditorService edSvc) 
		{
			this._edSvc = edSvc;
			InitializeComponent();
		}

		internal void SetAlign(TAlign align)
		{
			// Stored before a button is checked, because checking fires that button's
			// CheckedChanged handler, which writes the same value and closes the drop-down.
			this.align = align;
			
			// A value outside these six cases leaves every button unchecked.
			switch (align)
			{
				case TAlign.None:
					cbNone.Checked = true;
					break;
				case TAlign.Client:
					cbClient.Checked = true;
					break;
				case TAlign.Left:
					cbLeft.Checked = true;
					break;
				case TAlign.Right:
					cbRight.Checked = true;
					break;
				case TAlign.Top:
					cbTop.Checked = true;
					break;
				case TAlign.Bottom:
					cbBottom.Checked = true;
					break;
			}
		}

		internal TAlign GetAlign()
		{
			return align;
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbClient = new System.Windows.Forms.CheckBox();
			this.cbLeft = new System.Windows.Forms.CheckBox();
			this.cbRight = new System.Windows.Forms.CheckBox();
			this.cbTop = new System.Windows.Forms.CheckBox();
			this.cbBottom = new System.Windows.Forms.CheckBox();
			this.cbNone = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// cbClient
			// 
			this.cbClient.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.cbClient.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbClient.Location = new System.Drawing.Point(40, 20);
			this.cbClient.Name = "cbClient";
			this.cbClient.Size = new System.Drawing.Size(60, 45);
			this.cbClient.TabIndex = 5;
			this.cbClient.CheckedChanged += new System.EventHandler(this.cbClient_CheckedChanged);
			// 
			// cbLeft
			// 
			this.cbLeft.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.cbLeft.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbLeft.Location = new System.Drawing.Point(0, 20);
			this.cbLeft.Name = "cbLeft";
			this.cbLeft.Size = new System.Drawing.Size(40, 45);
			this.cbLeft.TabIndex = 6;
			this.cbLeft.CheckedChanged += new System.EventHandler(this.cbLeft_CheckedChanged);
			// 
			// cbRight
			// 
			this.cbRight.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cbRight.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbRight.Location = new System.Drawing.Point(100, 20);
			this.cbRight.Name = "cbRight";
			this.cbRight.Size = new System.Drawing.Size(40, 45);
			this.cbRight.TabIndex = 7;
			this.cbRight.CheckedChanged += new System.EventHandler(this.cbRight_CheckedChanged);
			// 
			// cbTop
			// 
			this.cbTop.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.cbTop.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbTop.Location = new System.Drawing.Point(0, 0);
			this.cbTop.Name = "cbTop";
			this.cbTop.Size = new System.Drawing.Size(140, 20);
			this.cbTop.TabIndex = 8;
			this.cbTop.CheckedChanged += new System.EventHandler(this.cbTop_CheckedChanged);
			// 
			// cbBottom
			// 
			this.cbBottom.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.cbBottom.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbBottom.Location = new System.Drawing.Point(0, 65);
			this.cbBottom.Name = "cbBottom";
			this.cbBottom.Size = new System.Drawing.Size(140, 20);
			this.cbBottom.TabIndex = 9;
			this.cbBottom.CheckedChanged += new System.EventHandler(this.cbBottom_CheckedChanged);
			// 
			// cbNone
			// 
			this.cbNone.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.cbNone.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbNone.Location = new System.Drawing.Point(0, 85);
			this.cbNone.Name = "cbNone";
			this.cbNone.Size = new System.Drawing.Size(140, 20);
			this.cbNone.TabIndex = 10;
			this.cbNone.Text = "None";
			this.cbNone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbNone.CheckedChanged += new System.EventHandler(this.cbNone_CheckedChanged);
			// 
			// DockEditorControl
			// 
			this.BackColor = System.Drawing.SystemColors.ScrollBar;
			this.Controls.Add(this.cbNone);
			this.Controls.Add(this.cbBottom);
			this.Controls.Add(this.cbTop);
			this.Controls.Add(this.cbRight);
			this.Controls.Add(this.cbLeft);
			this.Controls.Add(this.cbClient);
			this.Name = "DockEditorControl";
			this.Size = new System.Drawing.Size(140, 105);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		private void DockEditorControl_Paint(object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// Each handler runs on any change of Checked, unchecking included. Clicking the already
		/// checked Left button unchecks it, yet its handler still records Left and closes the
		/// drop-down.
		/// </summary>
		private void cbNone_CheckedChanged(object sender, EventArgs e)
		{
			this.align = TAlign.None;
			this._edSvc.CloseDropDown();
		}

		private void cbClient_CheckedChanged(object sender, EventArgs e)
		{
			this.align = TAlign.Client;
			this._edSvc.CloseDropDown();
		}

		private void cbRight_CheckedChanged(object sender, EventArgs e)
		{
			this.align = TAlign.Right;
			this._edSvc.CloseDropDown();
		}

		private void cbLeft_CheckedChanged(object sender, EventArgs e)
		{
			this.align = TAlign.Left;
			this._edSvc.CloseDropDown();
		}

		private void cbTop_CheckedChanged(object sender, EventArgs e)
		{
			this.align = TAlign.Top;
			this._edSvc.CloseDropDown();
		}

		private void cbBottom_CheckedChanged(object sender, EventArgs e)
		{
			this.align = TAlign.Bottom;
			this._edSvc.CloseDropDown();
		}
	}
}
