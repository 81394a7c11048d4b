/*
 * Lets the user manage languages held on the server. The list is fetched through ServerLogic into
 * dic, which fills lstLanguages and maps a list position back to a language ID. Add and edit go
 * through LanguageDetailForm, save with ServerLogic.SetLanguage, then reload the list so dic and
 * the list box stay in step.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	public partial class ApplicationOptionsForm : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabPage tabLanguages;
		private System.Windows.Forms.TabControl tabOptions;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.ListBox lstLanguages;
		private System.Windows.Forms.Button btnDelete;

		/// <summary>
		/// Must come from the same load as the items in lstLanguages, because selected indexes are
		/// translated through it.
		/// </summary>
		private IWSStringDictionary dic;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

      public ApplicationOptionsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();			
		}

      protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

     
		private int GetSelectedLangID()
		{
			// Maps the list box position to an ID; the edit handler treats only IDs above zero as
			// a real selection.
			return dic.GetIDByIndex(lstLanguages.SelectedIndex);
		}

		private void LoadLanguageList()
		{
			dic = ServerLogic.GetLanguageList();
			dic.AddToListBox(lstLanguages);
		}
		
		private void linkDuck_LinkClicked(object sender, System.Windows.Forms.NavigateEventArgs e)
		{

		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{

		}

		private void OptionsForm_Load(object sender, System.EventArgs e)
		{
			LoadLanguageList();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// A null result means nothing is saved or reloaded.
			LanguageInfo info = LanguageDetailForm.Add();

			if(info != null)
			{
				ServerLogic.SetLanguage(info);
				this.LoadLanguageList();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{

		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			int ID = GetSelectedLangID();

			if(ID > 0)
			{
				// Fetches the current record from the server rather than using the list entry,
				// then hands it to the editor.
				LanguageInfo info = ServerLogic.GetLanguage(ID);
				LanguageInfo newInfo = LanguageDetailForm.Edit(info);

				if(newInfo != null)
				{
					ServerLogic.SetLanguage(newInfo);
					this.LoadLanguageList();
				}
			}
		}
   }
}
