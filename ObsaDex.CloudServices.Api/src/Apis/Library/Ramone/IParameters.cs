/*
 * Exposes media type parameters as a dictionary from string names to string values.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Get-only, so callers change the entries of the returned dictionary rather than replacing it.
	/// </summary>
	public interface IParameters
	{
		/// <summary>
		///     Secondary type of media used in negotiation - enable additional control overs the way a resource is to be
		///     represented
		/// </summary>
		/// <remarks>Used for 'content negotiation' via the 'Accepts' header</remarks>
		Dictionary<string, string> Parameters { get; }
	}
}
