/*
 * The type-level StringEnumConverter makes Json.NET use the EnumMember values, e.g. AuthHeader
 * travels as "auth_header".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum AuthStandard
	{
		NotSet,
		[EnumMember(Value = "anonymous")]
		Anonymous,
		[EnumMember(Value = "auth_header")]
		AuthHeader,
	}
}
