/*
 * Wraps a RecordingWindow and swaps in a fresh instance after AllowsTransparency changes. The swap
 * is deferred: the setter only marks it pending, and the next Show or DataContext assignment
 * builds the new window. That step copies the data context and custom resources, closes the old
 * window and reports whether it had been visible. Transparent replacements also get an extra
 * extended window style once their native handle exists.
 */
namespace RecorderUI
{
    using System;
    using System.Windows;
    using System.Windows.Interop;
    using ObsaDex.Win32;

    /// <summary>
    /// This wrapper is extremely strange in order to get around a bug in WPF in which
    /// rendering a window to a smaller DPI display (current dpi > window creation dpi) will not be supported.
    /// This wrapper recreates the RecordingWindow whenever the following conditions are met:
    ///   1) Assignment to AllowsTransparency AND
    ///   2) Window visibility is set to true
    /// </summary>
    public class RecordingWindowWrapper : IRecordingWindow
    {
        /// <summary>
        /// Extended window style bit that is added to a transparent window's existing extended
        /// styles.
        /// </summary>
        private const int WS_EX_TRANSPARENT = 0x20;

        private RecordingWindow _recordingWindow;
        private bool _allowsTransparency;
        /// <summary>
        /// Set only by a real change of AllowsTransparency and cleared when the window is rebuilt,
        /// so repeated assignments of the same value cause no rebuild.
        /// </summary>
        private bool _pendingTransparencyUpdate;
        private ResourceDictionary _customResources;

        public RecordingWindowWrapper()
        {
            this._recordingWindow = new RecordingWindow();
            // recording is started on OnPropertyChanged of a boolean - this also fires for
            // background windows- first foreground click is consumed
            this._recordingWindow.AllowsTransparency = this._allowsTransparency;
            // The initial window gets the same mouse-up handler as every replacement, and the
            // handler is detached from each window before it is closed.
            this._recordingWindow.MouseUp += WindowMouseUp;
        }

        public bool AllowsTransparency
        {
            get => this._allowsTransparency;
            set
            {
                // Only records the change, so the live window keeps its old setting until
                // RecreateWindowIfNecessary runs from Show or the DataContext setter.
                if (this._allowsTransparency != value)
                {
                    this._allowsTransparency = value;
                    this._pendingTransparencyUpdate = true;
                }
            }
        }

        public ResourceDictionary CustomResources
        {
            get => this._customResources;
            set
            {
                // The dictionary is kept so that a rebuilt window also receives it, while the
                // current window gets it now only when its CustomResourceHolder exists.
                this._customResources = value;

                // Update the content control if we have one
                if (this._recordingWindow?.CustomResourceHolder != null)
                {
                    this._recordingWindow.CustomResourceHolder.Resources = value;
                }
            }
        }

        /// <summary>
        /// Returns true only when a rebuild happened and the replaced window was visible. Example:
        /// transparency switched from false to true while the window is visible gives a new
        /// transparent window, closes the old one and returns true. With no pending change, nothing
        /// is touched and the result is false.
        /// </summary>
        private bool RecreateWindowIfNecessary()
        {
            if (this._pendingTransparencyUpdate)
            {
                this._pendingTransparencyUpdate = false;
                var newRecordingWindow = new RecordingWindow();
                newRecordingWindow.MouseUp += WindowMouseUp;
                newRecordingWindow.AllowsTransparency = this._allowsTransparency;
                newRecordingWindow.DataContext = this._recordingWindow.DataContext;
                // Visibility is read before Close so the old state is still known after the old
                // window is gone.
                var wasVisible = this._recordingWindow.Visibility == Visibility.Visible;

                if (newRecordingWindow.CustomResourceHolder != null)
                {
                    newRecordingWindow.CustomResourceHolder.Resources = this._customResources;
                }

                // Detached before closing so the closed window no longer reaches this wrapper
                // through its mouse-up handler.
                this._recordingWindow.MouseUp -= WindowMouseUp;
                this._recordingWindow.Close();

                if (this._allowsTransparency)
                {
                    // The style can be changed only once a native handle exists, so it is applied
                    // on SourceInitialized rather than here.
                    newRecordingWindow.SourceInitialized += WindowSourceInitialized;
                }

                // From here on, GetWindow, Close and the DataContext getter act on the new window.
                this._recordingWindow = newRecordingWindow;
                return wasVisible;
            }

            return false;
        }

        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            if (!(sender is Window window))
            {
                return;
            }

            // Unsubscribed first so the style is added only once per window.
            window.SourceInitialized -= WindowSourceInitialized;
            var hwnd = new WindowInteropHelper(window).Handle;
            var extendedStyle = User32.GetWindowLong(hwnd, WindowLongIndex.GWL_EXSTYLE);
            // Keeps the existing extended styles and adds the transparent bit with a bitwise OR.
            User32.SetWindowLong(hwnd, WindowLongIndex.GWL_EXSTYLE, extendedStyle | WS_EX_TRANSPARENT);
        }

        private void WindowMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Nothing happens unless the current window owns at least one window, and in that case
            // any mouse-up activates the first owned window.
            if (this._recordingWindow == null || this._recordingWindow.OwnedWindows.Count < 1)
            {
                return;
            }

            this._recordingWindow.OwnedWindows[0]?.Activate();
        }

        public object DataContext
        {
            get => this._recordingWindow.DataContext;
            set
            {
                // The rebuild runs before the assignment so the new context lands on the
                // replacement window, which already carries the old context copied during the
                // rebuild.
                var wasVisible = this.RecreateWindowIfNecessary();
                this._recordingWindow.DataContext = value;
                if (wasVisible)
                {
                    // A window that was visible before the rebuild is shown again, and a hidden
                    // one stays hidden.
                    this._recordingWindow.Show();
                }
            }
        }

        public Window GetWindow()
        {
            return this._recordingWindow;
        }

        public void Close()
        {
            this._recordingWindow.Close();
        }

        public void Show()
        {
            // The returned visibility flag is not needed here because the window is shown either
            // way.
            this.RecreateWindowIfNecessary();
            this._recordingWindow.Show();
        }
    }
}
