/*
 * Reads and sets the system cursor position through User32 calls, converting between the native
 * POINT struct and WPF Point; the Point overload truncates fractions.
 */
using System.Windows;

namespace ObsaDex.Win32;

public static class MouseUtils
{
	public static Point GetMousePosition()
	{
		var position = new POINT();
		User32.GetCursorPos(ref position);
		return new Point(position.x, position.y);
	}

	public static void SetMousePosition(int x, int y) => User32.SetCursorPos(x, y);

	public static void SetMousePosition(Point pt) => User32.SetCursorPos((int)pt.X, (int)pt.Y);
}
