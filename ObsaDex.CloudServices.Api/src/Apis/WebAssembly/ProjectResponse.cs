using System;

namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class ProjectResponse
    {
        /// <summary>
        ///     The identifier of the created content
        /// </summary>
        public string ProjectId
        {
            get; set;
        }

        public string ProjectName
        {
            get; set;
        }

        public string ProjectOwner
        {
            get; set;
        }

        public string ProjectFileId
        {
            get; set;
        }

        public DateTime DateCreated
        {
            get; set;
        }

        public DateTime DateModified
        {
            get; set;
        }

        public string ProjectUri
        {
            get; set;
        }

        public string ProjectFileData
        {
            get; set;
        }

        public string Thumbnail
        {
            get; set;
        }

        public string ETag
        {
            get; set;
        }

        public string OutputId
        {
            get; set;
        }
        
        /// <summary>
        ///     The URL of the transfer server that is exposing the project output content.
        /// </summary>
        public string ServerUrl
        {
            get; set;
        }

        /// <summary>
        ///     The publish state of the project, like Published or Unpublished
        /// </summary>
        public string PublishState
        {
            get; set;
        }
    }
}
