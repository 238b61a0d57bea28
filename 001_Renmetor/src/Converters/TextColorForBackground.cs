/*
 * Chooses a menu text colour from resources, not from the bound value. A light BgMenuColor gets
 * the StringAppColor hex colour, or black if that colour equals MenuAppColor. A dark menu gets
 * white.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace Renmetor.Converters
{
    public class TextColorForBackground :  IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            Color x_color = Color.Black;

            Color menuColor = (Color)Application.Current.Resources["BgMenuColor"];

            // The channel sum runs from 0 to 765. A sum of exactly 382 is not above the threshold,
            // so it takes the white branch.
            if ((menuColor.R * 255) + (menuColor.G * 255) + (menuColor.B * 255) > 382)
            {

                // StringAppColor is read as text and parsed with Color.FromHex, so its ToString
                // result must be a hex colour.
                Color menuColorResource = Color.FromHex(Application.Current.Resources["StringAppColor"].ToString());

                if(menuColorResource == (Color)Application.Current.Resources["MenuAppColor"])
                {

                    x_color = Color.Black;
                }
                else
                {
                    x_color = menuColorResource;
                }
             
            }
            else
            {
                x_color = Color.White;
            }


            return x_color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
