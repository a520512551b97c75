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
            var informalVersionAttribute =
                assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            if (informalVersionAttribute != null)
            {
                return informalVersionAttribute.InformationalVersion;
            }

            var assemblyName = assembly.GetName();
            return $"Executing Assembly version: {assemblyName.Version}";
        }
    }
}
