/*
 * Lets the user resize a FrameworkElement on a Canvas with the mouse by passing its mouse events
 * to a ResizeElementLogic built around this behavior and a ScreenBoundsHelper. Through
 * IResizeElementBehavior it exposes the logic's settings (size limits, margin, even snapping,
 * aspect-ratio modifier keys), the mouse position, mouse capture, the cursor, drag commands and
 * the element's bounds. ElementPosition turns the element's Canvas.Left, Canvas.Top and size, held
 * in WPF units, into a pixel rectangle and back. Mouse handlers are hooked on attach and removed
 * on detach or unload, and detaching also clears the application-wide cursor override.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using RecorderUI.Utilities;
using ObsaDex.Win32;
using Point = System.Windows.Point;

namespace RecorderUI.Behaviors
{
    class ResizeElementBehavior : Behavior<FrameworkElement>, IResizeElementBehavior
    {
        /// <summary>
        /// Size limits are held as int, with defaults of 64 for the minimums and 1920 by 1200 for
        /// the maximums.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty = DependencyProperty.Register("MinWidth",
            typeof(int), typeof(ResizeElementBehavior), new PropertyMetadata(64));

        public static readonly DependencyProperty MinHeightProperty = DependencyProperty.Register("MinHeight",
            typeof(int), typeof(ResizeElementBehavior), new PropertyMetadata(64));

        public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.Register("MaxWidth",
            typeof(int), typeof(ResizeElementBehavior), new PropertyMetadata(1920));

        public static readonly DependencyProperty MaxHeightProperty = DependencyProperty.Register("MaxHeight",
            typeof(int), typeof(ResizeElementBehavior), new PropertyMetadata(1200));

        /// <summary>
        /// Margin setting exposed to the logic, 15 by default.
        /// </summary>
        public static readonly DependencyProperty ResizeMarginProperty = DependencyProperty.Register("ResizeMargin",
            typeof(int), typeof(ResizeElementBehavior), new PropertyMetadata(15));

        /// <summary>
        /// FireDragStarted runs this command with a null parameter.
        /// </summary>
        public static readonly DependencyProperty DragStartedCommandProperty =
            DependencyProperty.Register("DragStartedCommand", typeof (ICommand),
                typeof (ResizeElementBehavior), new PropertyMetadata(null));

        /// <summary>
        /// FireDragCompleted runs this command with the final rectangle converted to WPF units.
        /// </summary>
        public static readonly DependencyProperty DragCompletedCommandProperty =
            DependencyProperty.Register("DragCompletedCommand", typeof(ICommand),
                typeof(ResizeElementBehavior), new PropertyMetadata(null));

        /// <summary>
        /// On by default.
        /// </summary>
        public static readonly DependencyProperty SnapToEvenDimensionsProperty =
            DependencyProperty.Register("SnapToEvenDimensions", typeof (bool), typeof (ResizeElementBehavior),
                new PropertyMetadata(true));

        /// <summary>
        /// Public and settable so that code outside the behavior can report whether a resize is
        /// under way.
        /// </summary>
        public static readonly DependencyProperty IsResizingProperty =
            DependencyProperty.Register("IsResizing", typeof (bool), typeof (ResizeElementBehavior),
                new PropertyMetadata(false));

        /// <summary>
        /// Modifier combination for a forced 1:1 ratio; the default None turns it off, because
        /// ModifiersPressed rejects None.
        /// </summary>
        public static readonly DependencyProperty Force1X1ModifiersProperty =
            DependencyProperty.Register("Force1X1Modifiers", typeof (ModifierKeys), typeof (ResizeElementBehavior),
                new PropertyMetadata(ModifierKeys.None));

        public static readonly DependencyProperty Force16X9ModifiersProperty =
            DependencyProperty.Register("Force16X9Modifiers", typeof (ModifierKeys), typeof (ResizeElementBehavior),
                new PropertyMetadata(ModifierKeys.None));

        public static readonly DependencyProperty Force4X3ModifiersProperty =
            DependencyProperty.Register("Force4X3Modifiers", typeof (ModifierKeys), typeof (ResizeElementBehavior),
                new PropertyMetadata(ModifierKeys.None));

        /// <summary>
        /// Off by default.
        /// </summary>
        public static readonly DependencyProperty EnableScalingRestrictionProperty =
            DependencyProperty.Register("EnableScalingRestriction", typeof (bool), typeof (ResizeElementBehavior),
                new PropertyMetadata(false));

        public int MinWidth
        {
            get { return this.GetValue<int>(MinWidthProperty); }
            set { SetValue(MinWidthProperty, value); }
        }

        public int MinHeight
        {
            get { return this.GetValue<int>(MinHeightProperty); }
            set { SetValue(MinHeightProperty, value); }
        }

        public int MaxWidth
        {
            get { return this.GetValue<int>(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        public int MaxHeight
        {
            get { return this.GetValue<int>(MaxHeightProperty); }
            set { SetValue(MaxHeightProperty, value); }
        }

        public int ResizeMargin
        {
            get { return this.GetValue<int>(ResizeMarginProperty); }
            set { SetValue(ResizeMarginProperty, value); }
        }

        public ICommand DragStartedCommand
        {
            get { return (ICommand) GetValue(DragStartedCommandProperty); }
            set { SetValue(DragStartedCommandProperty, value); }
        }

        public ICommand DragCompletedCommand
        {
            get { return (ICommand)GetValue(DragCompletedCommandProperty); }
            set { SetValue(DragCompletedCommandProperty, value); }
        }

        public bool SnapToEvenDimensions
        {
            get { return this.GetValue<bool>(SnapToEvenDimensionsProperty); }
            set { SetValue(SnapToEvenDimensionsProperty, value); }
        }

        public bool IsResizing
        {
            get { return this.GetValue<bool>(IsResizingProperty); }
            set { SetValue(IsResizingProperty, value); }
        }

        /// <summary>
        /// Created once per behavior with this behavior as its host, so the same logic object is
        /// used across attach and detach.
        /// </summary>
        private readonly ResizeElementLogic _logic;

        public ResizeElementBehavior()
        {
            _logic = new ResizeElementLogic(this, new ScreenBoundsHelper());
        }

        protected override void OnAttached()
        {
            if (AssociatedObject == null) return;
            // All resizing input goes through these four mouse events, each passed on unchanged to
            // the logic.
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
            AssociatedObject.MouseMove += AssociatedObject_MouseMove;
            AssociatedObject.MouseUp += AssociatedObject_MouseUp;
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            OnDetaching();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject == null) return;
            // Clears the application-wide cursor override so no cursor set through CursorOverride
            // remains after the element detaches.
            CursorOverride = null;
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
            AssociatedObject.MouseMove -= AssociatedObject_MouseMove;
            AssociatedObject.MouseUp -= AssociatedObject_MouseUp;
            AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _logic.MouseDown();
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            _logic.MouseLeave();
        }

        private void AssociatedObject_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _logic.MouseUp();
        }

        private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
        {
            _logic.MouseMove();
        }

        /// <summary>
        /// Wraps Mouse.OverrideCursor, which applies to the whole application, not only this
        /// element; null restores normal cursors.
        /// </summary>
        public Cursor CursorOverride
        {
            get { return Mouse.OverrideCursor; }
            set { Mouse.OverrideCursor = value; }
        }

        public ModifierKeys Force1X1Modifiers
        {
            get { return this.GetValue<ModifierKeys>(Force1X1ModifiersProperty); }
            set { SetValue(Force1X1ModifiersProperty, value); }
        }

        public ModifierKeys Force16X9Modifiers
        {
            get { return this.GetValue<ModifierKeys>(Force16X9ModifiersProperty); }
            set { SetValue(Force16X9ModifiersProperty, value); }
        }

        public ModifierKeys Force4X3Modifiers
        {
            get { return this.GetValue<ModifierKeys>(Force4X3ModifiersProperty); }
            set { SetValue(Force4X3ModifiersProperty, value); }
        }

        public bool EnableScalingRestriction
        {
            get { return this.GetValue<bool>(EnableScalingRestrictionProperty); }
            set { SetValue(EnableScalingRestrictionProperty, value); }
        }

        /// <summary>
        /// Read from the keyboard state at the moment of the query, so the ratio can change in the
        /// middle of a drag.
        /// </summary>
        public bool Force1X1Ratio
        {
            get { return ModifiersPressed(Force1X1Modifiers); }
        }

        public bool Force16X9Ratio
        {
            get { return ModifiersPressed(Force16X9Modifiers); }
        }
        public bool Force4X3Ratio
        {
            get { return ModifiersPressed(Force4X3Modifiers);}
        }

        private bool ModifiersPressed(ModifierKeys keys)
        {
            // Needs an exact match: with Control set, Ctrl alone gives true but Ctrl plus Shift
            // gives false, and None always gives false.
            return keys != ModifierKeys.None && Keyboard.Modifiers == keys;
        }


        public Point GetMousePostion()
        {
            // The position relative to the element is converted to screen coordinates, which are
            // device pixels, matching the pixel space of ElementPosition.
            return AssociatedObject.PointToScreen(Mouse.GetPosition(AssociatedObject));
        }

        /// <summary>
        /// The UI rectangle
        /// </summary>
        public Rect ElementPosition
        {
            get
            {
                // Position comes from the Canvas.Left and Canvas.Top attached values and size from
                // ActualWidth and ActualHeight, all in WPF units, and is then converted to pixels.
                var rect = new Rect(AssociatedObject.GetValue<double>(Canvas.LeftProperty),
                    AssociatedObject.GetValue<double>(Canvas.TopProperty), AssociatedObject.ActualWidth, AssociatedObject.ActualHeight);
                return ScaleUI.PointToPixelTransform.TransformBounds(rect);
            }
            set
            {
                // Reverse conversion from pixels to WPF units. Width and Height are then set
                // explicitly, which fixes the element at that size.
                var rect = ScaleUI.PixelToPointTransform.TransformBounds(value);

                AssociatedObject.SetValue(Canvas.LeftProperty, rect.Left);
                AssociatedObject.SetValue(Canvas.TopProperty, rect.Top);
                AssociatedObject.Width = rect.Width;
                AssociatedObject.Height = rect.Height;
            }
        }

        public void CaptureMouse()
        {
            // The null-conditional call makes this do nothing before attach or after the element
            // has gone.
            AssociatedObject?.CaptureMouse();
        }

        public void ReleaseMouseCapture()
        {
            AssociatedObject?.ReleaseMouseCapture();
        }

        public void FireDragStarted()
        {
            DragStartedCommand?.Execute(null);
        }

        /// <summary>
        /// Called after resizing.
        /// </summary>
        /// <param name="rect">Size of the resize in pixel size</param>
        public void FireDragCompleted(Rect rect)
        {
            // rect arrives in pixels and is converted to WPF units before the command receives it,
            // matching the units the element is laid out in.
            DragCompletedCommand?.Execute(ScaleUI.PixelToPointTransform.TransformBounds(rect));
        }
    }
}
