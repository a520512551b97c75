/*
 * Decodes the value part of an extended header parameter written as charset'language'value: it
 * keeps the text after the second apostrophe and URL-decodes it, and returns the raw text if
 * decoding throws.
 */
using System;
using System.Net;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class HeaderEncodingParser
    {
        // in case we were passed an extended attribute.
        public static string ParseExtendedHeader(string s)
        {
            HeaderEncodingParser headerEncodingParser = new HeaderEncodingParser();
            return headerEncodingParser.Parse(s);
        }

        public string Parse(string header)
        {
            // Splitting into at most three parts keeps any later apostrophes inside the value;
            // e.g. "UTF-8'en'a%20b" gives "a b", while text with no apostrophe is decoded whole.
            var parts = header.Split(new[] { '\'' }, 3);
            var charsetPart = parts[parts.Length - 1];

            try
            {
                return WebUtility.UrlDecode(charsetPart);
            }
            catch (Exception)
            {
                return charsetPart;
            }
        }
    }
}
