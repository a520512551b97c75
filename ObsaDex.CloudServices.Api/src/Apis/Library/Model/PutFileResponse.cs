/*
 * Carries a settable list of CreateJobResponse items under Jobs.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class PutFileResponse
    {
        public List<CreateJobResponse> Jobs { get; set; }
    }
}
