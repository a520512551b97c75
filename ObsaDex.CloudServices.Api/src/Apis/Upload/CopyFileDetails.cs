namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public class CopyFileDetails
    {
        /// <summary>
        ///     The file id if the file we want to copy
        /// </summary>
        public string ExistingFileId { get; set; }

        /// <summary>
        ///     The multiplexing hint for the copy process
        /// </summary>
        public string MultiplexingHint { get; set; }
        
        /// <summary>
        /// Generates the assessment file for newly copied files
        /// </summary>
        public bool ShouldGenerateAssessment { get; set; }
    }
}
