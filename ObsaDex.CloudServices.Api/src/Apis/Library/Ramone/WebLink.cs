/*
 * One link of a Link header: its target, its relation types (the space-separated rel value), its
 * title and the media type of its target.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class WebLink : ILink
    {
        public Uri HRef { get; private set; }
        public string Title { get; private set; }
        public IEnumerable<string> RelationTypes { get; private set; }
        public MediaType MediaType { get; private set; }

        public WebLink(Uri href, string relationTypes, string title, MediaType mediaType)
        {
            HRef = href;
            RelationTypes = (relationTypes ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Title = title;
            MediaType = mediaType;
        }
    }
}
