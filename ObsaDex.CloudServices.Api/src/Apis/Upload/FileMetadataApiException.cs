/*
 * Exception types for the upload code: FileMetadataApi throws FileMetadataApiException for
 * unexpected status codes.
 */
using System;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class FileMetadataApiException : Exception
	{
		public FileMetadataApiException() { }

		public FileMetadataApiException(string message) : base(message) { }

		public FileMetadataApiException(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>
	/// Derives from StorageApiException, not FileMetadataApiException, so a catch for one misses
	/// the other.
	/// </summary>
	public class InvalidCloudFileException : StorageApiException
	{
		public InvalidCloudFileException() { }

		public InvalidCloudFileException(string message) : base(message) { }

		public InvalidCloudFileException(string message, Exception inner) : base(message, inner) { }
	}
}
