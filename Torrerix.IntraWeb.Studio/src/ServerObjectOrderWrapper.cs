namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// A document or folder in the reorder lists: FPK is its key, the list shows its name.
	/// </summary>
	public class ServerObjectOrderWrapper
	{
		public int FPK;
		private string FName;

		public ServerObjectOrderWrapper(ServerDoc ADoc)
		{
			FPK = ADoc.DocumentKey;
			FName = ADoc.GetName();
		}

		public ServerObjectOrderWrapper(ServerFolder AFolder)
		{
			FPK = AFolder.FolderId;
			FName = AFolder.GetName();
		}

		public override string ToString()
		{
			return FName;
		}
	}
}
