namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class RawSourcesProjectCreationRequest : ProjectCreationParameters
    {
        /// <summary>
        ///     The object representing the project's content
        /// </summary>
        public ProjectSimpleContent ProjectSimpleContent
        {
            get; set;
        }
    }
}
