/*
 * Identifies one uploaded chunk by index and byte size, serialized as index and sizeInBytes.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Models
{
	[DataContract]
	public class ChunkMetadata
	{
		[DataMember(Name = "index")]
		public long Index { get; set; }

		[DataMember(Name = "sizeInBytes")]
		public int SizeInBytes { get; set; }
	}
}
