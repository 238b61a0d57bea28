/*
 * Declares a one-way converter that combines several bound values into a single result.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Renmetor.Converters
{
	public interface IMultiValueConverter
	{
	    object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
	}
}
