using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RestSharp.Portable;
using RestSharp.Portable.Serializers;

using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Api.SystemExtensions;

using JsonSerializer = RestSharp.Portable.Serializers.JsonSerializer;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    public class ProfileApi : IProfileApi
    {
        public static readonly string ProfileApiVersionPath = "/api/v1"; //Placed here for easy access from BaseUrl service discovery mechanism

        public static readonly string DefaultProfileName = "default";

        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly string _profileApiBaseUrl; //Derived from the accountSiteUrl supplied to the constructor, and ProfileApiVersionPath

        //Restsharp client to be used for web requests, configured with an authenticator that can transparently fetch the 
        //access token required against the Profile API endpoints.
        private readonly IRestClient _restClient;

        public ProfileApi(string accountSiteUrl) : this(null, accountSiteUrl)
        {
        }

        //Constructor will parse the given accountSiteUrl into a suitable URL to use as the base URL, 
        //erring on the side of caution to make the url work in the new style.
        public ProfileApi(IOauth2AccessTokenProvider accessTokenProvider, string accountSiteUrl)
        {
            //This placement of this logic can be changed if necessary to suit other usages
            var accountUri = new Uri(accountSiteUrl);
            _profileApiBaseUrl = accountUri.GetBaseUri();

            _accessTokenProvider = accessTokenProvider;

            //Create a RestSharp client to use for HTTP interaction with the profile API
            _restClient = RestClientFactory.Create(_profileApiBaseUrl + ProfileApiVersionPath, accessTokenProvider);
        }

        /// <summary>
        /// Create a new profile based on the given UserProfile.  A POST to the profiles/{obsaDexId}/{profileName} endpoint will be made.
        /// </summary>
        /// <returns></returns>
        public Task CreateProfileAsync(UserProfile userProfile)
        {
            var request = new RestRequest
            {
                Resource = "profiles/{ObsaDexId}/{ProfileName}",
                Method = HttpMethod.Post,
                Serializer = new JsonSerializer()
            };

            request.AddUrlSegment("ObsaDexId", userProfile.ObsaDexId);
            request.AddUrlSegment("ProfileName", userProfile.ProfileName);

            request.AddParameter(new Parameter
            {
                ContentType = MediaTypeHeaderValue.Parse("application/json"),
                Type = ParameterType.RequestBody,
                Value = Encoding.UTF8.GetBytes(userProfile.DataAsJson())
            });

            //Execute the request asynchronously, mapping the response into a boolean.
            return _restClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.Created);

                return true;
            });
        }

        /// <summary>
        /// Get the profile for the given obsaDexId and profileName.  A GET to the profiles/{obsaDexId}/{profileName} endpoint will be made
        /// </summary>
        /// <param name="obsaDexId">The obsaDexId of the user whose profile you want.  Can be "me", in which case the vendor access token and server access token will be used to use the Authorization header against the endpoint</param>
        /// Can also be a properly formed ObsaDexId (with the laika# prefix), in which only a server access token is required for the Authorization header
        /// <param name="profileName">The name of the profile you want to get.  Must not be null, empty, or whitespace</param>
        /// <returns></returns>
        public Task<UserProfile> GetProfileAsync(string obsaDexId, string profileName)
        {
            //Input validation
            if (string.IsNullOrWhiteSpace(obsaDexId))
            {
                throw new ArgumentException("ObsaDex ID cannot be null or empty", "obsaDexId");
            }
            if (string.IsNullOrWhiteSpace(profileName))
            {
                throw new ArgumentException("Profile name cannot be null or empty", "profileName");
            }

            var request = new RestRequest
            {
                Resource = "profiles/{ObsaDexId}/{ProfileName}",
                Method = HttpMethod.Get,
                Serializer = new JsonSerializer()
            };

            request.AddUrlSegment("ObsaDexId", obsaDexId);
            request.AddUrlSegment("ProfileName", profileName);

            return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.OK);

                var data = JObject.Parse(response.Content());

                //Resolve the obsaDexId of "me" from the JSON body if it was given as "me"
                var resolvedObsaDexId = obsaDexId;
                JToken value;
                if (resolvedObsaDexId.ToLowerInvariant() == "me" && data.TryGetValue("obsaDexId", out value))
                {
                    resolvedObsaDexId = value.ToString();
                }

                var profile = new UserProfile(resolvedObsaDexId, profileName);

                //Map each of the JSON objects returned, but the obsaDexId, into a Dictionary entry in the data attribute
                foreach (var entry in data)
                {
                    if (entry.Key == "obsaDexId")
                    {
                        continue;
                    }

                    var key = entry.Key;
                    var profileItem = ProfileApi.AsProfileItem(entry.Value);

                    profile.Data.Add(key, profileItem);
                }

                return profile;
            });
        }

        public async Task<UserProfile> GetProfileByEmailAsync(string emailAddress, string profileName)
        {
            if (string.IsNullOrWhiteSpace(emailAddress))
            {
                throw new ArgumentException("Email address cannot be null or whitespace", "emailAddress");
            }
            if (string.IsNullOrWhiteSpace(profileName))
            {
                throw new ArgumentException("Profile name cannot be null or whitespace", "profileName");
            }

            var result = await GetProfilesByEmailAddressForMultipleUsersAsync(new List<string> { emailAddress }, new List<string> { profileName }).ConfigureAwait(false);
            return result.Values.SingleOrDefault()?.SingleOrDefault();
        }

        public async Task<Dictionary<string, UserProfile>> GetProfilesAsync(string obsaDexId, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null)
        {
            //Input validation
            if (string.IsNullOrWhiteSpace(obsaDexId))
            {
                throw new ArgumentException("ObsaDex ID cannot be null or empty", "obsaDexId");
            }

            var request = new RestRequest
            {
                Resource = "profiles/{ObsaDexId}",
                Method = HttpMethod.Get,
                Serializer = new JsonSerializer()
            };
            request.AddUrlSegment("ObsaDexId", obsaDexId);
            AddQueryParameter("profiles", profileNames, request);
            AddQueryParameter("keys", keys, request);

            var response = await _restClient.ExecuteAsync(request).ConfigureAwait(false);
            HandleErrorResponses(response, HttpStatusCode.OK);

            var profilesByObsaDexId = ParseProfileQueryResponse(response);
            if (obsaDexId == "me")
            {
                obsaDexId = profilesByObsaDexId.Keys.Single();
            }
            if (!profilesByObsaDexId.ContainsKey(obsaDexId))
            {
                throw new ProfileNotFoundException($"No profile found for obsaDexId {obsaDexId}");
            }

            return profilesByObsaDexId[obsaDexId].ToDictionary(p => p.ProfileName, p => p);
        }

        private static void AddQueryParameter(string queryParam, IEnumerable<string> values, RestRequest request)
        {
            if (values == null)
            {
                values = new List<string>();
            }
            var valueList = values.ToList();
            if (valueList.Any())
            {
                request.AddParameter(queryParam, string.Join(",", valueList));
            }
        }

        public Task<Dictionary<string, List<UserProfile>>> GetProfilesByObsaDexIdForMultipleUsersAsync(IEnumerable<string> obsaDexIds,
                                                                                                          IEnumerable<string> profileNames = null,
                                                                                                          IEnumerable<string> keys = null)
        {
            var request = GetRequestForProfilesByObsaDexIds(obsaDexIds, profileNames, keys);
            return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);
                return ParseProfileQueryResponse(response);
            });
        }

        private static RestRequest GetRequestForProfilesByObsaDexIds(IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames, IEnumerable<string> keys)
        {
            var keysList = keys == null ? null : keys.ToList();
            var profileNamesList = profileNames == null ? null : profileNames.ToList();
            var obsaDexIdList = obsaDexIds == null ? null : obsaDexIds.ToList();

            // Validation of input parameters
            if (obsaDexIdList == null || !obsaDexIdList.Any())
            {
                throw new ArgumentException("must specify at least one obsaDexId to look up", nameof(obsaDexIds));
            }

            var request = new RestRequest
            {
                Resource = "profiles",
                Method = HttpMethod.Post,
                Serializer = new JsonSerializer()
            };
            var requestBody = new Dictionary<string, object>
            {
                { "obsaDexIds", string.Join(",", obsaDexIdList) }
            };
            if (profileNamesList != null && profileNamesList.Any())
            {
                requestBody["profiles"] = string.Join(",", profileNamesList);
            }
            if (keysList != null && keysList.Any())
            {
                requestBody["keys"] = string.Join(",", keysList);
            }

            request.AddBody(requestBody);

            return request;
        }

        public Task<Dictionary<string, List<UserProfile>>> GetProfilesByEmailAddressForMultipleUsersAsync(IEnumerable<string> emailAddresses,
                                                                                                           IEnumerable<string> profileNames = null,
                                                                                                           IEnumerable<string> keys = null)
        {
            var request = GetRequestForProfilesByEmailAddress(emailAddresses, profileNames, keys);
            return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);
                return ParseProfileQueryResponse(response);
            });
        }

        private static RestRequest GetRequestForProfilesByEmailAddress(IEnumerable<string> emailAddresses, IEnumerable<string> profileNames, IEnumerable<string> keys)
        {
            var keysList = keys == null ? null : keys.ToList();
            var profileNamesList = profileNames == null ? null : profileNames.ToList();
            var emailAddressesList = emailAddresses == null ? null : emailAddresses.ToList();

            // Validation of input parameters
            if (emailAddressesList == null || !emailAddressesList.Any())
            {
                throw new ArgumentException("must specify at least one emailAddress to look up", nameof(emailAddresses));
            }

            var request = new RestRequest
            {
                Resource = "profiles",
                Method = HttpMethod.Post,
                Serializer = new JsonSerializer()
            };
            var requestBody = new Dictionary<string, object>
            {
                { "emailAddresses", string.Join(",", emailAddressesList) }
            };
            if (profileNamesList != null && profileNamesList.Any())
            {
                requestBody["profiles"] = string.Join(",", profileNamesList);
            }
            if (keysList != null && keysList.Any())
            {
                requestBody["keys"] = string.Join(",", keysList);
            }

            request.AddBody(requestBody);

            return request;
        }

        private static Dictionary<string, List<UserProfile>> ParseProfileQueryResponse(IRestResponse response)
        {
            JArray arrayOfProfiles;
            //Parse the json array into a list
            try
            {
                arrayOfProfiles = JArray.Parse(response.Content());
            }
            catch (JsonReaderException)
            {
                arrayOfProfiles = new JArray(JObject.Parse(response.Content()));
            }

            var returnValue = new Dictionary<string, List<UserProfile>>();

            foreach (JObject obsaDexIdPackage in arrayOfProfiles)
            {
                var obsaDexId = obsaDexIdPackage["obsaDexId"].Value<string>();
                returnValue[obsaDexId] = new List<UserProfile>();

                //For each package, find all the profiles (identified by the property name)
                foreach (var property in obsaDexIdPackage)
                {
                    if (property.Key == "obsaDexId")
                    {
                        continue;
                    }

                    //For each profile, find all the key value pairs
                    foreach (JObject keyValuePair in property.Value)
                    {
                        var profileName = keyValuePair["profile"].Value<string>();
                        var profileItem = AsProfileItem(keyValuePair["value"]);

                        var profile = returnValue[obsaDexId].SingleOrDefault(p => p.ProfileName == profileName);
                        if (profile == null)
                        {
                            profile = new UserProfile(obsaDexId, profileName);
                            returnValue[obsaDexId].Add(profile);
                        }
                        profile.Data.Add(property.Key, profileItem);
                    }
                }
            }

            return returnValue;
        }

        public Task UpsertProfileAsync(UserProfile userProfile)
        {
            var request = new RestRequest
            {
                Resource = "profiles/{ObsaDexId}/{ProfileName}",
                Method = new HttpMethod("PATCH"),
                Serializer = new JsonSerializer()
            };

            request.AddUrlSegment("ObsaDexId", userProfile.ObsaDexId);
            request.AddUrlSegment("ProfileName", userProfile.ProfileName);

            request.AddParameter(new Parameter
            {
                ContentType = MediaTypeHeaderValue.Parse("application/json"),
                Type = ParameterType.RequestBody,
                Value = Encoding.UTF8.GetBytes(userProfile.DataAsJson())
            });

            //Execute the request asynchronously, mapping the response into a boolean.
            return _restClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                //Service responds with OK for patch updates to an existing profile.  The service responds with
                //No Content if there is not a profile to update and the upsert created one.
                HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.NoContent);
                return true;
            });
        }

        public Task<bool> DeleteProfileAsync(UserProfile userProfile)
        {
            return DeleteProfileAsync(userProfile.ObsaDexId, userProfile.ProfileName);
        }

        /// <summary>
        /// Attempts to delete the profile with the given profile name for the user with the given ObsaDexID.
        /// </summary>
        /// <param name="obsaDexId">The ObsaDexID for whom to delete this profile.</param>
        /// <param name="profileName">The name of the profile to delete.</param>
        /// <returns>A boolean indicating true if the profile was deleted, or false if the profile was not found.</returns>
        public Task<bool> DeleteProfileAsync(string obsaDexId, string profileName)
        {
            var request = new RestRequest
            {
                Resource = "profiles/{ObsaDexId}/{ProfileName}",
                Method = HttpMethod.Delete,
                Serializer = new JsonSerializer()
            };

            request.AddUrlSegment("ObsaDexId", obsaDexId);
            request.AddUrlSegment("ProfileName", profileName);

            //Execute the request asynchronously, mapping the response into a boolean.
            return _restClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                try
                {
                    HandleErrorResponses(response, HttpStatusCode.NoContent);
                    return true;
                }
                /* Not found can happen if the user has no profiles (or specifically not the one requested in this API),
                 * or if the obsaDexId doesn't exist in the Profile API (unlikely--implies something is really wrong),
                 * or either of those things and also on authentication/authorization grounds (exceedingly unlikely).
                 * Ultimately a "not found" response means that the service did not delete anything specifically from Profile API, 
                 * and the client wants confirmation of that, so the Profile API wrapper returns false instead.
                 */
                catch (ProfileNotFoundException)
                {
                    return false;
                }
            });
        }

        //Conversion function to get ProfileItem from parsed JSON value
        private static ProfileItem AsProfileItem(JToken itemValue)
        {
            ProfileItemType type;
            string raw;

            if (itemValue.Type == JTokenType.Array)
            {
                type = ProfileItemType.Array;
                raw = itemValue.ToString(Formatting.None);
            }
            else
            {
                type = ProfileItemType.String;
                raw = itemValue.Value<string>();
            }
            return new ProfileItem(raw, type);
        }

        //Handler for error response status codes
        private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized: //Not logged in, no access token provided
                    throw new UnauthorizedException(response.ToErrorString());
                case HttpStatusCode.Conflict: //Resource already exists (POST)
                    throw new ProfileAlreadyExistsException(response.ToErrorString());
                case HttpStatusCode.NotFound:
                    throw new ProfileNotFoundException(response.ToErrorString());
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Forbidden: //Allow more granular error conditions to bubble up
                    throw new ProfileApiException(response.ToErrorString());
                case HttpStatusCode.PaymentRequired:
                    break;
            }

            if (!expected.Contains(response.StatusCode))
            {
                throw new ProfileApiException(response.ToErrorString());
            }
        }
    }
}
