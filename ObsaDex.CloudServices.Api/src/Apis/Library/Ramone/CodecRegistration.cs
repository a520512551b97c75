/*
 * Records one codec registration: the media type, the expected CLR type, the actual CLR type and
 * the codec itself. MediaTypeReaderRegistration fixes the codec type to IMediaTypeReader.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class CodecRegistration<T>
    {
        public MediaType MediaType { get; set; }
        public Type ExpectedClrType { get; set; }
        public Type ActualClrType { get; set; }
        public T Codec { get; set; }

        public CodecRegistration(MediaType mediaType, Type expectedClrType, Type actualClrType, T codec)
        {
            MediaType = mediaType;
            ExpectedClrType = expectedClrType;
            ActualClrType = actualClrType;
            Codec = codec;
        }
    }

    public class MediaTypeReaderRegistration : CodecRegistration<IMediaTypeReader>
    {
        public MediaTypeReaderRegistration(MediaType mediaType, Type expectedClrType, Type actualClrType, IMediaTypeReader codec)
            : base(mediaType, expectedClrType, actualClrType, codec)
        {
        }
    }
}
