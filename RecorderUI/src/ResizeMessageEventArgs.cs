/*
 * Carries the width and height reported with a resize notification.
 */
namespace RecorderUI
{
    using System;

    public class ResizeMessageEventArgs : EventArgs
    {
        public int Width;
        public int Height;
    }
}
