/*
 * Finds taskbar windows by enumerating top-level windows and records, per screen index, which
 * screen edge each taskbar lies on. Refresh must run before GetSideForScreen; it clears and
 * refills the shared dictionary, and screens with no detected taskbar report None.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Point = System.Drawing.Point;

namespace ObsaDex.Win32;

public class TaskbarFinder
{
	public void Refresh()
	{
		_taskbars.Clear();
		User32.EnumWindows(EnumWindowProc, IntPtr.Zero);
	}

	private bool Eq(double d1, double d2)
		=> Math.Abs(d2 - d1) < Double.Epsilon;

	private bool EnumWindowProc(IntPtr hWnd, IntPtr lParam)
	{
		var lpClassName = new StringBuilder(250);
		User32.GetClassName(hWnd, lpClassName, lpClassName.Capacity);
		string windowClassName = lpClassName.ToString();
		// Shell_TrayWnd is the window class of the primary taskbar and Shell_SecondaryTrayWnd that
		// of taskbars on other monitors.
		bool isTaskbar = windowClassName == "Shell_TrayWnd" || windowClassName == "Shell_SecondaryTrayWnd";
		if(isTaskbar)
		{
			Rect r = GetWindowRectangle(hWnd);
			System.Windows.Forms.Screen containingScreen =
				System.Windows.Forms.Screen.FromPoint(new Point((int)r.Left, (int)r.Top));
			int screenIndex = (int)ScreenHelper.GetScreenIndexFromScreen(containingScreen);

			var area = new Rect(r.Left, r.Top, r.Width, r.Height);
			TaskbarSide side = TaskbarSide.None;
			// Eq with Double.Epsilon amounts to exact equality. A taskbar as tall as its screen is
			// vertical: containing the screen's top-left corner makes it Left, else containing the
			// bottom-right makes it Right; the width branch does the same for Top and Bottom.
			if(Eq(area.Height, containingScreen.Bounds.Height))
			{
				if(area.Contains(containingScreen.Bounds.Left, containingScreen.Bounds.Top))
				{
					side = TaskbarSide.Left;
				}
				else if(area.Contains(containingScreen.Bounds.Right, containingScreen.Bounds.Bottom))
				{
					side = TaskbarSide.Right;
				}
			}
			else if(Eq(area.Width, containingScreen.Bounds.Width))
			{
				if(area.Contains(containingScreen.Bounds.Left, containingScreen.Bounds.Top))
				{
					side = TaskbarSide.Top;
				}
				else if(area.Contains(containingScreen.Bounds.Right, containingScreen.Bounds.Bottom))
				{
					side = TaskbarSide.Bottom;
				}
			}

			try
			{
				// Dictionary.Add throws on a duplicate key, so the first taskbar found for a
				// screen is kept.
				_taskbars.Add(screenIndex, side);
			}
			catch(ArgumentException)
			{
				// ignored, this means we've already added a taskbar for this screen
			}
		}

		// Returning true lets EnumWindows continue through every top-level window.
		return true;
	}

	public TaskbarSide GetSideForScreen(int screenIndex)
	{
		if(_taskbars.ContainsKey(screenIndex))
		{
			return _taskbars[screenIndex];
		}

		return TaskbarSide.None;
	}

	private Rect GetWindowRectangle(IntPtr hWnd)
	{
		User32.GetWindowRect(hWnd, out RECT windowRect);

		return new Rect(windowRect.Left, windowRect.Top, windowRect.Right - windowRect.Left, windowRect.Bottom - windowRect.Top);
	}

	private readonly Dictionary<int, TaskbarSide> _taskbars = new Dictionary<int, TaskbarSide>();
}
