/*
 * Signals a missing profile; it derives from StorageApiException rather than ProfileApiException,
 * and each constructor only forwards its message and inner exception there.
 */
using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    public class ProfileNotFoundException : StorageApiException
    {
        public ProfileNotFoundException()
        {
        }
  
        public ProfileNotFoundException(string message) : base(message)
        {
        }
  
        public ProfileNotFoundException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
