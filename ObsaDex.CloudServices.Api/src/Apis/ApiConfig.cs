/*
 * Holds a base URL, fixed at construction, that the API classes join with their own version path.
 */
namespace ObsaDex.CloudServices.Api.Apis
{
    public class ApiConfig
    {
        private readonly string _baseUrl;

        public string BaseUrl
        {
            get
            {
                return _baseUrl;
            }
        }

        public ApiConfig(string baseUrl)
        {
            _baseUrl = baseUrl;
        }
    }
}
