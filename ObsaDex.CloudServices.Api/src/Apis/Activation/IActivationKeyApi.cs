/*
 * Key calls scoped to a ObsaDexId: add or delete a key, list all keys as UserKeys, or read one
 * key's KeyItem.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public interface IActivationKeyApi
	{
		Task AddKeyAsync(string obsaDexId, string key);

		Task DeleteKeyAsync(string obsaDexId, string key);

		Task<UserKeys> GetKeysAsync(string obsaDexId);

		Task<KeyItem> GetKeyInfoAsync(string obsaDexId, string key);
	}
}
