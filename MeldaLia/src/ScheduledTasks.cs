/*
 * Registers, toggles and removes a Windows Task Scheduler task with a fixed name in the root
 * folder that runs the calling executable daily with the argument "all". Every operation finds the
 * task through GetTask, which opens its own TaskService and matches names case-insensitively, so
 * enable, disable and delete do nothing when the task is absent. Creation returns early if the
 * task already exists, so repeated calls register it only once.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.IO;

namespace MeldaLia
{
	public static class ScheduledTasks
	{
		public static void CreateScheduledTaskForUpdater()
		{
			try
			{
                const string taskName = "ObsaDex Updater";

				var task = GetTask(taskName);
				if (task != null)
				{
					return;
				}

				using (var ts = new TaskService())
				{
					// V2 compatibility and StartWhenAvailable need Task Scheduler 1.2 or later, so
					// they are set only then and older schedulers keep their defaults.
					var is12OrHigher = ts.HighestSupportedVersion >= new Version(1, 2);

					var td = ts.NewTask();
					td.RegistrationInfo.Description = taskName;
					td.RegistrationInfo.Author = "ObsaDex Corporation";

					td.Settings.DisallowStartIfOnBatteries = false;
					td.Settings.RunOnlyIfIdle = false;
					td.Settings.StopIfGoingOnBatteries = false;
					td.Settings.ExecutionTimeLimit = new TimeSpan(12, 0, 0);
					if (is12OrHigher)
					{
						td.Settings.Compatibility = TaskCompatibility.V2;
						td.Settings.StartWhenAvailable = true;
					}

					using (var dailyTrigger = new DailyTrigger(1))
					{
						dailyTrigger.DaysInterval = 1;
						td.Triggers.Add(dailyTrigger);
					}

					// GetCallingAssembly is the assembly that called this method, so the task
					// launches that caller's file with its folder as the working directory.
					var location = Assembly.GetCallingAssembly().Location;
					var directory = Path.GetDirectoryName(location);
					using (var execAction = new ExecAction(location, "all", directory))
					{
						td.Actions.Add(execAction);
					}

					ts.RootFolder.RegisterTaskDefinition(taskName, td);
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				// Only access denial is caught and written to the event log; any other failure
				// propagates to the caller.
				EventLogHelper.WriteTypeEntry(ex, EventLogEntryType.Error);
			}
		}

		public static void DeleteScheduledTaskForUpdater()
		{
            const string taskName = "ObsaDex Updater";

			using (var ts = new TaskService())
			{
				var task = GetTask(taskName);
				if (task != null)
				{
					ts.RootFolder.DeleteTask(taskName, true);
				}
			}
		}

		public static void DisableScheduledTaskForUpdater()
		{
            const string taskName = "ObsaDex Updater";

			var task = GetTask(taskName);
			if (task != null)
			{
				task.Enabled = false;
			}
		}

		public static void EnableScheduledTaskForUpdater()
		{
            const string taskName = "ObsaDex Updater";

			var task = GetTask(taskName);
			if (task != null)
			{
				task.Enabled = true;
			}
		}

		private static Task GetTask(string taskName)
		{
			using (var ts = new TaskService())
			{
				foreach (var task in ts.RootFolder.Tasks)
				{
					if (string.Compare(task.Name, taskName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return task;
					}
				}
			}

			return null;
		}
	}
}
