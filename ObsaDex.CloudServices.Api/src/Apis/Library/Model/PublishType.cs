/*
 * NotSet is 0 and so the default, ahead of File and Folder.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public enum PublishType
    {
			NotSet,
			File,
			Folder
    }
}
