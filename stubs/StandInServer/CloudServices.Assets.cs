// Stand-in for the vendor's asset service (api/v2 collections and assets) that ObsaDex.CloudServices.Api's AssetClient calls: named
// collections of assets, each asset with a name, text content and Start/End dates (sent as MM/dd/yyyy). Reading
// needs no token; creating and deleting do. A name that is taken is refused with 409. The list's `filter` keeps
// the assets whose name holds the given text. Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace StandInServer
{
	public class CloudAsset
	{
		public string AssetKey { get; set; }
		public string CollectionName { get; set; }
		public string Content { get; set; }
		public bool IsTextContent { get; set; }
		public string Name { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
	}

	public class CloudCollection
	{
		public string Name { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		internal List<CloudAsset> Assets { get; } = new List<CloudAsset>();
	}

	public partial class CloudServices
	{
		internal Dictionary<string, CloudCollection> Collections { get; } = new Dictionary<string, CloudCollection>();

		private CloudCollection CollectionOf(HttpListenerContext context, string name)
		{
			if (Collections.TryGetValue(name ?? "", out var collection)) return collection;
			Server.Json(context, 404, new { message = "no collection " + name });
			return null;
		}

		[Route("GET", "^/api/v2/collections$")]
		private void GetCollections(HttpListenerContext context, Match match) => Server.Json(context, 200, Collections.Values);

		[Route("POST", "^/api/v2/collections$")]
		private void CreateCollection(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var collection = JsonBody(context).ToObject<CloudCollection>();
			if (Collections.ContainsKey(collection.Name))
			{
				Server.Json(context, 409, new { message = "collection " + collection.Name + " exists" });
				return;
			}

			Collections[collection.Name] = collection;
			Server.Json(context, 200, collection);
		}

		[Route("DELETE", "^/api/v2/collections/(?<name>[^/]+)$")]
		private void DeleteCollection(HttpListenerContext context, Match match)
		{
			if (Authorized(context, out _) && CollectionOf(context, match.Groups["name"].Value) != null && Collections.Remove(match.Groups["name"].Value))
			{
				Server.Text(context, 200, "");
			}
		}

		[Route("POST", "^/api/v2/assets$")]
		private void CreateAsset(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var body = JsonBody(context);
			var collection = CollectionOf(context, (string)body["CollectionName"]);
			if (collection == null) return;
			var name = (string)body["Name"];
			if (collection.Assets.Any(a => a.Name == name))
			{
				Server.Json(context, 409, new { message = "asset " + name + " exists in " + collection.Name });
				return;
			}

			var asset = new CloudAsset
			{
				AssetKey = NewId(), CollectionName = collection.Name, Name = name, Content = (string)body["Content"], IsTextContent = (bool?)body["IsTextContent"] ?? false,
				Start = DateTime.ParseExact((string)body["Start"], "MM/dd/yyyy", CultureInfo.InvariantCulture),
				End = DateTime.ParseExact((string)body["End"], "MM/dd/yyyy", CultureInfo.InvariantCulture)
			};
			collection.Assets.Add(asset);
			Server.Json(context, 200, asset);
		}

		[Route("GET", "^/api/v2/assets/(?<collection>[^/]+)$")]
		private void GetAssets(HttpListenerContext context, Match match)
		{
			var collection = CollectionOf(context, match.Groups["collection"].Value);
			var filter = context.Request.QueryString["filter"] ?? "";
			if (collection != null) Server.Json(context, 200, collection.Assets.Where(a => a.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0));
		}

		private CloudAsset AssetOf(HttpListenerContext context, Match match)
		{
			var collection = CollectionOf(context, match.Groups["collection"].Value);
			var asset = collection?.Assets.FirstOrDefault(a => a.AssetKey == match.Groups["key"].Value);
			if (collection != null && asset == null) Server.Json(context, 404, new { message = "no asset " + match.Groups["key"].Value });
			return asset;
		}

		[Route("GET", "^/api/v2/assets/(?<collection>[^/]+)/(?<key>[^/]+)$")]
		private void GetAsset(HttpListenerContext context, Match match)
		{
			var asset = AssetOf(context, match);
			if (asset != null) Server.Json(context, 200, asset);
		}

		[Route("DELETE", "^/api/v2/assets/(?<collection>[^/]+)/(?<key>[^/]+)$")]
		private void DeleteAsset(HttpListenerContext context, Match match)
		{
			CloudAsset asset;
			if (!Authorized(context, out _) || (asset = AssetOf(context, match)) == null) return;
			Collections[asset.CollectionName].Assets.Remove(asset);
			Server.Text(context, 200, "");
		}
	}
}
