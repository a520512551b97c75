/*
 * Lists, reads, publishes and deletes media library captures. Every operation comes in two forms,
 * one without a ObsaDexId and one that takes a ObsaDexId first. Listing also has overloads that
 * take a CapturesApiPaginationOption, which gives four listing variants in all.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
	public interface ICapturesApi
	{
		Task<CaptureListing> ListCapturesAsync();

		Task<CaptureListing> ListCapturesAsync(CapturesApiPaginationOption pagination);

		Task<CaptureListing> ListCapturesAsync(string obsaDexId);

		Task<CaptureListing> ListCapturesAsync(string obsaDexId, CapturesApiPaginationOption pagination);

		Task<CaptureDetail> GetCaptureDetailAsync(string publishId);

		Task<CaptureDetail> GetCaptureDetailAsync(string obsaDexId, string publishId);

		Task<CapturePublishResponse> PublishCapturesAsync(CapturePublishRequest request);
		Task<CapturePublishResponse> PublishCapturesAsync(string obsaDexId, CapturePublishRequest request);

		Task<bool> DeleteCaptureAsync(string publishId);

		Task<bool> DeleteCaptureAsync(string obsaDexId, string publishId);
	}
}
