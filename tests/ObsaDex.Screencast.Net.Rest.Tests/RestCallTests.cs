/*
 * Tests the signed REST client against an in-process server that each test instance starts for
 * itself. The class serves as both URL provider and response listener, so every successful call
 * leaves its parsed response in _response for the assertions. Call builds a RestCall from
 * alternating name and value strings. SignIn posts signinUser anonymously and reads a code from
 * the XML reply, and GetUserInfoAsUser spends that code on a call made as the user. The
 * constructor resets the static keys because one test changes SecretKey, and xUnit builds a fresh
 * instance for each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Net.Rest;
using Xunit;
using RestCall = ObsaDex.Screencast.Net.Rest.RestCall;

namespace ObsaDex.Screencast.Net.Rest.Tests
{
    // The calls go to the screencast service of the in-process stand-in server, with its default key, secret and user.
    public class RestCallTests : IRestApiUrlProvider, IRestCallListener, IDisposable
    {
        /// <summary>
        /// Each instance owns its server. Dispose stops it, and the last test stops it early to
        /// make the service unreachable.
        /// </summary>
        readonly StandInServer.Server _server = StandInServer.Server.Start();
        /// <summary>
        /// Only OnResponse sets this. It holds a string after ResponseType.Text calls and an
        /// XmlDocument after ResponseType.Xml calls, which is what Answer casts it to.
        /// </summary>
        object _response;

        public RestCallTests()
        {
            // ApiKey and SecretKey are static, so they are set again for every test; otherwise the
            // wrong secret set in the signature test would carry into later tests in the same
            // process.
            RestCall.ApiKey = "standin-api-key";
            RestCall.SecretKey = "standin-secret";
        }

        public void Dispose() => _server.Dispose();

        public string BaseUrl => _server.BaseUrl + "screencast/api/";

        /// <summary>
        /// The tests rely on this running only for accepted calls: after a refused signature,
        /// _response stays null.
        /// </summary>
        void IRestCallListener.OnResponse(ObsaDex.Net.Rest.RestCall call, object response) => _response = response;

        /// <summary>
        /// keysAndValues must hold an even count, read as name, value pairs; for example
        /// ("userName", "demo") adds one parameter.
        /// </summary>
        RestCall Call(string method, params string[] keysAndValues)
        {
            var call = new RestCall(new RestCallType(method), this, this);
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                call.AddParameter(keysAndValues[i], keysAndValues[i + 1]);
            }
            return call;
        }

        /// <summary>
        /// If the xpath matches nothing, SelectSingleNode returns null and reading InnerText
        /// throws, which fails the test.
        /// </summary>
        string Answer(string xpath) => ((XmlDocument)_response).SelectSingleNode(xpath).InnerText;

        /// <summary>
        /// Signs in the user demo anonymously. The answer argument names the child of /rsp that
        /// holds the code: authCode by default, or bearerToken.
        /// </summary>
        string SignIn(string passwordHash, string answer = "authCode")
        {
            var call = Call("signinUser", "userName", "demo", "passwordHash", passwordHash);
            // The client's last error message is the assertion text, so a refused sign-in reports
            // the server's reason.
            Assert.True(call.PerformCall(AuthenticationType.AsAnonymous, ResponseType.Xml), call.GetLastErrorMessage());
            return Answer("/rsp/" + answer);
        }

        bool GetUserInfoAsUser(string authorizationCode, out RestCall call)
        {
            call = Call("getUserInfo");
            // Must be set before PerformCall. The bearer-token test shows that with AsUser a long
            // code goes out as bearerToken and is then cleared from this property.
            call.AuthorizationCode = authorizationCode;
            return call.PerformCall(AuthenticationType.AsUser, ResponseType.Xml);
        }

        [Fact]
        public void SignedCall_reaches_the_listener_and_a_wrong_secret_is_refused()
        {
            // The note value holds a space, plus, slash, a non-ASCII letter, ampersand and equals
            // sign. The call is only accepted if the client encodes these the same way when
            // signing as when sending.
            var call = Call("getUserInfo", "userName", "demo", "note", "a b+c/ü&d=e");
            Assert.True(call.PerformCall(AuthenticationType.AsAnonymous, ResponseType.Text), call.GetLastErrorMessage());
            Assert.Contains("<user name=\"demo\"", (string)_response);
            Assert.Null(call.Parameters.Get("authCode"));
            Assert.NotNull(call.Parameters.Get("callSignature"));

            // With a wrong secret the signature no longer matches. _response is cleared first so
            // the Null check proves the listener was not called.
            RestCall.SecretKey = "not-the-secret";
            _response = null;
            call = Call("getUserInfo", "userName", "demo");
            Assert.False(call.PerformCall(AuthenticationType.AsAnonymous, ResponseType.Text));
            Assert.Null(_response);
            Assert.Equal("403 Forbidden: wrong callSignature", call.GetLastErrorMessage());
        }

        [Fact]
        public void LongAuthorizationCode_is_sent_as_bearerToken_without_signature()
        {
            var bearerToken = SignIn(Crypto.MD5PasswordHash("demo", "demo-password"), "bearerToken");
            // The code must be longer than 36 characters, because this test covers the long-code
            // path.
            Assert.True(bearerToken.Length > 36);

            Assert.True(GetUserInfoAsUser(bearerToken, out var call), call.GetLastErrorMessage());
            Assert.Equal("demo", ((XmlDocument)_response).SelectSingleNode("/rsp/user/@name").Value);
            Assert.Equal(bearerToken, call.Parameters.Get("bearerToken"));
            Assert.Null(call.Parameters.Get("authCode"));
            Assert.Null(call.Parameters.Get("callSignature"));
            // PerformCall moved the code into the bearerToken parameter and left AuthorizationCode
            // empty.
            Assert.Equal(string.Empty, call.AuthorizationCode);
        }

        [Fact]
        public void SignIn_with_either_password_hash_gives_an_authCode_for_calls_as_the_user()
        {
            // signinUser accepts both forms: the MD5 hash of user name and password, and the SHA-1
            // hash of the password alone.
            foreach (var hash in new[] { Crypto.MD5PasswordHash("demo", "demo-password"), Crypto.Sha1PasswordHash("demo-password") })
            {
                var authCode = SignIn(hash);
                Assert.True(GetUserInfoAsUser(authCode, out var call), call.GetLastErrorMessage());
                Assert.Equal(authCode, call.Parameters.Get("authCode"));
                Assert.Equal("demo", ((XmlDocument)_response).SelectSingleNode("/rsp/user/@name").Value);
            }
        }

        [Fact]
        public void FileUpload_sends_fileData_as_a_file_part_outside_the_signature()
        {
            // The unique file name keeps runs apart, and the finally block removes the file.
            var path = Path.Combine(Path.GetTempPath(), "screencast-" + Guid.NewGuid().ToString("N") + ".bin");
            // The bytes are 0 through 255, one of each, so the server must report a size of 256.
            var bytes = Enumerable.Range(0, 256).Select(b => (byte)b).ToArray();
            File.WriteAllBytes(path, bytes);
            try
            {
                // fileData holds a path. The server answers with the size, MD5 and name of the
                // file content it received, so the asserts prove the file itself was sent.
                var call = Call("uploadFile", "fileData", path, "title", "a clip");
                // The sign-in runs after the call is built. The code only has to be in place
                // before PerformCall.
                call.AuthorizationCode = SignIn(Crypto.MD5PasswordHash("demo", "demo-password"));
                Assert.True(call.PerformCall(AuthenticationType.AsUser, ResponseType.Xml), call.GetLastErrorMessage());
                Assert.Equal("256", Answer("/rsp/file/@size"));
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    // The digest is compared as lower-case hex with no dashes; for example, bytes
                    // 0A 1B become "0a1b".
                    Assert.Equal(BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant(), Answer("/rsp/file/@md5"));
                }
                Assert.Equal(Path.GetFileName(path), Answer("/rsp/file/@name"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Refusals_and_unreachable_service_are_told_by_GetLastErrorMessage()
        {
            // An empty authorization code is refused with 401 Unauthorized.
            Assert.False(GetUserInfoAsUser("", out var call));
            Assert.Equal("401 Unauthorized: unknown authCode", call.GetLastErrorMessage());

            // Stopping the server makes the next call fail before any HTTP answer arrives. Only a
            // non-empty message is checked. The class's Dispose calls _server.Dispose a second
            // time at teardown.
            _server.Dispose();
            call = Call("getUserInfo", "userName", "demo");
            Assert.False(call.PerformCall(AuthenticationType.AsAnonymous, ResponseType.Text));
            Assert.NotEqual(string.Empty, call.GetLastErrorMessage());
        }
    }
}
