/*
 * Wraps a media type string and returns it unchanged from ToString, without parsing or checking
 * it.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class MediaType
    {
        public string FullType { get; private set; }

        public MediaType(string fullType)
        {
            FullType = fullType;
        }

        public override string ToString()
        {
            return FullType;
        }
    }
}
