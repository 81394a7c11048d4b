/*
 * Stages a deploy passes through, from preparing to finished, including cancelling.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum DeployStages
	{
		Preparing,
		Connecting,
		Deploying,
		Cancelling,
		Disconnecting,
		Finishing,
		Finished
	}
}
