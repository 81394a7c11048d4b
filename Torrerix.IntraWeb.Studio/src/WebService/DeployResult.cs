/*
 * Deploy outcomes: still in progress, finished with or without errors, failed, or cancelled.
 */
namespace Torrerix.IntraWeb.Studio.WebService
{
	public enum DeployResult
	{
		InProgess,
		Finished,
		FinishedWithErrors,
		Failed,
		Cancelled,
	}
}
