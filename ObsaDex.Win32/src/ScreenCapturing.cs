/*
 * Captures the whole virtual desktop, across all monitors, and returns it as a WPF BitmapSource or
 * a System.Drawing Bitmap. Both public methods compute the desktop's pixel rectangle, call
 * CaptureArea to copy the screen into a 32-bit top-down DIB section and optionally paint the
 * cursor, then build the managed image and delete the GDI bitmap.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Rectangle = System.Drawing.Rectangle;

namespace ObsaDex.Win32;

public class ScreenCapturing:IScreenCapturing
{
	public BitmapSource GetDesktopBitmapSource(bool includeCursor=false)
	{
		var desktopRect = GetDesktopRect();

		var sourceRect = new Int32Rect(0, 0, desktopRect.Width, desktopRect.Height);
		nint bitmap = CaptureArea(desktopRect, includeCursor);
		var returnValue = new FormatConvertedBitmap(
			Imaging.CreateBitmapSourceFromHBitmap(bitmap, System.IntPtr.Zero, sourceRect, BitmapSizeOptions.FromEmptyOptions()),
			System.Windows.Media.PixelFormats.Rgb24,
			null,
			1);
		GDI32.DeleteObject(bitmap);
		return returnValue;
	}

	public Bitmap GetDesktopBitmap(bool includeCursor=false)
	{
		Rectangle desktopRect = GetDesktopRect();

		nint bitmap = CaptureArea(desktopRect, includeCursor);
		var returnValue = System.Drawing.Image.FromHbitmap(bitmap);
		GDI32.DeleteObject(bitmap);
		return returnValue;
	}

	/// <summary>
	/// SystemParameters gives the virtual screen in WPF units; scaling by the DPI factor yields
	/// pixels, and Left is negative when a monitor sits left of the primary.
	/// </summary>
	private Rectangle GetDesktopRect()
	{
		return new Rectangle(
			(int)ScaleUI.ConvertPointToPixelX(SystemParameters.VirtualScreenLeft),
			(int)ScaleUI.ConvertPointToPixelY(SystemParameters.VirtualScreenTop),
			(int)ScaleUI.ConvertPointToPixelX(SystemParameters.VirtualScreenWidth),
			(int)ScaleUI.ConvertPointToPixelY(SystemParameters.VirtualScreenHeight)
		);
	}

	nint CaptureArea(Rectangle captureRect, bool includeCursor)
	{
		int width = captureRect.Width;
		int height = captureRect.Height;
		nint hScreen = User32.GetDC(System.IntPtr.Zero);
		nint hDC = GDI32.CreateCompatibleDC(hScreen);
		// 40 is the BITMAPINFOHEADER size; the negative height makes the DIB top-down so row 0 is
		// the screen's top; biCompression 0 is uncompressed BI_RGB.
		var bmi = new GDI32.BITMAPINFO
		{
			biSize = 40,
			biWidth = width,
			biHeight = -height,
			biPlanes = 1,
			biBitCount = 32,
			biCompression = 0
		};

		nint ppvBitmap = System.IntPtr.Zero;
		nint hBitmap = GDI32.CreateDIBSection(hScreen, ref bmi, GDI32.BMIColorFormat.DIB_RGB_COLORS, ref ppvBitmap, System.IntPtr.Zero, 0);
		nint hOld = GDI32.SelectObject(hDC, hBitmap);

		// CAPTUREBLT also copies layered windows drawn over the desktop.
		GDI32.BitBlt(hDC, 0, 0, width, height, hScreen, captureRect.Left, captureRect.Top, GDI32.RasterOp.SRCCOPY | GDI32.RasterOp.CAPTUREBLT);

		if(includeCursor)
		{
			var cursorInfo = new User32.CURSORINFO { cbSize = Marshal.SizeOf(typeof(User32.CURSORINFO)) };
			User32.GetCursorInfo(ref cursorInfo);
			OffsetCursorByHotspot(cursorInfo.hCursor, ref cursorInfo.ptScreenPos);

			// Adjust for multiple monitors
			Rectangle desktop = GetDesktopRect();
			// Cursor coordinates are screen-relative but the bitmap starts at the virtual
			// desktop's top-left, so subtracting Left and Top maps them into bitmap space; with
			// Left at -1920 the cursor shifts right by 1920.
			cursorInfo.ptScreenPos.x += desktop.Left * -1;
			cursorInfo.ptScreenPos.y += desktop.Top * -1;

			// Draw the cursor
			User32.DrawIconEx(hDC, cursorInfo.ptScreenPos.x, cursorInfo.ptScreenPos.y, cursorInfo.hCursor, 0, 0, 0, System.IntPtr.Zero, DrawIconExOptions.DI_NORMAL);
		}

		User32.ReleaseDC(System.IntPtr.Zero, hScreen); // Release HDC of whole desktop
		GDI32.SelectObject(hDC, hOld);   // Restore default
		GDI32.DeleteDC(hDC);                  // Release memory DC

		return hBitmap;    // Handle to the allocated bitmap
	}

	/// <summary>
	/// Shifts the position from the cursor's hotspot to its image's top-left corner so DrawIconEx
	/// places it correctly; GetIconInfoEx creates mask and color bitmaps that the caller must
	/// delete.
	/// </summary>
	private void OffsetCursorByHotspot(nint hIcon, ref POINT pointCursor)
	{
		var iconInfo = new User32.ICONINFOEX { cbSize = Marshal.SizeOf(typeof(User32.ICONINFOEX)) };
		if(User32.GetIconInfoEx(hIcon, ref iconInfo))
		{
			pointCursor.x -= iconInfo.xHotspot;
			pointCursor.y -= iconInfo.yHotspot;
			if(iconInfo.hbmMask != System.IntPtr.Zero)
			{
				GDI32.DeleteObject(iconInfo.hbmMask);
			}

			if(iconInfo.hbmColor != System.IntPtr.Zero)
			{
				GDI32.DeleteObject(iconInfo.hbmColor);
			}
		}
	}
}
