namespace IWSLogic
{
	/// <summary>
	/// Holds no members; constructing it has no effect.
	/// </summary>
	public class Global
	{
		public Global()
		{
		}
	}
}
