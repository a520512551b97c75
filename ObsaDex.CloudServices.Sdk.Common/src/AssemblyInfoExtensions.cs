/*
 * Extension methods that describe an assembly as text: the title is its full name, and the version
 * comes from the informational-version attribute when that attribute is present.
 */
#region

using System.Reflection;

#endregion

namespace ObsaDex.CloudServices.Sdk.Common
{
    public static class AssemblyInfoExtensions
    {
        public static string GetTitle(this Assembly assembly)
        {
            return assembly.FullName;
        }

        public static string GetVersion(this Assembly assembly)
        {
            var informationalVersionAttribute =
                assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            if (informationalVersionAttribute != null)
            {
                return informationalVersionAttribute.InformationalVersion;
            }

            var assemblyName = assembly.GetName();
            return $"Executing Assembly version: {assemblyName.Version}";
        }
    }
}
