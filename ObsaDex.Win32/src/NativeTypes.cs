/*
 * Sequential-layout structs and numeric enums whose fields and values mirror Win32 types, passed
 * to and from the user32 declarations.
 */
using System;
using System.Runtime.InteropServices;

namespace ObsaDex.Win32;

[StructLayout(LayoutKind.Sequential)]
public struct POINT
{
	public int x;
	public int y;
}

/// <summary>
/// Right and Bottom are edges, not sizes: a window with Left 10 and Right 110 is 100 pixels wide.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct RECT
{
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;
}

public enum TaskbarSide
{
	None,
	Left,
	Right,
	Top,
	Bottom
}

public enum DrawIconExOptions : uint
{
	DI_NORMAL = 0x0003
}

public enum WindowLongIndex
{
	GWL_EXSTYLE = -20
}

[Flags]
public enum WindowStyles : uint
{
	WS_EX_TRANSPARENT = 0x00000020,
	WS_CLIPCHILDREN = 0x02000000,
	WS_VISIBLE = 0x10000000,
	WS_CHILD = 0x40000000
}
