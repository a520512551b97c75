// Stand-in for the Dropbox.Api package's user routes and types (namespace Dropbox.Api.Users): only what
// Dropbox calls, written from its callers, sent to the stand-in server (stubs/StandInServer/Dropbox.cs).
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Dropbox.Api.Users
{
	public class UsersUserRoutes
	{
		private readonly DropboxClient _client;

		internal UsersUserRoutes(DropboxClient client)
		{
			_client = client;
		}

		public async Task<FullAccount> GetCurrentAccountAsync()
		{
			var json = await _client.Rpc("users/get_current_account", null).ConfigureAwait(false);
			return new FullAccount((string)json["email"]);
		}

		public async Task<SpaceUsage> GetSpaceUsageAsync()
		{
			var json = await _client.Rpc("users/get_space_usage", null).ConfigureAwait(false);
			var allocation = (JObject)json["allocation"];
			var allocated = (ulong)allocation["allocated"];
			// Any allocation tag other than "team" becomes Individual here, while Dropbox.Api's
			// SpaceAllocation also has an Other case.
			return new SpaceUsage((ulong)json["used"], (string)allocation[".tag"] == "team"
				? (SpaceAllocation)new SpaceAllocation.Team(new TeamSpaceAllocation(allocated))
				: new SpaceAllocation.Individual(new IndividualSpaceAllocation(allocated)));
		}
	}

	public class FullAccount
	{
		/// <summary>
		/// Only the email is kept; Dropbox.Api's FullAccount also carries the account id, name and
		/// more.
		/// </summary>
		internal FullAccount(string email)
		{
			Email = email;
		}

		public string Email { get; }
	}

	public class SpaceUsage
	{
		internal SpaceUsage(ulong used, SpaceAllocation allocation)
		{
			Used = used;
			Allocation = allocation;
		}

		public ulong Used { get; }
		public SpaceAllocation Allocation { get; }
	}

	/// <summary>Either an individual or a team allocation.</summary>
	public abstract class SpaceAllocation
	{
		public bool IsIndividual => this is Individual;
		public Individual AsIndividual => this as Individual;
		public Team AsTeam => this as Team;

		public sealed class Individual : SpaceAllocation
		{
			internal Individual(IndividualSpaceAllocation value) { Value = value; }
			public IndividualSpaceAllocation Value { get; }
		}

		public sealed class Team : SpaceAllocation
		{
			internal Team(TeamSpaceAllocation value) { Value = value; }
			public TeamSpaceAllocation Value { get; }
		}
	}

	public class IndividualSpaceAllocation
	{
		internal IndividualSpaceAllocation(ulong allocated) { Allocated = allocated; }
		public ulong Allocated { get; }
	}

	public class TeamSpaceAllocation
	{
		internal TeamSpaceAllocation(ulong allocated) { Allocated = allocated; }
		public ulong Allocated { get; }
	}
}
