using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MonitorAware.MonitorAware.Models;
using RecorderUI;
using RecorderUI.Utilities;

namespace Examples
{
	/// <summary>
	/// The recorder UI's plain logic (RecorderUI): <c>recorderui &lt;x&gt; &lt;y&gt; &lt;width&gt; &lt;height&gt; [started]</c> places a
	/// 400x60-pixel HUD around that selection (pixels) on this machine's screens (needs a display), and shows the HUD
	/// view model's change notifications. The WPF windows themselves don't run under Mono.
	/// </summary>
	public static class RecorderUIExample
	{
		private class Screens : IScreenRectanglesRetriever
		{
			public Rectangle GetPrimaryScreenRectangle() => System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;

			public IEnumerable<Rectangle> GetScreensBounds() => System.Windows.Forms.Screen.AllScreens.Select(s => s.Bounds);

			public IEnumerable<Rectangle> GetScreensWorkingAreas() => System.Windows.Forms.Screen.AllScreens.Select(s => s.WorkingArea);
		}

		public static int Run(string[] args)
		{
			var v = args.Take(4).Select(double.Parse).ToArray();
			var positioner = new ControlPositioner(new Screens(), new ScreenDPI());
			var position = positioner.GetIdealPosition(new System.Windows.Rect(v[0], v[1], v[2], v[3]), new System.Windows.Size(400, 60), 0, out bool minimize, args.Length > 4);
			Console.WriteLine(minimize ? "HUD minimised" : $"HUD at {position}");

			var hud = new RecordingHudViewModel();
			hud.PropertyChanged += (s, e) => Console.WriteLine("changed " + e.PropertyName);
			hud.VideoDuration = TimeSpan.FromSeconds(90);
			hud.Paused = true;
			Console.WriteLine($"duration {hud.VideoDuration}, paused {hud.Paused}");
			return 0;
		}
	}
}
