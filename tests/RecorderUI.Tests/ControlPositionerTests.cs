using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MonitorAware.MonitorAware.Models;
using RecorderUI.Utilities;
using Xunit;
using Rectangle = System.Drawing.Rectangle;

namespace RecorderUI.Tests
{
    /// <summary>The HUD's placement (in pixels) around a selection, on injected screens with injected per-monitor scales.</summary>
    public class ControlPositionerTests
    {
        private class Screens : IScreenRectanglesRetriever, IScreenDPI
        {
            private readonly Rectangle[] _areas;
            private readonly double[] _scales;

            public Screens(params (Rectangle area, double scale)[] screens)
            {
                _areas = screens.Select(s => s.area).ToArray();
                _scales = screens.Select(s => s.scale).ToArray();
            }

            public Rectangle GetPrimaryScreenRectangle() => _areas[0];

            public IEnumerable<Rectangle> GetScreensBounds() => _areas;

            public IEnumerable<Rectangle> GetScreensWorkingAreas() => _areas;

            public Scale GetScaleFromRect(Rect rect)
            {
                int i = System.Array.FindIndex(_areas, a => a.Contains((int)rect.X, (int)rect.Y));
                return new Scale(_scales[i], _scales[i]);
            }
        }

        private static readonly Rectangle Primary = new Rectangle(0, 0, 1920, 1080);
        private static readonly Rectangle Right = new Rectangle(1920, 0, 1280, 1024);
        private static readonly Size Hud = new Size(400, 60);

        private static Point Place(Screens screens, Rect selection, bool startedRecording, out bool minimize) =>
            new ControlPositioner(screens, screens).GetIdealPosition(selection, Hud, 0, out minimize, startedRecording);

        [Fact]
        public void HudGoesBelowThenRightThenAboveThenLeftOfTheSelection()
        {
            var screens = new Screens((Primary, 1.0));

            Assert.Equal(new Point(800, 500), Place(screens, new Rect(900, 100, 200, 400), false, out _));
            // Too low for below: right of it, bottoms aligned.
            Assert.Equal(new Point(1100, 990), Place(screens, new Rect(900, 100, 200, 950), false, out _));
            // Too low and too wide: above, centred.
            Assert.Equal(new Point(750, 540), Place(screens, new Rect(0, 600, 1900, 450), false, out _));
            // Only room left of it.
            Assert.Equal(new Point(1000, 1010), Place(screens, new Rect(1400, 20, 500, 1050), false, out var minimize));
            Assert.False(minimize);
        }

        [Fact]
        public void HudIsScaledToTheDpiOfTheScreenHoldingMostOfTheSelection()
        {
            var screens = new Screens((Primary, 1.0), (Right, 2.0));

            // Mostly on the right screen (scale 2): an 800x120 HUD below the part on that screen, kept within it.
            Assert.Equal(new Point(1920, 600), Place(screens, new Rect(1800, 100, 920, 500), false, out _));
        }

        [Fact]
        public void FullScreenSelectionPutsHudOnAnotherScreenOrInsideOrMinimises()
        {
            var fullPrimary = new Rect(0, 0, 1920, 1080);

            // Another screen: its centre, at its own scale.
            var two = new Screens((Primary, 1.0), (Right, 2.0));
            Assert.Equal(new Point(2160, 452), Place(two, fullPrimary, true, out var minimize));
            Assert.False(minimize);

            // One screen, before recording: inside the selection's bottom-right corner.
            var one = new Screens((Primary, 1.0));
            Assert.Equal(new Point(1520, 1020), Place(one, fullPrimary, false, out minimize));
            Assert.False(minimize);

            // One screen while recording: the HUD is minimised.
            Assert.True(double.IsPositiveInfinity(Place(one, fullPrimary, true, out minimize).X));
            Assert.True(minimize);
        }

        [Fact]
        public void MinimisedHudSitsInTheCornerOfTheSelectionPartOnItsScreen()
        {
            var screens = new Screens((Primary, 1.0), (Right, 2.0));
            var positioner = new ControlPositioner(screens, screens);

            Assert.Equal(new Point(1500, 940), positioner.GetMinimizedPosition(new Rect(100, 100, 1800, 900), Hud));
            // On the right screen: sized at its scale.
            Assert.Equal(new Point(2000, 380), positioner.GetMinimizedPosition(new Rect(2000, 100, 800, 400), Hud));
        }
    }
}
