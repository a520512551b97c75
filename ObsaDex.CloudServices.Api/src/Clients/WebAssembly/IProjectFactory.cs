/*
 * Entry point for projects: New starts a creation, Existing wraps a known id synchronously, and
 * QueryAsync filters projects with an OData query.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	public interface IProjectFactory
	{
		INewProject New();

		IUnfetchedProject Existing( string projectId );

		Task<IEnumerable<IUnfetchedProject>> QueryAsync( string projectOdataQuery );
	}
}
