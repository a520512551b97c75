// Stand-in for the outside per-monitor-DPI library MonitorAware (not served by any registry here), written from
// RecorderUI's callers: the DPI of the monitor a rectangle (in pixels) lies on, and its scale against the system DPI.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Media;
using MonitorAware.MonitorAware.Models;
using Rect = System.Windows.Rect;

namespace MonitorAware.Models
{
	public struct Dpi
	{
		public Dpi(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; }

		public double Y { get; }
	}

	public static class DpiChecker
	{
		private const int MONITOR_DEFAULTTONEAREST = 2;
		private const int MDT_EFFECTIVE_DPI = 0;

		private struct RECT
		{
			public int Left, Top, Right, Bottom;
		}

		[DllImport("user32.dll")]
		private static extern IntPtr MonitorFromRect(ref RECT lprc, int dwFlags);

		[DllImport("shcore.dll")]
		private static extern int GetDpiForMonitor(IntPtr hmonitor, int dpiType, out uint dpiX, out uint dpiY);

		private static Dpi? _systemDpi;

		/// <summary>The DPI that the process's UI is laid out in (the desktop's).</summary>
		public static Dpi SystemDpi
		{
			get
			{
				if (_systemDpi == null)
				{
					using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
					{
						_systemDpi = new Dpi(graphics.DpiX, graphics.DpiY);
					}
				}
				return _systemDpi.Value;
			}
		}

		/// <summary>The effective DPI of the monitor nearest to the rectangle; the system DPI where the system can't tell.</summary>
		public static Dpi GetDpiFromRect(Rect rect)
		{
			var r = new RECT { Left = (int)rect.Left, Top = (int)rect.Top, Right = (int)rect.Right, Bottom = (int)rect.Bottom };
			try
			{
				IntPtr monitor = MonitorFromRect(ref r, MONITOR_DEFAULTTONEAREST);
				if (GetDpiForMonitor(monitor, MDT_EFFECTIVE_DPI, out uint x, out uint y) == 0)
				{
					return new Dpi(x, y);
				}
			}
			catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
			{
			}
			return SystemDpi;
		}

		public static Scale GetScaleFromMonitorDpi(Dpi dpi) => new Scale(dpi.X / SystemDpi.X, dpi.Y / SystemDpi.Y);

		public static ScaleTransform GetScaleTransformFromMonitorDpi(Dpi dpi)
		{
			var scale = GetScaleFromMonitorDpi(dpi);
			return new ScaleTransform(scale.X, scale.Y);
		}
	}
}
