using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml;

namespace ObsaDex.Net.Rest
{
    /// <summary>
    /// A call to a REST API method: collects the call's parameters, posts them to the
    /// URL of the call type under the base URL of the IRestApiUrlProvider, and hands
    /// the answer to the IRestCallListener.
    /// </summary>
    public class RestCall
    {
        /// <summary>
        /// Creates a REST call of the specified type.
        /// </summary>
        /// <param name="callType">The REST API method to call</param>
        /// <param name="urlProvider">Supplies the base URL of the REST API</param>
        /// <param name="restListener">Receives the answer of a call that succeeded; may be null</param>
        public RestCall(RestCallType callType,
            IRestApiUrlProvider urlProvider, IRestCallListener restListener)
        {
            _callType = callType;
            _urlProvider = urlProvider;
            _restListener = restListener;
        }

        /// <summary>
        /// The parameters of the call, sent as form fields.  The value of a <code>fileData</code>
        /// parameter is the path of a file, whose content is sent as a file part.
        /// </summary>
        public NameValueCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Sets the parameter with the specified key to the value.
        /// </summary>
        public void AddParameter(string key, string value)
        {
            _parameters[key] = value;
        }

        /// <summary>
        /// Returns a new array of the parameter keys, in the order they were added.
        /// </summary>
        public string[] GetParameterKeys()
        {
            return (string[])_parameters.AllKeys.Clone();
        }

        /// <summary>
        /// Returns the value of the parameter with the specified key, or null.
        /// </summary>
        public string GetParameterValueAtKey(string key)
        {
            return _parameters.Get(key);
        }

        /// <summary>
        /// Returns why the last call failed, or an empty string.
        /// </summary>
        public string GetLastErrorMessage()
        {
            return _lastErrorMessage;
        }

        /// <summary>
        /// Posts the parameters to the call's URL: as multipart form data when a
        /// <code>fileData</code> parameter is present, otherwise as a URL-encoded form.
        /// The answer of a call that succeeded is handed to the listener as a string
        /// (ResponseType.Text) or an XmlDocument (ResponseType.Xml).
        /// </summary>
        /// <returns>Returns true if the call succeeded, otherwise false.  The message
        /// may be obtained from the GetLastErrorMessage() call</returns>
        public bool PerformCall(ResponseType responseType)
        {
            _lastErrorMessage = string.Empty;
            object response;
            try
            {
                string url = _urlProvider.BaseUrl.TrimEnd('/') + "/" + _callType.Method;
                using (HttpClient client = new HttpClient())
                using (HttpResponseMessage answer = client.PostAsync(url, CreateContent()).GetAwaiter().GetResult())
                {
                    string text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!answer.IsSuccessStatusCode)
                    {
                        _lastErrorMessage = (int)answer.StatusCode + " " + answer.ReasonPhrase + ": " + ErrorText(text);
                        return false;
                    }
                    response = text;
                    if (responseType == ResponseType.Xml)
                    {
                        XmlDocument document = new XmlDocument();
                        document.LoadXml(text);
                        response = document;
                    }
                }
            }
            catch (Exception e)
            {
                _lastErrorMessage = e.GetBaseException().Message;
                return false;
            }
            if (_restListener != null)
            {
                _restListener.OnResponse(this, response);
            }
            return true;
        }

        HttpContent CreateContent()
        {
            string fileData = _parameters.Get("fileData");
            if (fileData == null)
            {
                return new FormUrlEncodedContent(_parameters.AllKeys.Select(
                    key => new KeyValuePair<string, string>(key, _parameters.Get(key))));
            }
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (string key in _parameters.AllKeys.Where(key => key != "fileData"))
            {
                content.Add(new StringContent(_parameters.Get(key) ?? string.Empty), key);
            }
            content.Add(new ByteArrayContent(File.ReadAllBytes(fileData)), "fileData", Path.GetFileName(fileData));
            return content;
        }

        // An error answer is an XML document whose text tells why; anything else is told as it came.
        static string ErrorText(string text)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(text);
                return document.DocumentElement.InnerText;
            }
            catch (XmlException)
            {
                return text;
            }
        }

        readonly RestCallType _callType;
        readonly IRestApiUrlProvider _urlProvider;
        readonly IRestCallListener _restListener;
        readonly NameValueCollection _parameters = new NameValueCollection();
        string _lastErrorMessage = string.Empty;
    }
}
