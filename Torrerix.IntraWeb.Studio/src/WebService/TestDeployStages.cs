/*
 * Stages of a test deploy, from preparing and connecting through changing directory and listing to
 * finished.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum TestDeployStages
	{
		Preparing,
		Connecting,
		ChangingDirectory,
		Listing,
		Disconnecting,
		Finished,
	}
}
