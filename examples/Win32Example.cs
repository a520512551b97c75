using System;
using System.Windows.Forms;
using Microsoft.Win32;
using ObsaDex.Win32;

namespace Examples
{
	/// <summary>
	/// The Win32 helpers (ObsaDex.Win32) that run here: <c>win32 &lt;name&gt; &lt;int&gt; &lt;double&gt;</c> stores the two values with
	/// RegistryHelper under HKCU\Software\ObsaDex\Examples and reads them back; then the index of each screen (needs a display).
	/// </summary>
	public static class Win32Example
	{
		public static int Run(string[] args)
		{
			using (var key = Registry.CurrentUser.CreateSubKey(@"Software\ObsaDex\Examples"))
			{
				RegistryHelper.SetIntValue(key, args[0] + "Int", int.Parse(args[1]));
				RegistryHelper.SetDoubleValue(key, args[0] + "Double", double.Parse(args[2]));
				Console.WriteLine("int " + RegistryHelper.GetIntValue(key, args[0] + "Int", -1));
				Console.WriteLine("double " + RegistryHelper.GetDoubleValue(key, args[0] + "Double", -1));
				Console.WriteLine("missing " + RegistryHelper.GetIntValue(key, args[0] + "Missing", -1));
			}
			foreach (var screen in Screen.AllScreens)
			{
				Console.WriteLine($"screen {ScreenHelper.GetScreenIndexFromScreen(screen)}: {screen.Bounds}");
			}
			return 0;
		}
	}
}
