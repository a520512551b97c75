// Stand-in for the vendor's library service (api/v1 destinations, publishes, jobs, captures) that ObsaDex.CloudServices.Api's LibraryApi
// and CapturesApi call. Each user has two destinations, made when first asked for: "library" (the vendor's
// storage, where captures live) and "teamsite" (a team site whose sign-in has expired: publishing there is
// refused with 409 and an update_auth link). A publish is done at once, so its job is Completed. A user's
// captures are all the user's publishes; a publish is named after its stored file. Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	public class CloudDestination
	{
		public string DestinationId { get; set; }
		public string Name { get; set; }
		public string DestinationType { get; set; }
		public string[] ValidActions { get; set; }
		public bool AuthExpired { get; set; }
	}

	public class CloudPublish
	{
		public string PublishId { get; set; }
		public string DestinationId { get; set; }
		public string FolderId { get; set; }
		public string FileId { get; set; }
		public string Title { get; set; }
	}

	public partial class CloudServices
	{
		private readonly Dictionary<string, List<CloudDestination>> _destinations = new Dictionary<string, List<CloudDestination>>();
		private readonly Dictionary<string, List<CloudPublish>> _publishes = new Dictionary<string, List<CloudPublish>>();
		private readonly Dictionary<string, string> _jobs = new Dictionary<string, string>();

		private List<CloudDestination> DestinationsOf(CloudUser user)
		{
			if (!_destinations.TryGetValue(user.ObsaDexId, out var list))
			{
				_destinations[user.ObsaDexId] = list = new List<CloudDestination>
				{
					new CloudDestination { DestinationId = "library", Name = "Library", DestinationType = "ObsaDexStorage", ValidActions = new[] { "share", "list", "publish", "captures" } },
					new CloudDestination { DestinationId = "teamsite", Name = "Team site", DestinationType = "SharePointTeamSite", ValidActions = new[] { "list", "publish" }, AuthExpired = true }
				};
				_publishes[user.ObsaDexId] = new List<CloudPublish>();
			}

			return list;
		}

		private List<CloudPublish> PublishesOf(CloudUser user)
		{
			DestinationsOf(user);
			return _publishes[user.ObsaDexId];
		}

		/// <summary>The user that a path's id names: "me" is the token's user. Answers 401 or 404 itself when there is none.</summary>
		private CloudUser PathUser(HttpListenerContext context, string id)
		{
			if (!Authorized(context, out var token))
			{
				return null;
			}

			var user = id == "me" ? token.User : UserById(id);
			if (user == null)
			{
				Server.Json(context, 404, new { message = "no user " + id });
			}

			return user;
		}

		private static List<T> Page<T>(HttpListenerContext context, List<T> items, out int? next)
		{
			var start = int.TryParse(context.Request.QueryString["startIndex"], out var s) ? s : 0;
			var take = int.TryParse(context.Request.QueryString["take"], out var t) ? t : items.Count;
			next = start + take < items.Count ? start + take : (int?)null;
			return items.Skip(start).Take(take).ToList();
		}

		private static object Summary(CloudPublish p) =>
			new { p.PublishId, p.Title, PublishType = "File", FileName = p.Title, ThumbnailUrl = (string)null };

		[Route("GET", "^/api/v1/destinations$")]
		private void ListDestinations(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, "me");
			if (user == null) return;
			var actions = (context.Request.QueryString["actions"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			var types = (context.Request.QueryString["destinationTypes"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			Server.Json(context, 200, DestinationsOf(user)
				.Where(d => actions.All(a => d.ValidActions.Contains(a)) && (types.Length == 0 || types.Contains(d.DestinationType)))
				.Select(d => new { d.DestinationId, d.Name, d.DestinationType, d.ValidActions, AccountName = user.Email, Attributes = new Dictionary<string, string>() }));
		}

		[Route("DELETE", "^/api/v1/destinations/(?<id>[^/]+)$")]
		private void RemoveDestination(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, "me");
			if (user == null) return;
			var removed = DestinationsOf(user).RemoveAll(d => d.DestinationId == match.Groups["id"].Value) > 0;
			Server.Text(context, removed ? 204 : 404, "");
		}

		[Route("GET", "^/api/v1/destinations/(?<id>[^/]+)$")]
		private void ListPublishes(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, "me");
			if (user == null) return;
			var id = match.Groups["id"].Value;
			if (DestinationsOf(user).All(d => d.DestinationId != id))
			{
				Server.Json(context, 404, new { message = "no destination " + id });
				return;
			}

			var folder = context.Request.QueryString["folder"];
			var page = Page(context, PublishesOf(user).Where(p => p.DestinationId == id && (folder == null || p.FolderId == folder)).ToList(), out var next);
			Server.Json(context, 200, new { NextPageStartIndex = next, Publishes = page.Select(Summary) });
		}

		[Route("GET", "^/api/v1/destinations/(?<id>[^/]+)/publishes/(?<publish>[^/]+)$")]
		private void GetPublish(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, "me");
			if (user == null) return;
			var publish = PublishesOf(user).FirstOrDefault(p => p.DestinationId == match.Groups["id"].Value && p.PublishId == match.Groups["publish"].Value);
			Server.Json(context, publish == null ? 404 : 200, publish == null ? (object)new { message = "no such publish" } : Summary(publish));
		}

		[Route("POST", "^/api/v1/publishes$")]
		private void Publish(HttpListenerContext context, Match match) => Publish(context, PathUser(context, "me"));

		[Route("POST", "^/api/v1/captures/(?<user>[^/]+)/publishes$")]
		private void PublishCaptures(HttpListenerContext context, Match match) => Publish(context, PathUser(context, match.Groups["user"].Value));

		/// <summary>Publishes each requested file to its destination: 404 for an unknown destination, 409 with an update_auth link for one whose sign-in expired.</summary>
		private void Publish(HttpListenerContext context, CloudUser user)
		{
			if (user == null) return;
			var requests = (JArray)JObject.Parse(Server.BodyText(context))["PublishRequests"];
			foreach (var request in requests)
			{
				var destination = DestinationsOf(user).FirstOrDefault(d => d.DestinationId == (string)request["DestinationId"]);
				if (destination == null)
				{
					Server.Json(context, 404, new { message = "no destination " + request["DestinationId"] });
					return;
				}

				if (destination.AuthExpired)
				{
					context.Response.AddHeader("Link", "<" + context.Request.Url.GetLeftPart(UriPartial.Authority) + "/api/v1/destinations/" + destination.DestinationId + "/auth>; rel=\"update_auth\"");
					Server.Json(context, 409, new { message = "the sign-in to " + destination.Name + " has expired" });
					return;
				}
			}

			var jobs = new List<object>();
			foreach (var request in requests)
			{
				var fileId = (string)request["ObsaDexFileId"];
				var publish = new CloudPublish
				{
					PublishId = NewId(), DestinationId = (string)request["DestinationId"], FolderId = (string)request["FolderId"], FileId = fileId, Title = Files.TryGetValue(fileId, out var file) ? file.Name : fileId
				};
				PublishesOf(user).Add(publish);
				var jobId = NewId();
				_jobs[jobId] = "Completed";
				jobs.Add(new { JobId = jobId });
			}

			Server.Json(context, 202, new { Jobs = jobs });
		}

		[Route("GET", "^/api/v1/jobs/(?<id>[^/]+)$")]
		private void GetJob(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var id = match.Groups["id"].Value;
			Server.Json(context, _jobs.ContainsKey(id) ? 200 : 404, _jobs.ContainsKey(id) ? (object)new { JobId = id, Status = _jobs[id] } : new { message = "no job " + id });
		}

		[Route("GET", "^/api/v1/captures/(?<user>[^/]+)$")]
		private void ListCaptures(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, match.Groups["user"].Value);
			if (user == null) return;
			Server.Json(context, 200, new { Publishes = Page(context, PublishesOf(user), out _).Select(Summary) });
		}

		[Route("GET", "^/api/v1/captures/(?<user>[^/]+)/publishes/(?<publish>[^/]+)$")]
		private void GetCapture(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, match.Groups["user"].Value);
			if (user == null) return;
			var publish = PublishesOf(user).FirstOrDefault(p => p.PublishId == match.Groups["publish"].Value);
			Server.Json(context, publish == null ? 404 : 200, publish == null ? (object)new { message = "no such capture" } : Summary(publish));
		}

		[Route("DELETE", "^/api/v1/captures/(?<user>[^/]+)/publishes/(?<publish>[^/]+)$")]
		private void DeleteCapture(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, match.Groups["user"].Value);
			if (user == null) return;
			var removed = PublishesOf(user).RemoveAll(p => p.PublishId == match.Groups["publish"].Value) > 0;
			Server.Text(context, removed ? 204 : 404, "");
		}
	}
}
