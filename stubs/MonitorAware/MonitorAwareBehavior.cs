// Stand-in for the outside per-monitor-DPI library MonitorAware (not served by any registry here): a window
// behaviour that, when the window moves onto a monitor of another DPI, scales its content to that DPI
// (ShouldAutoUpdateDPIScale) and keeps its centre in place while it does (ShouldAutoUpdateDPIPosition).
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;
using global::MonitorAware.Models;
using global::MonitorAware.MonitorAware.Models;

namespace MonitorAware.Views
{
	public class MonitorAwareBehavior : Behavior<Window>
	{
		private Dpi? _dpi;

		public bool ShouldAutoUpdateDPIPosition { get; set; } = true;

		public bool ShouldAutoUpdateDPIScale { get; set; } = true;

		protected override void OnAttached()
		{
			AssociatedObject.LocationChanged += OnLocationChanged;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.LocationChanged -= OnLocationChanged;
		}

		private void OnLocationChanged(object sender, EventArgs e)
		{
			var window = AssociatedObject;
			var system = DpiChecker.SystemDpi;
			var dpi = DpiChecker.GetDpiFromRect(new Rect(window.Left * system.X / 96, window.Top * system.Y / 96,
				window.ActualWidth * system.X / 96, window.ActualHeight * system.Y / 96));
			if (_dpi.Equals(dpi) || !ShouldAutoUpdateDPIScale || !(VisualTreeHelper.GetChildrenCount(window) > 0 && VisualTreeHelper.GetChild(window, 0) is FrameworkElement content))
			{
				_dpi = dpi;
				return;
			}

			_dpi = dpi;
			var oldSize = new Size(window.ActualWidth, window.ActualHeight);
			window.SetValue(Scale.ScaleProperty, DpiChecker.GetScaleFromMonitorDpi(dpi));
			content.LayoutTransform = DpiChecker.GetScaleTransformFromMonitorDpi(dpi);
			window.UpdateLayout();
			if (ShouldAutoUpdateDPIPosition)
			{
				window.Left -= (window.ActualWidth - oldSize.Width) / 2;
				window.Top -= (window.ActualHeight - oldSize.Height) / 2;
			}
		}
	}
}
