/*
 * Group as deserialized by UserApi.GetGroupsAsync, listing members and videos only as strings.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public class GroupResponse
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public List<string> Members { get; set; }

		public List<string> Videos { get; set; }
	}
}
