/*
 * Discovers IFeature implementations through MEF and announces them through FeaturesDiscovered.
 * Initialize builds one aggregate catalog from this assembly, any passed-in assemblies and each
 * given directory, composes this object to fill the imported feature list, then raises the event
 * once. Handlers must be attached before Initialize is called, or they miss the discovered
 * features.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace ObsaDex.ExtensibilityFramework.Composition
{
	public class MEFPluginProvider : IPluginProvider
	{
		public static MEFPluginProvider Instance { get; } = new MEFPluginProvider();
		private CompositionContainer _pluginCompositionContainer;
		[ImportMany(typeof (IFeature))]
		private IEnumerable<Lazy<IFeature, IFeatureMetadata>> _featuresWithMetadata;

		public void Initialize(IEnumerable<Assembly> passedInAssemblies = null, IEnumerable<string> directoryPaths = null)
		{
			var partsCatalog = new AggregateCatalog();

			// Use this assembly
			partsCatalog.Catalogs.Add(new AssemblyCatalog(typeof(MEFPluginProvider).Assembly));

			if (passedInAssemblies != null)
			{
				foreach (var assembly in passedInAssemblies)
				{
					partsCatalog.Catalogs.Add(new AssemblyCatalog(assembly));
				}
			}

			if (directoryPaths != null)
			{
				foreach (var directoryPath in directoryPaths)
				{
					partsCatalog.Catalogs.Add(new SafeDirectoryCatalog(directoryPath));
				}
			}

			_pluginCompositionContainer = new CompositionContainer(partsCatalog);
			// ComposeParts fills the ImportMany field; without it the field stays null and the
			// Select below throws.
			_pluginCompositionContainer.ComposeParts(this);

			// Features is a deferred projection, so each feature object is created on first
			// enumeration.
			OnFeaturesDiscovered(this, new FeaturesDiscoveredEventArgs
			{
				Features = _featuresWithMetadata.Select(x => x.Value)
			});
		}

		public event EventHandler<FeaturesDiscoveredEventArgs> FeaturesDiscovered;

		private void OnFeaturesDiscovered(object sender, FeaturesDiscoveredEventArgs e) => FeaturesDiscovered?.Invoke(sender, e);
	}
}
