// Stand-in for the vendor's account pieces of the presentation service (api/v1) that ObsaDex.CloudServices.Api calls: registration
// tokens for new users (each with its consumption URL, number of uses and expiry; by default one use for 24
// hours) and the user's entitlements. Entitlements are a licensing answer, so this stand-in reports every
// entitlement asked for as "disabled". Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace StandInServer
{
	public class CloudRegistrationToken
	{
		public string Token { get; set; }
		public string ConsumptionUrl { get; set; }
		public int MaxUses { get; set; }
		public DateTime ExpirationDate { get; set; }
		public string IssuedBy { get; set; }
	}

	public partial class CloudServices
	{
		internal List<CloudRegistrationToken> RegistrationTokens { get; } = new List<CloudRegistrationToken>();

		[Route("POST", "^/api/v1/account/RegistrationToken$")]
		private void CreateRegistrationToken(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out var token)) return;
			var body = JsonBody(context);
			var hours = double.Parse((string)body["validForHours"] ?? "24", CultureInfo.InvariantCulture);
			var value = NewId();
			var registration = new CloudRegistrationToken
			{
				Token = value, ConsumptionUrl = context.Request.Url.GetLeftPart(UriPartial.Authority) + "/register?token=" + value,
				MaxUses = int.Parse((string)body["maxUses"] ?? "1", CultureInfo.InvariantCulture), ExpirationDate = DateTime.UtcNow.AddHours(hours),
				IssuedBy = token.User?.ObsaDexId
			};
			RegistrationTokens.Add(registration);
			Server.Json(context, 201, registration);
		}

		[Route("GET", "^/api/v1/entitlements$")]
		private void Entitlements(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var names = (context.Request.QueryString["items"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			Server.Json(context, 200, names.Distinct().ToDictionary(n => n, n => "disabled"));
		}
	}
}
