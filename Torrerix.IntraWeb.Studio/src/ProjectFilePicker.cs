using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IWSLogic;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Picks a document of a project: its folders on the left, the folder's documents of the asked kind on the right.
	/// </summary>
	public class ProjectFilePicker : Torrerix.Base.FormTemplate
	{
		private System.Windows.Forms.TreeView tvFolders;
		private System.Windows.Forms.ListBox lstFiles;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private PickFileDocumentType FKind;

		public ProjectFilePicker()
		{
			InitializeComponent();
		}

		public static ServerDoc PickFile(Form AOwner, ServerProject AProject, PickFileDocumentType AKind, string AStartUrl)
		{
			using (ProjectFilePicker form = new ProjectFilePicker())
			{
				form.FKind = AKind;
				ServerFolder root = AProject.GetFolders();
				TreeNode rootNode = new TreeNode(AProject.GetName());
				rootNode.Tag = root;
				form.tvFolders.Nodes.Add(rootNode);
				AddFolderNodes(rootNode, root);
				rootNode.Expand();

				// An empty start URL means no preselected document, and the picker opens on the
				// project's root folder.
				ServerDoc start = AStartUrl == "" ? null : root.GetDocFromUrl(AStartUrl);
				TreeNode startNode = start == null ? null : FindNode(rootNode, start.GetParentFolder());
				form.tvFolders.SelectedNode = startNode == null ? rootNode : startNode;
				if (start != null)
				{
					// Items hold the document key as text, so the start document is matched by
					// comparing strings.
					foreach (NameValue item in form.lstFiles.Items)
						if (item.Value == start.DocumentKey.ToString())
							form.lstFiles.SelectedItem = item;
				}

				// Both Cancel and an OK without a selected file give null.
				if (form.ShowDialog(AOwner) != DialogResult.OK || form.lstFiles.SelectedItem == null)
					return null;
				// The item's Value is the document key as text, parsed back to look the document
				// up.
				return ServerLogic.GetServerDoc(int.Parse(((NameValue)form.lstFiles.SelectedItem).Value));
			}
		}

		private static void AddFolderNodes(TreeNode ANode, ServerFolder AFolder)
		{
			foreach (ProjectTreeDS.FolderRow row in AFolder.GetFolders())
			{
				ServerFolder folder = ServerLogic.GetServerFolder(row);
				TreeNode node = new TreeNode(row.Name);
				node.Tag = folder;
				ANode.Nodes.Add(node);
				AddFolderNodes(node, folder);
			}
		}

		private static TreeNode FindNode(TreeNode ANode, ServerFolder AFolder)
		{
			// Folders are matched by FolderId, since each node's folder is a separately built
			// object.
			if (((ServerFolder)ANode.Tag).FolderId == AFolder.FolderId)
				return ANode;
			foreach (TreeNode child in ANode.Nodes)
			{
				TreeNode found = FindNode(child, AFolder);
				if (found != null)
					return found;
			}
			return null;
		}

		private bool IsOfKind(ServerDoc ADoc)
		{
			switch (FKind)
			{
				case PickFileDocumentType.Image:
					string ext = Path.GetExtension(ADoc.GetName()).ToLower();
					// Images are recognised by file extension only, compared case-insensitively.
					return ext == ".gif" || ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".bmp";
				case PickFileDocumentType.Template:
					return ADoc.GetDocumentType() == DocumentType.Template;
				case PickFileDocumentType.Variable:
					return ADoc.GetDocumentType() == DocumentType.Variable;
				case PickFileDocumentType.File:
					// File means any document that is neither a template nor a variable.
					return ADoc.GetDocumentType() != DocumentType.Template && ADoc.GetDocumentType() != DocumentType.Variable;
				default:
					return true;
			}
		}

		private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Each folder change rebuilds the list, so the previous file selection is lost.
			lstFiles.Items.Clear();
			foreach (DocumentListDS.DocumentRow row in ((ServerFolder)e.Node.Tag).GetFiles().Document)
			{
				ServerDoc doc = ServerLogic.GetServerDoc(row.DocumentID);
				if (IsOfKind(doc))
					lstFiles.Items.Add(new NameValue(doc.GetName(), doc.DocumentKey.ToString()));
			}
		}

		private void lstFiles_DoubleClick(object sender, EventArgs e)
		{
			if (lstFiles.SelectedItem != null)
				DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.tvFolders = new System.Windows.Forms.TreeView();
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tvFolders.Location = new Point(12, 12);
			this.tvFolders.Size = new Size(200, 260);
			this.tvFolders.HideSelection = false;
			this.tvFolders.AfterSelect += new TreeViewEventHandler(tvFolders_AfterSelect);
			this.lstFiles.Location = new Point(220, 12);
			this.lstFiles.Size = new Size(260, 260);
			this.lstFiles.DoubleClick += new EventHandler(lstFiles_DoubleClick);
			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(324, 282);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(405, 282);
			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(492, 316);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select File";
			this.Controls.AddRange(new Control[] { tvFolders, lstFiles, btnOk, btnCancel });
		}
	}
}
