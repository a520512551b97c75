/*
 * Reads a serialized Link header (RFC 8288), one or more links separated by commas:
 *   <https://example/a>; rel="next update_auth"; title*=UTF-8''caf%C3%A9, </b>; rel=prev
 * Parameter values are tokens or quoted strings; an extended value (name*) is decoded with
 * HeaderEncodingParser and wins over the plain one. A relative href is resolved against
 * resourceUri, the URL of the resource that sent the header, when one is given.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public static class WebLinkParser
    {
        /// <summary>
        /// Walks the header once with index i, reading each href between angle brackets and then
        /// its ';' parameters up to the next comma outside a quoted value; a link whose href cannot
        /// become a Uri is left out, so the result can hold fewer links than the header.
        /// </summary>
        public static IList<ILink> ParseLinks(Uri resourceUri, string serializedLinkHeaders)
        {
            var links = new List<ILink>();
            // A null header reads as empty and gives an empty list.
            var s = serializedLinkHeaders ?? string.Empty;
            var i = 0;
            int start;
            while ((start = s.IndexOf('<', i)) >= 0)
            {
                var end = s.IndexOf('>', start);
                // An unclosed '<' ends the scan, and links already read are kept.
                if (end < 0)
                {
                    break;
                }

                var href = s.Substring(start + 1, end - start - 1).Trim();
                var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                i = end + 1;
                while (i < s.Length && s[i] != ',')
                {
                    // Text between parameters that is not a ';', such as spaces after a closing
                    // quote, is skipped.
                    if (s[i] != ';')
                    {
                        i++;
                        continue;
                    }

                    var nameStart = ++i;
                    while (i < s.Length && s[i] != '=' && s[i] != ';' && s[i] != ',')
                    {
                        i++;
                    }

                    var name = s.Substring(nameStart, i - nameStart).Trim();
                    var value = string.Empty;
                    // A bare name such as '; rel' gets an empty value.
                    if (i < s.Length && s[i] == '=')
                    {
                        value = ReadValue(s, ref i);
                    }

                    // Names are compared without case, so with 'rel=a; REL=b' the first value, a,
                    // is kept; empty names from ';;' are dropped.
                    if (name.Length > 0 && !parameters.ContainsKey(name))
                    {
                        parameters[name] = value;
                    }
                }

                Uri uri;
                var created = resourceUri != null
                    ? Uri.TryCreate(resourceUri, href, out uri)
                    : Uri.TryCreate(href, href.StartsWith("/") ? UriKind.Relative : UriKind.RelativeOrAbsolute, out uri);
                if (!created)
                {
                    continue;
                }

                // Only the plain 'type' parameter sets the media type.
                links.Add(new WebLink(uri, Get(parameters, "rel"), Get(parameters, "title"),
                    parameters.ContainsKey("type") ? new MediaType(parameters["type"]) : null));
            }

            return links;
        }

        private static string Get(Dictionary<string, string> parameters, string name)
        {
            string value;
            // The extended form wins: when both title and title* are present, the decoded title*
            // is returned, and a parameter that is missing gives null.
            if (parameters.TryGetValue(name + "*", out value))
            {
                return HeaderEncodingParser.ParseExtendedHeader(value);
            }

            return parameters.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>Reads a token or a quoted string (with backslash escapes) after the '=' at i.</summary>
        private static string ReadValue(string s, ref int i)
        {
            i++;
            while (i < s.Length && char.IsWhiteSpace(s[i]))
            {
                i++;
            }

            if (i < s.Length && s[i] == '"')
            {
                var value = new StringBuilder();
                for (i++; i < s.Length && s[i] != '"'; i++)
                {
                    // A backslash takes the next character as it is, so the quoted value "a\"b"
                    // reads as a"b; a quote left open runs to the end of the string.
                    if (s[i] == '\\' && i + 1 < s.Length)
                    {
                        i++;
                    }

                    value.Append(s[i]);
                }

                i++;
                return value.ToString();
            }

            var valueStart = i;
            // A token runs to the next ';' or ',' and is trimmed, so 'rel=prev , </c>' gives prev.
            while (i < s.Length && s[i] != ';' && s[i] != ',')
            {
                i++;
            }

            return s.Substring(valueStart, i - valueStart).Trim();
        }
    }
}
