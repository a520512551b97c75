/*
 * Base class for features: subclasses must supply a name and their modules.
 */
using System.Collections.Generic;

namespace ObsaDex.ExtensibilityFramework
{
	public abstract class Feature : IFeature
	{
		#region Public

		public abstract string Name { get; }
		public virtual bool IsEnabled => true;
		/// <summary>
		/// Does nothing by default; override it to fetch contexts from the provider.
		/// </summary>
		public virtual void Initialize(IAppContextProvider provider)
		{
		}
		public abstract IEnumerable<IFeatureModule> GetModules();

		#endregion
	}
}
