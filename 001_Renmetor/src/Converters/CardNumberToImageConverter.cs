using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Renmetor.Converters
{
    /// <summary>
    /// Gives, for a card number, the value set for its brand (by the number's first digits).
    /// </summary>
    public abstract class CardBrandConverter<T> : IValueConverter
    {
        public T Amex { get; set; }
        public T Dinners { get; set; }
        public T Discover { get; set; }
        public T JCB { get; set; }
        public T MasterCard { get; set; }
        public T Visa { get; set; }
        public T NotRecognized { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var digits = new string((value?.ToString() ?? "").Where(char.IsDigit).ToArray());
            bool Starts(params string[] prefixes) => prefixes.Any(digits.StartsWith);
            if (Starts("34", "37")) return Amex;
            if (Starts("300", "301", "302", "303", "304", "305", "36", "38")) return Dinners;
            if (Starts("6011", "65")) return Discover;
            if (Starts("35")) return JCB;
            if (Starts("51", "52", "53", "54", "55", "22", "23", "24", "25", "26", "27")) return MasterCard;
            if (Starts("4")) return Visa;
            return NotRecognized;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The image of the card's brand.</summary>
    public class CardNumberToImageConverter : CardBrandConverter<string>
    {
    }

    /// <summary>The colour of the card's brand.</summary>
    public class CardNumberToColorConverter : CardBrandConverter<Color>
    {
    }
}
