/*
 * Checks RegistryHelper's typed reads and writes against a per-test registry key, and
 * ScreenHelper's mapping from a Screen to its index. Each RegistryHelperTests instance creates the
 * key in a field initializer and deletes the whole tree in Dispose, so values never carry over
 * between tests. The read helpers return the given default for a null key, a missing value, or a
 * value of another type or unparsable text.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ObsaDex.Win32;
using Xunit;

namespace ObsaDex.Win32.Tests
{
    /// <summary>RegistryHelper runs on Mono's file-backed registry, in a key that each test removes.</summary>
    public class RegistryHelperTests : IDisposable
    {
        /// <summary>
        /// The path is relative to HKEY_CURRENT_USER. DeleteSubKeyTree removes the key together
        /// with its values and subkeys.
        /// </summary>
        private const string KeyPath = @"Software\ObsaDex.Win32.Tests";
        private readonly RegistryKey _key = Registry.CurrentUser.CreateSubKey(KeyPath);

        public void Dispose()
        {
            _key.Close();
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath);
        }

        [Fact]
        public void IntAndObjectValuesRoundTripWithDefaults()
        {
            RegistryHelper.SetIntValue(_key, "Count", 42);
            RegistryHelper.SetValue(_key, "Name", "capture");

            Assert.Equal(42, RegistryHelper.GetIntValue(_key, "Count", 7));
            // SetIntValue stores a DWORD rather than text.
            Assert.Equal(RegistryValueKind.DWord, _key.GetValueKind("Count"));
            Assert.Equal("capture", RegistryHelper.GetValue(_key, "Name", "none"));
            Assert.Equal(7, RegistryHelper.GetIntValue(_key, "Missing", 7));
            Assert.Equal("none", RegistryHelper.GetValue(_key, "Missing", "none"));
            Assert.Equal("none", RegistryHelper.GetValue(null, "Name", "none"));
            // A value of another type gives the default instead of an exception.
            Assert.Equal(7, RegistryHelper.GetIntValue(_key, "Name", 7));
        }

        [Fact]
        public void DoubleIsStoredAsInvariantTextWhateverTheCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE writes 1.25 as "1,25", so a stored "1.25" proves the value is formatted
                // with the invariant culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                RegistryHelper.SetDoubleValue(_key, "Zoom", 1.25);
                RegistryHelper.SetValue(_key, "Bad", "wide");

                Assert.Equal("1.25", _key.GetValue("Zoom"));
                Assert.Equal(1.25, RegistryHelper.GetDoubleValue(_key, "Zoom", 1.0));
                Assert.Equal(1.0, RegistryHelper.GetDoubleValue(_key, "Missing", 1.0));
                // "wide" does not parse as a number, so the default 1.0 comes back.
                Assert.Equal(1.0, RegistryHelper.GetDoubleValue(_key, "Bad", 1.0));
            }
            finally
            {
                // Restored so later code on this thread keeps its original culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }

    public class ScreenHelperTests
    {
        [Fact]
        public void ScreenIndexIsItsPlaceAmongAllScreens()
        {
            var screens = Screen.AllScreens;
            Assert.Equal((uint)Array.IndexOf(screens, Screen.PrimaryScreen), ScreenHelper.GetScreenIndexFromScreen(Screen.PrimaryScreen));
            Assert.Equal((uint)screens.Length - 1, ScreenHelper.GetScreenIndexFromScreen(screens[screens.Length - 1]));
            // A null screen maps to screens.Length, one past the last valid index; on a two-screen
            // machine, for example, it gives 2.
            Assert.Equal((uint)screens.Length, ScreenHelper.GetScreenIndexFromScreen(null));
        }
    }
}
