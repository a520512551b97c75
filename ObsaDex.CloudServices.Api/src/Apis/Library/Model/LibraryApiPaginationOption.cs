/*
 * Optional paging for library queries, shaped like the capture paging; a null value means unset.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class LibraryApiPaginationOption
    {
        public int? StartIndex { get; set; }

        public int? Take { get; set; }

        /// <summary>
        /// Returns an option with neither value set.
        /// </summary>
        public static LibraryApiPaginationOption Default()
        {
            return new LibraryApiPaginationOption();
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
