// Stand-in for the vendor's web project service (v2/projects) that ObsaDex.CloudServices.Api's WebAssemblyApi and ProjectFactory call:
// projects made from project file data (kept as a stored file, whose id is the project's ProjectFileId) or from
// raw sources, read, listed with an OData query ($filter of `Field eq 'value'` clauses joined by `and`, $top),
// updated (If-Match: the project's current ETag or `*`; another ETag is refused with 409), retitled and deleted
// (204). Each change gives the project a new ETag. Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	public class CloudProject
	{
		public string ProjectId { get; set; }
		public string ProjectName { get; set; }
		public string ProjectOwner { get; set; }
		public string ProjectFileId { get; set; }
		public DateTime DateCreated { get; set; }
		public DateTime DateModified { get; set; }
		public string ProjectUri { get; set; }
		public string ProjectFileData { get; set; }
		public string Thumbnail { get; set; }
		public string ETag { get; set; }
		public string OutputId { get; set; }
		public string ServerUrl { get; set; }
		public string PublishState { get; set; } = "Unpublished";
	}

	public partial class CloudServices
	{
		internal Dictionary<string, CloudProject> Projects { get; } = new Dictionary<string, CloudProject>();

		private void ProjectAnswer(HttpListenerContext context, int status, CloudProject project)
		{
			context.Response.AddHeader("ETag", project.ETag);
			Server.Json(context, status, project);
		}

		private CloudProject ProjectOf(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return null;
			if (Projects.TryGetValue(match.Groups["id"].Value, out var project)) return project;
			Server.Json(context, 404, new { message = "no project " + match.Groups["id"].Value });
			return null;
		}

		/// <summary>Sets the project's file data (kept in its stored file), stamps the change and gives a new ETag.</summary>
		private void Change(CloudProject project, JToken fileData)
		{
			if (fileData != null && fileData.Type != JTokenType.Null)
			{
				project.ProjectFileData = fileData.ToString(Formatting.None);
				Files[project.ProjectFileId].Content = System.Text.Encoding.UTF8.GetBytes(project.ProjectFileData);
			}

			project.DateModified = DateTime.UtcNow;
			project.ETag = "\"" + NewId() + "\"";
		}

		[Route("POST", "^/v2/projects$")]
		private void CreateProject(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out var token)) return;
			var body = JsonBody(context);
			var file = AddFile(context, token, (string)body["ProjectName"], null);
			file.ContentType = "application/json";
			var id = NewId();
			var project = new CloudProject
			{
				ProjectId = id, ProjectName = (string)body["ProjectName"], ProjectOwner = (string)body["ProjectOwner"] ?? token.User?.ObsaDexId,
				ProjectFileId = file.Id, DateCreated = DateTime.UtcNow, ProjectUri = context.Request.Url.GetLeftPart(UriPartial.Authority) + "/v2/projects/" + id,
				OutputId = (string)body["ProjectFileHash"] ?? NewId(), ServerUrl = (string)body["ProjectTransferServerUrl"]
			};
			Change(project, body["ProjectFileData"] ?? body["ProjectSimpleContent"] ?? new JObject());
			Projects[id] = project;
			ProjectAnswer(context, 201, project);
		}

		[Route("GET", "^/v2/projects$")]
		private void QueryProjects(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			IEnumerable<CloudProject> projects = Projects.Values.OrderBy(p => p.DateCreated);
			var filter = context.Request.QueryString["$filter"];
			foreach (var clause in string.IsNullOrWhiteSpace(filter) ? new string[0] : Regex.Split(filter, @"\s+and\s+", RegexOptions.IgnoreCase))
			{
				var eq = Regex.Match(clause.Trim(), @"^(\w+)\s+eq\s+'((?:[^']|'')*)'$", RegexOptions.IgnoreCase);
				if (!eq.Success)
				{
					Server.Json(context, 400, new { message = "the stand-in understands only `Field eq 'value'` clauses: " + clause });
					return;
				}

				var value = eq.Groups[2].Value.Replace("''", "'");
				projects = projects.Where(p => (string)JObject.FromObject(p).GetValue(eq.Groups[1].Value, StringComparison.OrdinalIgnoreCase) == value).ToList();
			}

			if (int.TryParse(context.Request.QueryString["$top"], out var top)) projects = projects.Take(top);
			Server.Json(context, 200, new { value = projects });
		}

		[Route("GET", "^/v2/projects/(?<id>[^/]+)$")]
		private void GetProject(HttpListenerContext context, Match match)
		{
			var project = ProjectOf(context, match);
			if (project != null) ProjectAnswer(context, 200, project);
		}

		[Route("PUT", "^/v2/projects/(?<id>[^/]+)$")]
		private void UpdateProject(HttpListenerContext context, Match match)
		{
			var project = ProjectOf(context, match);
			if (project == null) return;
			var ifMatch = context.Request.Headers["If-Match"];
			if (ifMatch != "*" && ifMatch != project.ETag)
			{
				Server.Json(context, 409, new { message = "the project has changed since ETag " + ifMatch });
				return;
			}

			var body = JsonBody(context);
			project.ProjectName = (string)body["ProjectName"] ?? project.ProjectName;
			project.ProjectOwner = (string)body["ProjectOwner"] ?? project.ProjectOwner;
			Change(project, body["ProjectFileData"]);
			ProjectAnswer(context, 200, project);
		}

		[Route("PUT", "^/v2/projects/(?<id>[^/]+)/title$")]
		private void SetProjectTitle(HttpListenerContext context, Match match)
		{
			var project = ProjectOf(context, match);
			if (project == null) return;
			project.ProjectName = (string)JsonBody(context)["Title"];
			Change(project, null);
			ProjectAnswer(context, 200, project);
		}

		[Route("DELETE", "^/v2/projects/(?<id>[^/]+)$")]
		private void DeleteProject(HttpListenerContext context, Match match)
		{
			var project = ProjectOf(context, match);
			if (project == null) return;
			Projects.Remove(project.ProjectId);
			Server.Text(context, 204, "");
		}
	}
}
