/*
 * Contract for a feature: its name, enabled flag, setup from a provider, and its modules.
 */
using System.Collections.Generic;

namespace ObsaDex.ExtensibilityFramework
{
	public interface IFeature
	{
		#region Public

		string Name { get; }
		void Initialize(IAppContextProvider appContextProvider);
		IEnumerable<IFeatureModule> GetModules();
		bool IsEnabled { get; }

		#endregion
	}
}
