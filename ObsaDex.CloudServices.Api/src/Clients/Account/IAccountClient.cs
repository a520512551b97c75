/*
 * Resolves a ObsaDexId to a ObsaDexUser in a single asynchronous call.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Clients.Account
{
    public interface IAccountClient
    {
        Task<ObsaDexUser> GetUserForObsaDexIdAsync(string obsaDexId);
    }
}
