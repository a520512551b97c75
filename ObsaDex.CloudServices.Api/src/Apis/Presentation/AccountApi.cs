/*
 * Requests a registration token by POSTing to account/RegistrationToken. The four public overloads
 * differ only in the optional body they build: none, validForHours, maxUses, or both, each value
 * sent as a culture-invariant string. All of them go through PostRegistrationTokenAsync. It
 * creates the request through the base class, sets a JSON serializer, attaches the body when there
 * is one, and returns the response's deserialized Data.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class AccountApi : BaseApi, IAccountApi
    {
        public AccountApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config) : 
            base(accessTokenProvider, config, "api/v1", true)
        {
        }

        public Task<RegistrationToken> GetRegistrationTokenAsync()
        {
            return this.PostRegistrationTokenAsync();
        }
        
        public Task<RegistrationToken> GetRegistrationTokenAsync(TimeSpan validFor)
        {
            // TotalHours is a double, so 90 minutes becomes "1.5"; the invariant culture keeps the
            // period as decimal separator whatever the current culture is.
            var validForHours = validFor.TotalHours.ToString(CultureInfo.InvariantCulture);
            return this.PostRegistrationTokenAsync(new {validForHours = validForHours});
        }

        public Task<RegistrationToken> GetRegistrationTokenAsync(uint maxUses)
        {
            return this.PostRegistrationTokenAsync(new {maxUses = maxUses.ToString(CultureInfo.InvariantCulture)});
        }
        
        public Task<RegistrationToken> GetRegistrationTokenAsync(TimeSpan validFor, uint maxUses)
        {
            var validForHours = validFor.TotalHours.ToString(CultureInfo.InvariantCulture);
            return this.PostRegistrationTokenAsync(new 
            { 
                validForHours = validForHours, 
                maxUses = maxUses.ToString(CultureInfo.InvariantCulture)
            });
        }

        private Task<RegistrationToken> PostRegistrationTokenAsync(object requestBody = null)
        {
            var request = CreateRequest("account/RegistrationToken", HttpMethod.Post);
            request.Serializer = new global::RestSharp.Portable.Serializers.JsonSerializer();

            // The parameterless overload passes null, leaving the POST without a body.
            if (requestBody != null)
            {
                request.AddBody(requestBody);
            }

            return RestClient.ExecuteAsync<RegistrationToken>(request).ContinueAndPropagateExceptions(response => response.Data);
        }
    }
}
