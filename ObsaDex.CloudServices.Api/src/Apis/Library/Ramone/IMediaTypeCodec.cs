namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    ///     Base type for all Codecs (reader/writer).
    /// </summary>
    public interface IMediaTypeCodec
    {
        /// <summary>
        ///     A property where an argument can be passed to a codec.
        /// </summary>
        /// <remarks>
        ///     The TypeDescriptor used by the MultiReadMediaTypeCodecFactory for figuring out the underlying
        ///     information desired by the recipient looks at the actual target type for it's input... this way we can
        ///     verify there is a match that we can support. This type inspection will only work when working with
        ///     classes that we can call GetGenericArguments and know whether we should be picking the first or second
        ///     generic element.
        /// </remarks>
        object CodecArgument { get; set; }
    }
}
