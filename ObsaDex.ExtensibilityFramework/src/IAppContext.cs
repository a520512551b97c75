/*
 * Declares IAppContext, an application context interface with no members.
 */
namespace ObsaDex.ExtensibilityFramework
{
	public interface IAppContext
	{
	}
}
