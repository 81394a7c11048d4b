using System;
using System.IO;

namespace Torrerix.IntraWeb.Studio.DeployEngine
{
	/// <summary>Deploys into a folder of this machine (or a share that it reaches).</summary>
	internal class DeployLocal : DeployBase
	{
		public string Location;

		public DeployLocal(string name, bool isDefault, string location) : base(name, isDefault)
		{
			Location = location;
		}

		private string LocalPath(string path)
		{
			path = NormalizePath(path);
			// An empty path maps to the root folder itself. Otherwise '/' becomes the platform
			// separator so that "a/b.htm" lands in Location\a\b.htm on Windows.
			return path.Length == 0 ? Location : Path.Combine(Location, path.Replace('/', Path.DirectorySeparatorChar));
		}

		public override void BeginDeploy()
		{
			Directory.CreateDirectory(LocalPath(""));
		}

		public override void EndDeploy()
		{
		}

		public override void MakeDir(string path)
		{
			Directory.CreateDirectory(LocalPath(path));
		}

		protected override void PutFile(string path, Stream content)
		{
			// FileMode.Create truncates an existing file, so a redeploy overwrites it instead of
			// appending.
			using (FileStream file = new FileStream(LocalPath(path), FileMode.Create, FileAccess.Write))
				content.CopyTo(file);
		}
	}
}
