/*
 * Turns exceptions into a user-facing message and a detailed report, and runs the folder tree and
 * document list of the main window. ReportError takes its data either by parsing a
 * marker-delimited exception text or from the exception itself, appends the report to error.log
 * beside the program, shows it in an ErrorHandlerForm and can mail it on request. The folder
 * handlers create, delete and import into the folder selected in the tree, found through
 * GetCurrentFolder, and reload tree nodes afterwards. Deleting documents sends all selected keys
 * in one service call before removing the list rows.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ADOPlus;
using System.IO;
using System.Net;
using Torrerix.IntraWeb.Studio.WebService;
using System.Diagnostics;
using System.Text;
using DesignerHost = IntraWebStudio.DesignerHost;
using Indy.Sockets.IndySMTP;
using Torrerix.Base;
namespace Torrerix.IntraWeb.Studio
{

	public partial class FormMain : Torrerix.Base.FormTemplate
	{
		/// <summary>
		/// Static, so it can be called from any form; the passed form owns the error dialog.
		/// Exception names in the short list below get a plain error dialog and return early, with
		/// no log entry and no report.
		/// </summary>
		internal static void ReportError(Form form, Exception e)
		{
			string message = String.Empty;
			string exceptionName = String.Empty;
			string exceptionStackTrace = String.Empty;
			string friendlyMessage = String.Empty;

			// A message containing the marker carries its own name, message and stack trace,
			// separated by marker strings; each cut skips five characters past the marker it
			// found.
			if (e.Message.IndexOf(StringDecoder.Decrypt("", 428420924)) > -1)
			{
				message = e.Message.Substring(e.Message.IndexOf(StringDecoder.Decrypt("", 1022300422)) + 5);
				exceptionName = message.Substring(0, message.IndexOf(StringDecoder.Decrypt("", 325424607)));
				// Drops the name and the five characters after it, leaving the message and stack
				// trace.
				message = message.Substring(exceptionName.Length + 5);
				exceptionStackTrace = message.Substring(message.IndexOf(StringDecoder.Decrypt("", 1093922621)) + 5);
				// The stack trace is taken first, because this cut discards everything after the
				// message.
				message = message.Substring(0, message.IndexOf(StringDecoder.Decrypt("", 621846670)));

				// The parsed name picks the friendly text: some names get fixed texts, the rest
				// pass the parsed message through.
				if (exceptionName == StringDecoder.Decrypt("", 236162234))
					friendlyMessage = StringDecoder.Decrypt("", 1378362272);
				else if (exceptionName == StringDecoder.Decrypt("", 1969568646))
					friendlyMessage = message;
				else if (exceptionName == "FatalLicenseException")
					friendlyMessage = message;
				else if (exceptionName == StringDecoder.Decrypt("", 1001867912))
					friendlyMessage = StringDecoder.Decrypt("", 953838470);
				else if (exceptionName == StringDecoder.Decrypt("", 965263058))
					friendlyMessage = StringDecoder.Decrypt("", 153242861);
				else
					friendlyMessage = message;
			}
			else
			{
				// Without the marker, the exception's own type, stack trace and message are used.
				exceptionName = e.GetType().FullName;
				exceptionStackTrace = e.StackTrace;

				// For an HTML error page only the title segment is kept, as both message and
				// friendly text.
				if (e.Message.ToLower().IndexOf("<html>")>=0)
				{
					message = ExtractSegment(e.Message, "title");
					friendlyMessage = message;
				}
				else
				{
					message = e.Message;
					// Web failures get a generic repository connection text, while the raw message
					// still goes into the report.
					if (e is WebException)
						friendlyMessage = "An error occured while connecting to the repository.";
					else
						friendlyMessage = message;
				}
			}

			// FatalLicenseException is not in this list, so it reaches the full report and then
			// closes the program at the end.
			if (exceptionName == StringDecoder.Decrypt("", 786918879)
				|| exceptionName == StringDecoder.Decrypt("", 1620153004)
				|| exceptionName == "ObjectAlreadyExistsException"
				|| exceptionName == "ActionNotPossibleOnReferencedDocException"
				|| exceptionName == "Torrerix.IntraWeb.Studio.IWSTimeoutException")
			{
				ShowErrorDialog(friendlyMessage);
				return;
			}

			// Both stay empty if report building fails early, so the dialog can still be shown
			// with whatever was collected.
			string info = "";
			string clientInfo = "";

			try
			{
				// write error.log
				info += "Date:             " + DateTime.Now.ToString("r") + "\r\n";

				info += "Client:           " + GetVersionString() + "\r\n";
				// Registration lookup has its own try, so a failure there only leaves out these
				// lines and the reply address.
				try
				{
					RegistrationInfo reg = ServerLogic.GetRegistrationInfo();
					info += "Edition:          " + reg.Edition + "\r\n";
					info += "EMail:            " + reg.Email_Developer + "\r\n";
					info += "Serial:           " + reg.SerialNo + "\r\n";
					clientInfo = reg.Email_Developer;
				}
				catch	{}

				if (ServerLogic.currentUser!=null)
					info += "Logged in as:     " + ServerLogic.currentUser.Username + "\r\n";

				info += "Message:          " + message + "\r\n";
				info += "FriendlyMessage:  " + friendlyMessage + "\r\n";
				info += "ClassName:        " + exceptionName + "\r\n";

				if (exceptionStackTrace != "")
				{
					info += "Stacktrace:\r\n";
					info += exceptionStackTrace + "\r\n";
				}
				else
					info += "Stacktrace: <none>\r\n";

				// Walks the whole inner-exception chain, adding one block per level until
				// InnerException is null.
				Exception inner = e.InnerException;

				while (inner != null)
				{
					info += "\r\n";
					info += "InnerMessage:     " + inner.Message + "\r\n";
					info += "InnerClassName:   " + inner.GetType().FullName + "\r\n";
					if (inner.StackTrace != "")
					{
						info += "InnerStacktrace:\r\n";
						info += inner.StackTrace + "\r\n";
					}
					else
						info += "InnerStacktrace: <none>\r\n";

					inner = inner.InnerException;
				}

				// Appends to error.log in the program's base directory in UTF-8, ending each entry
				// with a separator line; the surrounding catch keeps a failed write from stopping
				// the dialog.
				string logDir = System.AppDomain.CurrentDomain.BaseDirectory;
				if (!logDir.EndsWith("\\"))
					logDir += @"\";
				StreamWriter sw = new StreamWriter(logDir+"error.log" , true, Encoding.UTF8);
				sw.Write(info);
				sw.WriteLine("------------------------------------------------------------------------");
				sw.Close();
			}
			catch	{}


			// Falls back to the raw message so the dialog never shows an empty text.
			if (friendlyMessage == "")
				friendlyMessage = message;

			ErrorHandlerForm exceptionf = new ErrorHandlerForm();
			exceptionf.Message = friendlyMessage;

			exceptionf.Details = info;
			exceptionf.ShowDialog(form);

			// The user's description, if any, is put before the report text.
			if (exceptionf.ShouldSendReport)
			{
				string description = exceptionf.Description.Trim();

				if (description!="")
					info = exceptionf.Description + "\n-------------------------------------\n" + info;

				// Without a registered e-mail a fixed report mailbox is used instead.
				if (clientInfo == null || clientInfo.Trim() == "")
					clientInfo = "reports@vendor.example";

				// Sending is retried until it succeeds or the user picks Cancel in the error box,
				// which is owned by the static main form instance.
				bool loop = true;

				while (loop)
				{
					try
					{
						SMTP.QuickSend(null, "mail.vendor.example", "IWS Exception build " + GetVersionString(), "reports@vendor.example", clientInfo, info);
						loop = false;
					}
					catch (Exception sendEx)
					{
						if (MessageBox.Show(instance, "An error occurred while sending the error report: " + sendEx.Message, instance.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
							loop = false;
					}
				}
			}

			if (exceptionName == "FatalLicenseException")
				Application.Exit();
		}

		/// <summary>
		/// Child nodes are loaded only when a node is expanded.
		/// </summary>
		private void HandleFolderTreeBeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			LoadFolderNodes(e.Node);
		}

		/// <summary>
		/// Siblings are not offered for the root node or when the parent sorts alphabetically, and
		/// children are not offered when the current folder sorts alphabetically, since a position
		/// would have no meaning there.
		/// </summary>
		private void OnNewFolderClick(object sender, EventArgs e)
		{
			NewFolderForm form = new NewFolderForm();

			System.Windows.Forms.TreeNode node = folderTree.SelectedNode;

			if (node == folderTree.Nodes[0])
			{
				form.CanCreateSiblings = false;
			} 
			else
			{
				if (GetCurrentFolder().Parent.GetFolderOrderAlphabetical())
					form.CanCreateSiblings = false;
			}

			form.CanCreateChildren = !GetCurrentFolder().GetFolderOrderAlphabetical();

			if (form.ShowDialog(this) == DialogResult.OK)
			{
				string[] names = form.Filenames;

				// Each entered name is handled on its own: empty ones are skipped and an existing
				// name shows an error but does not stop the others.
				foreach(string name in names)
				{
					if (name == "")
						continue;
						
					if (GetCurrentFolder().OutputFilenameExists(name))
						ShowErrorDialog("The a file or folder with the specified name already exists.");
					else 
					{
						// Positions start at 1: with the current folder at index 3, Before inserts
						// at 3, After at 4 and First at 1; LastChild, Last and SortedChild pass no
						// index.
						switch (form.InsertPosition) 
						{
							case FolderInsertPosition.After :
								GetCurrentFolder().Parent.CreateFolder(name, GetCurrentFolder().GetIndex()+1);
								break;
							case FolderInsertPosition.First :
								GetCurrentFolder().Parent.CreateFolder(name, 1);
								break;
							case FolderInsertPosition.Before :
								GetCurrentFolder().Parent.CreateFolder(name, GetCurrentFolder().GetIndex());
								break;
							case FolderInsertPosition.FirstChild :
								GetCurrentFolder().CreateFolder(name, 1);
								break;
							case FolderInsertPosition.LastChild :
								GetCurrentFolder().CreateFolder(name);
								break;
							case FolderInsertPosition.Last :
								GetCurrentFolder().Parent.CreateFolder(name);
								break;
							case FolderInsertPosition.SortedChild :
								GetCurrentFolder().CreateFolder(name);
								break;
						}
					}
				}

				// The path is kept because reloading replaces the tree nodes, and it is used to
				// select the same folder again.
				string path = GetSelectedNodePath();

				if (folderTree.SelectedNode.Parent != null)
					LoadFolderNodes(folderTree.SelectedNode.Parent);
				else
					LoadFolderNodes(folderTree.Nodes[0]);

				SelectNodeByPath(path);
			}
		}

		/// <summary>
		/// A right-click first selects the node under the pointer, so the menu acts on it; deleting
		/// is disabled for the root.
		/// </summary>
		private void OnFolderTreeMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeNode selectedNode = folderTree.GetNodeAt(e.X, e.Y);

				if (selectedNode != null)
				{
					folderTree.SelectedNode = selectedNode;

					DeleteMenuItem.Enabled = !(folderTree.SelectedNode == folderTree.Nodes[0]);

					treeContextMenu.Show( folderTree, new Point(e.X, e.Y) );
				}
			}
		}

		/// <summary>
		/// The progress form counts every dropped path, including ones that are neither file nor
		/// folder, which are skipped. A name already in the folder is replaced only after a Yes,
		/// with No as the default. Cancellation is checked after each item, and the progress form
		/// is closed even if an import throws.
		/// </summary>
		private void ImportFiles(ServerFolder folder, string[] files)
		{
			ImportProgressForm progress = new ImportProgressForm(files.Length);
			try
			{
				progress.Show();

				foreach(object s in files)
				{
					string filename = s.ToString();

					if (System.IO.Directory.Exists(filename))
					{
						folder.ImportFolder(filename);
					}
					else if (System.IO.File.Exists(filename))
					{
						string name = System.IO.Path.GetFileName(filename);

						if (folder.GetObject(name) != null)
						{
							if (MessageBox.Show(progress, "This folder already contains a file named '"+name+"'.\nDo you want to replace it?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
								folder.ImportFile(filename);
						}
						else
							folder.ImportFile(filename);
					}

					progress.FileDone(filename);

					if (progress.ShouldCancel())
					{
						MessageBox.Show(progress, "Operation canceled by user.", "Import canceled");
						break;
					}
				}
			}
			finally
			{
				progress.Close();
			}
		}

		/// <summary>
		/// Import errors are swallowed, and the tree and document list are refreshed either way.
		/// </summary>
		private void OnFolderDragDrop(object sender, DragEventArgs e)
		{
			try
			{
				IDataObject objData = e.Data;

				Array arr = (Array)objData.GetData(DataFormats.FileDrop);

				if (arr != null)
					ImportFiles(GetCurrentFolder(), (string[])arr);			
			}
			catch (Exception)
			{
			}

			GetCurrentFolder().RefreshProjectTree();

			RefreshDocsList(GetCurrentFolder());
		}

		/// <summary>
		/// Only file drops are accepted, as a copy.
		/// </summary>
		private void OnFolderDragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;	
			else
				e.Effect = DragDropEffects.None;
		}

		private void OnDeleteFolderClick(object sender, EventArgs e)
		{
			DeleteFolder();

		}

		/// <summary>
		/// A null parent means the root is selected, so nothing is deleted. The server folder is
		/// deleted before its node is removed, and SetIdle runs in finally so the busy state always
		/// ends.
		/// </summary>
		private void DeleteFolder()
		{
			ServerFolder parent = GetNodeFolder(folderTree.SelectedNode.Parent);

			if (parent != null)
			{
				ServerFolder folder = GetNodeFolder(folderTree.SelectedNode);

				DialogResult result = MessageBox.Show(this, "The folder \""+folder.GetName()+"\" will be moved to the Recycle Bin.\nAre you sure you want to delete this folder?", "Confirm Folder Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.Yes)
				{
					this.SetBusy();
					try
					{
						parent.DeleteFolder(GetNodeFolder(folderTree.SelectedNode));

						folderTree.SelectedNode.Remove();
					}
					finally
					{
						this.SetIdle();
					}
				}
			}
		}

		private void OnDeleteDocumentsClick(object sender, EventArgs e)
		{
			DeleteSelectedDocuments();
		}

		/// <summary>
		/// Keys of all selected items go to the service in one call; rows are removed only after it
		/// returns, back to front so removals do not shift indices still to be visited. If the call
		/// throws, no rows are removed.
		/// </summary>
		private void DeleteSelectedDocuments()
		{
			if (MessageBox.Show(this, "Are you sure you want to move selected files to the recycle bin?", "Confirm File Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				this.SetBusy();
				try
				{
					ArrayList arr = new ArrayList();

					for (int i=documentList.Items.Count-1 ; i>=0 ; i--)
					{
						if (documentList.Items[i].Selected)						
							arr.Add( ((ServerDoc)documentList.Items[i].Tag).DocumentKey );
					}

					ServerLogic.serviceClient.DeleteDocuments( (int[])arr.ToArray(typeof(int)) );

					for (int i = documentList.Items.Count - 1; i >= 0; i--)
					{
						if (documentList.Items[i].Selected)
							documentList.Items.RemoveAt(i);
					}
				}
				finally
				{
					this.SetIdle();
				}
			}
		}


	}
}
