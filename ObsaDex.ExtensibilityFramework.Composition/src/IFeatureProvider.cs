/*
 * Contract for a store of initialized features: callers set the app context, add batches, remove
 * features and query modules by type.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.ExtensibilityFramework.Composition
{
	public interface IFeatureProvider
	{
		void AddFeatures(IEnumerable<IFeature> features);

		void RemoveFeature(IFeature feature);

		IEnumerable<T> GetModules<T>() where T : IFeatureModule;

		IAppContextProvider AppContextProvider { get; set; }

		event EventHandler<EventArgs> FeaturesAdded;
	}
}
