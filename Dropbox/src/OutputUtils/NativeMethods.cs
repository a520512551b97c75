/*
 * The Win32 declarations that OfficeCommon.FlashWindow calls.
 */
using System;
using System.Runtime.InteropServices;

namespace OutputUtils
{
	internal static class NativeMethods
	{
		/// <summary>
		/// Sequential layout keeps the field order for marshalling; the caller sets cbSize to the
		/// struct's size, as Win32 requires.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd;
			public uint dwFlags;
			public uint uCount;
			public uint dwTimeout;
		}

		/// <summary>
		/// The Win32 BOOL result is marshalled to a bool.
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool FlashWindowEx(ref FLASHWINFO pwfi);
	}
}
