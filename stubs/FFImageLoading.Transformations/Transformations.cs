// Stand-in for the Xamarin.FFImageLoading.Transformations NuGet package (not served here): the two
// transformations the app puts in CachedImage.Transformations, with the properties it sets (XAML
// sets BorderHexColor from a StaticResource, so plain properties do). They are kept, not applied:
// nothing is drawn here. Key names the transformation and its settings, as a cache key would.
using System.Globalization;
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    /// <summary>Tints the image with HexColor; EnableSolidColor paints every opaque pixel with it.</summary>
    public class TintTransformation : ITransformation
    {
        public string HexColor { get; set; }
        public bool EnableSolidColor { get; set; }

        public string Key => $"TintTransformation,HexColor={HexColor},EnableSolidColor={EnableSolidColor}";
    }

    /// <summary>Crops the image to a circle with a border of BorderSize in BorderHexColor.</summary>
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }
        public string BorderHexColor { get; set; }

        public string Key => string.Format(CultureInfo.InvariantCulture,
            "CircleTransformation,BorderSize={0},BorderHexColor={1}", BorderSize, BorderHexColor);
    }
}
