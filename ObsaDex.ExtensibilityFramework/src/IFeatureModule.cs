/*
 * Declares IFeatureModule, a feature module interface that has no members.
 */
namespace ObsaDex.ExtensibilityFramework
{
	public interface IFeatureModule
	{
	}
}
