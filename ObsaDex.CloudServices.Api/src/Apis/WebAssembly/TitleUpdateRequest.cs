namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    internal class TitleUpdateRequest
    {
        /// <summary>
        ///     The new title of the project
        /// </summary>
        public string Title
        {
            get; set;
        }
    }
}
