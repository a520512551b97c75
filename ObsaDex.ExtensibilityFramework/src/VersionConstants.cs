/*
 * Year and version strings, visible only inside this assembly.
 */
namespace ObsaDex.ExtensibilityFramework
{
	internal static class VersionConstants
	{
		public const string CurrYear = "2017";
		public const string CurrVersion = "0.2.0.0";
	}
}
