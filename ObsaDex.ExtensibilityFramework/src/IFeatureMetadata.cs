/*
 * Read-only view of feature metadata holding the app API version.
 */
namespace ObsaDex.ExtensibilityFramework
{
	public interface IFeatureMetadata
	{
		string AppAPIVersion { get; }
	}
}
