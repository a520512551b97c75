namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    /// Implements interceptor infrastructure to ability to handle data after it has been sent to the remote service.
    /// Can be used for performance measuring and other post-processing.
    /// </summary>
    public interface IRequestInterceptor
    {
        /// <summary>
        /// Called the instant before the request data is set... any header manipulation necessary should be
        /// completed by the callee's of this function and those operations will be finalized before the data is actually sent.
        /// </summary>
        void HeadersReady(RequestContext context);

        /// <summary>
        /// Called after the request has been made and the body data sent.
        /// </summary>
        void DataSent(RequestContext context);
    }
}
