// Stand-in for Windows Installer's msiexec.exe, which this machine lacks. It does an uninstall's work on the
// registry store (Mono's emulated one here): `msiexec.exe /X {product-code} [/qn] [PROPERTY=value ...]` deletes
// HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{product-code} and exits 0; it exits 1605 when that
// product is not registered and 1639 on a command line it can't read.
using System;
using Microsoft.Win32;

namespace MsiExec
{
	internal static class Program
	{
		private const int ErrorUnknownProduct = 1605;
		private const int ErrorInvalidCommandLine = 1639;
		private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

		private static int Main(string[] args)
		{
			if (args.Length < 2 || !string.Equals(args[0], "/X", StringComparison.OrdinalIgnoreCase)
				|| !Guid.TryParseExact(args[1], "B", out _))
			{
				return ErrorInvalidCommandLine;
			}
			for (var i = 2; i < args.Length; i++)
			{
				if (!string.Equals(args[i], "/qn", StringComparison.OrdinalIgnoreCase) && args[i].IndexOf('=') <= 0)
				{
					return ErrorInvalidCommandLine;
				}
			}
			using (var uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey, true))
			{
				if (uninstall?.OpenSubKey(args[1]) == null)
				{
					return ErrorUnknownProduct;
				}
				uninstall.DeleteSubKeyTree(args[1]);
			}
			Console.WriteLine("Removed " + args[1]);
			return 0;
		}
	}
}
