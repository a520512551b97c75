/*
 * Looks up a user's account details by reading their default profile through a lazily created
 * profile API and turning selected profile keys into an ObsaDexUser. When the profile fetch fails,
 * unauthorized and not-found errors become a ProfileApiException naming the id. Other errors pass
 * through as the AggregateException's inner exception. A missing required key surfaces as
 * AccountClientAccessException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Profile;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Account
{
    /// <summary>
    ///     A client for performing exchanges with the account service
    /// </summary>
    public class AccountClient : IAccountClient
    {
        /// <summary>
        ///     The access token provider that is being used for OAuth 2.0 authorization with the STS
        /// </summary>
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;

        /// <summary>
        ///     The base account url
        /// </summary>
        private readonly string _accountUrl;

        /// <summary>
        /// Backing field for ProfileApi; filled either by injection or on first read.
        /// </summary>
        private IProfileApi _profileApi;

        /// <summary>
        ///     The API for working with the profile API service
        /// </summary>
        public IProfileApi ProfileApi
        {
            get
            {
                // Built on first read from the token provider and account URL given to the
                // constructor.
                return _profileApi ?? (_profileApi = new ProfileApi(_accessTokenProvider, _accountUrl));
            }
            set
            {
                if( value == null )
                {
                    throw new ArgumentNullException("value");
                }

                // Once a profile API exists, whether injected or created by an earlier read,
                // setting another throws, so an injected one must be set before first use.
                if( _profileApi != null )
                {
                    throw new InvalidOperationException("Cannot set the ProfileApi for this instance after it has already been set");
                }

                _profileApi = value;
            }
        }

        /// <summary>
        ///     Constructs a new AccountClient with the given configuration
        /// </summary>
        /// <param name="tokenProvider"> A valid authorization token provider for contacting the service </param>
        /// <param name="accountUrl"> The base account url </param>
        public AccountClient(IOauth2AccessTokenProvider tokenProvider, string accountUrl)
        {
            _accessTokenProvider = tokenProvider;
            _accountUrl = accountUrl;
        }

        public Task<ObsaDexUser> GetUserForObsaDexIdAsync(string obsaDexId)
        {
            var defaultProfileThatSometimesFails = ProfileApi.GetProfileAsync(obsaDexId, UserProfile.DefaultProfileName);

            Action<Task<UserProfile>, TaskCompletionSource<ObsaDexUser>> eatExceptionIfNotFoundOrUnauthorized = (failedTask, taskCompletionSource) =>
            {
                // Only the first inner exception of the failed task's AggregateException is
                // inspected.
                if (failedTask.Exception.InnerException is UnauthorizedException || failedTask.Exception.InnerException is ProfileNotFoundException)
                {
                    taskCompletionSource.SetException(new ProfileApiException(String.Format("Failed to get default profile for user {0}", obsaDexId),
                        failedTask.Exception.InnerException));

                    // mark the exception as handled
                    failedTask.Exception.Handle(ex => true);
                }
                else
                {
                    // Other failures reach the caller as the original inner exception, not wrapped
                    // in an AggregateException.
                    taskCompletionSource.SetException(failedTask.Exception.InnerException);
                    // A predicate returning true for every inner exception means Handle does not
                    // rethrow, and the failed task's exception counts as observed.
                    failedTask.Exception.Handle(ex => true);
                }
            };

            // On success the fetched profile goes to ParseResultAndGetUser; on failure the handler
            // above sets the exception on the task completion source.
            return defaultProfileThatSometimesFails.ContinueAndPropagateExceptions(continuationFunc: defaultProfile => ParseResultAndGetUser(obsaDexId, defaultProfile),
                handleExceptionTask: eatExceptionIfNotFoundOrUnauthorized);
        }

        private static ObsaDexUser ParseResultAndGetUser(string obsaDexId, UserProfile defaultProfile)
        {
            try
            {
                bool isActivated;
                // A missing IsActivated key reaches the catch below, and a value Boolean.TryParse
                // rejects, such as "yes", raises ProfileApiException; "True" or "false" parse in
                // any letter case.
                if (!Boolean.TryParse(defaultProfile.Data[UserProfile.DefaultKeys.IsActivated].AsType<string>(), out isActivated))
                {
                    throw new ProfileApiException(String.Format("Failed to get IsActivated key from user {0}'s profile", obsaDexId));
                }

                // DisplayName is optional and falls back to an empty string, while Email is read
                // without a presence check, so a missing Email ends in the catch below.
                return new ObsaDexUser
                {
                    ObsaDexId = obsaDexId,
                    DisplayName = defaultProfile.Data.ContainsKey(UserProfile.DefaultKeys.DisplayName) ? defaultProfile.Data[UserProfile.DefaultKeys.DisplayName].AsType<string>() : String.Empty,
                    EmailAddress = defaultProfile.Data[UserProfile.DefaultKeys.Email].AsType<string>(),
                    IsActivated = isActivated
                };
            }
            catch (KeyNotFoundException keyNotFoundException)
            {
                // A missing key is rewrapped with the user id, keeping the original exception as
                // inner.
                throw new AccountClientAccessException(String.Format("Account key not found - check that you can access private profile keys for this user {0}", obsaDexId), keyNotFoundException);
            }
        }
    }

    /// <summary>
    /// Raised when required profile keys cannot be read; each constructor forwards to the matching
    /// Exception constructor.
    /// </summary>
    public class AccountClientAccessException : Exception
    {
        public AccountClientAccessException()
        {
        }

        public AccountClientAccessException(string message)
            : base(message)
        {
        }

        public AccountClientAccessException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
