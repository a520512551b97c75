namespace RecorderUI.Utilities
{
    using System;
    using System.Windows;
    using static ObsaDex.Win32.ScaleUI;

    public class ScreenBoundsHelper
    {
        private readonly IVirtualScreen _virtualScreen;

        public ScreenBoundsHelper()
            : this(new VirtualScreenWrapper())
        {
        }

        public ScreenBoundsHelper(IVirtualScreen virtualScreen)
        {
            this._virtualScreen = virtualScreen;
        }

        /// <summary>
        /// Given a selection rectangle, shifts it to fit within the screen bounds. The shifted selection rectangle stays the same size.
        /// </summary>
        /// <param name="selection">Rectangle in points that is a given selection</param>
        /// <returns>A Rectangle system type that has been adjusted to stay within the screen bounds</returns>
        public Rect FitInsideVirtualScreen(Rect selection)
        {
            var virtualScreen = this._virtualScreen.GetRect();
            var x = Math.Max(virtualScreen.Left, Math.Min(selection.X, virtualScreen.Right - selection.Width));
            var y = Math.Max(virtualScreen.Top, Math.Min(selection.Y, virtualScreen.Bottom - selection.Height));
            return new Rect(x, y, selection.Width, selection.Height);
        }

        /// <summary>
        /// Given a pixel-based selection rectangle, shifts it to fit within the screen bounds. The shifted selection rectangle stays the same size.
        /// </summary>
        /// <param name="selection">Rectangle in pixels that is a given selection</param>
        /// <returns>A Rectangle system type that has been adjusted to stay within the screen bounds</returns>
        public Rect FitInsideVirtualScreenPixels(Rect selection)
        {
            Rect selectionInPoints = PixelToPointTransform.TransformBounds(selection);
            return PointToPixelTransform.TransformBounds(this.FitInsideVirtualScreen(selectionInPoints));
        }
    }
}
