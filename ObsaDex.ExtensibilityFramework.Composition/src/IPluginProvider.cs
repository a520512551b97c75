/*
 * Declares a provider that is initialized from assemblies and directory paths and then raises
 * FeaturesDiscovered.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObsaDex.ExtensibilityFramework.Composition
{
	public interface IPluginProvider
	{
		void Initialize(IEnumerable<Assembly> passedInAssemblies, IEnumerable<string> directoryPaths);

		event EventHandler<FeaturesDiscoveredEventArgs> FeaturesDiscovered;
	}
}
