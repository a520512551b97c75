using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Represents a single "value" portion of a given Key in a Profile, including its type as well as the raw value of the JSON string as-is.
    /// Specific type is held as a property so users can coerce the value into the type they expect to receive. Additionally, each property can
    /// very easily be a scalar, array, or even an embedded object - retaining all internal object structure.
    /// </summary>
    public class ProfileItem
    {
        public ProfileItemType Type{ get; set; }
        public string RawValue { get; set; }

        public ProfileItem(string value, ProfileItemType type)
        {
            RawValue = value;
            Type = type;
        }

        public ProfileItem(string value) : this(value, ProfileItemType.String)
        {
        }

        public T AsType<T>() where T : class
        {
            if (typeof(T) == typeof(string))
                return RawValue as T;
            else
            {
                return JsonConvert.DeserializeObject<T>(RawValue);
            }
        }
    }
}
