/*
 * Data contract for an asset exchanged with the asset service, keyed by AssetKey within a named
 * collection; its dates use the member names Start and End.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	[DataContract]
	public class Asset
	{
		[DataMember(Name = "AssetKey")]
		public string AssetKey { get; set; }

		[DataMember(Name = "CollectionName")]
		public string CollectionName { get; set; }

		[DataMember(Name = "Content")]
		public string Content { get; set; }

		[DataMember(Name = "IsTextContent")]
		public bool IsTextContent { get; set; }

		[DataMember(Name = "Name")]
		public string Name { get; set; }

		[DataMember(Name = "Start")]
		public DateTime StartDate { get; set; }

		[DataMember(Name = "End")]
		public DateTime EndDate { get; set; }
	}
}
