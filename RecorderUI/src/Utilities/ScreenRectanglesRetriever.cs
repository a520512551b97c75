/*
 * Reads screen rectangles through Windows Forms: the primary screen's working area, plus the
 * bounds or working areas of every screen, with null entries skipped.
 */
namespace RecorderUI.Utilities
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    internal class ScreenRectanglesRetriever : IScreenRectanglesRetriever
    {
        public Rectangle GetPrimaryScreenRectangle()
        {
            // Returns the working area rather than the full bounds, so taskbars and docked
            // toolbars are excluded.
            return Screen.PrimaryScreen.WorkingArea;
        }

        public IEnumerable<Rectangle> GetScreensBounds()
        {
            return Screen.AllScreens.Where(s => s != null).Select(screen => screen.Bounds);
        }

        public IEnumerable<Rectangle> GetScreensWorkingAreas()
        {
            return Screen.AllScreens.Where(s => s != null).Select(screen => screen.WorkingArea);
        }
    }
}
