/*
 * An empty marker interface for a session; it declares no members.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public interface ISession
    {
    }
}
