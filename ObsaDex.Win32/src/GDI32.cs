/*
 * Declares P/Invoke bindings to gdi32.dll. They cover reading a device's DPI, creating a memory
 * device context with a DIB section, copying pixels into it with BitBlt, reading single pixels,
 * and freeing the device contexts and GDI objects afterward.
 */
using System;
using System.Runtime.InteropServices;

namespace ObsaDex.Win32;

public static class GDI32
{
	public enum DeviceCap
	{
		/// <summary>
		/// LOGPIXELSX and LOGPIXELSY give the device's pixels per logical inch, horizontally and
		/// vertically.
		/// </summary>
		LOGPIXELSX = 88,
		LOGPIXELSY = 90
	}

	public enum BMIColorFormat : uint
	{
		DIB_RGB_COLORS = 0,
		DIB_PAL_COLORS = 1
	}

	[Flags]
	public enum RasterOp : uint
	{
		/// <summary>
		/// SRCCOPY copies the source pixels unchanged; with CAPTUREBLT OR-ed in, the copy also
		/// includes layered windows.
		/// </summary>
		SRCCOPY = 0x00CC0020,
		CAPTUREBLT = 0x40000000
	}

	/// <summary>BITMAPINFO with its BITMAPINFOHEADER fields flattened, followed by one RGBQUAD.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct BITMAPINFO
	{
		public uint biSize;
		public int biWidth;
		public int biHeight;
		public ushort biPlanes;
		public ushort biBitCount;
		public uint biCompression;
		public uint biSizeImage;
		public int biXPelsPerMeter;
		public int biYPelsPerMeter;
		public uint biClrUsed;
		public uint biClrImportant;
		public uint bmiColors;
	}

	[DllImport("gdi32.dll")]
	public static extern int GetDeviceCaps(nint hdc, DeviceCap nIndex);

	[DllImport("gdi32.dll")]
	public static extern nint CreateCompatibleDC(nint hdc);

	[DllImport("gdi32.dll")]
	public static extern nint CreateDIBSection(nint hdc, ref BITMAPINFO pbmi, BMIColorFormat usage, ref nint ppvBits, nint hSection, uint offset);

	[DllImport("gdi32.dll")]
	public static extern nint SelectObject(nint hdc, nint h);

	[DllImport("gdi32.dll")]
	public static extern bool BitBlt(nint hdc, int x, int y, int cx, int cy, nint hdcSrc, int x1, int y1, RasterOp rop);

	[DllImport("gdi32.dll")]
	public static extern bool DeleteObject(nint ho);

	[DllImport("gdi32.dll")]
	public static extern bool DeleteDC(nint hdc);

	[DllImport("gdi32.dll")]
	public static extern uint GetPixel(nint hdc, int x, int y);
}
