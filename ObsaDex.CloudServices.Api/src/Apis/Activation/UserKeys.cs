/*
 * A list of ProductKey entries that also records which ObsaDexId owns them.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class UserKeys : List<ProductKey>
	{
		public string ObsaDexId { get; set; }
	}
}
