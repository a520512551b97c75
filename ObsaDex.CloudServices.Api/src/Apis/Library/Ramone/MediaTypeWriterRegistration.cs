/*
 * A codec registration for a media type writer that hands its media type, expected and actual CLR
 * types, and codec to the base class.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class MediaTypeWriterRegistration : CodecRegistration<IMediaTypeWriter>
    {
        public MediaTypeWriterRegistration(MediaType mediaType, Type expectedClrType, Type actualClrType, IMediaTypeWriter codec)
            : base(mediaType, expectedClrType, actualClrType, codec)
        {
        }
    }
}
