/*
 * Maps payment-method strings to display text for a binding. The cash labels "Efectivo" and
 * "CASH", and any unrecognised string, go through TrasladeText with the "Cash" key. "CARD" uses
 * its own key, while "DATAFONO" and "SINPE" return fixed literals. Non-string values, including
 * null, return null. ConvertBack always returns null.
 */
using System;
using Xamarin.Forms;
using Renmetor.Language;

namespace Renmetor.Converters
{
    public class TraslateTextBinding : IValueConverter
    {
       /// <summary>
       /// A single TrasladeText instance is created with the converter and reused on every Convert
       /// call.
       /// </summary>
       TrasladeText trasladeText = new TrasladeText();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string s)
            {
                string texto = s;
                string traslate = "";
                // Matching is exact and case-sensitive. For example, "cash" falls through to the
                // default and still shows the cash text.
                switch (texto)
                {
                    case "Efectivo":
                        traslate =trasladeText.GetTrasladeText("Cash");
                    break;

                    case "CASH":
                        traslate = trasladeText.GetTrasladeText("Cash");
                        break;

                    case "DATAFONO":
                        traslate = "Datáfono";
                        break;

                    case "CARD":
                        traslate = trasladeText.GetTrasladeText("CARD");
                        break;
                    case "SINPE":
                        traslate = "Snipe";
                        break;

                    default:
                        traslate = trasladeText.GetTrasladeText("Cash");
                        break;

                }
                return traslate;
            }
            else
            {
                return null;
            }


            }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
