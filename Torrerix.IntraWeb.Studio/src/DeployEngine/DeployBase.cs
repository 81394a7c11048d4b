using System;
using System.IO;

namespace Torrerix.IntraWeb.Studio.DeployEngine
{
	/// <summary>
	/// A deployment target: the deploy run opens it with BeginDeploy, creates folders with MakeDir, writes each file
	/// with Put (paths relative to the target's root, '/' or '\' between folders) and closes it with EndDeploy.
	/// </summary>
	internal abstract class DeployBase
	{
		public string Name;
		public bool Default;

		protected DeployBase(string name, bool isDefault)
		{
			Name = name;
			Default = isDefault;
		}

		public abstract void BeginDeploy();

		public abstract void EndDeploy();

		public abstract void MakeDir(string path);

		protected abstract void PutFile(string path, Stream content);

		public void Put(string path, Stream content)
		{
			path = NormalizePath(path);
			int slash = path.LastIndexOf('/');
			if (slash > 0)
				MakeDir(path.Substring(0, slash));
			// documents built into a MemoryStream are handed on positioned at their end
			if (content.CanSeek)
				content.Position = 0;
			PutFile(path, content);
		}

		protected static string NormalizePath(string path)
		{
			return (path ?? "").Replace('\\', '/').Trim('/');
		}
	}
}
