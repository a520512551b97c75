/*
 * Keeps a HUD window placed beside a selection rectangle, or centred on a point the user dragged
 * it to, and scales its content to the DPI of the monitor it ends up on. UpdatePosition runs when
 * the selection rectangle's properties change, the window resizes, display settings change,
 * IsMinimizable changes or CustomPosition changes. It asks a ControlPositioner for a pixel
 * position, and if the positioner reports a size change it shows the mini HUD and places that
 * instead. The flags _updatingPosition and _isSizeChanging stop the window's own LocationChanged
 * and SizeChanged events from re-entering UpdatePosition while the behavior moves or rescales it.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Threading;
using RecorderUI.Utilities;
using ObsaDex.Win32;
using WPFCommonControls.ViewModels;
using WPFCommonViewModel.ViewModel;
using MonitorAware.Models;
using System.Windows.Controls;

namespace RecorderUI.Behaviors
{
    class HudWindowPositioningBehavior : MonitorAware.Views.MonitorAwareBehavior
    {
        public HudWindowPositioningBehavior()
        {
            // Automatic DPI handling of the base class starts off; UpdatePosition turns position
            // auto-update on only while a CustomPosition is set.
            ShouldAutoUpdateDPIPosition = false;
            ShouldAutoUpdateDPIScale = false;
        }

        /// <summary>
        /// Rectangle the HUD is placed relative to; while it is null UpdatePosition returns without
        /// doing anything.
        /// </summary>
        public static readonly DependencyProperty SelectionRectProperty = DependencyProperty.Register("SelectionRect",
            typeof (RectangleViewModel), typeof (HudWindowPositioningBehavior),
            new PropertyMetadata(null, SelectionRectChanged));

        public RectangleViewModel SelectionRect
        {
            get { return (RectangleViewModel) GetValue(SelectionRectProperty); }
            set { SetValue(SelectionRectProperty, value); }
        }

        private static void SelectionRectChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as HudWindowPositioningBehavior)?.SelectionRectChanged(args.OldValue as RectangleViewModel, args.NewValue as RectangleViewModel);
        }

        /// <summary>
        /// Set to true by UpdatePosition when the positioner asks for the smaller HUD, and cleared
        /// when IsMinimizable becomes false.
        /// </summary>
        public static readonly DependencyProperty ShowingMiniHudProperty = DependencyProperty.Register("ShowingMiniHud",
            typeof(bool), typeof(HudWindowPositioningBehavior), new PropertyMetadata(false));

        public bool ShowingMiniHud
        {
            get { return this.GetValue<bool>(ShowingMiniHudProperty); }
            set { SetValue(ShowingMiniHudProperty, value); }
        }

        public static readonly DependencyProperty IsMinimizableProperty = DependencyProperty.Register("IsMinimizable", typeof(bool),
            typeof(HudWindowPositioningBehavior), new PropertyMetadata(false, IsMinimizableChanged));

        private static void IsMinimizableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as HudWindowPositioningBehavior)?.MinimizeableChanged();
        }

        private void MinimizeableChanged()
        {
            // The mini HUD may stay shown only while minimizing is allowed. The layout is updated
            // first so UpdatePosition measures the size the window has after that change.
            ShowingMiniHud = IsMinimizable && ShowingMiniHud;
            AssociatedObject?.UpdateLayout();
            UpdatePosition();
        }

        public bool IsMinimizable
        {
            get { return this.GetValue<bool>(IsMinimizableProperty); }
            set { SetValue(IsMinimizableProperty, value); }
        }

        /// <summary>
        /// Centre of the window in WPF units, as last dragged by the user; null means automatic
        /// placement beside the selection.
        /// </summary>
        public static readonly DependencyProperty CustomPositionProperty = DependencyProperty.Register("CustomPosition", typeof(Point?),
            typeof(HudWindowPositioningBehavior), new PropertyMetadata(null, CustomPositionChanged));

        public Point? CustomPosition
        {
            get { return (Point?)GetValue(CustomPositionProperty); }
            set { SetValue(CustomPositionProperty, value); }
        }

        private void SelectionRectChanged(RectangleViewModel oldValue, RectangleViewModel newValue)
        {
            // Moves the PropertyChanged subscription from the old rectangle to the new one so only
            // the current one triggers repositioning. Setting null just unsubscribes and leaves
            // the window where it is.
            if (oldValue != null)
            {
                oldValue.PropertyChanged -= UpdatePositionHandler;
            }

            if (newValue != null)
            {
                newValue.PropertyChanged += UpdatePositionHandler;
                UpdatePosition();
            }
        }

        private static void CustomPositionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as HudWindowPositioningBehavior)?.UpdatePosition();
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject == null) return;
            AssociatedObject.LocationChanged += AssociatedObject_LocationChanged;
            AssociatedObject.SizeChanged += UpdatePositionHandler;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            // A static event: its handler keeps this behavior alive until OnDetaching removes it.
            SystemEvents.DisplaySettingsChanged += UpdatePositionHandler;

            UpdatePosition();
        }

        private readonly ControlPositioner _positioner = new ControlPositioner(new ScreenRectanglesRetriever(),
            new MonitorAware.MonitorAware.Models.ScreenDPI());

        /// <summary>
        /// Only moves made while the mouse is over the window count as user drags; moves made by
        /// UpdatePosition itself are skipped through _updatingPosition.
        /// </summary>
        private void AssociatedObject_LocationChanged(object sender, System.EventArgs e)
        {
            if (_updatingPosition || AssociatedObject == null || !AssociatedObject.IsMouseOver)
                return;

            var actualposition = new Point(AssociatedObject.Left, AssociatedObject.Top);
            // Stores the centre, not the corner: Left 100, Top 50, ActualWidth 200, ActualHeight
            // 80 gives (200, 90). UpdatePosition subtracts the same halves to get the corner back.
            if (!double.IsNaN(AssociatedObject.ActualHeight) && !double.IsNaN(AssociatedObject.ActualWidth))
                actualposition += new Vector(AssociatedObject.ActualWidth / 2, AssociatedObject.ActualHeight / 2);
            // Assigning this raises CustomPositionChanged, which calls UpdatePosition.
            CustomPosition = actualposition;
        }

        /// <summary>
        /// True while the behavior resizes or rescales the window itself, so UpdatePosition calls
        /// raised by SizeChanged meanwhile return at once.
        /// </summary>
        private bool _isSizeChanging;
        /// <summary>
        /// True while the behavior sets Left and Top itself, so LocationChanged does not record
        /// those moves as a custom position.
        /// </summary>
        private bool _updatingPosition;

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Removing a handler that is not subscribed does nothing, so running this a second
            // time, after Unloaded has already called it, is harmless.
            SystemEvents.DisplaySettingsChanged -= UpdatePositionHandler;
            if (SelectionRect != null)
            {
                SelectionRect.PropertyChanged -= UpdatePositionHandler;
            }

            if (AssociatedObject == null) return;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            AssociatedObject.SizeChanged -= UpdatePositionHandler;
            AssociatedObject.LocationChanged -= AssociatedObject_LocationChanged;

        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching on unload drops the static DisplaySettingsChanged subscription when the
            // window goes away.
            OnDetaching();
        }

        private void UpdatePositionHandler(object sender, System.EventArgs e)
        {
            UpdatePosition();
        }

        public void UpdateScale(Point pos)
        {
            // Reads the monitor DPI at the pixel point pos, stores the matching scale on the
            // window and applies it as a layout transform to the window's first visual child.
            var targetElement = VisualTreeHelper.GetChild(AssociatedObject, 0) as FrameworkElement;
            Dpi dpi = DpiChecker.GetDpiFromRect(new Rect(pos.X, pos.Y, 0, 0));

            AssociatedObject.SetValue(MonitorAware.MonitorAware.Models.Scale.ScaleProperty, DpiChecker.GetScaleFromMonitorDpi(dpi));
            // Scale transform to adjust to per monitor DPI changes.
            targetElement.LayoutTransform = DpiChecker.GetScaleTransformFromMonitorDpi(dpi);
        }

        private Size GetSystemDPISize(Size scaledSize)
        {
            // Undoes the current per-monitor scale: a pixel size of 300 by 150 under a 1.5 scale
            // transform gives 200 by 100. With no ScaleTransform the scale is taken as 1, so the
            // size is returned unchanged.
            var targetElement = VisualTreeHelper.GetChild(AssociatedObject, 0) as FrameworkElement;
            var currentScaleTransform = targetElement.LayoutTransform as ScaleTransform;
            if (currentScaleTransform == null)
            {
                currentScaleTransform = new ScaleTransform(1,1);
            }
            return new Size(scaledSize.Width / currentScaleTransform.ScaleX,scaledSize.Height / currentScaleTransform.ScaleY);
        }

        private void UpdatePosition()
        {
            // Returns early while a placement is already running, before attach, without a
            // selection, or before layout has produced a size.
            if (_updatingPosition || _isSizeChanging || AssociatedObject == null || SelectionRect == null || double.IsNaN(AssociatedObject.ActualWidth) || double.IsNaN(AssociatedObject.ActualHeight))
                return;

            ShouldAutoUpdateDPIPosition = CustomPosition.HasValue;
            ShouldAutoUpdateDPIScale = false;

            bool sizeChange;
            
            // ActualWidth and ActualHeight are in WPF units. They are converted to pixels to match
            // the selection rectangle, which is converted the same way below.
            var hudSize = new Size(ScaleUI.ConvertPointToPixelX(AssociatedObject.ActualWidth), ScaleUI.ConvertPointToPixelY(AssociatedObject.ActualHeight));
            var systemDPISize = GetSystemDPISize(hudSize);

            // The positioner gets the selection and HUD size in pixels, and sets sizeChange when
            // it asks for the smaller HUD. Passing IsMinimizable lets it know whether the smaller
            // HUD is allowed.
            var pos = _positioner.GetIdealPosition(ScaleUI.PointToPixelTransform.TransformBounds(SelectionRect.Rect), systemDPISize, 0, out sizeChange, IsMinimizable);

            if (sizeChange) //switch to the mini hud
            {
                // Keeps the SizeChanged raised by switching to the mini HUD from starting another
                // placement in the middle of this one.
                _isSizeChanging = true;
                ShowingMiniHud = true;
                AssociatedObject.UpdateLayout();

                // Pumps the dispatcher until an empty action at Normal priority has run, so work
                // queued ahead of it after ShowingMiniHud changed is processed before the size is
                // read again.
                Dispatcher.Invoke(() => { }, DispatcherPriority.Normal);

                _isSizeChanging = false;

                hudSize = new Size(ScaleUI.ConvertPointToPixelX(AssociatedObject.ActualWidth), ScaleUI.ConvertPointToPixelY(AssociatedObject.ActualHeight));
                systemDPISize = GetSystemDPISize(hudSize);
                // Measured again after the switch, because the minimized position depends on the
                // mini HUD's own size.
                pos = _positioner.GetMinimizedPosition(ScaleUI.PointToPixelTransform.TransformBounds(SelectionRect.Rect), systemDPISize);
            }
            else if (CustomPosition.HasValue) //Set custom position
            {
                // Both guards are set so the LocationChanged and SizeChanged raised by the moves
                // and rescaling below are ignored.
                _updatingPosition = true;
                _isSizeChanging = true;

                var top = CustomPosition.Value.Y - AssociatedObject.ActualHeight / 2;
                var left = CustomPosition.Value.X - AssociatedObject.ActualWidth / 2;

                // The DPI is looked up at the custom centre converted to pixels, so the scale
                // matches the monitor the user dropped the HUD on.
                var customPos = ScaleUI.PointToPixelTransform.Transform(new Point(CustomPosition.Value.X, CustomPosition.Value.Y));
                UpdateScale(customPos);

                AssociatedObject.Left = left;
                AssociatedObject.Top = top;
                
                _isSizeChanging = false;
                _updatingPosition = false;
                // Returning here skips the positioner-based placement below.
                return;
            }

            // pos is in pixels: Left and Top need WPF units, while UpdateScale takes the pixel
            // point.
            var position = ScaleUI.PixelToPointTransform.Transform(pos);

            _isSizeChanging = true;
            _updatingPosition = true;
            AssociatedObject.Left = position.X;
            AssociatedObject.Top = position.Y;
            UpdateScale(pos);
            // Layout is forced while the guards are still set, so size changes caused by the new
            // scale do not start another placement.
            AssociatedObject.UpdateLayout();
            _isSizeChanging = false;
            _updatingPosition = false;
        }
    }
}
