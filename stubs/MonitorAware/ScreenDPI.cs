// Stand-in for the outside per-monitor-DPI library MonitorAware (not served by any registry here): the scale of
// the monitor a rectangle lies on, and the Scale attached property that a window carries.
using System.Windows;
using MonitorAware.Models;

namespace MonitorAware.MonitorAware.Models
{
	public interface IScreenDPI
	{
		/// <summary>The monitor's DPI over the system DPI, for the monitor the rectangle (in pixels) lies on.</summary>
		Scale GetScaleFromRect(Rect rect);
	}

	public class ScreenDPI : IScreenDPI
	{
		public Scale GetScaleFromRect(Rect rect) => DpiChecker.GetScaleFromMonitorDpi(DpiChecker.GetDpiFromRect(rect));
	}

	/// <summary>A scale on X and Y; also the attached property that holds an element's current monitor scale.</summary>
	public class Scale
	{
		public static readonly DependencyProperty ScaleProperty = DependencyProperty.RegisterAttached(
			"Scale", typeof(Scale), typeof(Scale), new PropertyMetadata(new Scale(1, 1)));

		public Scale(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; }

		public double Y { get; }

		public static Scale GetScale(DependencyObject obj) => (Scale)obj.GetValue(ScaleProperty);

		public static void SetScale(DependencyObject obj, Scale value) => obj.SetValue(ScaleProperty, value);
	}
}
