/*
 * Inverts a bool for XAML bindings. It also works as a markup extension that returns itself, so
 * XAML can create it inline. Convert throws unless the target type is bool. ConvertBack reuses
 * Convert, since negating twice gives back the original value.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace Renmetor.Converters
{
    public class NotBooleanConverter : IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                throw new ArgumentException("Bad type conversion for NotBooleanConverter");
            }
            // Null or non-bool input counts as false, so it converts to true.
            bool realValue = false;
            if (value != null && value is bool)
            {
                realValue = (bool)value;
            }

            return !realValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
