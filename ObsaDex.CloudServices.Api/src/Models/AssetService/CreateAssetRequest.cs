/*
 * Request body for creating an asset. The dates travel as MM/dd/yyyy strings through Start and
 * End, while StartDate and EndDate are hidden from JSON.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	public class CreateAssetRequest
    {
		public string CollectionName { get; set; }
		public string Name { get; set; }

		public bool IsTextContent { get; set; }

	    public string Start
	    {
		    // The invariant culture fixes the format regardless of the machine's locale; any time
		    // of day is dropped from the string.
		    get { return String.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yyyy}", StartDate); }
		    set { StartDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
	    }

	    public string End
	    {
		    get { return String.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yyyy}", EndDate); }
		    set { EndDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
	    }

	    [JsonIgnore]
	    public DateTime StartDate { get; set; }

	    [JsonIgnore]
	    public DateTime EndDate { get; set; }

	    public string Content { get; set; }
    }
}
