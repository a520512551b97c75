/*
 * Uploading is 0, so a default FileState reads as Uploading.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public enum FileState
	{
		Uploading,
		UploadComplete,
		Processing,
		ProcessingFailed,
		Complete
	}
}
