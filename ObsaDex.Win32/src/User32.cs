/*
 * Declares user32 entry points and the structures they fill: the desktop window and its device
 * context, cursor position and image, top-level window enumeration, class names and bounds,
 * extended window styles, and creating, moving and destroying child windows. Each is a direct
 * P/Invoke with default marshalling, so results are the raw Win32 values.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ObsaDex.Win32;

public static class User32
{
	/// <summary>
	/// EnumWindows calls this once per top-level window; returning false stops the enumeration.
	/// </summary>
	public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

	[StructLayout(LayoutKind.Sequential)]
	public struct CURSORINFO
	{
		/// <summary>
		/// Has to be set to Marshal.SizeOf of this struct before GetCursorInfo is called, which
		/// otherwise fails.
		/// </summary>
		public int cbSize;
		public int flags;
		public nint hCursor;
		public POINT ptScreenPos;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct ICONINFOEX
	{
		/// <summary>
		/// cbSize likewise must hold the marshalled size of this struct before GetIconInfoEx is
		/// called.
		/// </summary>
		public int cbSize;
		public bool fIcon;
		public int xHotspot;
		public int yHotspot;
		/// <summary>
		/// GetIconInfoEx creates the mask and color bitmaps; the caller deletes them with
		/// DeleteObject.
		/// </summary>
		public nint hbmMask;
		public nint hbmColor;
		public ushort wResID;
		/// <summary>
		/// ByValTStr with the Unicode charset embeds 260 UTF-16 characters inline, matching the
		/// fixed native buffer.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szModName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szResName;
	}

	[DllImport("user32.dll")]
	public static extern nint GetDesktopWindow();

	/// <summary>
	/// Each device context from GetDC must go back through ReleaseDC with the same window handle.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern nint GetDC(nint hWnd);

	[DllImport("user32.dll")]
	public static extern int ReleaseDC(nint hWnd, nint hDC);

	[DllImport("user32.dll")]
	public static extern bool GetCursorPos(ref POINT lpPoint);

	[DllImport("user32.dll")]
	public static extern bool SetCursorPos(int x, int y);

	[DllImport("user32.dll")]
	public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

	[DllImport("user32.dll")]
	public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

	[DllImport("user32.dll")]
	public static extern bool GetCursorInfo(ref CURSORINFO pci);

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	public static extern bool GetIconInfoEx(nint hIcon, ref ICONINFOEX piconinfo);

	[DllImport("user32.dll")]
	public static extern bool DrawIconEx(nint hdc, int xLeft, int yTop, nint hIcon, int cxWidth, int cyWidth, int istepIfAniCur, nint hbrFlickerFreeDraw, DrawIconExOptions diFlags);

	[DllImport("user32.dll")]
	public static extern int GetWindowLong(IntPtr hWnd, WindowLongIndex nIndex);

	[DllImport("user32.dll")]
	public static extern int SetWindowLong(IntPtr hWnd, WindowLongIndex nIndex, int dwNewLong);

	/// <summary>
	/// SetLastError lets Marshal.GetLastWin32Error explain a zero handle returned by
	/// CreateWindowEx.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
	public static extern IntPtr CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, nint lpParam);

	[DllImport("user32.dll")]
	public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

	[DllImport("user32.dll")]
	public static extern bool DestroyWindow(IntPtr hWnd);
}
