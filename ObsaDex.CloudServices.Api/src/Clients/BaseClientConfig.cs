/*
 * Holds the client id, client secret and STS URL passed to the constructor; the private setters
 * keep them unchanged from outside the class.
 */
namespace ObsaDex.CloudServices.Api.Clients
{
	public class BaseClientConfig
	{
		public string ClientId { get; private set; }

		public string ClientSecret { get; private set; }

		public string StsUrl { get; private set; }

		public BaseClientConfig(string clientId, string clientSecret, string stsUrl)
		{
			ClientId = clientId;
			ClientSecret = clientSecret;
			StsUrl = stsUrl;
		}
	}
}
