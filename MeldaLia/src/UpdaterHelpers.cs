/*
 * Starts the updater's restart utility from the shared common program files folder, logs its path,
 * and logs an error if Start reports that no process started.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Permissions;

namespace MeldaLia
{
	public static class UpdaterHelpers
	{
		/// <summary>
		/// The demand for all security flags requires every caller on the stack to hold full
		/// permissions under code access security.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.AllFlags)]
		public static void LaunchUpdaterRestartUtility()
		{
			var fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"ObsaDex Shared\Updater\SOLVOFENUpdCltRU.exe");
			using (var proc = new Process())
			{
				var startInfo = new ProcessStartInfo
				{
					FileName = fileName,
	                CreateNoWindow = false,
	                UseShellExecute = false
				};

				Logging.Info(string.Format(CultureInfo.InvariantCulture, @"LaunchUpdaterRestartUtility: {0}", startInfo.FileName));

				proc.StartInfo = startInfo;

				if (!proc.Start())
				{
					Logging.Error(string.Format(CultureInfo.InvariantCulture, "Unable to start updater. Exit code={0}", proc.ExitCode));
				}
			}
		}
	}
}
