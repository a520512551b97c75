namespace RecorderUI.Utilities
{
    using System;
    using System.Windows;

    /// <summary>
    /// Extensions for UI-Aware classes/objects
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Create a new rect based on the passed in rect with the new min/max sizes
        /// </summary>
        /// <param name="rect">Rect to clamp</param>
        /// <param name="minSize">Min size of the rect</param>
        /// <param name="maxSize">Max size of the rect</param>
        /// <returns>Clamped rect</returns>
        public static Rect ClampSize(this Rect rect, Size minSize, Size maxSize)
        {
            return new Rect(rect.X, rect.Y, Math.Min(maxSize.Width, Math.Max(minSize.Width, rect.Width)), Math.Min(maxSize.Height, Math.Max(minSize.Height, rect.Height)));
        }
    }
}
