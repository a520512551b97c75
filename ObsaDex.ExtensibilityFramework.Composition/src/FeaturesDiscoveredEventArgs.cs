/*
 * Carries the features found by plugin discovery to FeaturesDiscovered subscribers.
 */
using System.Collections.Generic;

namespace ObsaDex.ExtensibilityFramework.Composition
{
	public class FeaturesDiscoveredEventArgs : System.EventArgs
	{
		public IEnumerable<IFeature> Features { get; set; }
	}
}
