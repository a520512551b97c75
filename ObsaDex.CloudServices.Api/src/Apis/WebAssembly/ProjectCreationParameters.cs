namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    /// <summary>
    ///     The base of all creation parameters used to create a project in the WebAssembly API.
    /// </summary>
    public abstract class ProjectCreationParameters
    {
        /// <summary>
        ///     The name of the project
        /// </summary>
        public string ProjectName
        {
            get; set;
        }

        /// <summary>
        ///     The identifier of the project's owner
        /// </summary>
        public string ProjectOwner
        {
            get; set;
        }

        /// <summary>
        ///     The URL of the transfer server that should be used to host the project's video data
        /// </summary>
        public string ProjectTransferServerUrl
        {
            get; set;
        }

        /// <summary>
        ///     The hash of the project's file
        /// </summary>
        public string ProjectFileHash
        {
            get; set;
        }

        /// <summary>
        ///     A destination URI that can be appended to the project's output URL
        /// </summary>
        public string ProjectDestination
        {
            get; set;
        }

        /// <summary>
        ///     An optional multiplexing hint that will contribute to how the underlying file is stored in the backend storage service
        /// </summary>
        public string MultiplexingHint { get; set; }
    }
}
