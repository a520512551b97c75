/*
 * Pairs a key string with its KeyItem details, one entry in UserKeys.
 */
namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class ProductKey
	{
		public string Key { get; set; }
		public KeyItem KeyItem { get; set; }
	}
}
