/*
 * Maps the value member of an OData JSON envelope onto Value.
 */
namespace ObsaDex.CloudServices.Api.Apis
{
    // http://docs.oasis-open.org/odata/odata-json-format/v4.0/odata-json-format-v4.0.html
    internal class ODataResponse<T>
    {
        public T Value { get; set; }
    }
}
