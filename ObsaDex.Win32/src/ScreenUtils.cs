/*
 * Samples one screen pixel, in device coordinates, from the desktop DC.
 */
using System;
using System.Windows.Media;

namespace ObsaDex.Win32;

public static class ScreenUtils
{
	public static Color GetPixelColor(int x, int y)
	{
		nint hdc = User32.GetDC(IntPtr.Zero);
		uint pixel = GDI32.GetPixel(hdc, x, y);
		User32.ReleaseDC(IntPtr.Zero, hdc);
		// GetPixel returns a COLORREF laid out as 0x00BBGGRR, so red is the low byte; alpha is set
		// opaque.
		byte red = (byte)(pixel & 0x000000FF);
		byte green = (byte)((pixel & 0x0000FF00) >> 8);
		byte blue = (byte)((pixel & 0x00FF0000) >> 16);
		byte alpha = 255;
		return Color.FromArgb(alpha, red, green, blue);
	}
}
