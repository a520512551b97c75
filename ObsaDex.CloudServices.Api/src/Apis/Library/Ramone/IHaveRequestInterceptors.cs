/*
 * Exposes an IRequestInterceptorSet whose interceptors callers can add, find or remove.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    /// Interface used by the ISession in Ramone.Http (since it's in multiple assemblies and this interface has
    /// nothing in Http specific.
    /// </summary>
    public interface IHaveRequestInterceptors
    {
        IRequestInterceptorSet RequestInterceptors { get; }
    }
}
