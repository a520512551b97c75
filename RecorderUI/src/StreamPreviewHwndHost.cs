/*
 * Hosts a native child window inside WPF as a preview surface. It creates a fixed-size Win32
 * static control, either when WPF builds the host or when a caller supplies a parent handle
 * directly. After creating the window it raises PostBuildWindowCoreEvent. On WM_SIZE it decodes
 * the new size from lParam and raises OnHwndHostResize. The native window is created at most once
 * per instance and is destroyed when WPF tears the host down.
 */
namespace RecorderUI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Interop;
    using ObsaDex.Win32;

    public class StreamPreviewHwndHost : HwndHost
    {
        public delegate void PostBuildWindowCoreHandler(object sender, EventArgs e);

        public delegate void ResizeMessage(object sender, ResizeMessageEventArgs e);

        public event PostBuildWindowCoreHandler PostBuildWindowCoreEvent;

        public event ResizeMessage OnHwndHostResize;

        /// <summary>
        /// Overlays a 32-bit value with its two 16-bit halves, so on little-endian machines Low
        /// holds bits 0 to 15 and High holds bits 16 to 31, which is how WM_SIZE packs width and
        /// height.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct LParamWords
        {
            [FieldOffset(0)]
            public int Number;

            [FieldOffset(0)]
            public short Low;

            [FieldOffset(2)]
            public short High;
        }

        /// <summary>
        /// Parent handle recorded at creation; MovePreviewWindow moves this handle and does nothing
        /// while it is still zero.
        /// </summary>
        private IntPtr _hWndParent = IntPtr.Zero;

        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// Passed as the child window identifier in the menu-handle slot of CreateWindowEx.
        /// </summary>
        internal const int HOST_ID = 2;

        public StreamPreviewHwndHost(int width, int height)
        {
            this._width = width;
            this._height = height;
        }

        public int GetInitializedWidth() => this._width;

        public int GetInitializedHeight() => this._height;

        public IntPtr PreviewHwnd { get; protected set; }

        /// <summary>
        /// Called by WPF when the host needs its native window, and returns the handle stored by
        /// CreateMyself.
        /// </summary>
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            this.CreateMyself(hwndParent.Handle);
            return new HandleRef(this, this.PreviewHwnd);
        }

        /// <summary>
        /// Lets a caller create the window under any parent without WPF building it, and does
        /// nothing if a window already exists.
        /// </summary>
        public void SetParentHandle(IntPtr handle)
        {
            this.CreateMyself(handle);
        }

        public void MovePreviewWindow(int nLeft, int nTop)
        {
            if (this._hWndParent != IntPtr.Zero)
            {
                // Uses the width and height fixed at construction, and the last argument skips
                // repainting.
                User32.MoveWindow(this._hWndParent, nLeft, nTop, this._width, this._height, false);
            }
        }

        private void CreateMyself(IntPtr parentHwnd)
        {
            // This guard keeps the first window and parent when BuildWindowCore or SetParentHandle
            // runs again.
            if (this.PreviewHwnd == IntPtr.Zero)
            {
                this._hWndParent = parentHwnd;
                // A visible Static child window that clips its own children, placed at the
                // parent's origin with the constructor's size.
                this.PreviewHwnd = User32.CreateWindowEx(
                    0x80,
                    "Static",
                    "",
                    (int)(WindowStyles.WS_CHILD | WindowStyles.WS_VISIBLE | WindowStyles.WS_CLIPCHILDREN),
                    0,
                    0,
                    this._width,
                    this._height,
                    parentHwnd,
                    (IntPtr)HOST_ID,
                    IntPtr.Zero,
                    0);
                // Raised with null event arguments, only right after a new window is created.
                this.PostBuildWindowCoreEvent?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Callback function for window messages
        /// </summary>
        /// <param name="hwnd">window handle</param>
        /// <param name="msg">message</param>
        /// <param name="wParam">1st param</param>
        /// <param name="lParam">2nd param</param>
        /// <param name="handled">message was handled ?</param>
        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x5) // WM_SIZE
            {
                // Copied to a local first so the null check and the invoke see the same delegate.
                var resizeMsg = this.OnHwndHostResize;

                // Both halves are zeroed first because C# requires every field of a local struct
                // to be assigned before it is read, and writing Number then overwrites them.
                LParamWords size;
                size.Low = 0;
                size.High = 0;
                // Example: lParam 0x01E00280 gives Low 0x0280, which is 640, and High 0x01E0,
                // which is 480, so Width is 640 and Height is 480.
                size.Number = (int)lParam;
                ResizeMessageEventArgs args = new ResizeMessageEventArgs() { Width = size.Low, Height = size.High };
                resizeMsg?.Invoke(this, args);
            }

            // Every message, WM_SIZE included, is reported unhandled, so default processing still
            // runs.
            handled = false;
            return IntPtr.Zero;
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            User32.DestroyWindow(hwnd.Handle);
        }
    }
}
