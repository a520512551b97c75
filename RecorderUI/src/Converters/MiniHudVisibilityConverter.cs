/*
 * Turns two bound values into a Visibility for a multi-binding: the element is shown only when the
 * first value is null and the second is a boolean true.
 */
namespace RecorderUI.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    internal class MiniHudVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value count other than two yields UnsetValue, so the binding falls back to its
            // fallback or default value.
            if (values == null || values.Length != 2)
            {
                return DependencyProperty.UnsetValue;
            }

            // Only nullness matters here, so any non-null object, even false, counts as the
            // minimized UI showing.
            bool showMinimizedUI = values[0] != null;
            // A second value that is null or not a boolean counts as false.
            bool muteControlSupported = (values[1] is bool ? (bool?)values[1] : null) ?? false;

            return !showMinimizedUI && muteControlSupported ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
