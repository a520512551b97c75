/*
 * Data contract describing a stored file: its name, id, owner and content URI, whether the upload
 * is complete, and the chunks uploaded so far as ChunkMetadata entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Models
{
	[DataContract]
	public class FileMetadata
	{
		[DataMember(Name = "fileName")]
		public string FileName { get; set; }

		[DataMember(Name = "fileId")]
		public string FileId { get; set; }

		[DataMember(Name = "isComplete")]
		public bool IsComplete { get; set; }

		[DataMember(Name = "contentUri")]
		public Uri ContentUri { get; set; }

		[DataMember(Name = "uploadedChunks")]
		public List<ChunkMetadata> UploadedChunks { get; set; }

		[DataMember(Name = "ownerObsaDexId")]
		public string OwnerObsaDexId { get; set; }
	}
}
