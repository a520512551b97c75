/*
 * Request body naming a new asset collection with its title and description.
 */
namespace ObsaDex.CloudServices.Api.Models.AssetService
{
    public class CreateCollectionRequest
    {
		public string Name { get; set; }

		public string Title { get; set; }

		public string Description { get; set; }
	}
}
