/*
 * Request body for posting media, with each property mapped by Json.NET to an explicit name,
 * several of them in snake case. Related files are referenced only by id. Latitude and longitude
 * are nullable, so they can be left unset.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models
{
	public class PostMediaRequest
	{
		[JsonProperty("thumbnails")]
		public List<ThumbnailInfo> Thumbnails { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("latitude")]
		public float? Latitude { get; set; }

		[JsonProperty("longitude")]
		public float? Longitude { get; set; }

		[JsonProperty("is_review")]
		public bool IsReview { get; set; }

		[JsonProperty("date_recorded")]
		public string DateRecorded { get; set; }

		[JsonProperty("tags")]
		public string[] Tags { get; set; }

		[JsonProperty("xmpFileId")]
		public string XmpFileId { get; set; }

		[JsonProperty("posterFileId")]
		public string PosterFileId { get; set; }

		[JsonProperty("spritesFileId")]
		public string SpriteFileId { get; set; }
	}
}
