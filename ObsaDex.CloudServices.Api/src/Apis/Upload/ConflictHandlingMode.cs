/*
 * Passed to CompleteAsync, where ForceReUpload is 0 and so the default.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public enum ConflictHandlingMode
	{
		ForceReUpload,
		UseExpectedChunks
	}
}
