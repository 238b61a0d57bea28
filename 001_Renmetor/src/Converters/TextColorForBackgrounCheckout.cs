/*
 * Picks a text colour from two application resources and ignores the bound value. Each colour
 * counts as dark when its 0–255 channel sum is below 382, roughly half of 765. When exactly one of
 * BackgroundAlert and SecondAppColor is dark, SecondAppColor is returned; otherwise the result is
 * red. Both resource keys must exist and hold Color values, or the lookup or cast throws.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace Renmetor.Converters
{
    public class TextColorForBackgrounCheckout : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            Color x_color = Color.Red;

            Color menuBackgroundAlertColor = (Color)Application.Current.Resources["BackgroundAlert"];
            Color secondAppColor = (Color)Application.Current.Resources["SecondAppColor"];

            double colorSumBackAlert = (menuBackgroundAlertColor.R * 255) + (menuBackgroundAlertColor.G * 255) + (menuBackgroundAlertColor.B * 255);
            double colorSumSecondColor = (secondAppColor.R * 255) + (secondAppColor.G * 255) + (secondAppColor.B * 255);

            bool alertBackColorIsOscureColor = colorSumBackAlert < 382;
            bool secondAppColorIsOscureColor = colorSumSecondColor < 382;

            // This is an exclusive-or of the two darkness flags. For example, an alert sum of 100
            // (dark) with a second-colour sum of 600 (light) gives true, so SecondAppColor is
            // used; both dark or both light gives red.
            bool inverseChecker = (alertBackColorIsOscureColor && !secondAppColorIsOscureColor) || (!alertBackColorIsOscureColor && secondAppColorIsOscureColor);

            if(inverseChecker == true)
            {
                x_color = secondAppColor;
            }
            else
            {
                x_color = Color.Red;
            }

            return x_color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way: converting back yields null.
            return null;
        }
    }
}
