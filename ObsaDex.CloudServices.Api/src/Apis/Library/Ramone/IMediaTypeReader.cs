namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    ///     A codec that reads a particular Media Type
    /// </summary>
    public interface IMediaTypeReader : IMediaTypeCodec
    {
        /// <summary>
        ///     This method is called to deserialized into an object from a stream
        /// </summary>
        /// <returns>A CLR that represents the data read from the stream</returns>
        object ReadFrom(ReaderContext context);
    }
}
