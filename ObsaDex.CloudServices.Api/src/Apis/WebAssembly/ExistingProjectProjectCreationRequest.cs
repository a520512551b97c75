/*
 * Builds a project creation request from raw JSON text, storing the parsed JSON object tree as the
 * project data alongside the name.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class ExistingProjectProjectCreationRequest : ProjectCreationParameters
    {
        /// <summary>
        ///     The object representing the project's content
        /// </summary>
        public object ProjectFileData
        {
            get; set;
        }

        public static ExistingProjectProjectCreationRequest FromJSONString(string jsonString, string projectName)
        {
            // Null, empty or whitespace-only text yields null data instead of a parse attempt; any
            // other text goes to the deserializer, which throws on invalid JSON.
            object projectFileData = string.IsNullOrWhiteSpace(jsonString) ? null : JsonConvert.DeserializeObject(jsonString);
            return new ExistingProjectProjectCreationRequest
                {
                    ProjectFileData = projectFileData,
                    ProjectName = projectName
                };
        } 
    }
}
