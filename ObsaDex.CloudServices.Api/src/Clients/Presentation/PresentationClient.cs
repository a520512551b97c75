/*
 * Wraps the presentation service behind one client object. A caller first picks how to authorize:
 * an email and password, an ObsaDex id, or a supplied OAuth 2.0 token provider. Each later call
 * builds a fresh API object from the lazily created factory, bound to whichever token provider is
 * current at that moment. Calls that create or look up a share turn the service's ShareResponse
 * into a PresentationUpload, which carries its own media, storage and share APIs for finishing the
 * upload. Failures from the underlying APIs are mostly rewrapped into operation-specific exception
 * types.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
	public class PresentationClient : IPresentationClient
	{
		#region Data

		/// <summary>
		/// Held for the client's lifetime and read lazily by the factories and the token request
		/// config, so it must be non-null before any of them is first used.
		/// </summary>
		private readonly PresentationConfig _config;
		/// <summary>
		/// Null until one of the Configure methods runs, and VerifySignedIn treats null as not
		/// signed in. Each Configure call replaces the previous provider, and API objects created
		/// afterwards use the new one.
		/// </summary>
		private IOauth2AccessTokenProvider _accessTokenProvider;
		/// <summary>
		/// Created on the first read of ApiFactory unless a caller injected one before that.
		/// </summary>
		private IPresentApiFactory _apiFactory;
		private IStorageClientFactory _storageClientFactory;

		#endregion Data

		#region Properties

		/// <summary>
		/// Lazy, write-once factory. The setter rejects null and throws InvalidOperationException
		/// once a factory exists, including one created by an earlier read. A replacement, such as
		/// a test double, must therefore be set before any API call is made.
		/// </summary>
		public IPresentApiFactory ApiFactory
		{
			get { return _apiFactory ?? (_apiFactory = new PresentApiFactory(GetApiConfig())); }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_apiFactory != null)
					throw new InvalidOperationException();
				_apiFactory = value;
			}
		}

		/// <summary>
		/// Built from BasePresentUrl, which is either the explicit URL or the ApiUrls default
		/// chosen in PresentationConfig.
		/// </summary>
		private ApiConfig GetApiConfig()
		{
			return new ApiConfig(_config.BasePresentUrl);
		}

		/// <summary>
		/// Same write-once, lazy pattern as ApiFactory, defaulting to a StorageClientFactory for
		/// BaseStorageUrl.
		/// </summary>
		public IStorageClientFactory StorageClientFactory
		{
			get
			{
				return _storageClientFactory ?? (_storageClientFactory = new StorageClientFactory(_config.BaseStorageUrl));
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_storageClientFactory != null)
					throw new InvalidOperationException();
				_storageClientFactory = value;
			}
		}
		#endregion Properties

		#region Constructors

		/// <summary>
		/// No validation here: a null config only fails later, when a factory or the token config
		/// first dereferences it.
		/// </summary>
		public PresentationClient(PresentationConfig config)
		{
			_config = config;
		}

		#endregion Constructors

		#region IPresentationClient Implementation

		/// <summary>
		/// Configure this instance to use the user's email/password to gain authorization to the user's data
		/// </summary>
		public void ConfigureUser(string email, string password)
		{
			SetAccessTokenProvider(email, password);
		}

		/// <summary>
		/// Configure this instance to use a user's Obsadex Id to gain authorization to the user's data
		/// </summary>
		public void ConfigureUser(string obsaDexId)
		{
			SetAccessTokenProvider(obsaDexId);
		}

		/// <summary>
		/// Configure this instance to use the supplied OAuth 2.0 Access Token Provider
		/// </summary>
		public void ConfigureAccessTokenProvider(IOauth2AccessTokenProvider accessTokenProvider)
		{
			SetAccessTokenProvider(accessTokenProvider);
		}

		/// <summary>
		/// Verify that we are "signed in" to the presentation service with the current user's identity
		/// </summary>
		public Task<PresentProfile> ValidateUserAndGetProfileAsync()
		{
			// Doubles as the sign-in check. It throws synchronously if no provider is configured;
			// otherwise the returned task faults with a mapped exception when the service rejects
			// the user.
			return GetProfileAsync();
		}

		/// <summary>
		/// Get the user's Presentation entitlements
		/// </summary>
		/// <param name="whichEntitlements">Entitlements for which to get values (or "*" for all entitlement values)</param>
		/// <returns>Asynchronous Task</returns>
		public Task<IDictionary<string, string>> GetEntitlementsAsync(string[] whichEntitlements)
		{
			// Throws PresentationClientException synchronously, before any API object is made.
			VerifySignedIn();
			var api = ApiFactory.CreateEntitlementsApi(_accessTokenProvider);
			Task<IDictionary<string, string>> ret = null;
			// Only exceptions thrown while starting the request are caught and remapped here. If
			// the returned task faults later, its exception reaches the caller unchanged.
			try
			{
				ret = api.GetEntitlementsAsync(whichEntitlements);
			}
			catch (Exception ex)
			{
				HandleGetEntitlementsException(ex);
			}
			// Reached only on success, because HandleGetEntitlementsException throws on every
			// path.
			return ret;
		}

		/// <summary>
		/// Gets a registration token.
		/// </summary>
		/// <returns>A task which will complete with the RegistrationToken when finished.</returns>
		public Task<RegistrationToken> GetRegistrationTokenAsync()
		{
			// Creates a new account API for each call, bound to whatever provider is current.
			return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationTokenAsync();
		}

		/// <summary>
		/// Gets a registration token.
		/// </summary>
		/// <param name="validFor">How long the registration token is valid for</param>
		/// <returns>A task which will complete with the RegistrationToken when finished.</returns>
		public Task<RegistrationToken> GetRegistrationTokenAsync(TimeSpan validFor)
		{
			return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationTokenAsync(validFor);
		}

		/// <summary>
		/// Gets a registration token.
		/// </summary>
		/// <param name="maxUses">How many times can the registration token be used</param>
		/// <returns>A task which will complete with the RegistrationToken when finished.</returns>
		public Task<RegistrationToken> GetRegistrationTokenAsync(uint maxUses)
		{
			return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationTokenAsync(maxUses);
		}

		/// <summary>
		/// Gets a registration token.
		/// </summary>
		/// <param name="validFor">How long the registration token is valid for</param>
		/// <param name="maxUses">How many times can the registration token be used</param>
		/// <returns>A task which will complete with the RegistrationToken when finished.</returns>
		public Task<RegistrationToken> GetRegistrationTokenAsync(TimeSpan validFor, uint maxUses)
		{
			return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationTokenAsync(validFor, maxUses);
		}

		/// <summary>
		/// Create a presentation
		/// </summary>
		/// <param name="videoTitle">title of the video</param>
		/// <param name="privacy">
		/// Privacy setting. Please use PrivacyTypes static class when possible to make calls to the API.
		/// example: client.CreatePresentationAsync("sampleVideoTitle", PrivacyTypes.Private);
		/// </param>
		/// <returns>Asynchronous Task</returns>
		public Task<PresentationUpload> CreatePresentationAsync(string videoTitle, string privacy)
		{
			// Sign-in is checked before the title, so an unconfigured client reports "not signed
			// in" even when the title is empty.
			VerifySignedIn();
			if (String.IsNullOrWhiteSpace(videoTitle))
				throw new ArgumentException("The video title cannot be empty", videoTitle);

			// Runs when the create-share task faults. Only the first inner exception is inspected,
			// and both branches wrap it in CreatePresentationFailedException, differing only in
			// the message text.
			Action<Task<ShareResponse>, TaskCompletionSource<PresentationUpload>> handleFailure = (failedTask, taskCompletionSource) =>
			{
				if (failedTask.Exception.InnerException is CreateShareException)
				{
					taskCompletionSource.SetException(
						new CreatePresentationFailedException(
						$"Share API call failed. Inner Exception Message: {failedTask.Exception.InnerException.Message}",
						failedTask.Exception.InnerException));
					// Handle with a predicate that accepts every inner exception returns without
					// rethrowing, so the AggregateException is consumed once its inner exception
					// has been moved onto the completion source.
					failedTask.Exception.Handle(ex => true);
				}
				else
				{
					taskCompletionSource.SetException(
						new CreatePresentationFailedException(
						$"Share API call request failed with unexpected exception. Inner Exception Message: {failedTask.Exception.InnerException.Message}",
						failedTask.Exception.InnerException));
					failedTask.Exception.Handle(ex => true);
				}
			};

			// Runs on success. It reads MultiplexingHint at that moment, so a hint changed on the
			// config after the client was built still applies. The new PresentationUpload gets its
			// own media, storage and share APIs bound to the current provider.
			Func<ShareResponse, PresentationUpload> createPresentationUploadFunc = (ShareResponse shareResponse) =>
			{
				var config = new StorageClientConfig()
				{
					MultiplexingHint = _config.MultiplexingHint
				};
				return new PresentationUpload(shareResponse, ApiFactory.CreateMediaApi(_accessTokenProvider), StorageClientFactory.Create(_accessTokenProvider, config), ApiFactory.CreateShareApi(_accessTokenProvider));
			};

			var shareApi = ApiFactory.CreateShareApi(_accessTokenProvider);
			var createShareRequest = new CreateShareRequest { Title = videoTitle };
			// A null or empty privacy leaves the request's Privacy unset;
			// CreatePresentationDefaultPrivacyAsync relies on this by passing null.
			if (!String.IsNullOrEmpty(privacy))
				createShareRequest.Privacy = privacy;

			// The success and failure delegates above decide the resulting task's value or
			// exception.
			return shareApi.CreateShareAsync(createShareRequest).ContinueAndPropagateExceptions(createPresentationUploadFunc, handleFailure);
		}

		/// <summary>
		/// Create a presentation with default privacy
		/// </summary>
		/// <param name="videoTitle">title of the video</param>
		/// <returns>Asynchronous Task</returns>
		public Task<PresentationUpload> CreatePresentationDefaultPrivacyAsync(string videoTitle)
		{
			return CreatePresentationAsync(videoTitle, null);
		}

		/// <summary>
		/// Get a presentation
		/// </summary>
		/// <param name="hash">hash of the URL</param>
		/// <returns>Asynchronous Task</returns>
		public Task<PresentationUpload> GetPresentationAsync(string hash)
		{
			// Same shape as CreatePresentationAsync, but looks the share up by its hash and maps
			// failures to GetPresentationException.
			VerifySignedIn();
			if (String.IsNullOrWhiteSpace(hash))
				throw new ArgumentException("The hash cannot be empty", hash);

			Action<Task<ShareResponse>, TaskCompletionSource<PresentationUpload>> handleFailure = (failedTask, taskCompletionSource) =>
			{
				if (failedTask.Exception.InnerException is GetShareException)
				{
					taskCompletionSource.SetException(
						new GetPresentationException(
						$"Share API call failed. Inner Exception Message: {failedTask.Exception.InnerException.Message}",
						failedTask.Exception.InnerException));
					failedTask.Exception.Handle(ex => true);
				}
				else
				{
					taskCompletionSource.SetException(
						new GetPresentationException(
						$"Share API call request failed with unexpected exception. Inner Exception Message: {failedTask.Exception.InnerException.Message}",
						failedTask.Exception.InnerException));
					failedTask.Exception.Handle(ex => true);
				}
			};

			Func<ShareResponse, PresentationUpload> createPresentationUploadFunc = (ShareResponse shareResponse) =>
			{
				var config = new StorageClientConfig()
				{
					MultiplexingHint = _config.MultiplexingHint
				};
				return new PresentationUpload(shareResponse, ApiFactory.CreateMediaApi(_accessTokenProvider), StorageClientFactory.Create(_accessTokenProvider, config), ApiFactory.CreateShareApi(_accessTokenProvider));
			};
			return ApiFactory.CreateShareApi(_accessTokenProvider).GetShareAsync(hash).ContinueAndPropagateExceptions(createPresentationUploadFunc, handleFailure);
		}

		/// <summary>
		/// Deletes a presentation 
		/// </summary>
		/// <param name="hash">hash of the URL</param>
		/// <returns>Asynchronous Task</returns>
		public Task DeletePresentationAsync(string hash)
		{
			#region handleFailure
			// Typed over the non-generic Task. Both branches wrap the first inner exception in
			// DeletePresentationException.
			Action<Task, TaskCompletionSource<bool>> handleFailure = (failedTask, taskCompletionSource) =>
			{
				if (failedTask.Exception.InnerException is DeleteShareException)
				{
					taskCompletionSource.SetException(
						new DeletePresentationException(
						$"Share API call failed. Inner Exception Message: {failedTask.Exception.InnerException.Message}",
						failedTask.Exception.InnerException));
					failedTask.Exception.Handle(ex => true);
				}
				else
				{
					taskCompletionSource.SetException(
						new DeletePresentationException(
						$"Share API call request failed with unexpected exception. Inner Exception Message: {failedTask.Exception.InnerException.Message}",
						failedTask.Exception.InnerException));
					failedTask.Exception.Handle(ex => true);
				}
			};
			#endregion

			// The hash goes to the share API as given. The success delegate returns true only so
			// the bool completion source has a value; callers see a plain Task.
			return ApiFactory.CreateShareApi(_accessTokenProvider).DeleteShareAsync(hash).ContinueAndPropagateExceptions(() => { return true; }, handleFailure);
		}
		#endregion IPresentationClient Implementation

		#region Helpers
		/// <summary>
		/// Password grant: combines the user's email and password with the client credentials from
		/// the config.
		/// </summary>
		private void SetAccessTokenProvider(string email, string password)
		{
			AccessTokenRequestConfig tokenReqConfig = GetAccessTokenRequestConfig();
			_accessTokenProvider = new ResourceOwnerPasswordCredentialAccessTokenProvider(tokenReqConfig, email, password);
		}

		/// <summary>
		/// Client-credential grant on behalf of the given ObsaDex id, using the same token request
		/// config.
		/// </summary>
		private void SetAccessTokenProvider(string obsaDexId)
		{
			AccessTokenRequestConfig tokenReqConfig = GetAccessTokenRequestConfig();
			_accessTokenProvider = new ClientCredentialAccessTokenProvider(tokenReqConfig, obsaDexId);
		}

		private void SetAccessTokenProvider(IOauth2AccessTokenProvider accessTokenProvider)
		{
			_accessTokenProvider = accessTokenProvider;
		}

		private AccessTokenRequestConfig GetAccessTokenRequestConfig()
		{
			// A null Scope falls back to ApiScopes.SolvofenStorageTrustedScope, so the token
			// request always carries exactly one scope.
			return new AccessTokenRequestConfig(_config.ClientId, _config.ClientSecret, _config.StsUrl, _config.RedirectUri, new string[] { _config.Scope ?? ApiScopes.SolvofenStorageTrustedScope });
		}

		private Task<PresentProfile> GetProfileAsync()
		{
			VerifySignedIn();

			Task<PresentProfile> getProfileTask = ApiFactory.CreateUserApi(_accessTokenProvider).GetProfileAsync();

			// Checks run in order and the first match wins. PresentApiException acts as the
			// catch-all for API errors, and anything else is set on the completion source
			// unwrapped.
			Action<Task<PresentProfile>, TaskCompletionSource<PresentProfile>> handleFailure = (failedTask, taskCompletionSource) =>
			{
				if (failedTask.Exception.InnerException is InvalidCredentialsException)
				{
					taskCompletionSource.SetException(new PresentationUserInvalidCredentials(
						"the user's credentials are invalid", failedTask.Exception.InnerException));

					failedTask.Exception.Handle(ex => true);
				}

				else if (failedTask.Exception.InnerException is ServiceUnavailableException)
				{
					taskCompletionSource.SetException(new PresentationServiceUnavailableException(
						"Presentation service is not available",
						failedTask.Exception.InnerException));

					failedTask.Exception.Handle(ex => true);
				}

				else if (failedTask.Exception.InnerException is UnauthorizedUserException)
				{
					taskCompletionSource.SetException(new PresentationUserUnauthorizedException(
						"user is not authorized to access this Presentation service",
						failedTask.Exception.InnerException));
					failedTask.Exception.Handle(ex => true);
				}

				else if (failedTask.Exception.InnerException is PresentApiException)
				{
					taskCompletionSource.SetException(new PresentationServiceUnavailableException(
						$"an unexpected error occurred. Inner Exception Message: {failedTask.Exception.InnerException.Message}",
						failedTask.Exception.InnerException));
					failedTask.Exception.Handle(ex => true);
				}
				else
				{
					taskCompletionSource.SetException(failedTask.Exception.InnerException);
					failedTask.Exception.Handle(ex => true);
				}
			};

			// Identity mapping: a successful profile is returned as is.
			Func<PresentProfile, PresentProfile> createValidateUserAndGetProfileResultFunc = (PresentProfile profile) =>
			{
				return profile;
			};

			return getProfileTask.ContinueAndPropagateExceptions(createValidateUserAndGetProfileResultFunc, handleFailure);
		}

		private void VerifySignedIn()
		{
			// Only null counts as not signed in; a configured provider is not asked for a token
			// here.
			if (_accessTokenProvider == null)
			{
				throw new PresentationClientException("not signed in");
			}
		}

		/// <summary>
		/// Always throws. Matching uses the exact runtime type, so a subclass of a listed exception
		/// is not remapped and is rethrown as is. For example, an ArgumentNullException, which
		/// derives from ArgumentException, passes through unchanged.
		/// </summary>
		private static void HandleGetEntitlementsException(Exception ex)
		{
			if (ex.GetType() == typeof(ArgumentException))
			{
				throw new PresentationClientException(ex.Message, ex);
			}

			if (ex.GetType() == typeof(ServiceUnavailableException))
			{
				throw new PresentationServiceUnavailableException(
						"Presentation service is not available",
						ex);
			}

			if (ex.GetType() == typeof(UnauthorizedUserException))
			{
				throw new PresentationUserUnauthorizedException(
						"user is not authorized to access this Presentation service",
						ex);
			}

			// Maps PresentApiException to a plain PresentationClientException, whereas
			// GetProfileAsync maps the same type to PresentationServiceUnavailableException.
			if (ex.GetType() == typeof(PresentApiException))
			{
				throw new PresentationClientException(
						$"an unexpected error occurred. Inner Exception Message: {ex.Message}",
						ex);
			}

			throw ex;
		}
		#endregion Helpers
	}

	/// <summary>
	/// Base type for the not-signed-in error and for the service-unavailable, unauthorized and
	/// invalid-credential subclasses the client raises.
	/// </summary>
	public class PresentationClientException : Exception
	{
		#region Constructors
		public PresentationClientException()
		{
		}

		public PresentationClientException(string message) : base(message)
		{
		}

		public PresentationClientException(string message, Exception inner) : base(message, inner)
		{
		}
		#endregion Constructors
	}

	/// <summary>
	/// Settings for PresentationClient. The URLs, OAuth client settings and scope are fixed at
	/// construction; only MultiplexingHint can change later.
	/// </summary>
	public class PresentationConfig : BaseClientConfig
	{
		public Uri RedirectUri { get; private set; }
		public string BasePresentUrl { get; private set; }
		public string BaseStorageUrl { get; private set; }
		public string Scope { get; private set; }

		/// <summary>
		/// Read each time a PresentationUpload is built, not when the client is constructed.
		/// </summary>
		public IMultiplexingHint MultiplexingHint { get; set; }

		/// <summary>
		/// Chains to the shorter constructor first, which sets the default URLs, then overwrites
		/// both with the given ones. Passing null here replaces a default with null.
		/// </summary>
		public PresentationConfig(string basePresentUrl, string baseStorageUrl, string clientId, string clientSecret, Uri redirectUri, string stsUrl, string scope)
			: this(clientId, clientSecret, redirectUri, stsUrl, scope)
		{
			BasePresentUrl = basePresentUrl;
			BaseStorageUrl = baseStorageUrl;
		}

		/// <summary>
		/// Uses the ApiUrls defaults for both service URLs.
		/// </summary>
		public PresentationConfig(string clientId, string clientSecret, Uri redirectUri, string stsUrl, string scope)
			: base(clientId, clientSecret, stsUrl)
		{
			BasePresentUrl = ApiUrls.PresentationBaseUrl;
			BaseStorageUrl = ApiUrls.StorageBaseUrl;
			RedirectUri = redirectUri;
			Scope = scope;
		}
	}

	/// <summary>
	/// Raised when the service reports it is unavailable. GetProfileAsync also raises it for other
	/// PresentApiException failures.
	/// </summary>
	public class PresentationServiceUnavailableException : PresentationClientException
	{
		#region Constructors
		public PresentationServiceUnavailableException()
		{
		}

		public PresentationServiceUnavailableException(string message) : base(message)
		{
		}

		public PresentationServiceUnavailableException(string message, Exception inner) : base(message, inner)
		{
		}
		#endregion Constructors
	}
}
