/*
 * Describes one activation key: the product and version it is for, its license type, when it was
 * generated and associated, and whether it is flagged counterfeit.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	[System.Runtime.Serialization.DataContract]
	public class KeyItem
	{
		[System.Runtime.Serialization.DataMember(Name = "product")]
		public string Product { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "version")]
		public string Version { get; set; }

		/// <summary>
		/// StringEnumConverter makes Json.NET read and write this as the member name, e.g.
		/// "SingleUser", rather than its number 1.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Name = "licenseType")]
		[JsonConverter(typeof(StringEnumConverter))]
		public LicenseType LicenseType { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "generationDate")]
		public DateTime GenerationDate { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "associationDate")]
		public DateTime AssocationDate { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "isCounterfeitKey")]
		public bool IsCounterfeitKey { get; set; }
	}
}
