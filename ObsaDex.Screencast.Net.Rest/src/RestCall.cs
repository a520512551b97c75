using System;
using System.Linq;
using System.Text;
using ObsaDex.Net.Rest;

namespace ObsaDex.Screencast.Net.Rest
{
    /// <summary>
    /// Specifies the user authentication to use when making a Screencast REST API call.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Include an <code>authCode</code> REST parameter on the RESTful API call.
        /// </summary>
        AsUser,
        /// <summary>
        /// Do not include an Authorization code in the REST API
        /// </summary>
        AsAnonymous
    };

    /// <summary>
    ///  <para>
    ///	 Encapulates a call to the Screencast REST service.
    ///  <para>
    ///  The is an abverage user needs to have:
    ///	 </para>
    ///  <list type="bullet">
    ///  <item>An API key</item>
    ///  <item>A Secret Key</item>
    ///  <item>Authorization code (required only when using
    ///  AuthenticationType.AsUser)
    ///  </item>
    ///  </list>
    ///	 <para>
    ///  An API call requires a an API key and and a call signature. 
    ///  A call signature is created by starting with your SecretKey, and then
    ///  appending a concatentation of the encoded URL string pairs of all sorted
    ///  parameter keys.
    ///  </para>
    ///  <para>
    ///  You just have to set the static property values for APIKey and SecretKey to 
    ///  ensure any subsequent calls to the Url Service will be signed correctly.
    ///  </para>
    ///  <para>
    ///  All the static properties XYZ and methods named XYZtoPropName follow the    
    ///  REST API Specification for property names. 
    ///  </para>
    ///  <para>
    ///  This library is part of a larger implemenation. Most of the framework, exceptions,
    ///  Xml Document Serialize/Deserialize classes are found in the ObsaDex.Net.dll
    ///  </para>
    /// </summary>
    public class RestCall : ObsaDex.Net.Rest.RestCall
    {
        /// <summary>
        /// Creates a Screencast REST API call object initialized
        /// with the specified call type and URL provider.
        /// </summary>
        /// <param name="callType">The Screencast REST API method to use for the call</param>
        /// <param name="urlProvider">The IRestApiUrlProvider to supply the base URL to 
        /// use for the call.  A URL provider specifies whether to use the live Screencast
        /// URL or the QA URL
        /// </param>
        /// <param name="restListener">A listener that may be notified during the execution
        /// of the REST call at specified times.</param>
        public RestCall(RestCallType callType,
            IRestApiUrlProvider urlProvider, IRestCallListener restListener)
            : base(callType, urlProvider, restListener)
        {

        }

        /// <summary>
        /// An API Key is required for each REST call to Screencast
        /// </summary>
        public static string ApiKey
        {
            get { return _apiKey; }
            set
            {
                _apiKey = value;
            }
        }

        /// <summary>
        /// A Secret Key is required for each REST call to Screencast
        /// </summary>
        public static string SecretKey
        {
            get { return _secretKey; }
            set
            {
                _secretKey = value;
            }
        }

        /// <summary>
        /// <para>
        ///  The AuthCode is requried if the REST call requires acting as a user or
        ///  issuing a file upload.
        /// </para>
        /// <para>
        /// An AuthCode may be retrieved by performing a REST call with the
        /// JetCapUserAPIMethod.SigninUser or JetCapUserAPIMethod.BeginLiveShow call
        /// types.
        /// </para>
        /// </summary>
        public string AuthorizationCode
        {
            get { return _authorizationCode; }
            set
            {
                _authorizationCode = value;
            }
        }

        /// <summary>
        /// Performs the REST call with the specified authentication and response type.
        /// If the authentication type is AuthenticationType.AsUser then the AuthCode
        /// must be valid for the call to succeed.  Typically, the AuthCode
        /// is obtained from the response to a call to
        /// JetCapUserAPIMethod.SigninUser
        /// </summary>
        /// <param name="authType">Specifies whether to include an AuthCode in the
        /// call to the REST API.</param>
        /// <param name="responseType">Specifies how the response data should
        /// be returned.</param>
        /// <returns>Returns true if the REST call succeeded, otherwise false.  The
        /// message may be obtained from the GetLastErrorMessage() call</returns>
        public bool PerformCall(AuthenticationType authType, ResponseType responseType)
        {
            AddParameter("apiKey", ApiKey);
            // New OAuth check.  If we see a long authorization code, we're going to be
            // using the bearerToken parameter instead of the authCode parameter.
            if (!string.IsNullOrEmpty(AuthorizationCode) &&
                AuthorizationCode.Length > 36 &&
                string.IsNullOrEmpty(this.Parameters.Get("bearerToken")))
            {
                this.Parameters.Add("bearerToken", AuthorizationCode);
                AuthorizationCode = string.Empty;
            }
            else if (authType == AuthenticationType.AsUser)
            {
                AddParameter("authCode", AuthorizationCode);
            }

            // Send a call signature unless, we're using an OAuth login.
            if (string.IsNullOrEmpty(this.Parameters.Get("bearerToken")))
            {
                AddParameter("callSignature", GetCallSignature());
            }

            return PerformCall(responseType);
        }

        /// <summary>
        /// Returns an API call signature computed by appending each parameter
        /// key/value pair (in alphabetical key order) followed by the value
        /// of a Url encoded form of the parameter value concatenated to the end
        /// of the SecretKey.  The signature string is encrypted using the SHA1
        /// encryption.
        /// </summary>
        /// <returns>The API signature to be submitted as an API value</returns>
        public string GetCallSignature()
        {
            String[] keys = GetParameterKeys();
            Array.Sort(keys);
            // Security API requirement
            StringBuilder value = new StringBuilder(SecretKey);
            // Concatentate the call sequence by sorting the value
            foreach(string key in keys)
            {
                if(key == "fileData") // NOT FOR SIGNING!! Too big, and redundant.
                {
                    continue;
                }
                value.Append(key + RestUtil.EncodeUrlDataString(GetParameterValueAtKey(key)));
            }
            return RestUtil.ToSha1String(value.ToString());
        }

        // Allow these to be static so you don't need to constantly
        // pass them in.  You can insure they are initialized once.
        static string _apiKey = string.Empty;    // Required to pass in for every service call
        static string _secretKey = string.Empty; // Required pass in for every service call

        string _authorizationCode = string.Empty;

    }
}
