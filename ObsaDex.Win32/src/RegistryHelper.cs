/*
 * Reads and writes registry values with fallbacks: every read returns the supplied default when
 * the key is null, the value is missing, or conversion fails.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace ObsaDex.Win32;

public class RegistryHelper
{
	public static object GetValue(RegistryKey key, string name, object defaultValue)
	{
		if (key == null)
		{
			return defaultValue;
		}

		object value = key.GetValue(name, defaultValue);
		return value ?? defaultValue;
	}

	public static void SetValue(RegistryKey key, string name, object value)
	{
		key.SetValue(name, value);
	}

	public static double GetDoubleValue(RegistryKey key, string name, double defaultValue)
	{
		try
		{
			// SetDoubleValue stores doubles as invariant-culture strings, so parsing with the
			// invariant culture reads them back on any locale, e.g. "1.5" gives 1.5.
			return Convert.ToDouble(GetValue(key, name, defaultValue), CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return defaultValue;
		}
	}

	public static int GetIntValue(RegistryKey key, string name, int defaultValue)
	{
		try
		{
			// A direct unbox, so only a DWord (boxed int) succeeds; a string such as "5" throws
			// and yields the default.
			return (int)GetValue(key, name, defaultValue);
		}
		catch (Exception)
		{
			return defaultValue;
		}
	}

	public static void SetDoubleValue(RegistryKey key, string name, double value)
	{
		key.SetValue(name, value.ToString(CultureInfo.InvariantCulture), RegistryValueKind.String);
	}

	public static void SetIntValue(RegistryKey key, string name, int value)
	{
		key.SetValue(name, value, RegistryValueKind.DWord);
	}
}
