/*
 * Plain model of an asset collection: its name, title and description.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models.AssetService
{
    public class AssetCollection
    {
	    public string Name { get; set; }

	    public string Title { get; set; }

	    public string Description { get; set; }
	}
}
