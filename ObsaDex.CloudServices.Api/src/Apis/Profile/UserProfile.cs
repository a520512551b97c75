/*
 * Holds one named profile of a user: the owner's id, the profile name and a map from keys to
 * ProfileItem values. DataAsJson serializes that map, turning each String item into a JSON string.
 * Each Array item, whose RawValue is JSON text, becomes a list of strings so it is written as a
 * real JSON array rather than quoted text. DefaultKeys collects fixed key names.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Encapsulates all logic necessary to look up or store profiles for a user.
    /// </summary>
    public class UserProfile
    {
        public static readonly string DefaultProfileName = "default";

        public string ObsaDexId { get; private set; }
        public string ProfileName { get; private set; }
        public IDictionary<string, ProfileItem> Data { get; set; }

        public UserProfile(string obsaDexId, string profileName) : this(obsaDexId, profileName, new Dictionary<string, ProfileItem>())
        {
        }

        //Defined to copy a proper dictionary instead of relying on maintaining a reference from the caller of the original
        public UserProfile(string obsaDexId, string profileName, IEnumerable<KeyValuePair<string, ProfileItem>> data)
        {
            ObsaDexId = obsaDexId;
            ProfileName = profileName;
            // Copies the entries, so later changes to the caller's collection do not reach this
            // profile; a null data or a repeated key throws.
            Data = data.ToDictionary(i => i.Key, i => i.Value);
        }

        public static class DefaultKeys
        {
            public static readonly string Email = "_email";

            public static readonly string IsActivated = "_isActivated";

            public static readonly string TwitterId = "twitterId";
            public static readonly string DisplayName = "displayName";
            public static readonly string FirstName = "firstName";
            public static readonly string LastName = "lastName";
            public static readonly string ProfilePictureUrl = "profilePictureUrl";
        }

        public string DataAsJson()
        {
            // Example: a String item "Ann" under displayName and an Array item with RawValue
            // ["a","b"] under tags give {"displayName":"Ann","tags":["a","b"]}.
            return JsonConvert.SerializeObject(Data.ToDictionary(kvp => kvp.Key, GetValueAsRawType));
        }

        private static object GetValueAsRawType(KeyValuePair<string, ProfileItem> kvp)
        {
            switch (kvp.Value.Type)
            {
                case ProfileItemType.String:
                    return kvp.Value.AsType<string>();
                case ProfileItemType.Array:
                    // Profile-API stores arrays as strings.
                    return kvp.Value.AsType<IEnumerable<string>>();
            }

            // Any Type other than String or Array ends here.
            throw new System.InvalidOperationException($"Encountered unexpected ProfileItemType of {kvp.Value.Type}");
        }
    }
}
