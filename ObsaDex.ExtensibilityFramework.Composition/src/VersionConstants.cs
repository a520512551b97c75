/*
 * Shared year and version strings for use inside this assembly.
 */
namespace ObsaDex.ExtensibilityFramework.Composition
{
    internal static class VersionConstants
    {
        public const string CurrYear = "2017";
		public const string CurrVersion = "1.0.0.0";
	}
}
