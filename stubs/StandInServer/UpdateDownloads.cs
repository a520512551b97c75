// Stand-in for the update-downloads server that MeldaLia's FileDownload fetches installers from.
// Files are kept in memory: PUT /downloads/<name> (or Files[name] = bytes) stores one, GET /downloads/<name>
// serves it with its Content-Length, and a Range header (bytes=from- or bytes=from-to) gets a 206 with that part.
using System;
using System.Collections.Concurrent;
using System.Net;

namespace StandInServer
{
	public sealed class UpdateDownloads : IService
	{
		private const string Prefix = "/downloads/";

		public ConcurrentDictionary<string, byte[]> Files { get; } = new ConcurrentDictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		public bool Handle(HttpListenerContext context, Server server)
		{
			var path = context.Request.Url.AbsolutePath;
			if (!path.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase)) return false;
			var name = Uri.UnescapeDataString(path.Substring(Prefix.Length));
			var method = context.Request.HttpMethod;
			if (method == "PUT")
			{
				Files[name] = Server.Body(context);
				Server.Text(context, 201, "stored " + name);
				return true;
			}
			if (method != "GET") return false;
			if (!Files.TryGetValue(name, out var file))
			{
				Server.Text(context, 404, "no file " + name);
				return true;
			}
			long from = 0, to = file.Length - 1;
			var range = context.Request.Headers["Range"];
			if (range != null && range.StartsWith("bytes="))
			{
				var parts = range.Substring(6).Split('-');
				from = long.Parse(parts[0]);
				if (parts.Length > 1 && parts[1].Length > 0) to = Math.Min(to, long.Parse(parts[1]));
				if (from > to)
				{
					context.Response.AddHeader("Content-Range", "bytes */" + file.Length);
					Server.Text(context, 416, "range not satisfiable");
					return true;
				}
				context.Response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + file.Length);
			}
			var body = new byte[Math.Max(0, to - from + 1)];
			Array.Copy(file, from, body, 0, body.Length);
			context.Response.AddHeader("Accept-Ranges", "bytes");
			Server.Bytes(context, range == null ? 200 : 206, body, "application/octet-stream");
			return true;
		}
	}
}
