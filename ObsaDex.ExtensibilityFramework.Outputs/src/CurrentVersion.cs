/*
 * Holds the output architecture version stamped onto the output and import base classes.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public static class CurrentVersion
    {
        public const string OutputArchitectureVersion = "0.10.0.1";
    }
}
