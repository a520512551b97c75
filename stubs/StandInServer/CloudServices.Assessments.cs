// Stand-in for the vendor's assessment (quiz) service (api/v2/assessment) that ObsaDex.CloudServices.Api's AssessmentApi calls: an
// assessment belongs to a stored media file and to the user who made it; viewers' responses come in through
// AddAssessmentResponse (the player that records them is not part of this stand-in). A deleted assessment
// keeps answering its analytics report when it was deleted with keepAnalytics=true. Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	public class CloudAssessment
	{
		public string Id { get; set; }
		public string Title { get; set; }
		public string Email { get; set; }
		public string StorageMediaId { get; set; }
		public string OwnerObsaDexId { get; set; }
		public DateTime CreateDate { get; set; }
		public bool Deleted { get; set; }
		public bool KeepAnalytics { get; set; }
		public List<CloudUser> Viewers { get; } = new List<CloudUser>();
		public List<double> Grades { get; } = new List<double>();
	}

	public partial class CloudServices
	{
		private readonly Dictionary<string, CloudAssessment> _assessments = new Dictionary<string, CloudAssessment>();

		/// <summary>Records a viewer's graded response to an assessment, as the player would.</summary>
		internal void AddAssessmentResponse(string assessmentId, CloudUser viewer, double grade)
		{
			lock (_lock)
			{
				_assessments[assessmentId].Viewers.Add(viewer);
				_assessments[assessmentId].Grades.Add(grade);
			}
		}

		private CloudAssessment Assessment(HttpListenerContext context, Match match, bool forAnalytics = false)
		{
			if (!Authorized(context, out _)) return null;
			if (!_assessments.TryGetValue(match.Groups["id"].Value, out var assessment) || (assessment.Deleted && !(forAnalytics && assessment.KeepAnalytics)))
			{
				Server.Json(context, 404, new { code = "AssessmentNotFound", message = "no assessment " + match.Groups["id"].Value });
				return null;
			}

			return assessment;
		}

		private static string SiteUrl(HttpListenerContext context, string path) => context.Request.Url.GetLeftPart(UriPartial.Authority) + path;

		[Route("POST", "^/api/v2/assessment$")]
		private void CreateAssessment(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out var token)) return;
			var body = JObject.Parse(Server.BodyText(context));
			var mediaId = (string)body["StorageMediaId"];
			if (mediaId == null || !Files.ContainsKey(mediaId))
			{
				Server.Json(context, 422, new { message = "no stored media " + mediaId });
				return;
			}

			var assessment = new CloudAssessment
			{
				Id = NewId(), Title = (string)body["Title"], Email = (string)body["Email"], StorageMediaId = mediaId,
				OwnerObsaDexId = token.User?.ObsaDexId, CreateDate = DateTime.UtcNow
			};
			_assessments[assessment.Id] = assessment;
			Server.Json(context, 201, new
			{
				assessment.Id, EditUrl = SiteUrl(context, "/assessments/" + assessment.Id + "/edit"), ResultsUrl = SiteUrl(context, "/assessments/" + assessment.Id + "/results")
			});
		}

		[Route("GET", "^/api/v2/assessment/(?<id>[^/]+)$")]
		private void GetAssessment(HttpListenerContext context, Match match)
		{
			var a = Assessment(context, match);
			if (a == null) return;
			Server.Json(context, 200, new
			{
				a.Id, a.Title, a.Email, a.CreateDate, ObsaDexId = a.OwnerObsaDexId, HasBeenPublished = false, CanEdit = true,
				EditUrl = SiteUrl(context, "/assessments/" + a.Id + "/edit"), ResultsUrl = SiteUrl(context, "/assessments/" + a.Id + "/results"),
				MediaUrl = Files.TryGetValue(a.StorageMediaId, out var file) ? ContentUri(context, file) : null, QuestionSets = new Dictionary<int, object[]>()
			});
		}

		[Route("GET", "^/api/v2/assessment/(?<id>[^/]+)/responses$")]
		private void GetAssessmentResponses(HttpListenerContext context, Match match)
		{
			var a = Assessment(context, match);
			if (a == null) return;
			Server.Json(context, 200, a.Viewers.Select((v, i) => new
			{
				Identifier = v.Email,
				Instances = new[] { new { v.ObsaDexId, v.Email, v.DisplayName, Grade = a.Grades[i] } }
			}));
		}

		[Route("DELETE", "^/api/v2/assessment/(?<id>[^/]+)/responses$")]
		private void ClearAssessmentResponses(HttpListenerContext context, Match match)
		{
			var a = Assessment(context, match);
			if (a == null) return;
			a.Viewers.Clear();
			a.Grades.Clear();
			Server.Text(context, 202, "");
		}

		[Route("GET", "^/api/v2/assessment/(?<id>[^/]+)/reports/analytics$")]
		private void GetAnalyticsReport(HttpListenerContext context, Match match)
		{
			var a = Assessment(context, match, true);
			if (a == null) return;
			var viewers = a.Viewers.Distinct().Select(v => new { v.ObsaDexId, FirstName = v.DisplayName, PercentViewed = 100, ViewCount = a.Viewers.Count(w => w == v) }).ToList();
			Server.Json(context, 200, new { UsersWithCompleteView = viewers, UsersWithAnyView = viewers, MediaDuration = TimeSpan.Zero });
		}

		/// <summary>The responses as CSV text inside a JSON string; 204 when there are none.</summary>
		[Route("GET", "^/api/v2/assessment/(?<id>[^/]+)/reports/detailscsv$")]
		private void GetAssessmentDetailsCsv(HttpListenerContext context, Match match)
		{
			var a = Assessment(context, match);
			if (a == null) return;
			if (a.Viewers.Count == 0)
			{
				Server.Text(context, 204, "");
				return;
			}

			Server.Json(context, 200, "Email,Name,Grade\n" + string.Concat(a.Viewers.Select((v, i) => v.Email + "," + v.DisplayName + "," + a.Grades[i] + "\n")));
		}

		/// <summary>Gives the assessment to the user whose id is the body (plain or as a JSON string).</summary>
		[Route("PUT", "^/api/v2/assessment/(?<id>[^/]+)$")]
		private void TransferAssessment(HttpListenerContext context, Match match)
		{
			var a = Assessment(context, match);
			if (a == null) return;
			var owner = UserById(Server.BodyText(context).Trim().Trim('"'));
			if (owner == null)
			{
				Server.Json(context, 400, new { message = "no such user" });
				return;
			}

			a.OwnerObsaDexId = owner.ObsaDexId;
			Server.Text(context, 200, "");
		}

		[Route("DELETE", "^/api/v2/assessment/(?<id>[^/]+)$")]
		private void DeleteAssessment(HttpListenerContext context, Match match)
		{
			var a = Assessment(context, match);
			if (a == null) return;
			a.Deleted = true;
			a.KeepAnalytics = string.Equals(context.Request.QueryString["keepAnalytics"], "true", StringComparison.OrdinalIgnoreCase);
			Server.Text(context, 204, "");
		}
	}
}
