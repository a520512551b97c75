namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    ///     A codec that writes a particular media type
    /// </summary>
    public interface IMediaTypeWriter : IMediaTypeCodec
    {
        /// <summary>
        ///     This method is called to serialize a CLR into a stream.
        /// </summary>
        void WriteTo(WriterContext context);
    }
}
