using System;
using System.Collections;
using System.IO;
using Indy.Sockets.IndyFTP;

namespace Torrerix.IntraWeb.Studio.DeployEngine
{
	/// <summary>Deploys to an FTP server, below the remote root folder of the location.</summary>
	internal class DeployFTP : DeployBase
	{
		public string Host;
		public int Port;
		public string Username;
		public string Password;
		public bool Passive;
		public string RemoteRoot;

		private FTP ftp;
		private Hashtable madeDirs = new Hashtable();

		public DeployFTP(string name, bool isDefault, string host, int port, string user, string pass, bool passive, string root) : base(name, isDefault)
		{
			Host = host;
			Port = port;
			Username = user;
			Password = pass;
			Passive = passive;
			RemoteRoot = root;
		}

		public override void BeginDeploy()
		{
			ftp = new FTP();
			ftp.Host = Host;
			ftp.Port = Port;
			ftp.Username = Username;
			ftp.Password = Password;
			ftp.Passive = Passive;
			ftp.Connect();
			madeDirs.Clear();
			if (NormalizePath(RemoteRoot).Length > 0)
				ftp.ChangeDir(NormalizePath(RemoteRoot));
		}

		public override void EndDeploy()
		{
			if (ftp != null)
			{
				ftp.Disconnect();
				ftp.Dispose();
				ftp = null;
			}
		}

		/// <summary>Creates each folder of the path that this run has not made yet; one that is there already is kept.</summary>
		public override void MakeDir(string path)
		{
			string dir = "";
			foreach (string part in NormalizePath(path).Split('/'))
			{
				if (part.Length == 0)
					continue;
				dir = dir.Length == 0 ? part : dir + "/" + part;
				if (madeDirs.ContainsKey(dir))
					continue;
				try
				{
					ftp.MakeDir(dir);
				}
				catch (System.Net.WebException)
				{
					// the folder exists already: the Put into it tells if it does not
				}
				madeDirs[dir] = true;
			}
		}

		protected override void PutFile(string path, Stream content)
		{
			ftp.Put(content, path, false);
		}
	}
}
