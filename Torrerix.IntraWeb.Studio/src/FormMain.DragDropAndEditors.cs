/*
 * Handles the main window's project explorer and document list: drag and drop between the folder
 * tree, the document list and the file system, renaming by label edit, property dialogs, and
 * opening documents in the built-in HTML editor, the form designer or an external program. Editing
 * first takes a server lock on the document item through Lock; each path that ends without handing
 * the item to an editor releases it with UnLock and refreshes the list. External editors work on
 * files exported under TempDir, and ExportTempFile also writes each dependency the document needs
 * beside it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using IWSLogic;
using IntraWebStudio;
using Torrerix.IntraWeb.Studio.HTMLEditor;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio {
	public partial class FormMain : Torrerix.Base.FormTemplate {

		#region drag and drop project explorer

		/// <summary>
		/// A single drop handler serves three sources, checked in order: a tree node (folder move),
		/// the "IWSPendingList" format from the document list (document move or copy), and files
		/// from the shell (import).
		/// </summary>
		private void OnTreeDragDrop(object sender, DragEventArgs e) {
			try {
				IDataObject data = e.Data;
				TreeView tree = (TreeView) sender;

				// Move folder inside the project explorer
				if(data.GetDataPresent("System.Windows.Forms.TreeNode", false)) {
					TreeNode node = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)));
					if(node == null) return;
					TreeNode dropNode = (TreeNode) e.Data.GetData("System.Windows.Forms.TreeNode");

					if(IsInvalidDrop(dropNode, node)) return;
					// Dropping a folder onto its current parent, or onto a node for the same
					// folder id, does nothing.
					if(dropNode.Parent == node || GetNodeFolder(dropNode).FolderId == GetNodeFolder(node).FolderId) return;

					GetNodeFolder(dropNode).MoveTo(GetNodeFolder(node));
					// The target is reloaded from the server, so the node at its old position is
					// removed by hand.
					LoadFolderNodes(node);
					dropNode.Remove();
					return;
				}

				// Drop in folder from documentlist
				if(e.Data.GetDataPresent("IWSPendingList", false)) {
					TreeNode targetNode = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)));
					if(targetNode == null) return;

					ArrayList pl = new ArrayList();
					ListView.ListViewItemCollection items = documentList.Items;
					// The dragged payload is not read; the keys come from whatever is selected in
					// documentList when the drop happens.
					for(int i = items.Count - 1; i >= 0; i--) {
						ListViewItem item = documentList.Items[i];
						if(item.Selected) pl.Add(GetItemDoc(item).DocumentKey);
					}

					try {
						// Bit 8 of KeyState is the Ctrl key, matching the Copy effect shown by
						// UpdateDragEffect.
						if((e.KeyState & 8) == 8) {
							ServerLogic.serviceClient.CopyDocuments((int[]) pl.ToArray(typeof(int)), GetNodeFolder(targetNode).FolderId);
						}
						else {
							ServerLogic.serviceClient.MoveDocuments((int[]) pl.ToArray(typeof(int)), GetNodeFolder(targetNode).FolderId);
							// After a move, the cached tree rows get the new folder id and leave
							// the current list; the finally block refreshes the list even if the
							// server call fails.
							foreach(int i in pl) {
								IWSLogic.ProjectTreeDS.DocumentRow dr = ServerProject.GetProjectTreeDocumentRow(i);
								dr.FolderID = GetNodeFolder(targetNode).FolderId;
								ServerProject.DocumentListRemoveDocument(i);
							}
						}
					}
					finally {
						RefreshDocsList(GetCurrentFolder());
					}
					return;
				}

				// Drop in folder from explorer.
				if(!e.Data.GetDataPresent(DataFormats.FileDrop, false)) return;
				Array files = (Array) e.Data.GetData(DataFormats.FileDrop);
				if(files == null) return;
				TreeNode folderNode = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)));
				if(folderNode == null) return;
				ImportFiles(GetNodeFolder(folderNode), (string[]) files);
				GetNodeFolder(folderNode).RefreshProjectTree();
				RefreshFolderTree();
			}
			catch(Exception ex) {
				ShowError(ex);
			}
		}

		private void UpdateDragEffect(object sender, DragEventArgs e) {
			if((e.KeyState & 8) == 8) {
				e.Effect = DragDropEffects.Copy;
				return;
			}

			e.Effect = DragDropEffects.Move;
		}

		private void OnItemDrag(object sender, ItemDragEventArgs e) {
			DoDragDrop(new DataObject("IWSPendingList", e.Item), DragDropEffects.Move | DragDropEffects.Copy);
		}

		#endregion

		/// <summary>
		/// A null label means the edit was cancelled. The root node names the project, so its new
		/// name is checked against existing projects; any other node is checked against the objects
		/// in its parent folder.
		/// </summary>
		private void OnTreeLabelEdit(object sender, NodeLabelEditEventArgs e) {
			if(e.Label != null) {
				if(e.Node == ((TreeView) folderTree).Nodes[0]) {
					if(! ServerLogic.ProjectExists(e.Label)) {
						GetCurrentProject().SetName(e.Label);
						return;
					}

					e.CancelEdit = true;
					ShowErrorDialog("There's already a folder/project with that name at this location!");
				}
				else {
					FileFolderServer fdo = GetNodeFolder(e.Node.Parent).GetObject(e.Label);
					if(fdo == null) {
						GetNodeFolder(e.Node).Rename(e.Label);
						return;
					}

					e.CancelEdit = true;
					ShowErrorDialog("There's already a document/file/folder with that name at this location!");
				}
			}
		}

		private void OnPropertiesClick(object sender, EventArgs e) {
			int rootID = GetCurrentFolder().FolderId;
			ServerFolder folders = GetCurrentProject().GetFolders();
			// The root folder shows the project's properties rather than the folder's; both tree
			// and list are reloaded afterward because the dialog may have changed names.
			if(rootID == folders.FolderId) { // Current folder is root folder
				PropertiesForm.Show(this, GetCurrentProject());
			}
			else {
				PropertiesForm.Show(this, GetCurrentFolder(), GetCurrentProject());
			}
			LoadFolderNodes(((TreeView) folderTree).SelectedNode);
			RefreshDocsList(GetCurrentFolder());
		}

		private void OnDocumentPropertiesClick(object sender, EventArgs e) {
			PropertiesForm.Show(this, GetSelectedDoc(), GetCurrentProject());
			RefreshSelectedItems(false);
		}

		/// <summary>
		/// Failures to launch are deliberately swallowed here; callers that need to report an error
		/// call Shell.Execute directly.
		/// </summary>
		private void ExecuteShell(string viewer, string path) {
			try {
				Shell.Execute(viewer, path);
			}
			catch(Exception) {
			}
		}

		/// <summary>
		/// With view true, files are laid out by HTTP reference so relative links resolve in a
		/// browser, and the template's dependencies are exported too; otherwise they are named by
		/// IWS identifier. Files already present are not rewritten. tempdir always receives
		/// TempDir.
		/// </summary>
		private string ExportTempFile(ServerDocItem d, bool view, out string tempdir) {
			string tempRoot = TempDir;
			tempdir = tempRoot;
			string rootFileName = d.Doc().GetName();

			// Store all dependent files
			ArrayList dependencies = d.GetDependencies();

			for(int x = 0; x < dependencies.Count; x++) {
				ServerDoc doc = (ServerDoc) dependencies[x];
				if(doc == null) continue;

				string onePath;
				if(view) {
					onePath = tempRoot + doc.GetHTTPRef();
				}
				else {
					onePath = tempRoot + doc.GetIWSIdentifier();
				}
				if(System.IO.File.Exists(onePath)) continue;
				ServerDocItem di = doc.GetDefaultDocItem();
				di.GetContentAsFile(OutputType.Edit, onePath);
			}

			if(! view) {
				// HTML, template and variable roots get ".txt" appended, e.g. "index.html" becomes
				// "index.html.txt".
				if(d.Doc().GetDocumentType() == DocumentType.HTML || d.Doc().GetDocumentType() == DocumentType.Template || d.Doc().GetDocumentType() == DocumentType.Variable) {
					rootFileName += ".txt";
				}
				d.GetContentAsFile(OutputType.Deploy, tempRoot + rootFileName);
				return tempRoot + rootFileName;
			}

			// Template stuff
			ServerDoc template = d.Doc().GetTemplate();
			if(template != null) {
				dependencies = template.GetDefaultDocItem().GetDependencies();
				for(int i = 0; i < dependencies.Count; i++) {
					ServerDoc one = (ServerDoc) dependencies[i];
					string onePath = tempRoot + one.GetHTTPRef();
					if(System.IO.File.Exists(onePath)) continue;
					ServerDocItem di = one.GetDefaultDocItem();
					di.GetContentAsFile(OutputType.Edit, onePath);
				}
			}

			if(d.Doc().GetDocumentType() == DocumentType.HTML || d.Doc().GetDocumentType() == DocumentType.Template || d.Doc().GetDocumentType() == DocumentType.Variable) {
				rootFileName += ".txt";
			}

			// Store root file in temp
			d.GetContentAsFile(OutputType.Deploy, tempRoot + rootFileName);
			return tempRoot + rootFileName;
		}

		/// <summary>
		/// If the editor fails to open, the data provider is told the editor is closing and the
		/// exception is rethrown so EditDocument can release the lock.
		/// </summary>
		private void OpenHtmlEditor(ServerDocItem d) {
			string temppath;
			DataProvider hep = null;
			string workingFile = ExportTempFile(d, false, out temppath);

			try {
				hep = new DataProvider(GetCurrentProject(), GetCurrentFolder(), d, temppath);
				HTMLEditorForm.Show(hep, workingFile, "", this, null, d.Doc().GetBuildInVariables(), d.Doc().GetPageVariables());

			} catch {
				if (hep != null)
					hep.EditorClosing();
				throw;
			}
		}

		/// <summary>
		/// The form source is exchanged as UTF-8 and shown under a ".cs" name, e.g. "Login.iwform"
		/// appears as "Login.cs". The dialog is modal, and content is written back only when the
		/// designer reports changes.
		/// </summary>
		private void OpenFormDesigner(ServerDocItem d) {
			FormDesignerHost fdh = null;
			string documentContent = UTF8Encoding.UTF8.GetString(d.GetContent(OutputType.Edit));

			fdh = new FormDesignerHost();
			fdh.InitialDocumentContent = documentContent;
			fdh.DocumentName = d.Doc().GetName().Replace(".iwform", @".cs");

			fdh.ShowDialog();

			if (fdh.IsDocumentDirty) {
				d.SetContent(UTF8Encoding.UTF8.GetBytes(fdh.ResultDocumentContent), OutputType.Edit);
				this.RefreshDocItems(GetSelectedDoc());
			}
		}

		// The file an external editor works on, which CommitExternalEdit reads back.
		private string GetExternalEditPath(ServerDocItem d) {
			string path = TempDir + d.GetHTTPRef().Replace("/", @"\");
			if(d.Doc().GetName().IndexOf(".") == -1) path += ".txt";
			return path;
		}

		private void OpenInDocumentEditor(ServerDocItem d) {
			string path = GetExternalEditPath(d);
			string editor = SettingsManager.GetDocumentEditor(Path.GetExtension(path));

			// With no editor configured for .htm or .html, the built-in HTML editor is used
			// instead and no file is exported.
			if(editor == null) {
				string ext = Path.GetExtension(path).ToLower();
				if(ext == ".htm" || ext == ".html") {
					OpenHtmlEditor(d);
					return;
				}
			}

			try {
				d.GetContentAsFile(OutputType.Deploy, path);

				if(editor == null) {
					Shell.Execute(path);
				}
				else {
					Shell.Execute(editor, StringDecoder.Decrypt("", 1298943546) + path + StringDecoder.Decrypt("", 1682326086));
				}

				// The item stays locked while listed in FExternalEditors; only a launch failure
				// unlocks it here.
				FExternalEditors.Add(d);
			} catch(Exception) {
				d.UnLock();
				MessageBox.Show(this, "An error occurred while starting the external editor.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				RefreshSelectedItems(false);
			}
		}

		private void OpenInExternalViewer(ServerDocItem d) {
			string temppath;
			string path = ExportTempFile(d, true, out temppath);

			try {
				Shell.Execute(path);
			}
			catch(Exception) {
				MessageBox.Show(this, "An error occurred when starting the external viewer.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void EditDocument(ServerDocItem docToOpen) {
			EditDocument(docToOpen, false);
		}

		/// <summary>
		/// Lock must succeed before any editor opens. HTML-type documents go to the built-in editor
		/// unless forceexternal is set. The form designer is modal, so its lock is released as soon
		/// as it closes.
		/// </summary>
		private void EditDocument(ServerDocItem docToOpen, bool forceexternal) {
			if(docToOpen.Lock()) {
				// Open the file...
				try {
					RefreshSelectedItems(true);
					ServerDoc doc = docToOpen.Doc();
					switch(doc.GetDocumentType()) {
						case DocumentType.HTML:
						case DocumentType.Template:
						case DocumentType.Variable:
							if(!forceexternal) {
								OpenHtmlEditor(docToOpen);
							} else {
								OpenInDocumentEditor(docToOpen);
							}
							break;
						case DocumentType.IWForm:
							try {
								OpenFormDesigner(docToOpen);
							} finally {
								docToOpen.UnLock();
								RefreshSelectedItems(false);
							}
							break;
						case DocumentType.ManagedDoc:
							if(!forceexternal) {
								// Managed documents with these name endings hold template or
								// variable content and so use the HTML editor.
								bool opensInHtmlEditor = docToOpen.Doc().GetName().ToLower().EndsWith(".template.javascript")
									|| docToOpen.Doc().GetName().ToLower().EndsWith(".variable.text");
								if(opensInHtmlEditor) {
									OpenHtmlEditor(docToOpen);
								} else {
									OpenInDocumentEditor(docToOpen);
								}
							} else {
								OpenInDocumentEditor(docToOpen);
							}
							break;
						default:
							OpenInDocumentEditor(docToOpen);
							break;
					}
				} catch(Exception) {
					docToOpen.UnLock();
					RefreshSelectedItems(false);
					throw;
				}
			} else {
				RefreshSelectedItems(true);
				string locked_by = docToOpen.LockedByName();
				// An empty owner name is shown as "<unknown>".
				if(locked_by == "") locked_by = "<unknown>";
				MessageBox.Show(this, "The file is already locked by " + locked_by + ".", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void OnEditDocumentClick(object sender, EventArgs e) {
			// A selected document item is preferred; otherwise the selected document's default
			// item is edited.
			if(GetSelectedDocItem() != null)
				EditDocument(GetSelectedDocItem());
			else
				EditDocument(GetSelectedDoc().GetDefaultDocItem());
		}

		#region drag and drop docs into windows
		private void OnItemDragCopy(object sender, System.Windows.Forms.ItemDragEventArgs e) {
			DoDragDrop(e.Item, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
		}
		#endregion

		private void OpenEnvironmentDocument(object sender, EventArgs e) {
			// TEMP falls back to TMP only when it is empty, and a trailing backslash is ensured
			// before the file name is appended. This variant exports edit content.
			string tempPath = System.Environment.GetEnvironmentVariable("TEMP");
			if (tempPath.Equals("")) {
				tempPath = System.Environment.GetEnvironmentVariable("TMP");
			}
			if (!tempPath.EndsWith(@"\")) {
				tempPath += @"\";
			}
			GetSelectedDocItem().GetContentAsFile(OutputType.Edit, tempPath + GetSelectedDoc().GetName());
			ExecuteShell("", tempPath + GetSelectedDoc().GetName());
		}


		private void OpenDefaultEnvironmentDocument(object sender, EventArgs e) {

			string tempPath = System.Environment.GetEnvironmentVariable("TEMP");
			if(tempPath.Equals("")) {
				tempPath = System.Environment.GetEnvironmentVariable("TMP");
			}
			if(! tempPath.EndsWith(@"\")) {
				tempPath += @"\";
			}
			// Same temp path logic as above, but deploy content is written.
			GetSelectedDocItem().GetContentAsFile(OutputType.Deploy, tempPath + GetSelectedDoc().GetName());
			ExecuteShell(StringDecoder.Decrypt("", 666073397), tempPath + GetSelectedDoc().GetName());
		}

		private void OnListLabelEdit(object sender, LabelEditEventArgs e) {
			if(e.Label != null) {
				// An empty label is rejected; a null label means the user cancelled.
				if(e.Label != "") {
					// The comparison ignores case, so changing only the case, e.g. "page.htm" to
					// "Page.htm", skips the conflict check.
					if(e.Label.ToUpper() != GetItemDoc(documentList.Items[e.Item]).GetName().ToUpper()) {
						if(GetCurrentFolder().GetObject(e.Label) != null) {
							e.CancelEdit = true;
							ShowErrorDialog("There's already a document/folder with that name at this location!");
							return;
						}
					}
					ServerDoc doc = GetItemDoc(documentList.Items[e.Item]);
					doc.Rename(e.Label);
				} else {
					e.CancelEdit = true;
					ShowErrorDialog("Please enter a valid filename.");
				}
			}
		}
	}
}
