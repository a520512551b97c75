/*
 * Keeps one process-wide pair of scale factors, the display DPI divided by 96, and uses them to
 * convert between WPF device-independent units (called points here) and physical pixels. The
 * static constructor reads the desktop DC's DPI once; ScaleUISetup can replace the factors later,
 * and every conversion reads the shared field, so a change affects all callers.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Rectangle = System.Drawing.Rectangle;

namespace ObsaDex.Win32;

public static class ScaleUI
{
	private static Point _scaleUI;
	private const double DefaultDPI = 96.0;

	static ScaleUI()
	{
		InitializeToCurrentDPI();
	}

	public static void InitializeToCurrentDPI()
	{
		nint hdesktop = User32.GetDesktopWindow();
		nint hDC = User32.GetDC(hdesktop);
		double logPixelsX = GDI32.GetDeviceCaps(hDC, GDI32.DeviceCap.LOGPIXELSX);
		double logPixelsY = GDI32.GetDeviceCaps(hDC, GDI32.DeviceCap.LOGPIXELSY);
		ScaleUISetup(logPixelsX, logPixelsY);
		// Each GetDC must be paired with ReleaseDC, done here after both DPI reads.
		User32.ReleaseDC(hdesktop, hDC);
	}

	public static void ScaleUISetup(double logPixelsX, double logPixelsY)
	{
		// At 144 DPI the factor is 1.5, so 100 points become 150 pixels.
		_scaleUI.X = logPixelsX / DefaultDPI;
		_scaleUI.Y = logPixelsY / DefaultDPI;
	}

	public static double ConvertPointToPixelX(double x)
	{
		return x * _scaleUI.X;
	}

	public static double ConvertPointToPixelY(double y)
	{
		return y * _scaleUI.Y;
	}

	public static double ConvertPixelToPointX(double x)
	{
		return x / _scaleUI.X;
	}

	public static double ConvertPixelToPointY(double y)
	{
		return y / _scaleUI.Y;
	}

	public static Point ConvertPointsToPixels(Point point)
	{
		return new Point(point.X * _scaleUI.X, point.Y * _scaleUI.Y);
	}

	public static Size ConvertPointsToPixels(Size size)
	{
		return new Size(size.Width * _scaleUI.X, size.Height * _scaleUI.Y);
	}

	public static void ConvertPixelsToPoints(ref Point point)
	{
		point.X /= _scaleUI.X;
		point.Y /= _scaleUI.Y;
	}

	public static void ConvertPointsToPixels(ref Rect rect)
	{
		rect.X *= _scaleUI.X;
		rect.Y *= _scaleUI.Y;
		rect.Width *= _scaleUI.X;
		rect.Height *= _scaleUI.Y;
	}

	public static Rectangle ConvertPixelsToPoints(Rectangle rect)
	{
		// Each value is rounded to the nearest integer; at factor 1.5 a 1920-pixel width becomes
		// 1280 points.
		return new Rectangle(
			(int)Math.Round(rect.X / _scaleUI.X),
			(int)Math.Round(rect.Y / _scaleUI.Y),
			(int)Math.Round(rect.Width / _scaleUI.X),
			(int)Math.Round(rect.Height / _scaleUI.Y)
		);
	}

	public static Rect ConvertPixelsToPoints(Rect rect)
	{
		return new Rect(
			rect.X / _scaleUI.X,
			rect.Y / _scaleUI.Y,
			rect.Width / _scaleUI.X,
			rect.Height / _scaleUI.Y
		);
	}

	/// <summary>
	/// Each access builds a new transform from the factors current at that moment.
	/// </summary>
	public static Transform PointToPixelTransform => new ScaleTransform(_scaleUI.X, _scaleUI.Y);

	public static Transform PixelToPointTransform => new ScaleTransform(1 / _scaleUI.X, 1 / _scaleUI.Y);
}
