/*
 * Ok is 0, so a default value reads as Ok.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public enum BatchItemResultStatusEnum
	{
		Ok,
		NotFound,
		BadRequest,
	}
}
