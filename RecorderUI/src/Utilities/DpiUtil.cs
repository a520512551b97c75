namespace RecorderUI.Utilities
{
    using ObsaDex.Win32;

    /// <summary>
    /// A simple class that has utilities for helping support the DPI scaling for the app
    /// </summary>
    public static class DpiUtil
    {
        /// <summary>
        /// Gets a factor that converts points to pixels on the X axis
        /// </summary>
        public static double PointsToPixelsX => ScaleUI.ConvertPointToPixelX(1);

        /// <summary>
        /// Gets a factor that converts points to pixels on the Y axis
        /// </summary>
        public static double PointsToPixelsY => ScaleUI.ConvertPointToPixelY(1);

        /// <summary>
        /// Gets a factor that converts pixels to points on the X axis
        /// </summary>
        public static double PixelsToPointsX => ScaleUI.ConvertPixelToPointX(1);

        /// <summary>
        /// Gets a factor that converts pixels to points on the Y axis
        /// </summary>
        public static double PixelsToPointsY => ScaleUI.ConvertPixelToPointY(1);
    }
}
