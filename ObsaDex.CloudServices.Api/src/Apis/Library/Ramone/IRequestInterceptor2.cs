/*
 * Extends IRequestInterceptor with a third hook, MethodSet.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    /// Implements interceptor infrastructure to ability to handle data after it has been sent to the remote service.
    /// Can be used for performance measuring and other post-processing.
    /// </summary>
    public interface IRequestInterceptor2 : IRequestInterceptor
    {
        /// <summary>
        /// Takes the same RequestContext as HeadersReady and DataSent, so implementers must supply
        /// all three hooks.
        /// </summary>
        void MethodSet(RequestContext context);
    }
}
