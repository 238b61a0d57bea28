using System;
using System.Globalization;
using Xamarin.Forms;

namespace Renmetor.Converters
{
    /// <summary>
    /// The text colour of a list row: the app's colour when the row is selected, else black.
    /// </summary>
    public class SelectedItemListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selected && selected ? (Color)Application.Current.Resources["AppColor"] : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
