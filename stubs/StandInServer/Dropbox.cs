// Stand-in for the Dropbox HTTP API that the Dropbox output (through the stubs/Dropbox.Api stand-in) calls: the RPC routes
// (POST /2/..., JSON body) and content routes (POST /2/files/upload_session/..., Dropbox-API-Arg header, bytes
// as the body), answered from folders and files kept in memory per account, with path/not_found and
// path/conflict as 409s. Sign-in is not rebuilt: GET /oauth2/authorize opens a new account and redirects to
// the redirect URI with #access_token=...&token_type=bearer&uid=...&state=..., and an unknown bearer token
// opens an empty account of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	public sealed class DropboxService : IService
	{
		private sealed class Entry
		{
			public string PathDisplay;
			public byte[] Data; // null for a folder
		}

		private sealed class Account
		{
			public string Uid;
			public readonly Dictionary<string, Entry> Entries = new Dictionary<string, Entry>();
		}

		private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
		private readonly Dictionary<string, MemoryStream> _sessions = new Dictionary<string, MemoryStream>();

		/// <summary>Entries per list_folder page; the rest follow through list_folder/continue.</summary>
		public int PageSize { get; set; } = 100;

		/// <summary>Bytes each account may hold (its individual allocation).</summary>
		private const long Allocated = 2L << 30;

		/// <summary>The bytes of a stored file, or null.</summary>
		public byte[] FileBytes(string accessToken, string path)
		{
			lock (_accounts)
			{
				return AccountOf(accessToken).Entries.TryGetValue(path.ToLowerInvariant(), out var entry) ? entry.Data : null;
			}
		}

		public bool Handle(HttpListenerContext context, Server server)
		{
			var request = context.Request;
			var route = request.Url.AbsolutePath;
			if (route == "/oauth2/authorize" && request.HttpMethod == "GET")
			{
				Authorize(context);
				return true;
			}
			if (!route.StartsWith("/2/") || request.HttpMethod != "POST") return false;
			var auth = request.Headers["Authorization"] ?? "";
			if (!auth.StartsWith("Bearer ") || auth.Length == 7)
			{
				Server.Json(context, 401, new { error_summary = "invalid_access_token/" });
				return true;
			}
			var apiArg = request.Headers["Dropbox-API-Arg"];
			var body = Server.Body(context);
			var arg = apiArg != null ? JObject.Parse(apiArg) : body.Length == 0 || Encoding.UTF8.GetString(body).Trim() == "null" ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(body));
			lock (_accounts)
			{
				var account = AccountOf(auth.Substring(7));
				object result;
				try
				{
					result = Route(route.Substring(3), account, arg, body);
				}
				catch (ConflictException e)
				{
					Server.Json(context, 409, new { error_summary = e.Message, error = new { } });
					return true;
				}
				if (result == null) return false;
				Server.Json(context, 200, result);
			}
			return true;
		}

		private sealed class ConflictException : Exception
		{
			public ConflictException(string summary) : base(summary) { }
		}

		private object Route(string route, Account account, JObject arg, byte[] body)
		{
			switch (route)
			{
				case "users/get_current_account":
					return new { account_id = "dbid:" + account.Uid, email = "user" + account.Uid + "@example.com" };
				case "users/get_space_usage":
					return new { used = account.Entries.Values.Sum(e => (long)(e.Data?.Length ?? 0)), allocation = new JObject { [".tag"] = "individual", ["allocated"] = Allocated } };
				case "files/list_folder":
					// The limit and recursive arguments of list_folder are ignored: a page always
					// holds up to PageSize entries and only direct children are listed, whereas
					// Dropbox accepts both arguments.
					return Page(account, Lower((string)arg["path"]), 0);
				case "files/list_folder/continue":
					var cursor = Encoding.UTF8.GetString(Convert.FromBase64String((string)arg["cursor"])).Split('\n');
					return Page(account, cursor[0], int.Parse(cursor[1]));
				case "files/get_metadata":
					return Metadata(Find(account, (string)arg["path"]));
				case "files/create_folder_v2":
					return new { metadata = Metadata(Add(account, (string)arg["path"], null)) };
				case "files/upload_session/start":
					var id = Guid.NewGuid().ToString("N");
					_sessions[id] = new MemoryStream();
					_sessions[id].Write(body, 0, body.Length);
					return new { session_id = id };
				case "files/upload_session/append_v2":
					Session(arg["cursor"]).Write(body, 0, body.Length);
					return new JObject();
				case "files/upload_session/finish":
					var session = Session(arg["cursor"]);
					session.Write(body, 0, body.Length);
					_sessions.Remove((string)arg["cursor"]["session_id"]);
					// The commit's mode and autorename are ignored, so an existing path is always
					// a path/conflict/file/ 409, whereas Dropbox with mode overwrite replaces the
					// existing file.
					return Metadata(Add(account, (string)arg["commit"]["path"], session.ToArray()));
			}
			return null;
		}

		private MemoryStream Session(JToken cursor)
		{
			if (!_sessions.TryGetValue((string)cursor["session_id"], out var session)) throw new ConflictException("not_found/");
			if ((long)cursor["offset"] != session.Length) throw new ConflictException("incorrect_offset/");
			return session;
		}

		private void Authorize(HttpListenerContext context)
		{
			var query = context.Request.QueryString;
			if (query["response_type"] != "token" || string.IsNullOrEmpty(query["redirect_uri"]))
			{
				Server.Text(context, 400, "response_type=token and redirect_uri are needed");
				return;
			}
			var token = Guid.NewGuid().ToString("N");
			string uid;
			lock (_accounts) uid = AccountOf(token).Uid;
			context.Response.Redirect(query["redirect_uri"] + "#access_token=" + token + "&token_type=bearer&uid=" + uid
				+ "&state=" + Uri.EscapeDataString(query["state"] ?? ""));
		}

		private Account AccountOf(string token)
		{
			if (!_accounts.TryGetValue(token, out var account))
			{
				_accounts[token] = account = new Account { Uid = (_accounts.Count + 1).ToString() };
			}
			return account;
		}

		private static string Lower(string path) => (path ?? "").TrimEnd('/').ToLowerInvariant();

		private static string Parent(string lowerPath) => lowerPath.Substring(0, Math.Max(0, lowerPath.LastIndexOf('/')));

		private static Entry Find(Account account, string path)
		{
			if (!account.Entries.TryGetValue(Lower(path), out var entry)) throw new ConflictException("path/not_found/");
			return entry;
		}

		/// <summary>Stores a folder (data null) or file at path, with its missing parent folders, keeping the names that parents already have; an existing path is a conflict.</summary>
		private static Entry Add(Account account, string path, byte[] data)
		{
			var lower = Lower(path);
			if (!lower.StartsWith("/") || lower.Length < 2) throw new ConflictException("path/malformed_path/");
			if (account.Entries.ContainsKey(lower)) throw new ConflictException("path/conflict/" + (data == null ? "folder/" : "file/"));
			var display = "";
			foreach (var name in path.Trim('/').Split('/'))
			{
				display += "/" + name;
				if (account.Entries.TryGetValue(display.ToLowerInvariant(), out var parent)) display = parent.PathDisplay;
				else if (display.Length < lower.Length) account.Entries[display.ToLowerInvariant()] = new Entry { PathDisplay = display };
			}
			return account.Entries[lower] = new Entry { PathDisplay = display, Data = data };
		}

		private object Page(Account account, string folder, int start)
		{
			if (folder.Length > 0 && Find(account, folder).Data != null) throw new ConflictException("path/not_folder/");
			var children = account.Entries.Where(e => Parent(e.Key) == folder).OrderBy(e => e.Key).Select(e => e.Value).ToList();
			var end = Math.Min(children.Count, start + PageSize);
			return new
			{
				entries = children.Skip(start).Take(end - start).Select(Metadata),
				cursor = Convert.ToBase64String(Encoding.UTF8.GetBytes(folder + "\n" + end)),
				has_more = end < children.Count
			};
		}

		private static JObject Metadata(Entry entry)
		{
			var json = new JObject
			{
				[".tag"] = entry.Data == null ? "folder" : "file",
				["name"] = entry.PathDisplay.Substring(entry.PathDisplay.LastIndexOf('/') + 1),
				["path_lower"] = entry.PathDisplay.ToLowerInvariant(),
				["path_display"] = entry.PathDisplay,
			};
			if (entry.Data != null) json["size"] = entry.Data.Length;
			return json;
		}
	}
}
