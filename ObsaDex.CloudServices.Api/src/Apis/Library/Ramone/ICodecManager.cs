/*
 * A registry of media type codecs. Each codec is keyed by a MediaType, and optionally also by the
 * CLR type it handles. A codec is named either as a generic argument, which the compiler holds to
 * IMediaTypeCodec, or as a Type object. The Type overloads carry no such constraint, so the
 * compiler does not catch a wrong codecType there. Writing resolves one registration from a CLR
 * type and a media type. Reading offers both every reader registration for a CLR type and one
 * registration for a CLR type and media type pair.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    ///     An interface for managing MediaTypeCodecs
    /// </summary>
    public interface ICodecManager
    {
        /// <summary>
        ///     Add a new codec for a particular CLR Type and IMediaType
        /// </summary>
        /// <typeparam name="TClrType">CLR Type</typeparam>
        /// <typeparam name="TCodec">MediaTypeCodec</typeparam>
        /// <param name="mediaType">the IMediaType of the encoded entity</param>
        /// <remarks>
        ///     the tcodec param can be of type IMultiReadMediaTypeCodecFactory or
        ///     IMultiWriteMediaTypeCodecFactory can the manager can create a codec instance
        ///     per serialization/deserialization on demand. These codec factory types should be used
        ///     when dealing with HTTP layer or multithreaded applications. The instance should
        ///     be MediaTypeWriter/MediaTypeReader or be backed by one of these classes for
        ///     sustained API calls.
        /// </remarks>
        void AddCodec<TClrType, TCodec>(MediaType mediaType) where TCodec : IMediaTypeCodec;

        /// <summary>
        ///     Add a new codec for a particular CLR Type and IMediaType
        /// </summary>
        /// <param name="mediaType">the IMediaType of the encoded entity</param>
        /// <param name="codecType">
        ///     Codec can be of type IMediaTypeReader, IMultiReadMediaTypeCodecFactory,
        ///     MediaTypeWriter, IMultiWriteMediaTypeCodecFactory
        /// </param>
        void AddCodec<TClrType>(MediaType mediaType, Type codecType);

        /// <summary>
        ///     Add a new codec for a particular CLR Type and IMediaType
        /// </summary>
        /// <param name="mediaType">the IMediaType of the encoded entity</param>
        /// <param name="codecType">
        ///     Codec can be of type IMediaTypeReader, IMultiReadMediaTypeCodecFactory,
        ///     MediaTypeWriter, IMultiWriteMediaTypeCodecFactory
        /// </param>
        void AddCodec(Type clrType, MediaType mediaType, Type codecType);

        /// <summary>
        ///     Add a new codec for a particular IMediaType
        /// </summary>
        /// <typeparam name="TCodec">MediaTypeCodec</typeparam>
        /// <param name="mediaType">the IMediaType of the encoded entity</param>
        /// <remarks>
        ///     the tcodec param can be of type IMultiReadMediaTypeCodecFactory or
        ///     IMultiWriteMediaTypeCodecFactory can the manager can create a codec instance
        ///     per serialization/deserialization on demand. These codec factory types should be used
        ///     when dealing with HTTP layer or multithreaded applications. The instance should
        ///     be MediaTypeWriter/MediaTypeReader or be backed by one of these classes for
        ///     sustained API calls.
        /// </remarks>
        void AddCodec<TCodec>(MediaType mediaType) where TCodec : IMediaTypeCodec;

        /// <summary>
        ///     Add a new codec for a particular IMediaType
        /// </summary>
        /// <param name="mediaType">the IMediaType of the encoded entity</param>
        /// <param name="codecType">
        ///     Codec can be of type IMediaTypeReader, IMultiReadMediaTypeCodecFactory,
        ///     MediaTypeWriter, IMultiWriteMediaTypeCodecFactory
        /// </param>
        void AddCodec(MediaType mediaType, Type codecType);

        /// <summary>
        ///     Get a MediaTypeWriter
        /// </summary>
        /// <param name="t">CLR Type</param>
        /// <param name="mediaType">the desired IMediaType</param>
        /// <returns>
        ///     MediaTypeWriterRegistration that contains an instance of IMediaTypeWriter
        /// </returns>
        MediaTypeWriterRegistration GetWriter(Type t, MediaType mediaType);

        /// <summary>
        ///     Get the MediaTypeReaders
        /// </summary>
        /// <param name="t">CLR Type</param>
        /// <returns>
        ///     MediaTypeReaderRegistrations that contain instances of IMediaTypeReader
        /// </returns>
        System.Collections.Generic.IEnumerable<MediaTypeReaderRegistration> GetReaders(Type t);

        /// <summary>
        /// Unlike GetReaders, which returns every reader registration for the CLR type, this
        /// narrows the choice to one registration by also matching the media type. That mirrors how
        /// GetWriter takes both values. Callers that know the incoming media type use this instead
        /// of filtering the GetReaders sequence themselves.
        /// </summary>
        MediaTypeReaderRegistration GetReader(Type t, MediaType mediaType);
    }
}
