// Stand-in for Indy for .NET (Indy.Sockets.IndyFTP, .IndyFTPList, .IndyIPWatch): an FTP client with the members that
// the studio calls, handing each command on to .NET's own FTP client (System.Net.FtpWebRequest).
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Borland.Vcl.Classes;
using Indy.Sockets.IndyFTPList;

namespace Indy.Sockets.IndyFTP
{
	public class FTP : IDisposable
	{
		public string Host = "";
		public int Port = 21;
		public string Username = "";
		public string Password = "";
		public bool Passive = true;

		private string currentDir = "";
		private bool connected;
		private FTPListItems listing = new FTPListItems();

		public FTPListItems DirectoryListing { get { return listing; } }

		public bool Connected() { return connected; }

		/// <summary>
		/// Tries the login with one PWD request and keeps nothing open, since every command opens
		/// its own request with KeepAlive off; Indy instead holds one control connection until
		/// Disconnect.
		/// </summary>
		public void Connect()
		{
			currentDir = "";
			Request( "", WebRequestMethods.Ftp.PrintWorkingDirectory ).Close();
			connected = true;
		}

		/// <summary>
		/// Only clears the flag, as this stub holds no connection to close.
		/// </summary>
		public void Disconnect()
		{
			connected = false;
		}

		public void Dispose()
		{
			Disconnect();
		}

		// A path without a leading '/' is taken from the current folder, "/" starts from the login folder.
		public void ChangeDir( string dir )
		{
			string target = Combine( dir );
			// listing "folder/" makes the client change into it first, so a missing folder fails here
			Request( target.Length == 0 ? "" : target + "/", WebRequestMethods.Ftp.ListDirectory ).Close();
			currentDir = target;
		}

		public void MakeDir( string dir )
		{
			Request( Combine( dir ), WebRequestMethods.Ftp.MakeDirectory ).Close();
		}

		public void Put( Stream source, string destFile, bool append )
		{
			FtpWebRequest request = CreateRequest( Combine( destFile ), append ? WebRequestMethods.Ftp.AppendFile : WebRequestMethods.Ftp.UploadFile );
			using ( Stream output = request.GetRequestStream() )
				source.CopyTo( output );
			( ( FtpWebResponse ) request.GetResponse() ).Close();
		}

		public void List( TStringList dest, string mask, bool details )
		{
			listing = new FTPListItems();
			string dir = currentDir.Length == 0 ? "" : currentDir + "/";
			using ( FtpWebResponse response = Request( dir + mask, details ? WebRequestMethods.Ftp.ListDirectoryDetails : WebRequestMethods.Ftp.ListDirectory ) )
			using ( StreamReader reader = new StreamReader( response.GetResponseStream() ) )
			{
				string line;
				while ( ( line = reader.ReadLine() ) != null )
				{
					if ( line.Trim().Length == 0 )
						continue;
					if ( dest != null )
						dest.Add( line );
					listing.Add( FTPListItem.Parse( line ) );
				}
			}
		}

		private string Combine( string path )
		{
			path = path.Replace( '\\', '/' );
			string result = path.StartsWith( "/" ) ? "" : currentDir;
			foreach ( string part in path.Split( '/' ) )
			{
				if ( part.Length == 0 || part == "." )
					continue;
				if ( part == ".." )
					result = result.LastIndexOf( '/' ) < 0 ? "" : result.Substring( 0, result.LastIndexOf( '/' ) );
				else
					result = result.Length == 0 ? part : result + "/" + part;
			}
			return result;
		}

		private FtpWebRequest CreateRequest( string path, string method )
		{
			UriBuilder uri = new UriBuilder( "ftp", Host, Port );
			uri.Path = path;
			FtpWebRequest request = ( FtpWebRequest ) WebRequest.Create( uri.Uri );
			request.Method = method;
			request.UsePassive = Passive;
			request.UseBinary = true;
			request.KeepAlive = false;
			if ( !string.IsNullOrEmpty( Username ) )
				request.Credentials = new NetworkCredential( Username, Password );
			return request;
		}

		private FtpWebResponse Request( string path, string method )
		{
			return ( FtpWebResponse ) CreateRequest( path, method ).GetResponse();
		}
	}
}

namespace Indy.Sockets.IndyFTPList
{
	public enum DirItemType { ditDirectory, ditFile, ditSymbolicLink, ditSymbolicLinkDir }

	public class FTPListItem
	{
		private static readonly Regex unixLine = new Regex( @"^([-dlbcps])\S*\s+\d+\s+\S+\s+\S+\s+\d+\s+\S+\s+\d+\s+\S+\s(.+)$" );
		private static readonly Regex dosLine = new Regex( @"^\d\d-\d\d-\d\d\s+\d\d:\d\d\w\w\s+(<DIR>|\d+)\s+(.+)$" );

		public DirItemType ItemType = DirItemType.ditFile;
		public string FileName = "";

		internal static FTPListItem Parse( string line )
		{
			FTPListItem item = new FTPListItem();
			Match m = unixLine.Match( line );
			Match dos = dosLine.Match( line );
			if ( m.Success )
			{
				item.FileName = m.Groups[ 2 ].Value;
				if ( m.Groups[ 1 ].Value == "d" )
					item.ItemType = DirItemType.ditDirectory;
				else if ( m.Groups[ 1 ].Value == "l" )
				{
					item.ItemType = DirItemType.ditSymbolicLink;
					int arrow = item.FileName.IndexOf( " -> " );
					if ( arrow >= 0 )
						item.FileName = item.FileName.Substring( 0, arrow );
				}
			}
			else if ( dos.Success )
			{
				item.FileName = dos.Groups[ 2 ].Value;
				if ( dos.Groups[ 1 ].Value == "<DIR>" )
					item.ItemType = DirItemType.ditDirectory;
			}
			else
				item.FileName = line.Trim();
			return item;
		}
	}

	public class FTPListItems
	{
		private readonly ArrayList items = new ArrayList();

		public int Count { get { return items.Count; } }

		public FTPListItem this[ int index ] { get { return ( FTPListItem ) items[ index ]; } }

		internal void Add( FTPListItem item )
		{
			items.Add( item );
		}
	}
}

namespace Indy.Sockets.IndyIPWatch
{
	// DocumentDatabase.DeployRunAndLoading.cs imports this namespace and calls nothing in it; this empty type makes the namespace exist.
	internal static class IPWatch
	{
	}
}
