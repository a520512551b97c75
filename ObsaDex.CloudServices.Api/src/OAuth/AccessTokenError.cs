namespace ObsaDex.CloudServices.Api.OAuth
{
	public enum AccessTokenError
	{
		/// <summary>
		/// a default error when there's no error.
		/// </summary>
		NotSet,

		/// <summary>
		/// something out of your, or our control went wrong.
		/// </summary>
		InvalidRequest,

		/// <summary>
		/// you probably forgot your client id
		/// </summary>
		InvalidClient,

		/// <summary>
		/// probably wrong username or password
		/// </summary>
		InvalidGrant,
	}

	public enum AccessTokenErrorDetail
	{
		NotSet,
		InvalidCredentials,
		InvalidScope,
		GoogleApiFailure,
		UserAlreadyExists,
		InternalError,
		UserUsesGoogleCredentials,
		UserUsesTwitterCredentials
	}
}
