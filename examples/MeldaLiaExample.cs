/*
 * Runs one MeldaLia updater helper chosen by the first argument and prints what it returns. Run
 * reads the command from args[0] and builds a product name and version pair from args[1] and
 * args[2], using empty strings when they are missing. Three switches run in turn: the first
 * handles commands that need no update view model, the second runs inside a ProductUpdateViewModel
 * built from the pair, and the third takes the rest. Exit codes are 0 when a command ran, 1 when
 * it threw, and 2 when the usage text is printed. Download waits for FileDownload's events, which
 * HostThreadContext delivers one at a time.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using MeldaLia;

namespace Examples
{
	/// <summary>
	/// The updater utilities (MeldaLia): <c>meldalia download &lt;url&gt;</c>, <c>hash &lt;file&gt;</c>, <c>run &lt;program&gt; [args]</c>,
	/// <c>running &lt;path&gt;</c>, <c>log &lt;traceLevel&gt; &lt;message&gt;</c>, <c>products</c>, <c>settings|status|check|samemajor|launch|install|reseterrors
	/// &lt;product&gt; &lt;version&gt;</c>, <c>restartutility</c>, <c>task create|enable|disable|delete</c>, <c>taskbar</c>.
	/// </summary>
	public static class MeldaLiaExample
	{
		public static int Run(string[] args)
		{
			var command = args.Length > 0 ? args[0] : "";
			// Key is the product name and Value is its version. Missing arguments become empty
			// strings, so settings and status still run instead of falling through to the usage
			// text.
			var product = new KeyValuePair<string, string>(args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "");
			try
			{
				switch (command)
				{
					// With no URL, args[1] throws IndexOutOfRangeException, and the run ends in
					// the usage text with code 2.
					case "download": return Download(args[1]);
					case "hash": Console.WriteLine(Hash.ComputeSHA1Hash(args[1])); return 0;
					case "run":
						var handler = new ProcessHandler();
						// The arguments after the program are joined with single spaces and passed
						// as one string, so an argument that holds a space is not quoted.
						Console.WriteLine("exit code " + handler.OpenProcess(args[1], string.Join(" ", args.Skip(2))));
						// StandardOut and StandardError are read after OpenProcess has returned
						// its exit code.
						Console.Write("standard output:\n" + handler.StandardOut + "standard error:\n" + handler.StandardError);
						return 0;
					case "running": Console.WriteLine(ProcessHelpers.IsRunning(args[1]) ? "running" : "not running"); return 0;
					case "log":
						// Logging reads traceLevel from this program's appSettings (Examples.exe.config), set for this run only.
						var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
						// Removing the key first leaves the setting holding only args[1] when Add
						// runs.
						config.AppSettings.Settings.Remove("traceLevel");
						config.AppSettings.Settings.Add("traceLevel", args[1]);
						config.Save();
						// Without this refresh, ConfigurationManager keeps serving the cached
						// appSettings section and misses the value just saved.
						ConfigurationManager.RefreshSection("appSettings");
						// A console listener makes anything written through Trace appear in this
						// run's output.
						Trace.Listeners.Add(new ConsoleTraceListener());
						try
						{
							// The same text is written at three levels, so the output shows which
							// of them the chosen traceLevel lets through.
							Logging.Info(args[2]);
							Logging.Warning(args[2]);
							Logging.Error(args[2]);
						}
						finally
						{
							// This runs even when logging throws, so the traceLevel key is not
							// left in the config file.
							config.AppSettings.Settings.Remove("traceLevel");
							config.Save(ConfigurationSaveMode.Modified, true);
						}
						return 0;
					case "products":
						// Each item of the returned collection is cast to DictionaryEntry by the
						// foreach, and its key and value are printed.
						foreach (DictionaryEntry entry in SettingFileHelper.GetListOfProductsToCheck())
						{
							Console.WriteLine(entry.Key + " " + entry.Value);
						}
						return 0;
					case "settings":
						using (var settings = new ProductSettingViewModel(product))
						{
							// The settings file is written before the properties are printed.
							settings.SaveToSettingsFile();
							Console.WriteLine($"{settings.ProductName} {settings.CurrentVersion}: bitness {settings.Bitness}, language {settings.LanguageKey}, manual only {settings.ManualModeOnly}, running {settings.IsProductRunning()}");
						}
						return 0;
					case "status":
						using (var status = new ProductUpdateViewModel(product))
						{
							Console.WriteLine($"{status.ProductName} {status.CurrentVersion}: {status.CurrentStatus}, next run {status.NextRunString}, next version {status.NextVersion}, download {status.DownloadUrl}, message {status.Message}");
						}
						return 0;
				}
				// This view model is built for every command not handled above, including
				// restartutility, task, taskbar and unknown words. If its constructor throws, the
				// generic catch returns 1 before the last switch is reached.
				using (var status = new ProductUpdateViewModel(product))
				{
					switch (command)
					{
						case "check": Console.WriteLine("new version available: " + status.IsNewVersionAvailable(product.Key, product.Value)); return 0;
						case "samemajor": Console.WriteLine("same major available: " + status.IsSameMajorAvailable(product.Key, product.Value)); return 0;
						case "launch": status.LaunchUpdater(product.Key, product.Value); Console.WriteLine("updater launched"); return 0;
						case "install": status.LaunchUpdater(product.Key, product.Value, true); Console.WriteLine("updater launched to install"); return 0;
						case "reseterrors": status.ResetErrors(product.Key, product.Value); Console.WriteLine("updater launched to reset errors"); return 0;
					}
				}
				switch (command)
				{
					case "restartutility": UpdaterHelpers.LaunchUpdaterRestartUtility(); Console.WriteLine("restart utility launched"); return 0;
					// The when guards need a second argument. Any other word after task, or none
					// at all, matches no case and ends in the usage text.
					case "task" when args.Length > 1 && args[1] == "create": ScheduledTasks.CreateScheduledTaskForUpdater(); Console.WriteLine("scheduled task created"); return 0;
					case "task" when args.Length > 1 && args[1] == "enable": ScheduledTasks.EnableScheduledTaskForUpdater(); Console.WriteLine("scheduled task enabled"); return 0;
					case "task" when args.Length > 1 && args[1] == "disable": ScheduledTasks.DisableScheduledTaskForUpdater(); Console.WriteLine("scheduled task disabled"); return 0;
					case "task" when args.Length > 1 && args[1] == "delete": ScheduledTasks.DeleteScheduledTaskForUpdater(); Console.WriteLine("scheduled task deleted"); return 0;
					case "taskbar":
						var taskbar = new Taskbar();
						Console.WriteLine($"taskbar {taskbar.Position} {taskbar.Bounds}, fly-out at {taskbar.GetFlyOutPosition()}");
						return 0;
				}
			}
			catch (IndexOutOfRangeException)
			{
			}
			catch (Exception e)
			{
				// Any other exception is printed by type and message and gives exit code 1.
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
				return 1;
			}
			// Reached when no case returned. That covers an unknown command, a task verb with no
			// known subcommand, and any IndexOutOfRangeException, which the empty catch above
			// swallows.
			Console.WriteLine("usage: meldalia download <url> | hash <file> | run <program> [args] | running <path> | log <traceLevel> <message>"
				+ " | products | settings|status|check|samemajor|launch|install|reseterrors <product> <version> | restartutility"
				+ " | task create|enable|disable|delete | taskbar");
			return 2;
		}

		private static int Download(string url)
		{
			// Progress and completion arrive one at a time and in order, as on the UI thread of the updater that starts it.
			SynchronizationContext.SetSynchronizationContext(new HostThreadContext());
			// The event is set by either the success or the failure handler. result stays 1 unless
			// the success handler runs.
			var finished = new ManualResetEventSlim();
			var result = 1;
			using (var download = new FileDownload(url))
			{
				download.ProgressChanged += (s, e) => Console.WriteLine("progress " + e.Percent + "%");
				download.FileDownloadSucceeded += (s, e) => { result = 0; finished.Set(); };
				download.FileDownloadFailed += (s, e) => { Console.WriteLine("failed: " + e.Exception.Message); finished.Set(); };
				download.Start();
				// Waits in 200 ms steps and stops once a handler has set the event or the download
				// reports it is no longer running.
				while (!finished.Wait(200) && download.IsRunning)
				{
				}
				// A completion event posted just as IsRunning turned false gets up to one more
				// second to run before the download is disposed.
				finished.Wait(1000);
			}
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\ObsaDex\Updater\Installers", Path.GetFileName(url));
			if (result == 0)
			{
				Console.WriteLine("downloaded " + path + ", SHA-1 " + Hash.ComputeSHA1Hash(path));
			}
			return result;
		}

		/// <summary>
		/// Post adds each callback to a queue. One background thread takes the callbacks from the
		/// queue and runs them in the order they arrived, never two at once. The collection is
		/// never completed, so that thread lives until the process exits, and IsBackground keeps it
		/// from holding the process open. Send is not overridden.
		/// </summary>
		private sealed class HostThreadContext : SynchronizationContext
		{
			private readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();

			public HostThreadContext()
			{
				new Thread(() => { foreach (var action in _posted.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
			}

			public override void Post(SendOrPostCallback d, object state) => _posted.Add(() => d(state));
		}
	}
}
