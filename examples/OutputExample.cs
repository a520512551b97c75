/*
 * Hosts output plug-ins from a folder. Host is both the app context provider and every context and
 * listener an output is given. Run registers the host with FeatureProvider, forwards each MEF
 * discovery to FeatureProvider.AddFeatures, and only then initializes the plug-in provider over
 * the folder, so that features found during Initialize are not lost. It lists every ObsaDexOutput
 * with its formats and menu. When a file is named, it sends that file to the chosen output and
 * prints each result.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObsaDex.ExtensibilityFramework;
using ObsaDex.ExtensibilityFramework.Composition;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace Examples
{
	/// <summary>
	/// The plug-in host (ObsaDex.ExtensibilityFramework, ObsaDex.ExtensibilityFramework.Outputs, ObsaDex.ExtensibilityFramework.Composition): <c>output &lt;plug-in folder&gt; [&lt;file&gt; [&lt;output id&gt;]]</c> discovers the outputs of the
	/// folder, lists them with their formats and menu items, and sends the file to the given output (or the first one).
	/// </summary>
	public static class OutputExample
	{
		private class Host : IAppContextProvider, IOutputContext, IOutputListener
		{
			/// <summary>
			/// Returns the host itself cast to the requested context type. Asking for a context
			/// type that Host does not implement throws InvalidCastException.
			/// </summary>
			public T GetContext<T>() where T : IAppContext => (T)(object)this;
			public IntPtr GetParentWindowHwnd() => IntPtr.Zero;
			/// <summary>
			/// Each output id gets its own folder under the temp path, for example id x gives
			/// &lt;temp&gt;\ObsaDexOutputs\x. It is not created here.
			/// </summary>
			public string GetPreferencesDirectory(string id) => Path.Combine(Path.GetTempPath(), "ObsaDexOutputs", id);
			public void ReportOutputProgress(int progress, int fileIndex) => Console.WriteLine($"progress {progress}% (file {fileIndex})");
		}

		public static int Run(string[] args)
		{
			if (args.Length == 0)
			{
				Console.WriteLine("usage: output <plug-in folder> [<file> [<output id>]]");
				return 2;
			}
			var host = new Host();
			FeatureProvider.Instance.AppContextProvider = host;
			MEFPluginProvider.Instance.FeaturesDiscovered += (sender, e) => FeatureProvider.Instance.AddFeatures(e.Features);
			MEFPluginProvider.Instance.Initialize(null, new[] { args[0] });
			// The catalog skips a library whose types don't load (such as a WPF plug-in under Mono): say which and why.
			foreach (var dll in Directory.EnumerateFiles(args[0], "*.dll"))
			{
				// GetTypes forces every type to load and throws ReflectionTypeLoadException if any
				// type fails. Only the first loader message is printed.
				try { System.Reflection.Assembly.LoadFrom(dll).GetTypes(); }
				catch (System.Reflection.ReflectionTypeLoadException e) { Console.WriteLine($"skipped {Path.GetFileName(dll)}: {e.LoaderExceptions.FirstOrDefault()?.Message}"); }
			}

			var outputs = FeatureProvider.Instance.GetModules<ObsaDexOutput>().ToList();
			Console.WriteLine($"{outputs.Count} output(s)");
			foreach (var output in outputs)
			{
				Console.WriteLine($"{output.Id}: {output.Name} - {output.Description}");
				Console.WriteLine("  formats: " + string.Join(", ", output.SupportedFileFormats ?? Enumerable.Empty<FileFormat>()));
				// GetMenu is called only when HasMenu is true. Any item that is not a button
				// prints as a separator line.
				foreach (var item in output.HasMenu ? output.GetMenu() : Enumerable.Empty<IOutputMenuItem>())
				{
					Console.WriteLine(item is ButtonOutputMenuItem button ? $"  menu: {button.Text} ({button.OutputTiming})" : "  menu: ----");
				}
			}

			// With an output id, the output whose Id matches is chosen. Otherwise the first output
			// is chosen, or null when none was found.
			var chosen = args.Length > 2 ? outputs.FirstOrDefault(o => o.Id == args[2]) : outputs.FirstOrDefault();
			if (args.Length < 2 || chosen == null)
			{
				// Listing alone returns 0. A named file with no matching output returns 1.
				return args.Length < 2 ? 0 : 1;
			}
			var format = FileFormatUtils.GetFileFormatFromExtension(Path.GetExtension(args[1]));
			var size = new FileInfo(args[1]).Length;
			// The extension decides between video and image metadata. Video gets a zero duration,
			// and the date argument is left at its default.
			var file = format.IsOfType(FileFormatType.Video)
				? new VideoMetadata(args[1], TimeSpan.Zero, size, default, format)
				: (FileMetadata)new ImageMetadata(args[1], size, default, format);
			// ThreadingMode picks the async or the sync entry point. .Result blocks until the
			// async one finishes and wraps any fault in AggregateException.
			var results = chosen.ThreadingMode == OutputThreadingMode.OutputUsingAsyncAwait
				? chosen.TryOutputAsync(new[] { file }, host, CancellationToken.None).Result
				: chosen.TryOutput(new[] { file }, host, CancellationToken.None);
			foreach (var result in results)
			{
				// TrimEnd drops the trailing spaces left when the message or location is empty.
				Console.WriteLine($"{chosen.Id} {format}: {result.Result} {result.Message} {result.OutputLocation}".TrimEnd());
			}
			return 0;
		}
	}
}
