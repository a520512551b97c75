namespace ObsaDex.Net.Rest
{
    /// <summary>
    /// The REST API method that a call names; its URL is the method under the API's base URL.
    /// </summary>
    public class RestCallType
    {
        public RestCallType(string method)
        {
            Method = method;
        }

        public string Method { get; private set; }
    }

    /// <summary>
    /// The form in which the answer of a call is handed to the IRestCallListener.
    /// </summary>
    public enum ResponseType
    {
        /// <summary>The answer as a string</summary>
        Text,
        /// <summary>The answer as an XmlDocument</summary>
        Xml
    }

    /// <summary>
    /// Supplies the base URL of the REST API, e.g. that of the live or the QA service.
    /// </summary>
    public interface IRestApiUrlProvider
    {
        string BaseUrl { get; }
    }

    /// <summary>
    /// Notified by a RestCall when its call succeeded.
    /// </summary>
    public interface IRestCallListener
    {
        /// <param name="call">The call that succeeded</param>
        /// <param name="response">The answer: a string or an XmlDocument, as the call's ResponseType asked</param>
        void OnResponse(RestCall call, object response);
    }
}
