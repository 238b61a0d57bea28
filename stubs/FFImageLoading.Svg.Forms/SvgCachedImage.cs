// Stand-in for the Xamarin.FFImageLoading.Svg.Forms NuGet package (not served here): SvgCachedImage,
// a CachedImage whose source is an SVG file ("arrow_left.svg"). The app sets only what CachedImage
// has (Source, Transformations, sizes); nothing is rasterized here.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
