// Stand-in for the screencast REST service that ObsaDex.Screencast.Net.Rest's RestCall calls.
// POST /screencast/api/<method> as a URL-encoded form or multipart form data; answers XML: <rsp stat="ok">...</rsp>,
// or <rsp stat="fail"><err>why</err></rsp> with a 4xx status. Every call needs the known apiKey and either a
// callSignature (SHA1 of the secret followed by each sorted key and its URL-encoded value, fileData left out) or a
// bearerToken; authCode or bearerToken make it a call as that user. Methods:
// - signinUser (userName, passwordHash = MD5 of "user:Screencast:password" or SHA1 of SHA1(password) + secret)
//   answers a new <authCode> and a long <bearerToken>;
// - getUserInfo answers the calling user, or the user named by userName, with the files it uploaded;
// - uploadFile (as a user, the file part fileData) keeps the file and answers its name, size and md5.
// ApiKey, SecretKey and Users (name -> password) are public; by default "standin-api-key", "standin-secret"
// and the user "demo" with the password "demo-password".
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;

namespace StandInServer
{
	public sealed class ScreencastRest : IService
	{
		private const string Prefix = "/screencast/api/";

		public string ApiKey { get; set; } = "standin-api-key";
		public string SecretKey { get; set; } = "standin-secret";
		public ConcurrentDictionary<string, string> Users { get; } = new ConcurrentDictionary<string, string> { ["demo"] = "demo-password" };

		private readonly ConcurrentDictionary<string, string> _authCodes = new ConcurrentDictionary<string, string>();
		private readonly ConcurrentDictionary<string, string> _bearerTokens = new ConcurrentDictionary<string, string>();
		private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, byte[]>> _files =
			new ConcurrentDictionary<string, ConcurrentDictionary<string, byte[]>>();

		public bool Handle(HttpListenerContext context, Server server)
		{
			var path = context.Request.Url.AbsolutePath;
			if (!path.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase) || context.Request.HttpMethod != "POST") return false;
			var form = ReadForm(context, out var fileName, out var file);
			string user = null;
			if (form["apiKey"] != ApiKey) Fail(context, 401, "unknown apiKey");
			else if (form["bearerToken"] != null && !_bearerTokens.TryGetValue(form["bearerToken"], out user)) Fail(context, 401, "unknown bearerToken");
			else if (form["bearerToken"] == null && form["callSignature"] != Signature(form)) Fail(context, 403, "wrong callSignature");
			else if (form["authCode"] != null && !_authCodes.TryGetValue(form["authCode"], out user)) Fail(context, 401, "unknown authCode");
			else Call(context, path.Substring(Prefix.Length), form, user, fileName, file);
			return true;
		}

		private void Call(HttpListenerContext context, string method, NameValueCollection form, string user, string fileName, byte[] file)
		{
			switch (method)
			{
				case "signinUser":
					var name = form["userName"] ?? "";
					if (!Users.TryGetValue(name, out var password)
						|| form["passwordHash"] != Hex(MD5.Create(), name + ":Screencast:" + password)
						&& form["passwordHash"] != Hex(SHA1.Create(), Hex(SHA1.Create(), password) + SecretKey))
					{
						Fail(context, 401, "wrong userName or password");
						return;
					}
					var authCode = Guid.NewGuid().ToString("N");
					var bearerToken = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
					_authCodes[authCode] = name;
					_bearerTokens[bearerToken] = name;
					Answer(context, 200, new XElement("authCode", authCode), new XElement("bearerToken", bearerToken));
					return;
				case "getUserInfo":
					name = user ?? form["userName"] ?? "";
					if (!Users.ContainsKey(name))
					{
						Fail(context, 404, "unknown user " + name);
						return;
					}
					Answer(context, 200, new XElement("user", new XAttribute("name", name),
						_files.GetOrAdd(name, _ => new ConcurrentDictionary<string, byte[]>())
							.Select(f => new XElement("file", new XAttribute("name", f.Key), new XAttribute("size", f.Value.Length)))));
					return;
				case "uploadFile":
					if (user == null) Fail(context, 401, "uploadFile needs authCode or bearerToken");
					else if (file == null) Fail(context, 400, "no fileData file part");
					else
					{
						_files.GetOrAdd(user, _ => new ConcurrentDictionary<string, byte[]>())[fileName] = file;
						Answer(context, 200, new XElement("file", new XAttribute("name", fileName), new XAttribute("size", file.Length),
							new XAttribute("md5", Hex(MD5.Create(), file))));
					}
					return;
				default:
					Fail(context, 404, "unknown method " + method);
					return;
			}
		}

		// The signature as the caller makes it: the secret, then each key but fileData in sorted order with its URL-encoded value.
		private string Signature(NameValueCollection form)
		{
			var keys = form.AllKeys.Where(k => k != "callSignature" && k != "fileData").ToArray();
			Array.Sort(keys);
			var value = new StringBuilder(SecretKey);
			foreach (var key in keys) value.Append(key + Uri.EscapeDataString(form[key]));
			return Hex(SHA1.Create(), value.ToString());
		}

		// Reads a URL-encoded form, or multipart form data whose file part (if any) comes back as fileName and file.
		private static NameValueCollection ReadForm(HttpListenerContext context, out string fileName, out byte[] file)
		{
			fileName = null;
			file = null;
			var body = Server.Body(context);
			var boundary = Regex.Match(context.Request.ContentType ?? "", "^multipart/form-data;.*boundary=\"?([^\";]+)");
			if (!boundary.Success) return HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
			var form = new NameValueCollection();
			var latin1 = Encoding.GetEncoding(28591); // one char a byte, so a part's bytes come back unchanged
			foreach (var part in latin1.GetString(body).Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
			{
				var split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0) continue;
				var headers = part.Substring(0, split);
				var data = latin1.GetBytes(part.Substring(split + 4, part.Length - split - 6));
				var partFileName = Regex.Match(headers, "filename=\"?([^\";\r]+)");
				if (partFileName.Success)
				{
					fileName = partFileName.Groups[1].Value;
					file = data;
				}
				else form.Add(Regex.Match(headers, "\\bname=\"?([^\";\r]+)").Groups[1].Value, Encoding.UTF8.GetString(data));
			}
			return form;
		}

		private static string Hex(HashAlgorithm algorithm, string value) => Hex(algorithm, Encoding.UTF8.GetBytes(value));

		private static string Hex(HashAlgorithm algorithm, byte[] value)
		{
			using (algorithm) return string.Concat(algorithm.ComputeHash(value).Select(b => b.ToString("x2")));
		}

		private static void Answer(HttpListenerContext context, int status, params object[] content) =>
			Server.Text(context, status, new XElement("rsp", new XAttribute("stat", status == 200 ? "ok" : "fail"), content).ToString(),
				"text/xml; charset=utf-8");

		private static void Fail(HttpListenerContext context, int status, string why) => Answer(context, status, new XElement("err", why));
	}
}
