/*
 * Optional paging for capture queries; both values are nullable, so an unset value can be told
 * apart from zero.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class CapturesApiPaginationOption
    {
        public int? StartIndex { get; set; }

        public int? Take { get; set; }

        /// <summary>
        /// Returns an option with neither value set.
        /// </summary>
        public static CapturesApiPaginationOption Default()
        {
            return new CapturesApiPaginationOption();
        }

        public bool HasStartIndex()
        {
            return StartIndex.HasValue;
        }

        public bool HasTakeValue()
        {
            return Take.HasValue;
        }
    }
}
