/*
 * Starts ExtraSteps.exe as a child mono process with a given ExtraStepsState argument. The
 * registry is redirected through MONO_REGISTRY_PATH into a temporary folder, so registering an old
 * product means creating folders there. Each test chooses which folder is put first on PATH, which
 * sets whether a working msiexec, none at all, or a failing script is found. The tests then check
 * the exit code and whether the product's registry key folder still exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using SnagitBA;
using Xunit;

namespace ExtraSteps.Tests
{
	/// <summary>Runs ExtraSteps.exe under Mono on a temporary registry store, with the msiexec stand-in on PATH or not.</summary>
	public class ExtraStepsTests : IDisposable
	{
		/// <summary>
		/// This output folder holds both ExtraSteps.exe and the msiexec.exe built with the tests.
		/// </summary>
		private static readonly string BinFolder = AppDomain.CurrentDomain.BaseDirectory;
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public ExtraStepsTests() => Directory.CreateDirectory(_folder);

		public void Dispose() => Directory.Delete(_folder, true);

		/// <summary>
		/// The folder where the file-backed registry stores the Uninstall key of one product. The
		/// product code is lower-cased to match the folder name.
		/// </summary>
		private string KeyFolder(string productCode) => Path.Combine(_folder, "registry", "LocalMachine", "software", "microsoft",
			"windows", "currentversion", "uninstall", productCode.ToLowerInvariant());

		private void Register(string productCode)
		{
			Directory.CreateDirectory(KeyFolder(productCode));
			// The key gets an UninstallString value, which is what makes it look like an installed
			// product.
			File.WriteAllText(Path.Combine(KeyFolder(productCode), "values.xml"),
				$"<values><value name=\"UninstallString\" type=\"string\">MsiExec.exe /X{productCode}</value></values>");
		}

		private int Run(string state, string msiexecFolder)
		{
			// Mono looks for msiexec.exe in the current folder first: the test bin folder holds one, so run elsewhere.
			var start = new ProcessStartInfo("mono", $"\"{Path.Combine(BinFolder, "ExtraSteps.exe")}\" ExtraStepsState={state}")
				{ UseShellExecute = false, WorkingDirectory = _folder };
			start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(_folder, "registry");
			// Putting the chosen folder first on PATH makes it the first place searched for
			// msiexec.
			start.EnvironmentVariables["PATH"] = msiexecFolder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
			using (var process = Process.Start(start))
			{
				process.WaitForExit();
				return process.ExitCode;
			}
		}

		[Fact]
		public void InstallUninstallsARegisteredOldVersionThroughMsiexec()
		{
			Register(Constants.ProductCode18_0_1);
			// With the working msiexec found, the old product's key is deleted and the installer
			// exits 0.
			Assert.Equal(0, Run(Constants.ExtraStepsInstallState, BinFolder));
			Assert.False(Directory.Exists(KeyFolder(Constants.ProductCode18_0_1)));
		}

		[Fact]
		public void InstallWithoutOldVersionsDoesNotCallMsiexec()
		{
			// No old product is registered, and the folder put first on PATH holds no msiexec, yet
			// the exit is still 0. So no uninstall was attempted.
			Assert.Equal(0, Run(Constants.ExtraStepsInstallState, _folder));
		}

		[Fact]
		public void AFailedUninstallExitsOne()
		{
			Register(Constants.ProductCode18);
			// A product is registered but no msiexec can be found, so the uninstall fails and the
			// exit code is 1.
			Assert.Equal(1, Run(Constants.ExtraStepsInstallState, _folder));

			var failingMsiexec = Path.Combine(_folder, "bin", "msiexec.exe");
			Directory.CreateDirectory(Path.GetDirectoryName(failingMsiexec));
			// This script always exits 3, so an msiexec is found but it fails. The key must stay
			// in place and the exit code must still be 1.
			File.WriteAllText(failingMsiexec, "#!/bin/sh\nexit 3\n");
			Process.Start("chmod", $"+x \"{failingMsiexec}\"").WaitForExit();
			Assert.Equal(1, Run(Constants.ExtraStepsInstallState, Path.GetDirectoryName(failingMsiexec)));
			Assert.True(Directory.Exists(KeyFolder(Constants.ProductCode18)));
		}

		[Fact]
		public void OtherStatesLeaveOldVersionsAlone()
		{
			Register(Constants.ProductCode18_1_0);
			// In the repair state the working msiexec is available, yet the old product's key is
			// left alone.
			Assert.Equal(0, Run(Constants.ExtraStepsRepairState, BinFolder));
			Assert.True(Directory.Exists(KeyFolder(Constants.ProductCode18_1_0)));
		}
	}
}
