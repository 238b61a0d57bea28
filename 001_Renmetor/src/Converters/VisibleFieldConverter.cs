using System;
using System.Globalization;
using Xamarin.Forms;

namespace Renmetor.Converters
{
    /// <summary>
    /// A field is shown only when it has a value: null or empty text converts to false.
    /// </summary>
    public class VisibleFieldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
