/*
 * Deploys a project's rendered documents to an FTP or local target, runs FTP connection tests on a
 * background thread, reports and cancels their progress, and loads, searches and reorders folders
 * and documents in a Firebird database. RunDeployment takes its target from the instance fields
 * deployId and deployProjectId. It builds a deployer from the stored settings and walks the folder
 * tree between BeginDeploy and EndDeploy, while DeployFile renders each document and records it.
 * StartTestDeploy stores the FTP settings and a fresh status in instance fields that RunTestDeploy
 * then reads on its own thread. GetDeployStatus hands out queued file names and errors and clears
 * them, so each is reported once.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Threading;
using Torrerix.IntraWeb.Studio;
using Torrerix.IntraWeb.Studio.DeployEngine;
using FirebirdSql.Data.FirebirdClient;
using Borland.Vcl.Classes;
using Indy.Sockets.IndyFTP;
using Indy.Sockets.IndyFTPList;
using ADOPlus;
using IWSLogic;
using Indy.Sockets.IndyIPWatch;
namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class DocumentDatabase
	{
		private static string NO_LICENSE = "Your current license does not allow this action.";

		private static string noticeText = "";
		internal static bool databaseChecked = false;
		private static ArrayList statusList = new ArrayList();
		/// <summary>
		/// Searched by GetDeployStatus, which matches entries by their GetHashCode value rather
		/// than by a stored key.
		/// </summary>
		private static ArrayList deployStatusList = new ArrayList();
		/// <summary>
		/// Keyed by TestDeployStatus.ID; the synchronized wrapper lets StartTestDeploy add entries
		/// while other calls look them up.
		/// </summary>
		private static Hashtable testDeployStatuses = Hashtable.Synchronized( new Hashtable() );

		/// <summary>
		/// folderHierarchy must already end with a path separator, because the remote name is
		/// formed by plain concatenation, e.g. "news/" + "index.html" gives "news/index.html".
		/// </summary>
		internal void DeployFile(DeployBase deploy, DeployInfo deployInfo, int docItemId, int languageId, int projectId, string folderHierarchy, string fileName)
		{
			deployStatus.CurrentFile = "";
			deployStatus.CurrentFile = fileName;

			byte[] item = RenderDocument( docItemId, projectId, OutputType.Deploy, languageId, deployInfo.OutputType );
			// The MemoryStream wraps the rendered byte array directly, so Put reads exactly the
			// bytes RenderDocument returned.
			deploy.Put( folderHierarchy + fileName, new MemoryStream( item, true ) );

			// Locking SyncRoot keeps the list consistent for any reader that locks the same root
			// while the deployment is still adding to it.
			lock ( deployedFiles.SyncRoot )
				deployedFiles.Add( folderHierarchy + fileName + " - " + folderHierarchy + fileName );

			deployStatus.Progress = deployStatus.Progress + 1;
		}

		/// <summary>
		/// deployId and deployProjectId must be set before this runs. Every failure is caught,
		/// appended to errors and reported as Failed through deployStatus instead of being
		/// rethrown, so callers learn the outcome only by polling the status.
		/// </summary>
		internal void RunDeployment()
		{
			int projectID;
			int deployID;
			ProjectInfo project;
			DeployBase deploy = null;
			DeployInfo deployInfo;

			try
			{
				deployID = deployId;
				projectID = deployProjectId;

				project = GetProject( deployProjectId );

				deployStatus.Cancel = false;
				deployStatus.CurrentStage = DeployStages.Preparing;
				deployStatus.Result = DeployResult.InProgess;
				deployStatus.Progress = 0;
				deployStatus.ProgressMax = 0;
				// The progress maximum is taken from the number of subfolders under the project's
				// root folder.
				deployStatus.ProgressMax = CountSubfolders( project.RootFolderID );

				// Create a deploy instance
				deployInfo = GetDeployInfoById( deployID );
				if ( deployInfo is DeployFTPInfo )
				{
					var ftpDeployInfo = ( ( DeployFTPInfo ) deployInfo );
					// The password is loaded separately by deploy ID and written into the info
					// before the deployer is built from it.
					ftpDeployInfo.Password = GetDeployPassword( deployID );
					string remoteRoot = ftpDeployInfo.RemoteRoot;
					if( !remoteRoot.EndsWith( string.Intern( "" ) ) )
						( ( DeployFTPInfo ) deployInfo ).RemoteRoot += string.Intern( "" );

					( ( DeployFTPInfo ) deployInfo ).RemoteRoot = ( ( DeployFTPInfo ) deployInfo ).RemoteRoot.TrimStart( "/\\".ToCharArray() );

					deploy = new Torrerix.IntraWeb.Studio.DeployEngine.DeployFTP
						(
							deployInfo.Name,
							deployInfo.Default,
							( ( DeployFTPInfo ) deployInfo ).Host,
							( ( DeployFTPInfo ) deployInfo ).Port,
							( ( DeployFTPInfo ) deployInfo ).Username,
							( ( DeployFTPInfo ) deployInfo ).Password,
							( ( DeployFTPInfo ) deployInfo ).Passive,
							( ( DeployFTPInfo ) deployInfo ).RemoteRoot
						);
				}
				else if ( deployInfo is DeployLocalInfo )
				{
					string location = ( ( DeployLocalInfo ) deployInfo ).Location;
					if ( !location.EndsWith( string.Intern( "" ) ) )
						( ( DeployLocalInfo ) deployInfo ).Location += string.Intern( "" );

					deploy = new Torrerix.IntraWeb.Studio.DeployEngine.DeployLocal
						(
							deployInfo.Name,
							deployInfo.Default,
							( ( DeployLocalInfo ) deployInfo ).Location
						);
				}

				// Create an outputter for the deploy
				InitForProjectDeployment( projectID );

				deployStatus.CurrentStage = DeployStages.Connecting;
				deployStatus.Result = DeployResult.InProgess;
				// If the settings were neither FTP nor local, deploy is still null here and this
				// call throws, which the catch below reports as a failed deployment.
				deploy.BeginDeploy();
				try
				{
					deployStatus.CurrentStage = DeployStages.Deploying;
					// Starts the recursive walk at the root folder with an empty path prefix, so
					// root-level files are put under their bare names, rendered in the project's
					// default language.
					DeployFolder( deploy, deployInfo, project, project.RootFolderID, "", GetLanguage( project.DefaultLanguage ), new IdNameDS() );
				}
				finally
				{
					// The finally block ensures EndDeploy runs even when DeployFolder throws; the
					// exception still reaches the outer catch and marks the run Failed.
					deployStatus.CurrentStage = DeployStages.Disconnecting;
					deploy.EndDeploy();
				}

				deployStatus.CurrentStage = DeployStages.Finishing;

			}
			catch ( Exception ex )
			{
				lock ( errors.SyncRoot )
					errors.Add( string.Intern( "" ) + ex.Message );

				deployStatus.CurrentStage = DeployStages.Finished;
				deployStatus.Result = DeployResult.Failed;
				return;
			}

			deployStatus.CurrentStage = DeployStages.Finished;
			deployStatus.Result = DeployResult.Finished;
		}

		internal int CountFilesToDeploy( int projectID, int deployID, bool modifiedOnly )
		{
			// Maps true to OnlyModified and false to AllFiles.
			return CountFilesToDeploy( projectID, deployID, modifiedOnly == true ? FileTypesToDeploy.OnlyModified : FileTypesToDeploy.AllFiles );
		}

		internal int StartTestDeploy( DeployFTPInfo ftp )
		{
			ftpInfo = ftp;
			// An empty password or the masked "******" value is treated as unchanged and replaced
			// by the stored password for this deploy ID.
			if ( ftpInfo.Password == string.Intern( "" ) || ftpInfo.Password == "******" )
				ftpInfo.Password = GetDeployPassword( ftpInfo.ID );

			testDeployStatus = new TestDeployStatus();
			// The status is registered before the thread starts, so a caller can poll
			// GetTestStatus with the returned ID at once.
			testDeployStatuses.Add( testDeployStatus.ID, testDeployStatus );

			Thread deployThread = new System.Threading.Thread( new ThreadStart( RunTestDeploy ) );
			deployThread.Start();
			return testDeployStatus.ID;
		}

		/// <summary>
		/// Runs on the thread started by StartTestDeploy and reads the ftpInfo and testDeployStatus
		/// fields set there. Each step advances CurrentStage, so a poller can tell where a failure
		/// happened: connect, change directory, or list.
		/// </summary>
		internal void RunTestDeploy()
		{
			try
			{
				testDeployStatus.Cancel = false;
				testDeployStatus.CurrentStage = TestDeployStages.Preparing;
				testDeployStatus.Result = DeployResult.InProgess;

				if ( !ftpInfo.RemoteRoot.EndsWith( string.Intern( "" ) ) )
					ftpInfo.RemoteRoot = ftpInfo.RemoteRoot + string.Intern( "" );

				ftpInfo.RemoteRoot = ( ftpInfo.RemoteRoot ).TrimStart( "/\\".ToCharArray() );

				// The using block disposes the FTP client even when Connect, ChangeDir or List
				// throws.
				using ( FTP ftp = new FTP() )
				{
					testDeployStatus.CurrentStage = TestDeployStages.Connecting;

					ftp.Host = ftpInfo.Host;
					ftp.Port = ftpInfo.Port;
					ftp.Username = ftpInfo.Username;
					ftp.Password = ftpInfo.Password;
					ftp.Passive = ftpInfo.Passive;

					ftp.Connect();

					testDeployStatus.CurrentStage = TestDeployStages.ChangingDirectory;

					ftp.ChangeDir( this.ftpInfo.RemoteRoot );

					testDeployStatus.CurrentStage = TestDeployStages.Listing;

					TStringList list = new TStringList();
					// Entries are then read from the parsed DirectoryListing rather than from the
					// raw string list.
					ftp.List( list, "", true );

					for ( int i = 0; i < ftp.DirectoryListing.Count; i++ )
					{
						FTPListItems dir = ftp.DirectoryListing;
						FTPListItem item = dir[ i ];

						// Directories and directory symlinks get a trailing "/", e.g. a folder
						// "images" is listed as "images/", so callers can tell them from files.
						if ( item.ItemType == DirItemType.ditDirectory ||
							item.ItemType == DirItemType.ditSymbolicLinkDir )
							testDeployStatus.Listing.Add( item.FileName + '/' );
						else
							testDeployStatus.Listing.Add( item.FileName );
					}

					testDeployStatus.CurrentStage = TestDeployStages.Disconnecting;

					ftp.Disconnect();

					testDeployStatus.CurrentStage = TestDeployStages.Finished;
					testDeployStatus.Result = DeployResult.Finished;
				}
			}
			catch ( Exception ex )
			{
				// The exception message plus a fixed suffix is kept for the poller; the exception
				// is not rethrown because nothing on this thread would receive it.
				testDeployStatus.Error = ex.Message + ". Server raised an error.";

				testDeployStatus.CurrentStage = TestDeployStages.Finished;
				testDeployStatus.Result = DeployResult.Failed;
			}
		}

		internal TestDeployStatus GetTestStatus( int id )
		{
			// The Hashtable indexer yields null for an unknown ID, so CancelTest then throws
			// NullReferenceException.
			return ( TestDeployStatus ) testDeployStatuses[ id ];
		}

		internal void CancelTest( int id )
		{
			GetTestStatus( id ).Cancel = true;
		}

		internal void CancelDeploy( int id )
		{
			// Goes through GetDeployStatus, which also drains the queued file names and errors, so
			// a cancel consumes any entries not yet collected by a poll.
			GetDeployStatus( id ).Cancel = true;
		}

		/// <summary>
		/// Status IDs are the hash codes of the InternalDeployStatus objects, found by a linear
		/// scan; an unknown ID returns null.
		/// </summary>
		internal DeployStatus GetDeployStatus( int id )
		{
			InternalDeployStatus info = null;
			for ( int i = 0; i < deployStatusList.Count; i++ )
			{
				if ( deployStatusList[ i ].GetHashCode() == id )
				{
					info = ( InternalDeployStatus ) deployStatusList[ i ];
					break;
				}
			}

			if ( info != null )
			{
				DeployStatus ds = info.DeployStatus;
				// Cleared first so that, before deploying has begun, callers get null rather than
				// file names left from an earlier poll.
				ds.DeployedFiles = null;

				// Did the project deploying already begin
				if ( info.DeployedFiles != null )
				{
					lock ( info.DeployedFiles.SyncRoot )
					{
						// Copying and clearing under one lock means a file added concurrently
						// lands either in this batch or the next, never lost or repeated.
						ds.DeployedFiles = ( string[] ) info.DeployedFiles.ToArray( typeof( string ) );
						info.DeployedFiles.Clear();
					}
				}

				if ( info.DeployedErrors != null )
				{
					lock ( info.DeployedErrors.SyncRoot )
					{
						ds.Errors = ( string[] ) info.DeployedErrors.ToArray( typeof( string ) );
						info.DeployedErrors.Clear();
					}
				}

				return ds;
			}

			return null;
		}

		/// <summary>
		/// Clears INDEXVALUE for every child of folderID, then numbers the given subfolders from 1
		/// in array order, e.g. [12, 7, 30] gives 12→1, 7→2, 30→3; children not listed stay NULL.
		/// Both steps share one transaction, so a failure leaves the old order intact.
		/// </summary>
		internal void SetFolderOrder( int folderID, int[] subFolderIDs )
		{
			FbConnection conn = OpenConnection();
			try
			{
				FbTransaction tr = conn.BeginTransaction();
				try
				{
					string sqlFolderIndex = "UPDATE FOLDER SET INDEXVALUE=NULL WHERE PARENTFOLDER = @AID";

					FbCommand commFolderIndex = new FbCommand( sqlFolderIndex, conn, tr );
					FbParameter paramFID = commFolderIndex.Parameters.Add( "@AID", FbDbType.Integer );
					paramFID.Value = folderID;
					commFolderIndex.ExecuteNonQuery();
					commFolderIndex.Dispose();

					commFolderIndex = new FbCommand( "UPDATE FOLDER SET INDEXVALUE=@AVALUE WHERE FOLDER_ID = @AID", conn, tr );
					commFolderIndex.Parameters.Add( "@AVALUE", FbDbType.Integer );
					commFolderIndex.Parameters.Add( "@AID", FbDbType.Integer );

					int fIndex = 1;
					int i;

					for ( i = 0; i < subFolderIDs.Length; i++ )
					{
						// Parameters are addressed by position in the order they were added: 0 is
						// @AVALUE, 1 is @AID.
						commFolderIndex.Parameters[ 0 ].Value = fIndex;
						commFolderIndex.Parameters[ 1 ].Value = subFolderIDs[ i ];
						commFolderIndex.ExecuteNonQuery();

						fIndex++;
					}

					tr.Commit();
				}
				catch
				{
					tr.Rollback();

					// Send to the calling code that an error happened
					throw;
				}
			}
			finally
			{
				CloseConnection( conn );
			}
		}

		/// <summary>
		/// Same numbering scheme as SetFolderOrder, applied to documents in the folder.
		/// </summary>
		internal void SetDocumentOrder( int folderID, int[] documentIDs )
		{
			FbConnection conn = OpenConnection();
			try
			{
				FbTransaction tr = conn.BeginTransaction();
				try
				{
					string sqlDocIndex = "UPDATE DOC SET INDEXVALUE=NULL WHERE FOLDER = @AID";

					FbCommand commDocIndex = new FbCommand( sqlDocIndex, conn, tr );
					commDocIndex.Parameters.Add( "@AID", FbDbType.Integer );
					commDocIndex.Parameters[ 0 ].Value = folderID;
					commDocIndex.ExecuteNonQuery();
					commDocIndex.Dispose();

					commDocIndex = new FbCommand( "UPDATE DOC SET INDEXVALUE=@AVALUE WHERE DOC_ID = @AID", conn, tr );
					commDocIndex.Parameters.Add( "@AVALUE", FbDbType.Integer );
					commDocIndex.Parameters.Add( "@AID", FbDbType.Integer );

					int dIndex = 1;
					int i;

					for ( i = 0; i < documentIDs.Length; i++ )
					{
						commDocIndex.Parameters[ 0 ].Value = dIndex;
						commDocIndex.Parameters[ 1 ].Value = documentIDs[ i ];
						commDocIndex.ExecuteNonQuery();

						dIndex++;
					}

					tr.Commit();
				}
				catch
				{
					tr.Rollback();

					// Send to the calling code that an error happened
					throw;
				}
			}
			finally
			{
				CloseConnection( conn );
			}

			// Reached only after a successful commit, because any failure rethrows before this
			// point.
			SetFolderDocsModified( folderID, true );
		}

		internal string GetVersionString()
		{
			// Concatenates the Major, Minor and Build parts of the executing assembly's version,
			// in that order, with the separator entries between them; Revision is left out.
			string[] items = new string[] { ( System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major ).ToString(), string.Intern( "" ), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString(), string.Intern( "" ), ( System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build ).ToString() };
			return string.Concat( items );
		}

		internal RegistrationInfo GetRegistration()
		{
			return LicenseManager.Registration;
		}

		internal ProjectTreeDS LoadProjectTree( int projectID )
		{
			// Load gets the project ID itself here, whereas LoadProjectTreeByDocument first
			// resolves the project's root folder ID.
			ProjectTree projTree = new ProjectTree();

			using ( DBConnection conn = new DBConnection() )
			{
				// Load all related folders
				projTree.Load( conn, projectID );
			}

			return projTree;
		}

		internal ProjectTreeDS LoadProjectTreeByDocument( int projectID )
		{
			ProjectTree projTree = new ProjectTree();

			using ( DBConnection conn = new DBConnection() )
			{
				// Load all related folders
				projTree.Load( conn, GetProjectRootFolderId( projectID ) );
			}

			return projTree;
		}

		internal DocumentListDS LoadDocumentList( int ProjectID, int ParentFolderID )
		{
			DocumentList docList = new DocumentList();

			using ( DBConnection conn = new DBConnection() )
			{
				docList.LoadAll( conn, ProjectID, ParentFolderID );
			}

			return docList;
		}

		/// <summary>
		/// Only whereIn == "CONTENT" is searched; any other value returns an empty array. Matching
		/// is a case-insensitive substring test on each document item's UTF-8 data, e.g. "Intro"
		/// matches "introduction". A document whose several items match appears once for each such
		/// item.
		/// </summary>
		internal int[] SearchDocumentIds( int ProjectID, string whereIn, string find )
		{
			ArrayList docsList = new ArrayList();

			FbConnection conn = OpenConnection();
			try
			{
				FbTransaction tr = conn.BeginTransaction();
				try
				{
					if ( whereIn == "CONTENT" )
					{
						string sqlDocData = "SELECT DOC.DOC_ID, DOCITEM.DATA FROM DOC,DOCITEM WHERE DOCITEM.DOC_ID = DOC.DOC_ID AND DOC.PROJECT = @APROJECT";
						FbCommand commDocData = new FbCommand( sqlDocData, conn, tr );
						commDocData.Parameters.Add( "@APROJECT", FbDbType.Integer ).Value = ProjectID;

						FbDataReader readerDocData = commDocData.ExecuteReader();
						try
						{
							while ( readerDocData.Read() )
							{
								// Items with NULL data are skipped rather than decoded.
								if ( !readerDocData.IsDBNull( 1 ) )
								{
									if ( DecodeUtf8( ( byte[] ) readerDocData.GetValue( 1 ) ).ToLower().IndexOf( find.ToLower() ) != -1 )
									{
										docsList.Add( readerDocData.GetInt32( 0 ) );
									}
								}
							}
						}
						finally
						{
							readerDocData.Close();
							commDocData.Dispose();
						}						
					}
					tr.Commit();
				}
				catch
				{
					tr.Rollback();

					// Send to the calling code that an error happened
					throw;
				}
			}
			finally
			{
				CloseConnection( conn );
			}

			// Converts the boxed integers into a typed int array; no matches gives an empty array.
			return ( int[] ) docsList.ToArray( typeof( int ) );
		}

		internal DocumentListDS LoadDocuments( int projectID, int folderID )
		{
			// Defaults to loading without contents and with isSlaveIndex false.
			return LoadDocuments( projectID, folderID, false );
		}

		internal DocumentListDS LoadDocuments( int projectID, int folderID, bool includeContents )
		{
			return LoadDocuments( projectID, folderID, includeContents, false );
		}

		internal DocumentListDS LoadDocuments( int projectID, int folderID, bool includeContents, bool isSlaveIndex )
		{
			DocumentList docList = new DocumentList();

			using ( DBConnection conn = new DBConnection() )
			{
				docList.Load( conn, projectID, folderID, includeContents, isSlaveIndex );
			}

			return docList;
		}

		internal DocumentListDS LoadDocument( int ProjectID, int folderID )
		{
			DocumentList docList = new DocumentList();

			using ( DBConnection conn = new DBConnection() )
			{
				docList.LoadDocument( conn, ProjectID, folderID );
			}

			return docList;
		}

		internal DocumentListDS LoadDocumentItems( int documentItemID )
		{
			DocumentList docList = new DocumentList();

			using ( DBConnection conn = new DBConnection() )
			{
				docList.LoadDocumentItem( conn, documentItemID );
			}

			return docList;
		}

		internal void SetFolderRss( int folderID, bool generateRss, string description, int limit )
		{
			using ( DBConnection conn = new DBConnection() )
			{
				// Delegates the RSS settings update to ProjectTree.UpdateRSS on a connection that
				// is disposed once the call returns.
				ProjectTree.UpdateRSS( conn, folderID, generateRss, description, limit );
			}
		}
	}
}
