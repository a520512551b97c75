/*
 * Holds initialized features and returns their modules by type. Callers must set
 * AppContextProvider before AddFeatures, because each feature is initialized with it before it is
 * stored. FeaturesAdded fires once per batch rather than once per feature. GetModules gathers
 * matching modules only from features that are enabled at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObsaDex.ExtensibilityFramework.Composition
{
	public class FeatureProvider : IFeatureProvider
	{
		public IAppContextProvider AppContextProvider { get; set; }

		public event EventHandler<EventArgs> FeaturesAdded;

		private readonly List<IFeature> _features = new List<IFeature>();
		public static IFeatureProvider Instance { get; } = new FeatureProvider();

		void OnFeaturesAdded(object sender, EventArgs eventArgs) => FeaturesAdded?.Invoke(sender, eventArgs);

		private void AddFeature(IFeature feature)
		{
			if (AppContextProvider == null)
			{
				// If this is thrown partway through a batch, features added earlier in that batch
				// stay stored and FeaturesAdded is not raised.
				throw new Exceptions.AppContextProviderIsNullException();
			}

			feature.Initialize(AppContextProvider);
			_features.Add(feature);
		}

		public void AddFeatures(IEnumerable<IFeature> features)
		{
			foreach (var feature in features)
			{
				AddFeature(feature);
			}

			OnFeaturesAdded(this, EventArgs.Empty);
		}

		public void RemoveFeature(IFeature feature)
		{
			_features.Remove(feature);
		}

		public IEnumerable<T> GetModules<T>() where T : IFeatureModule
		{
			var modules = new List<T>();
			foreach (var feature in _features)
			{
				// IsEnabled is checked on every call, so toggling a feature changes later results
				// without re-adding it.
				if (feature.IsEnabled)
				{
					modules.AddRange(feature.GetModules().OfType<T>());
				}
			}

			return modules;
		}
	}
}
