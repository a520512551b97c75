/*
 * NotSet is 0, so a default JobStatus reads as NotSet.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	public enum JobStatus
	{
		NotSet,
		Queued,
		Accepted,
		Provisioned,
		PublishCompleted,
		ThumbnailRequested,
		Completed,
		Failed,
		Deferred,
	}
}
