/*
 * Maps authorization scheme names to IAuthorizationHandler instances through Add, Remove and Get,
 * and Clone returns another dispatcher.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public interface IAuthorizationDispatcher
    {
        void Add(string authorizationScheme, IAuthorizationHandler handler);

        void Remove(string authorizationScheme);

        IAuthorizationHandler Get(string authorizationScheme);

        IAuthorizationDispatcher Clone();
    }
}
