// Stand-in for the vendor's licence service (v/1/key) that 009's ActivationKeyApi calls. As a licence server's
// stand-in it always refuses: it accepts no key (406), holds none (a user's key list is empty), and knows no
// single key (404). It makes no key.
using System.Net;
using System.Text.RegularExpressions;

namespace StandInServer
{
	public partial class CloudServices
	{
		[Route("POST", "^/v/1/key/(?<user>[^/]+)/(?<key>[^/]+)$")]
		private void AddKey(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			Server.Json(context, 406, new { message = "the key is not accepted" });
		}

		[Route("GET", "^/v/1/key/(?<user>[^/]+)$")]
		private void ListKeys(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			Server.Json(context, 200, new { });
		}

		[Route("GET", "^/v/1/key/(?<user>[^/]+)/(?<key>[^/]+)$")]
		[Route("DELETE", "^/v/1/key/(?<user>[^/]+)/(?<key>[^/]+)$")]
		private void KeyNotHeld(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			Server.Json(context, 404, new { message = "no such key" });
		}
	}
}
