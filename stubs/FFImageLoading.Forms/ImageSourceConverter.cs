// Stand-in for the Xamarin.FFImageLoading.Forms NuGet package (not served here): the type
// converter that XAML-compiled code calls for CachedImage.Source strings ("arrow_left.svg",
// "https://...", "notImage"): a URL gives a UriImageSource, anything else a FileImageSource.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null)
                return null;
            return Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme != "file"
                ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(value);
        }
    }
}
