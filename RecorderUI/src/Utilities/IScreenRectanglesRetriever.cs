/*
 * Supplies screen geometry as System.Drawing rectangles: the primary screen, plus screen bounds
 * and working areas.
 */
using System.Collections.Generic;
using System.Drawing;

namespace RecorderUI.Utilities
{
	public interface IScreenRectanglesRetriever
	{
		Rectangle GetPrimaryScreenRectangle();

		IEnumerable<Rectangle> GetScreensBounds();

		IEnumerable<Rectangle> GetScreensWorkingAreas();
	}
}
