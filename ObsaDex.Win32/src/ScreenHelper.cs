/*
 * Maps WPF window rectangles and integer indexes to Windows Forms Screen objects, throwing
 * OutOfDesktopBoundsException when a rectangle or screen falls outside the virtual desktop. Screen
 * work areas come in pixels and are scaled to WPF units through ScaleUI before being compared with
 * window rectangles.
 */
using System;
using System.Windows;
using Rectangle = System.Drawing.Rectangle;
using Screen = System.Windows.Forms.Screen;

namespace ObsaDex.Win32;

public static class ScreenHelper
{
	public class OutOfDesktopBoundsException : Exception
	{
		public OutOfDesktopBoundsException()
		{
		}

		public OutOfDesktopBoundsException(string message) : base(message)
		{
		}

		public OutOfDesktopBoundsException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	public static Screen DesktopScreenCurrentlyIn(Rect windowPosition)
	{
		var vDesktop = new Rect(
			SystemParameters.VirtualScreenLeft,
			SystemParameters.VirtualScreenTop,
			SystemParameters.VirtualScreenWidth,
			SystemParameters.VirtualScreenHeight
		);
		// Only a rectangle overlapping no part of the virtual desktop is rejected; partial overlap
		// passes.
		if(!vDesktop.IntersectsWith(windowPosition))
		{
			throw new OutOfDesktopBoundsException();
		}

		return ScreenContaining(windowPosition);
	}

	public static Screen ScreenContaining(Rect windowPosition)
	{
		// Starting from the primary screen means a window touching no screen's work area, such as
		// one lying only over a taskbar, still yields the primary.
		var screenContaining = Screen.PrimaryScreen;
		foreach(var screen in Screen.AllScreens)
		{
			Rectangle pixelBounds = ScaleUI.ConvertPixelsToPoints(screen.WorkingArea);
			Rect pointBounds = new Rect(pixelBounds.Left, pixelBounds.Top, pixelBounds.Width, pixelBounds.Height);
			if(pointBounds.IntersectsWith(windowPosition))
			{
				Rect intersection = pointBounds;
				intersection.Intersect(windowPosition);
				double overlapOfThisScreen = intersection.Width * intersection.Height;

				Rectangle currentBestPixelBounds = ScaleUI.ConvertPixelsToPoints(screenContaining.WorkingArea);
				var currentBest = new Rect(currentBestPixelBounds.Left, currentBestPixelBounds.Top, currentBestPixelBounds.Width, currentBestPixelBounds.Height);
				currentBest.Intersect(windowPosition);
				double overlapOfCurrentBestScreen = currentBest.Width * currentBest.Height;

				// Intersect turns a best screen that misses the window into Rect.Empty, whose
				// negative-infinite width and height multiply to positive infinity, so the area
				// test alone could never replace it; the Empty check lets the first overlapping
				// screen win.
				if(overlapOfThisScreen > overlapOfCurrentBestScreen || currentBest == Rect.Empty)
				{
					screenContaining = screen;
				}
			}
		}

		return screenContaining;
	}

	public static uint GetScreenIndexFromScreen(Screen screen)
	{
		uint i = 0;
		// When no screen matches, the result equals AllScreens.Length, which
		// DesktopScreenFromIndex rejects as out of range.
		for(; i < Screen.AllScreens.Length; i++)
		{
			if(Screen.AllScreens[i].Equals(screen))
			{
				break;
			}
		}

		return i;
	}

	public static Screen DesktopScreenFromIndex(uint screenIndex)
	{
		if(screenIndex >= Screen.AllScreens.Length)
		{
			throw
				new
					OutOfDesktopBoundsException($"{nameof(screenIndex)}={screenIndex} did not map to a screen ");
		}

		Screen screenOut = null;
		Screen[] allScreens = Screen.AllScreens;
		for(uint i = 0; i < allScreens.Length; i++)
		{
			if(i == screenIndex)
			{
				screenOut = allScreens[i];
				break;
			}
		}

		if(screenOut == null)
		{
			return null;
		}

		Rectangle pixelBounds = ScaleUI.ConvertPixelsToPoints(screenOut.WorkingArea);
		var screenBounds = new Rect(pixelBounds.Left, pixelBounds.Top, pixelBounds.Width, pixelBounds.Height);
		var vDesktop = new Rect(
			SystemParameters.VirtualScreenLeft,
			SystemParameters.VirtualScreenTop,
			SystemParameters.VirtualScreenWidth,
			SystemParameters.VirtualScreenHeight
		);
		// Requires the whole scaled work area inside the virtual desktop, unlike the overlap test
		// used for windows.
		if(!vDesktop.Contains(screenBounds))
		{
			throw
				new
					OutOfDesktopBoundsException($"The Screen matching {nameof(screenIndex)}={screenIndex} is not inside the desktop bounds");
		}

		return screenOut;
	}
}
