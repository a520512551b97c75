/*
 * Tests plugin discovery through `MEFPluginProvider` and registration through `FeatureProvider`.
 * `SampleOutput` is found both by scanning a folder holding a copy of this test assembly and by
 * passing the assembly in directly. `FeatureProvider` needs an `AppContextProvider` (`Host`)
 * before `AddFeatures`, and it initializes outputs with that host's context. Only enabled features
 * hand out their modules. `MEFPluginProvider.Instance` and `FeatureProvider.Instance` are
 * process-wide objects that tests in this process share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ObsaDex.ExtensibilityFramework.Composition;
using ObsaDex.ExtensibilityFramework.Composition.Exceptions;
using ObsaDex.ExtensibilityFramework.Outputs;
using Xunit;

namespace ObsaDex.ExtensibilityFramework.Composition.Tests
{
	/// <summary>
	/// The metadata value becomes the output's `Id`, which `OnInitialized` passes to the host,
	/// giving `"prefs/sample.output"`.
	/// </summary>
	[OutputMetadata("sample.output")]
	public class SampleOutput : ObsaDexOutput
	{
		public string PreferencesDirectory { get; private set; }
		public override string Name => "Sample";
		public override string Description => "Sample output";
		public override bool CanCancel => false;
		public override bool CanReportProgress => false;
		public override bool CanShowOptions => false;
		public override bool CanOutputMultiple => false;
		public override bool HasMenu => false;
		public override OutputThreadingMode ThreadingMode => OutputThreadingMode.Synchronous;
		public override IEnumerable<FileFormat> SupportedFileFormats => new[] { FileFormat.PNG };
		protected override void OnInitialized() => PreferencesDirectory = Context.GetPreferencesDirectory(Id);
		/// <summary>
		/// `Single` requires exactly one file; that file's path is returned as the output location.
		/// </summary>
		protected override IEnumerable<OutputResultInfo> Output(IEnumerable<FileMetadata> files, IOutputListener listener, CancellationToken cancelToken)
			=> new[] { new OutputResultInfo { OutputLocation = files.Single().FilePath } };
	}

	public class FeatureRegistrationTests
	{
		private class Host : IAppContextProvider, IOutputContext
		{
			/// <summary>
			/// `Host` answers for every context type by casting itself, so any `T` it does not
			/// implement fails with `InvalidCastException`.
			/// </summary>
			public T GetContext<T>() where T : IAppContext => (T)(object)this;
			public IntPtr GetParentWindowHwnd() => IntPtr.Zero;
			public string GetPreferencesDirectory(string id) => "prefs/" + id;
		}

		private class Module : IFeatureModule
		{
		}

		private class SampleFeature : Feature
		{
			private readonly bool _enabled;
			public readonly Module Module = new Module();
			public SampleFeature(bool enabled) => _enabled = enabled;
			public override string Name => "feature";
			public override bool IsEnabled => _enabled;
			public override IEnumerable<IFeatureModule> GetModules() => new[] { Module };
		}

		/// <summary>
		/// Subscribes before `Initialize` and unsubscribes after it, so the result is whatever
		/// `FeaturesDiscovered` delivered during that call; it stays null if the event was not
		/// raised within it.
		/// </summary>
		private static List<IFeature> Discover(System.Reflection.Assembly[] assemblies, string[] folders)
		{
			List<IFeature> found = null;
			EventHandler<FeaturesDiscoveredEventArgs> handler = (sender, e) => found = e.Features.ToList();
			MEFPluginProvider.Instance.FeaturesDiscovered += handler;
			MEFPluginProvider.Instance.Initialize(assemblies, folders);
			MEFPluginProvider.Instance.FeaturesDiscovered -= handler;
			return found;
		}

		[Fact]
		public void OutputsOfFoldersAndAssembliesAreDiscoveredRegisteredAndHandedOut()
		{
			var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			// The copied test assembly is a loadable plugin. The text file given a `.dll` name
			// shows that a file which is not an assembly does not stop discovery.
			File.Copy(typeof(SampleOutput).Assembly.Location, Path.Combine(folder, "Plugin.dll"));
			File.WriteAllText(Path.Combine(folder, "NotAnAssembly.dll"), "text");
			try
			{
				Assert.Single(Discover(null, new[] { folder }).OfType<SampleOutput>());
				var features = Discover(new[] { typeof(SampleOutput).Assembly }, null);
				Assert.Single(features.OfType<SampleOutput>());

				FeatureProvider.Instance.AppContextProvider = new Host();
				FeatureProvider.Instance.AddFeatures(features);
				// `Last` is used because the shared `FeatureProvider.Instance` may already hold
				// other output modules.
				var output = FeatureProvider.Instance.GetModules<ObsaDexOutput>().Last();
				Assert.Equal("prefs/sample.output", ((SampleOutput)output).PreferencesDirectory);
				var result = output.TryOutput(new[] { new ImageMetadata("a.png", 1, default, FileFormat.PNG) }, null, CancellationToken.None).Single();
				Assert.Equal("a.png", result.OutputLocation);
			}
			finally
			{
				// Removes the temporary folder and its contents even when an assertion fails.
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void AddingFeaturesNeedsTheHostsContextProvider()
		{
			var provider = new FeatureProvider();
			// A new provider has no `AppContextProvider` set.
			Assert.Throws<AppContextProviderIsNullException>(() => provider.AddFeatures(new[] { new SampleFeature(true) }));
		}

		[Fact]
		public void OnlyEnabledFeaturesHandOutModulesAndAddingRaisesFeaturesAdded()
		{
			var provider = new FeatureProvider { AppContextProvider = new Host() };
			var added = 0;
			provider.FeaturesAdded += (sender, e) => added++;
			var enabled = new SampleFeature(true);
			// One `AddFeatures` call with two features, of which only the first is enabled.
			provider.AddFeatures(new[] { enabled, new SampleFeature(false) });

			Assert.Equal(1, added);
			Assert.Same(enabled.Module, Assert.Single(provider.GetModules<Module>()));
			// Removing the feature withdraws its module from `GetModules`.
			provider.RemoveFeature(enabled);
			Assert.Empty(provider.GetModules<Module>());
		}
	}
}
