/*
 * Gives features app contexts, looked up by the requested context type.
 */
namespace ObsaDex.ExtensibilityFramework
{
	public interface IAppContextProvider
	{
		T GetContext<T>()
			where T : IAppContext;
	}
}
