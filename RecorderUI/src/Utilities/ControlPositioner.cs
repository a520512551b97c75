/*
 * Chooses where to place a floating control next to a selection rectangle on a multi-monitor
 * desktop. GetIdealPosition picks the screen working area that overlaps the selection most and
 * scales the control size by that screen's DPI factor. It then tries below, right, above and left
 * of the overlap, in that order. If none of these fits, it falls back to the centre of another
 * screen, then to the inner bottom-right corner of the overlap, or, once recording has started, to
 * a minimized result signalled through an out flag. GetMinimizedPosition places the control at the
 * bottom-right corner of the selection after clipping the selection to the screens it touches.
 */
namespace RecorderUI.Utilities
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using MonitorAware.MonitorAware.Models;
    using Point = System.Windows.Point;
    using Size = System.Windows.Size;

    public class ControlPositioner
    {
        private readonly IScreenRectanglesRetriever _screenRectanglesRetriever;
        private readonly IScreenDPI _screenDPI;

        public ControlPositioner(IScreenRectanglesRetriever screenRectanglesRetriever, IScreenDPI screenDPI)
        {
            this._screenRectanglesRetriever = screenRectanglesRetriever;
            this._screenDPI = screenDPI;
        }

        /// <summary>
        /// The control size is multiplied by the chosen screen's DPI scale before any test, while
        /// padding is added unscaled. minimizeControls becomes true only in the last fallback,
        /// where both coordinates of the returned point are positive infinity.
        /// </summary>
        public Point GetIdealPosition(Rect selectRect, Size sizeOfControl, double padding, out bool minimizeControls, bool startedRecording)
        {
            minimizeControls = false;
            // NaN means no position has been found yet, and the fallback below tests for it after
            // the four placement attempts.
            Point idealPoint = new Point(double.NaN, double.NaN);
            Rect intersectingRect = new Rect(double.NaN, double.NaN, double.NaN, double.NaN);
            Rect maxContained = new Rect(double.NaN, double.NaN, double.NaN, double.NaN);
            // Largest overlap area seen so far; starting at zero means a screen wins only with a
            // positive overlap.
            double maxArea = 0;
            Rectangle primaryScreenArea = this._screenRectanglesRetriever.GetPrimaryScreenRectangle();

            // Defaults to the primary working area, so with no overlapping screen the tests
            // compare against the primary screen, and the NaN overlap makes every comparison
            // false.
            Rectangle screenRectangle = this._screenRectanglesRetriever.GetPrimaryScreenRectangle();
            Size sizeOfControlInPixels = sizeOfControl;
            foreach (Rectangle s in this._screenRectanglesRetriever.GetScreensWorkingAreas())
            {
                Rect screenRect = new Rect(s.Left, s.Top, s.Right - s.Left, s.Bottom - s.Top);
                Rect intersectRect = screenRect;
                // Rect is a struct, so Intersect changes only this copy and leaves screenRect as
                // the full working area; the copy becomes Empty when there is no overlap.
                intersectRect.Intersect(selectRect);
                // A strictly larger area is needed, so on a tie the earlier screen in the
                // enumeration is kept.
                if (!intersectRect.IsEmpty && ((intersectRect.Width * intersectRect.Height) > maxArea))
                {
                    maxArea = intersectRect.Width * intersectRect.Height;
                    maxContained = screenRect;
                    intersectingRect = intersectRect;
                    screenRectangle = s;

                    // We now have a screen to display this on - determine the size of the control on that screen.
                    var scale = this._screenDPI.GetScaleFromRect(new Rect(screenRectangle.Left, screenRectangle.Top, screenRectangle.Width, screenRectangle.Height));
                    // Example: a 200x50 control on a screen with scale 1.5 becomes 300x75.
                    sizeOfControlInPixels = new Size(sizeOfControl.Width * scale.X, sizeOfControl.Height * scale.Y);
                }
            }

            //// Choose the first position
            if (intersectingRect.Bottom + sizeOfControlInPixels.Height + padding < screenRectangle.Bottom)
            {
                //// Below the selection?
                idealPoint.Y = intersectingRect.Bottom + padding;
                double center = ((intersectingRect.Left + intersectingRect.Right) / 2.0);
                // Centres the control under the overlap and keeps it within the screen's right and
                // left edges. Example: overlap 100 to 500 wide with bottom 400, control 200x50,
                // padding 10 and screen 0 to 1920 by 0 to 1040. Then 460 is below 1040, so Y is
                // 410, the centre is 300, and X is min(400, 1920) minus 200, which is 200.
                idealPoint.X = Math.Min(center + (sizeOfControlInPixels.Width / 2.0), maxContained.Right) - sizeOfControlInPixels.Width;
                if (idealPoint.X < maxContained.Left)
                {
                    idealPoint.X = maxContained.Left;
                }
            }
            else if (intersectingRect.Right + sizeOfControlInPixels.Width + padding < screenRectangle.Right)
            {
                //// To the right?
                idealPoint.X = intersectingRect.Right + padding;
                // Aligns the control's bottom edge with the overlap's bottom edge.
                idealPoint.Y = Math.Min(intersectingRect.Bottom, maxContained.Bottom) - sizeOfControlInPixels.Height;
            }
            else if (intersectingRect.Top - sizeOfControlInPixels.Height - padding > screenRectangle.Top)
            {
                //// Above the selection?
                idealPoint.Y = intersectingRect.Top - sizeOfControlInPixels.Height - padding;
                double center = ((intersectingRect.Left + intersectingRect.Right) / 2.0);
                // Uses the same horizontal centring and edge limits as the placement below the
                // selection.
                idealPoint.X = Math.Min(center + (sizeOfControlInPixels.Width / 2.0), maxContained.Right) - sizeOfControlInPixels.Width;
                if (idealPoint.X < maxContained.Left)
                {
                    idealPoint.X = maxContained.Left;
                }
            }
            else if (intersectingRect.Left - sizeOfControlInPixels.Width - padding > screenRectangle.Left)
            {
                //// To the left?
                idealPoint.X = intersectingRect.Left - sizeOfControlInPixels.Width - padding;
                // Uses the same bottom alignment as the placement to the right.
                idealPoint.Y = Math.Min(intersectingRect.Bottom, maxContained.Bottom) - sizeOfControlInPixels.Height;
            }

            //// Failed to find a good location- try selecting the screen you are running on
            if (double.IsNaN(idealPoint.X) || double.IsNaN(idealPoint.Y))
            {
                //// If the selection is on the primary screen, pick another screen
                foreach (Rectangle s in this._screenRectanglesRetriever.GetScreensWorkingAreas())
                {
                    // After the first change primaryScreenArea differs from screenRectangle, so
                    // only the first other screen listed replaces it; with a single screen it
                    // stays equal.
                    if (primaryScreenArea.Equals(screenRectangle) && !primaryScreenArea.Equals(s))
                    {
                        primaryScreenArea = s;
                    }
                }

                // True when another screen exists, and the control is then centred on that screen
                // using that screen's own DPI scale.
                if (!screenRectangle.Equals(primaryScreenArea))
                {
                    var scale = this._screenDPI.GetScaleFromRect(new Rect(primaryScreenArea.Left, primaryScreenArea.Top, primaryScreenArea.Width, primaryScreenArea.Height));
                    sizeOfControlInPixels = new Size(sizeOfControl.Width * scale.X, sizeOfControl.Height * scale.Y);
                    // Width and Height are integers, so the halves are integer divisions. Example:
                    // a screen at X 1920 that is 1920 wide, with a 300-wide control, gives X =
                    // 1920 + 960 - 150 = 2730.
                    idealPoint = new Point((primaryScreenArea.X + (primaryScreenArea.Width / 2)) - (sizeOfControlInPixels.Width / 2.0), (primaryScreenArea.Y + (primaryScreenArea.Height / 2)) - (sizeOfControlInPixels.Height / 2.0));
                }
                else
                {
                    if (!startedRecording)
                    {
                        // Reached with a single screen before recording starts: the control goes
                        // just inside the overlap's bottom-right corner, inset by padding.
                        idealPoint = new Point(intersectingRect.Right - sizeOfControlInPixels.Width - padding, intersectingRect.Bottom - sizeOfControlInPixels.Height - padding);
                    }
                    else
                    {
                        minimizeControls = true;
                        // Infinity on both axes is returned together with minimizeControls set to
                        // true.
                        return new Point(double.PositiveInfinity, double.PositiveInfinity);
                    }
                }
            }

            return idealPoint;
        }

        /// <summary>
        /// Clips the selection against each working area it touches in turn and scales the control
        /// size by the DPI scale for the clipped rectangle. The returned point puts the control's
        /// bottom-right corner on the clipped rectangle's bottom-right corner.
        /// </summary>
        public Point GetMinimizedPosition(Rect selectRect, Size sizeOfControl)
        {
            //// In the case of multi monitors, expose the minimized controls on the display in which the recording began
            var workingAreas = from r in this._screenRectanglesRetriever.GetScreensWorkingAreas()
                          select new Rect(r.X, r.Y, r.Width, r.Height);
            foreach (var workingArea in workingAreas)
            {
                if (workingArea.IntersectsWith(selectRect))
                {
                    // selectRect is a copy, so this clip changes only the local value, and each
                    // later screen clips the already clipped rectangle.
                    selectRect.Intersect(workingArea);
                }
            }

            // Adjust the size of the window for the DPI
            var scale = this._screenDPI.GetScaleFromRect(selectRect);
            sizeOfControl = new Size(sizeOfControl.Width * scale.X, sizeOfControl.Height * scale.Y);
            // Example: a clipped rectangle ending at (1920, 1040) with a 200x50 control at scale
            // 1.25 gives a 250x62.5 control and the point (1670, 977.5).
            return new Point(selectRect.Right - sizeOfControl.Width, selectRect.Bottom - sizeOfControl.Height);
        }
    }
}
