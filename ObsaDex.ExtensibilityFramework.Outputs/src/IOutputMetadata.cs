/*
 * Metadata contract implemented by OutputMetadataAttribute: an output id and a .NET version
 * string.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public interface IOutputMetadata
    {
        string OutputId { get; }
        string DotNetVersion { get; }
    }
}
