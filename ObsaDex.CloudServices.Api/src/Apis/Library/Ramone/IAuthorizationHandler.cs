/*
 * Takes an AuthorizationContext and answers the request with a bool.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public interface IAuthorizationHandler
    {
        bool HandleAuthorizationRequest(AuthorizationContext context);
    }
}
