namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class ProjectUpdateRequest
    {
        /// <summary>
        ///     The object representing the new project content
        /// </summary>
        public object ProjectFileData
        {
            get; set;
        }

        /// <summary>
        ///     The identifier of the updated project's owner.
        /// </summary>
        public string ProjectOwner
        {
            get; set;
        }

        /// <summary>
        ///     The new name of the project
        /// </summary>
        public string ProjectName
        {
            get; set;
        } 
    }
}
