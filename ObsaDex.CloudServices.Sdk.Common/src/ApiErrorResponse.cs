/*
 * Data shape for the JSON error body that a failed API response carries.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Sdk.Common
{
    internal class ApiErrorResponse
    {
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
