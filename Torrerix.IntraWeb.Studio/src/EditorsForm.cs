/*
 * Keeps a list of name-to-path pairs in a list view and mirrors every add, edit and removal into
 * SettingsManager.DocumentEditors. Selecting a row copies its two columns into the text boxes and
 * records the name in eName, which Edit and Remove then use as the settings key. Names are
 * lowercased before storage, and a name already in the settings is refused with a message box.
 */
using System;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio;
using Torrerix.Base;

namespace Torrerix.IntraWeb.Studio
{
	public partial class EditorsForm : FormTemplate
	{
		private System.Windows.Forms.ListView lvEditors;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label lblExtension;
		private System.Windows.Forms.Label lblEditor;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnLocate;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chValue;
		private System.Windows.Forms.Label lblHint;
		private System.Windows.Forms.OpenFileDialog ofdLocatePath;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Name of the selected row, or the last name saved by Edit; Edit and Remove use it as the
		/// key of the entry being changed.
		/// </summary>
		private string eName;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void lvEditors_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lvEditors.SelectedItems.Count > 0) {
				txtName.Text = lvEditors.SelectedItems[0].SubItems[0].Text; 
				txtValue.Text = lvEditors.SelectedItems[0].SubItems[1].Text;
			}
			else
			{
				txtName.Text = "";
				txtValue.Text = "";
			}
			// Empty when nothing is selected; Edit and Remove return early in that case.
			eName = txtName.Text;
		}

		private bool IsNameTaken(string sName)
		{
			if (SettingsManager.DocumentEditors.Contains(sName))
			{
				MessageBox.Show( string.Intern(StringDecoder.Decrypt("廂旓泍玅竕臏裁込隿鶹꒹ꮲ늮륧삩잹캲햠\uDCA6\uE3A9\uEA9B\uF19E\uF89Aｉڏඖᑀ᭾⊆⦉べ㝲㹲䖄䰨卦婵慲桥潠癤絘葔講", 1109810798)));
				return true;
			}
			return false;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Lowercased so list text and settings keys share one case, which keeps differently
			// cased input from adding duplicates.
			string sName = txtName.Text.ToLower();
			string sValue = txtValue.Text;
			if (!IsNameTaken(sName)) {
				ListViewItem item = new ListViewItem();
				item.Text = sName;
				item.SubItems.Add(sValue);
				lvEditors.Items.Add(item);
				SettingsManager.DocumentEditors[sName] = sValue;
			}
		}


		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			if (lvEditors.SelectedItems.Count == 0)
				return;
			string sName = txtName.Text.ToLower();
			string sValue = txtValue.Text;

			// Saving under the unchanged name is allowed, but a rename onto a name already stored
			// is refused.
			if ((sName != eName) && (IsNameTaken(sName)))
				return;

			lvEditors.SelectedItems[0].SubItems[0].Text = sName;
			lvEditors.SelectedItems[0].SubItems[1].Text = sValue;
			// Renaming "htm" to "html" removes the "htm" entry and then writes "html", so each row
			// keeps a single entry in the settings.
			if (eName != sName)
				SettingsManager.DocumentEditors.Remove(eName);
			SettingsManager.DocumentEditors[sName] = sValue;
			// Keeps eName in step so a later Edit or Remove targets the new key.
			eName = sName;
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (lvEditors.SelectedItems.Count == 0)
				return;
			SettingsManager.DocumentEditors.Remove(eName);
			lvEditors.Items.Remove(lvEditors.SelectedItems[0]);
		}

		private void btnLocate_Click(object sender, System.EventArgs e)
		{
			// The dialog opens on the path already typed.
			ofdLocatePath.FileName = txtValue.Text; 
			if (ofdLocatePath.ShowDialog(this) == DialogResult.OK)
				txtValue.Text = ofdLocatePath.FileName;
		}
	}
}
