/*
 * Models project content as a list of entries, each pairing a title with a source file identifier.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class ProjectSimpleContent
    {
        public IEnumerable<ProjectSimpleContentEntry> Sources { get; set; }
    }

    public class ProjectSimpleContentEntry
    {
        public string Title { get; set; }

        public string SourceFileId { get; set; }
    }
}
